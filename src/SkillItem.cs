/*
 * One cell of a pooled skill list. The panel's scroll callbacks call Init with a UISkillData to
 * show the icon, the level as "cur/max" and the locked state. While enabled, the cell listens for
 * level changes, selection changes and remaining-point changes. On level changes it compares the
 * new level with the cached one to play a level-up or reset particle effect. Start requests both
 * effect prefabs from the resource manager asynchronously, the load callbacks attach them, and
 * OnDestroy destroys and releases whichever ones arrived.
 */
using System;
using UnityEngine;
using GameDataDef;

public class SkillItem : ScrollerViewItem
{
    private const string RESETPARTICLE_NAME = "jinengchongzhi";
    private const string UPPARTICLE_NAME = "jinengshengji";

    [SerializeField]
    private UISprite _mSkillIconSpr;
    [SerializeField]
    private UILabel _mSkillLvLabel;
    [SerializeField]
    private UILabel _mSkillNotOpenLabel;
    [SerializeField]
    private GameObject _mSelectSklObj;
    [SerializeField]
    private GameObject _mUpgradeTip;

    private ParticleSystem _mResetPs;
    private ParticleSystem m_levelUpEffect;

    private int _mCurSklId;
    private int _mCurSklLv;
    private int _mCurSklMaxLv;
    private bool _mIsOpened;

    /// <summary>
    /// Load callback for the level-up effect; arg is the SkillItem passed to Load in Start. A null
    /// prefab is only released, and a prefab whose arg is not a SkillItem is destroyed and
    /// released. Otherwise the prefab is parented to the cell, reset in scale and position, and its
    /// renderers get the enclosing panel's sortingOrder plus one (panel 5 gives 6).
    /// </summary>
    static void OnLoadLevelEffectEffectOver(UnityEngine.Object rObj, string abName, string resName, object arg)
    {
        GameObject prefabObj = rObj as GameObject;

        if (prefabObj == null)
        {
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(abName, resName, prefabObj);
            return;
        }

        var skillItem = arg as SkillItem;

        if (null == skillItem)
        {
            GameObject.Destroy(prefabObj);
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(abName, resName, prefabObj);
            return;
        }

        GameObject p = prefabObj;
        skillItem.m_levelUpEffect = p.GetComponent<ParticleSystem>();
        p.transform.SetParent(skillItem.transform);
        p.transform.localScale = Vector3.one;
        p.transform.localPosition = Vector3.zero;
        UIBase.resetUIParticleSize(p.transform, 1);
        var panel = NGUITools.FindInParents<UIPanel>(p);
        if (null != panel)
        {
            var renders = p.GetComponentsInChildren<Renderer>(true);
            foreach (var rr in renders)
            {
                rr.sortingOrder = panel.sortingOrder + 1;
            }
        }
    }

    /// <summary>
    /// Same steps as the level-up callback, but the particle system goes into _mResetPs for
    /// OnResetSuccess.
    /// </summary>
    static void OnLoadEffectOver(UnityEngine.Object rObj, string abName, string resName, object arg)
    {
        GameObject prefabObj = rObj as GameObject;

        if (prefabObj == null)
        {
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(abName, resName, prefabObj);
            return;
        }

        var skillItem = arg as SkillItem;

        if (null == skillItem)
        {
            GameObject.Destroy(prefabObj);
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(abName, resName, prefabObj);
            return;
        }

        GameObject p = prefabObj;
        skillItem._mResetPs = p.GetComponent<ParticleSystem>();
        p.transform.SetParent(skillItem.transform);
        p.transform.localScale = Vector3.one;
        p.transform.localPosition = Vector3.zero;
        UIBase.resetUIParticleSize(p.transform, 1);
        var panel = NGUITools.FindInParents<UIPanel>(p);
        if (null != panel)
        {
            var renders = p.GetComponentsInChildren<Renderer>(true);
            foreach (var rr in renders)
            {
                rr.sortingOrder = panel.sortingOrder + 1;
            }
        }
    }

    /// <summary>
    /// Called each time a pooled cell is bound to new data, so every field and label is
    /// overwritten. A skill is open when reqLevel is at most the player's level: reqLevel 30 with a
    /// player at 25 leaves it locked.
    /// </summary>
    public void Init(UISkillData sklData)
    {
        DynamicAtlasMgr.Instance.SetUISprite(_mSkillIconSpr, sklData.icon);
        _mCurSklLv = sklData.curLevel;
        _mCurSklMaxLv = sklData.maxLevel;
        _mCurSklId = sklData.sklId;
        _mIsOpened = sklData.reqLevel <= Player.me.GetLevel();

        if (!_mIsOpened)
        {
            //未解锁
            string str = string.Format(StringsMgr.GetString("C_STR_LEVELDESC"), sklData.reqLevel);
            str = string.Format("{0}\n{1}", str, StringsMgr.GetString("C_STR_OPENDESC"));
            _mSkillNotOpenLabel.text = str;
            // A locked skill always shows 0 as its current level, whatever curLevel holds.
            _mSkillLvLabel.text = string.Format("{0}/{1}", 0, _mCurSklMaxLv);
            _mSkillNotOpenLabel.gameObject.SetActive(true);
            _mSkillIconSpr.color = Color.gray;
        }
        else
        {
            _mSkillLvLabel.text = string.Format("{0}/{1}", sklData.curLevel, _mCurSklMaxLv);
            _mSkillNotOpenLabel.gameObject.SetActive(false);
            _mSkillIconSpr.color = Color.white;
        }

        // The "skl_<id>" name is what UISkillPoint.OnClickEvent splits on '_' to recover the id
        // when the cell is clicked.
        name = string.Format("skl_{0}", _mCurSklId);
        // Refreshes the upgrade tip now, because the cell may be rebound without any point-change
        // message.
        OnRemainPointChange();
    }

