/*
 * Shows a sliding speech panel with an NPC portrait, name, text and an optional voice line, then
 * slides it back after a delay. AddMsg fills the panel, plays its tween forward, hides the shrink
 * button and second part, and starts the voice. OnShowOver starts the showTime countdown, and once
 * it runs out Update reverses the tween and shows those two objects again. Portraits load
 * asynchronously and only the last one is kept; a new portrait releases the previous texture
 * before loading.
 */
using UnityEngine;

//语音脚本
public class UIBattleSay : MonoBehaviour
{
    public UIMainGeneralItem mBattleSay;
    public GameObject mleftTopShrinkBtn;//隐藏和显示的按钮
    public GameObject msencondPart;//隐藏和显示的按钮
    public float showTime = 3f;//显示时间

    /// <summary>
    /// Set in Awake; Instance returns null until a UIBattleSay has woken.
    /// </summary>
    static UIBattleSay BattleSay;
    bool isShow;
    float leftTime;
    string lastPortrait;
    Texture lastTexture;

    public static UIBattleSay Instance
    {
        get
        {
            return BattleSay;
        }
    }
    void Awake()
    {
        BattleSay = this;
        mBattleSay.gameObject.SetActive(true);
    }
    void Start()
    {
    }

    void Update()
    {
        // The countdown starts only when OnShowOver is called, not from AddMsg.
        if (isShow)
        {
            leftTime -= Time.deltaTime;
            if (leftTime <= 0)
            {
                //改到显示下一步
                if (mBattleSay.gameObject.activeSelf)
                {
                    TweenPosition tw = mBattleSay.gameObject.GetComponent<TweenPosition>();
                    tw.PlayReverse();
                    Show(true);
                }
                // Cleared even if the panel was inactive, so each OnShowOver triggers the
                // slide-back at most once.
                isShow = false;
            }
        }
    }

    public void AddMsg(string szPortrait, string szName, string szContent, string szSound)
    {
        if(mBattleSay == null)
        {
            return;
        }

        //加载npc头像
        Texture t = LoadIcon(szPortrait);
        // A null result means a load was started; OnNpcIconLoadComplete sets the texture later, so
        // the previous portrait stays visible until then.
        if(t != null)
        {
            mBattleSay.mExtObj.GetComponent<UITexture>().mainTexture = t;
        }

        mBattleSay.mDes.text = szName;
        mBattleSay.mExtLabel.text = szContent;
        TweenPosition tw = mBattleSay.gameObject.GetComponent<TweenPosition>();
        tw.PlayForward();
        Show(false);
        PlayTalkerAudio(szSound);
    }


    void Show(bool state)
    {
        mleftTopShrinkBtn.SetActive(state);
        msencondPart.SetActive(state);
    }

    void PlayTalkerAudio(string szSound)
    {
        if(!string.IsNullOrEmpty(szSound))
        {
            //播放语音
            SfxDesc desc = new SfxDesc();
            desc.maxPlayCnt = 1;
            desc.playEventIfNotLoad = true;
            // The voice plays as a 2D sound at full volume, loaded from "audio/talk" by szSound.
            desc.spatialBlend = 0.0f;
            desc.volume = 1.0f;
            SfxInstance talkSound = ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().CreateSfxInst("audio/talk", szSound, desc);
            talkSound.Play();
        }
    }
    public void OnShowOver(GameObject obj)
    {
        leftTime = showTime;
        isShow = true;
    }

    #region 加载头像
    /// <summary>
    /// 载入图标
    /// </summary>
    public Texture LoadIcon(string szPortrait)
    {
        if (!string.IsNullOrEmpty(lastPortrait))
        {
            // Asking again for the cached portrait returns its texture at once, without loading.
            if (szPortrait.Equals(lastPortrait))
            {
                return lastTexture;
            }
            else
            {
                // A different portrait releases the cached one before the new load starts.
                ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release(Global.GetNpcIconPath(lastPortrait), lastPortrait, lastTexture, true);
            }
        }

        ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Load(Global.GetNpcIconPath(szPortrait),
            szPortrait, OnNpcIconLoadComplete);
        return null;
    }

    private void OnNpcIconLoadComplete(Object obj, string abName, string resName, object arg)
    {
        Texture npcIcon = obj as Texture;
        // A loaded object that is not a Texture is released straight away; the panel texture is
        // then set to null, and null is cached.
        if (npcIcon == null)
        {
            ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().Release(abName, resName, obj, true);
        }
        mBattleSay.mExtObj.GetComponent<UITexture>().mainTexture = npcIcon;

        // Cached by resource name, so the next LoadIcon call with this name returns lastTexture.
        lastPortrait = resName;
        lastTexture = npcIcon;
    }

    #endregion
}
