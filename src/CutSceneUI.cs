/*
 * Shows the cut scene's subtitle text and voice clip for a set duration, hides the main game UI
 * while it exists, and offers fade triggers and a skip button. SetDialog loads one dialog and
 * starts its audio. Update then writes the text every frame and ends the dialog once the elapsed
 * time reaches the duration. SkipUI notifies the server, stops all sound effects, sends the end
 * message and ends the current cut scene through the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using Networking;
using LuaInterface;

public class CutSceneUI : MonoBehaviour
{
    public static string unityFontPath = "UI/MSYHBD";
    public Animator controller;
    struct DialogData
    {
        public bool            play;
        public string          content;
        public AudioClip     audioFile;
        public float        duration;
        public float         elapsed;
    }
    public CutScene cutSceneOwner;
    public GameObject skipBtn;
    public AudioSource audioSrc;
    public Text texts;
    private Font unitFont;

    private DialogData _mData;
    /// <summary>
    /// Set in Start only when this UI actually hid the main UI, so OnDestroy restores only what it
    /// hid.
    /// </summary>
    private bool needUnhide = false;

    private void Awake()
    {
        if (unitFont == null)
        {
            unitFont = Resources.Load<Font>(unityFontPath);
        }
        _mData = new DialogData();
        _mData.play = false;
        texts.text = string.Empty;
        texts.font = unitFont;
        // Hides two main-UI animation objects; nothing here shows them again.
        if (UIManager.Instance.mUIMain)
        {
            UIManager.Instance.mUIMain.mBattlePointAni.gameObject.SetActive(false);
            UIManager.Instance.mUIMain.mLvlUpAni.gameObject.SetActive(false);
        }
    }

	private void Update()
    {
		if(_mData.play)
        {
            if (!string.IsNullOrEmpty(_mData.content))
            {
                texts.text = _mData.content;
                if (Player.me.GetNpc() != null)
                {
                    // Replaces every <player> token with the local player's NPC name; the text is
                    // rewritten every frame while playing.
                    texts.text = texts.text.Replace("<player>", Player.me.GetNpc().name);
                }
            }
		    else
		    {
			    texts.text = string.Empty;
		    }
		
		    _mData.elapsed += Time.deltaTime;
		    // Example: a duration of 3 ends the dialog on the first frame where the summed
		    // deltaTime reaches 3; a duration of 0 ends it on the first update.
		    if(_mData.elapsed >= _mData.duration)
		    {
			    EndCurrDialog();
		    }
		}
	}

    void Start()
    {
        needUnhide = false;
        if (UIManager.Instance.mUIMain != null && !UIManager.Instance.mUIMain.mHideMainUI)
        {
            UIManager.Instance.HideAllUI(true);
            needUnhide = true;
        }
        Camera cam = gameObject.GetComponentInChildren<Camera>(true);
        if (cam != null)
        {
            // 稍微加宽，覆盖模糊过渡
            Rect rect = UIManager.Instance.uicamera.rect;
            // Keeps the UI camera's position and height and scales its width by 1.001, which adds
            // 0.1 percent.
            cam.rect = new Rect(rect.position, new Vector2(rect.width * 1.001f, rect.height));
        }
    }

    void OnDestroy()
    {
        if (needUnhide)
        {
            UIManager.Instance.HideAllUI(false);
        }
    }
    public void FadeIn()
    {
        controller.SetTrigger("FadeIn");
    }
    public void ShowSkipBtn(bool show)
    {
        if (skipBtn != null)
        {
            skipBtn.SetActive(show);
        }
    }
    public void FadeOut()
    {
        controller.SetTrigger("FadeOut");
    }

    public void SkipUI()
    {

        RemoteProcedureCall.CallServerScript("FBGameFunc", new object[] { "SkipCutScene", this.cutSceneOwner.missionName });
        if (this.cutSceneOwner.curAbData != null)
        {
            // The end notice is sent only when asset data is set, and it follows the skip notice.
            RemoteProcedureCall.CallServerScript("FBGameFunc", new object[] { "EndCutScene", this.cutSceneOwner.curAbData.abName, this.cutSceneOwner.curAbData.resName});
        }
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().StopAllAudioEffect();

        GameMessage<MSG_EndPlayCutScene>.Call(new MSG_EndPlayCutScene());
        ResourceManager<GameObject, CutSceneMgr>.GetInstance().EndCurr();
    }

	public void SetDialog(string content, AudioClip clip, float duration)
	{
        _mData = new DialogData();
        _mData.content      = content;
        _mData.audioFile    = clip;
        _mData.duration     = duration;
        _mData.elapsed      = 0;
        _mData.play         = true;

        audioSrc.clip = clip;
        // Dialog volume is the lower of the general audio volume and the dialog volume settings.
        float volume = Mathf.Min(ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().AudioVolume, ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().DialogAudioVolume);
        audioSrc.volume = volume;
        audioSrc.Play();
	}
	
	public void EndCurrDialog()
	{
		audioSrc.Stop();
		audioSrc.clip = null;
		texts.text = string.Empty;
        _mData.play = false;

    }
	
}