    public void OnClickUpBtn()
    {
    }

    /// <summary>
    /// Each listener added here is removed in OnDisable. OnClickSkl runs at once so the highlight
    /// matches the current selection on enable.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        Messenger<int, int>.AddListener("Key_ChangeSkillLv", OnSkillLvChange);
        Messenger.AddListener("Key_RefreshSklLvInfo", OnClickSkl);
        Messenger.AddListener("Key_RemainFightSkillPoint", OnRemainPointChange);
        OnClickSkl();
    }

    /// <summary>
    /// Loading is asynchronous, so the two particle fields stay null until the callbacks run.
    /// OnResetSuccess and OnLevelUpSuccess check for that.
    /// </summary>
    void Start()
    {
        ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Load(Global.getUIEffectPath(RESETPARTICLE_NAME).ToLower(), RESETPARTICLE_NAME, OnLoadEffectOver, this);
        ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Load(Global.getUIEffectPath(UPPARTICLE_NAME).ToLower(), UPPARTICLE_NAME, OnLoadLevelEffectEffectOver, this);
    }

    /// <summary>
    /// Only effects that actually arrived are destroyed and released. The Unity object test is
    /// false for null or destroyed components.
    /// </summary>
    void OnDestroy()
    {
        if (_mResetPs)
        {
            GameObject.Destroy(_mResetPs.gameObject);
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(Global.getUIEffectPath(RESETPARTICLE_NAME).ToLower(), RESETPARTICLE_NAME, null);
        }

        if (m_levelUpEffect) 
        {
            GameObject.Destroy(m_levelUpEffect.gameObject);
            ResourceManager<GameObject, ManyMgrs.PrefabManager>.GetInstance().Release(Global.getUIEffectPath(UPPARTICLE_NAME).ToLower(), UPPARTICLE_NAME, null);
        }
   }

    protected override void OnDisable()
    {
        base.OnDisable();
        _mIsOpened = false;
        Messenger<int, int>.RemoveListener("Key_ChangeSkillLv", OnSkillLvChange);
        Messenger.RemoveListener("Key_RefreshSklLvInfo", OnClickSkl);
        Messenger.RemoveListener("Key_RemainFightSkillPoint", OnRemainPointChange);
    }

    /// <summary>
    /// The cached level is compared before it is overwritten. With a cached 3, a message of 4 plays
    /// the level-up effect and UI sound 4010, a message of 0 plays the reset effect, and a message
    /// of 3 only rewrites the label. Messages for other skill ids are ignored.
    /// </summary>
    void OnSkillLvChange(int sklId, int sklLv)
    {
        if (sklId == _mCurSklId)
        {
            if (sklLv > _mCurSklLv)
            {
                OnLevelUpSuccess();
                ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4010);
            }
            else if (sklLv < _mCurSklLv)
            {
                OnResetSuccess();
            }
            _mSkillLvLabel.text = string.Format("{0}/{1}", sklLv, _mCurSklMaxLv);
            _mCurSklLv = sklLv;
        }
    }

    /// <summary>
    /// The selected marker shows only on the cell whose id equals the shared static
    /// UISkillPoint.currentSklId.
    /// </summary>
    void OnClickSkl()
    {
        _mSelectSklObj.SetActive(UISkillPoint.currentSklId == _mCurSklId);
    }

    /// <summary>
    /// Stopping before playing restarts the effect from its beginning even if it is still running.
    /// It is skipped while the cell is inactive.
    /// </summary>
    void OnResetSuccess()
    {
        if (_mResetPs != null && gameObject.activeSelf)
        {
            _mResetPs.Stop(true);
            _mResetPs.Play(true);
        }
    }

    void OnLevelUpSuccess()
    {
        if (m_levelUpEffect != null && gameObject.activeSelf)
        {
            m_levelUpEffect.Stop(true);
            m_levelUpEffect.Play(true);
        }
    }

    /// <summary>
    /// The tip is hidden when the id is not in the player's route skill list, because the check
    /// then returns false.
    /// </summary>
    void OnRemainPointChange()
    {
        if (_mUpgradeTip != null)
        {
            _mUpgradeTip.SetActive(UISkillPoint.CheckRouteSkillCanUpgrade(_mCurSklId));
        }
    }
}
