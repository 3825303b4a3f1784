/*
 * Base panel for god-type upgrade screens. Subclasses supply the current and next config, magic,
 * level, exp, equip part and battle point, and RefreshUI turns them into the model, fight power,
 * property rows, stars, an eased exp bar and the cost display. Awake runs Init, starts loading
 * three effects asynchronously, preloads audio and subscribes to item messages. Start performs the
 * first RefreshUI before setting IsInit, so that first exp value snaps instead of easing. Upgrade
 * requests go through the virtual Upgrade, and OnUpGradeResult refreshes the panel and chains auto
 * upgrades.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战魄、战神通用；
/// </summary>
public abstract class UIGodBase : MonoBehaviour
{
    private const string UpStarEffectResName = "shenxing";
    private const string MagicAddEffectResName = "UI_lian_ji";
    private const string ExpEffectResName = "UI_jing_yan_tiao";

    /// <summary>
    /// -1 means nothing has been shown yet, so the first SetStars only records the star and plays
    /// no audio or effect.
    /// </summary>
    private int mLastStar = -1;
    public UIBase GodSystemUI;
    public UIAddModelWithEffect ModelLoader;
    public UITexture ModelTex;
    public UILabel EquipLvlLabel;
    public UILabel EquipNameLabel;
    public UILabel FightPowerLabel;

    [Header("property")]
    public UIScrollView PropertyView;
    public UIWingSystemProperty[] PropertyItems;

    [Header("upgrade info")]
    public GameObject UpgradeOperateObj;
    public GameObject MaxUpgradeObj;
    public UISprite[] Stars;
    public UISprite ProgressBar;
    public UILabel ProgressLabel;
    public UISprite AutoBuyCheckBoxSpr;
    public GameObject CanUpgradeTipObj;
    public UILabel AutoUpgradeLabel;
    public GameObject CostItemObj;
    public UILabel CostItemNumLabel;

    /// <summary>
    /// Ids at or below 0 are not preloaded. InitAudio runs after Init in Awake, so subclasses can
    /// assign these ids in an Init override.
    /// </summary>
    protected int mAddProgessAudioID;//进度条递增
    protected int mAddStarAudioID;//升星
    protected int mAddLevelAudioID;//升级
    protected int mDressAudioID;  //穿戴
    
    private bool mIsAutoUpgrade = false;
    private bool mIsAutoBuy = false;
    private GameObject mUpStarEffect;
    private UIPropItem mCostPropItem;
    //属性增加特效
    private List<GameObject> mMagicAddEffects = new List<GameObject>();
    private GameObject mExpEffect;
    //进度条用
    private float mCurExpFillMount = 0;
    private float mNextExpFillMount = 0;
    #region MustRewrite
    protected abstract WingSystemSettingData GetCurConfig();
    protected abstract WingSystemSettingData GetNextConfig();
    protected abstract MagicAttrib[] GetCurMagic();
    protected abstract MagicAttrib[] GetNextMagic();
    protected abstract int GetLvl();
    protected abstract int GetExp();
    protected abstract ePlayerActorEquipPart GetActorEquipPart();
    protected abstract int GetBattlePoint();
    #endregion 
    #region property
    /// <summary>
    /// 当前属性展示的配置；
    /// </summary>
    public WingSystemSettingData CurConfigData { get; private set; }
    /// <summary>
    /// 下阶属性展示的配置；
    /// </summary>
    public WingSystemSettingData NextConfigData { get; private set; }
    /// <summary>
    /// 是否已经初始化；
    /// </summary>
    public bool IsInit { get; private set; }
    #endregion

    #region System
    /// <summary>
    /// Init must run before InitAudio so that audio ids set there are preloaded.
    /// </summary>
    void Awake()
    {
        Init();
        LoadEffect();
        InitAudio();
        RegisterEvent();
    }

    /// <summary>
    /// Hides the star effect and every property effect on disable. The exp effect is handled by
    /// Update.
    /// </summary>
    protected virtual void OnDisable()
    {
        if (mUpStarEffect)
        {
            mUpStarEffect.SetActive(false);
        }
        for(int i = 0; i < mMagicAddEffects.Count; ++i)
        {
            mMagicAddEffects[i].SetActive(false);
        }
    }

    void Start()
    {
        RefreshUI();
        // Set only after the first refresh, which makes SetExp snap the bar that one time.
        IsInit = true;
    }

    void OnDestroy()
    {
        ReleaseAudio();
        ReleaseEvent();
        ModelLoader.ReleaseModelAndEffect();
    }

    /// <summary>
    /// Moves the bar at 0.85 fill per second in three cases. At 1 or above, it restarts from one
    /// frame's step. When the current fill is above the target, the target has wrapped into a new
    /// level, so it climbs to 1 first. Otherwise it climbs up to the target. Example: from 0.8 to
    /// 0.3, it fills to 1, resets near 0 and climbs to 0.3. The exp effect sits at fill*width along
    /// the bar.
    /// </summary>
    protected virtual void Update()
    {
        if(mCurExpFillMount != mNextExpFillMount)
        {
            float deltaMount = Time.deltaTime * 0.85f;
            if (mCurExpFillMount >= 1f)
            {
                mCurExpFillMount = deltaMount;
                mCurExpFillMount = mCurExpFillMount > mNextExpFillMount ? mNextExpFillMount : mCurExpFillMount;
            }
            else if(mCurExpFillMount > mNextExpFillMount)
            {
                mCurExpFillMount += deltaMount;
                mCurExpFillMount = mCurExpFillMount > 1 ? 1 : mCurExpFillMount;
            }
            else
            {
                mCurExpFillMount += deltaMount;
                mCurExpFillMount = mCurExpFillMount > mNextExpFillMount ? mNextExpFillMount : mCurExpFillMount;
            }
            ProgressBar.fillAmount = mCurExpFillMount;

            if (mExpEffect)
            {
                if (!mExpEffect.activeSelf)
                {
                    mExpEffect.SetActive(true);
                }
                mExpEffect.transform.localPosition = Vector3.right * mCurExpFillMount * ProgressBar.width;
            }
        }
        else
        {
            if (mExpEffect && mExpEffect.activeSelf)
            {
                mExpEffect.SetActive(false);
            }
        }
    }

    public virtual void Init()
    {

    }

    private void LoadEffect()
    {
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(GodSystemUI, Global.getUIEffectPath(UpStarEffectResName), UpStarEffectResName, EffectResourceLoadCallback, this);
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(GodSystemUI, Global.getUIEffectPath(MagicAddEffectResName), MagicAddEffectResName, EffectResourceLoadCallback, this);
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(GodSystemUI, Global.getUIEffectPath(string.Format("exp/{0}", ExpEffectResName)), ExpEffectResName, EffectResourceLoadCallback, this);
    }

    /// <summary>
    /// Static callback that gets the panel through arg. If the panel no longer resolves, the loaded
    /// object is destroyed. The effect is recognised by resName, parented under its widget, reset
    /// to unit scale and hidden until used.
    /// </summary>
    private static void EffectResourceLoadCallback(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        var self = arg as UIGodBase;
        if (self != null)
        {
            var effectObj = obj as GameObject;
            if (resName.Equals(UpStarEffectResName))
            {
                self.mUpStarEffect = effectObj;
                self.mUpStarEffect.transform.parent = self.Stars[0].transform;
            }
            else if (resName.Equals(MagicAddEffectResName))
            {
                effectObj.transform.parent = self.PropertyView.transform;
                self.mMagicAddEffects.Add(effectObj);
            }
            else if (resName.Equals(ExpEffectResName))
            {
                effectObj.transform.parent = self.ProgressBar.transform;
                self.mExpEffect = effectObj;
            }
            effectObj.transform.localScale = Vector3.one;
            effectObj.SetActive(false);

            // Only direct children are checked: each particle renderer's sortingOrder is raised by
            // the panel's sortingOrder plus 2.
            UIPanel parentPanel = NGUITools.FindInParents<UIPanel>(effectObj);
            for (int i = 0; i < effectObj.transform.childCount; ++i)
            {
                var p = effectObj.transform.GetChild(i).GetComponent<ParticleSystem>();
                if (p != null)
                {
                    p.GetComponent<Renderer>().sortingOrder = p.GetComponent<Renderer>().sortingOrder + parentPanel.sortingOrder + 2;
                }
            }
            UIBase.resetUIParticleSize(effectObj.transform);
        }
        else
        {
            Destroy(obj);
        }
    }

    private void InitAudio()
    {
        if(mAddProgessAudioID > 0)
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PreloadAudio(mAddProgessAudioID);
        }
        if (mAddStarAudioID > 0)
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PreloadAudio(mAddStarAudioID);
        }
        if (mAddLevelAudioID > 0)
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PreloadAudio(mAddLevelAudioID);
        }
    }

    private void ReleaseAudio()
    {
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().ReleaseById(mAddProgessAudioID);
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().ReleaseById(mAddStarAudioID);
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().ReleaseById(mAddLevelAudioID);
    }

    /// <summary>
    /// Virtual so subclasses can add listeners, and any override needs a matching ReleaseEvent
    /// override.
    /// </summary>
    protected virtual void RegisterEvent()
    {
        Messenger<UInt32, byte>.AddListener("AddItem", OnAddItem);
        Messenger<UInt32, UInt16>.AddListener("Key_SyncItemCount", OnSyncItemCount);
    }

    protected virtual void ReleaseEvent()
    {
        Messenger<UInt32, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<UInt32, UInt16>.RemoveListener("Key_SyncItemCount", OnSyncItemCount);
    }

    /// <summary>
    /// Refreshes the cost display only when the added item is the next upgrade's cost item. At max
    /// level NextConfigData is null and nothing happens.
    /// </summary>
    private void OnAddItem(UInt32 itemId, byte way)
    {
        WingSystemSettingData data = NextConfigData;
        if (data != null)
        {
            var vec = data.GDPL.Split(',');
            if (vec.Length != 4)
            {
                return;
            }
            
            ItemIndex itemIndex = UIHelper.Parse2ItemIndex(vec);
            Item item = ItemManager.instance.GetItemByID(itemId);
            if (item != null && item.index == itemIndex)
            {
                SetCost();
            }
        }
    }

    /// <summary>
    /// Routes count syncs through the same cost-item check.
    /// </summary>
    private void OnSyncItemCount(UInt32 itemId, UInt16 count)
    {
        OnAddItem(itemId, 0);
    }
    #endregion

    #region UI
    /// <summary>
    /// Configs are fetched first because every setter reads them. SetPropertys must run before
    /// SetStars, because it compares mLastStar with the new star before SetStars overwrites it.
    /// </summary>
    public virtual void RefreshUI()
    {
        CurConfigData = GetCurConfig();
        NextConfigData = GetNextConfig();

        SetModel();
        SetFightPower();
        SetPropertys();
        SetStars();
        SetExp();
        SetCost();
    }

    /// <summary>
    /// Stars below curStar are lit. A change to a nonzero star after the first refresh plays the
    /// star audio and replays the effect on the last lit star; for example, curStar 3 places it at
    /// Stars[2].
    /// </summary>
    private void SetStars()
    {
        int curStar = CurConfigData.Star;

        for (int i = 0; i < Stars.Length; ++i)
        {
            if (i < curStar)
            {
                Stars[i].spriteName = "icon_star8";
            }
            else
            {
                Stars[i].spriteName = "icon_star0";
            }
        }

        if(mLastStar >= 0 && mLastStar != curStar && curStar > 0)
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayAudioById(mAddStarAudioID);
            if(mUpStarEffect)
            {
                mUpStarEffect.gameObject.SetActive(false);
                mUpStarEffect.transform.localPosition = mUpStarEffect.transform.parent.InverseTransformPoint(Stars[curStar - 1].transform.position);
                mUpStarEffect.gameObject.SetActive(true);
            }
        }
        mLastStar = curStar;
    }

    private void SetExp()
    {
        // At max level (no next config), the label shows Exp/Exp from the current config and the
        // bar is full. Otherwise it shows GetExp() over the next config's Exp; for example, 30/120
        // gives a target of 0.25.
        int curExp = NextConfigData != null ? GetExp() : CurConfigData.Exp;
        int nextExp = NextConfigData != null ? NextConfigData.Exp : CurConfigData.Exp;
        ProgressLabel.text = string.Format("{0}/{1}", curExp, nextExp);
        mNextExpFillMount = curExp* 1.0f / nextExp;

        //第一次设置直接显示，不做缓动;
        if (!IsInit)
        {
            ProgressBar.fillAmount = mNextExpFillMount;
            mCurExpFillMount = mNextExpFillMount;
        }
    }

    /// <summary>
    /// A null current magic leaves the rows unchanged, and a null next magic switches to the
    /// single-column max-level view.
    /// </summary>
    private void SetPropertys()
    {
        var curMagic = GetCurMagic();

        if (curMagic == null)
        {
            return;
        }

        var nextMagic = GetNextMagic();

        if (nextMagic == null)
        {
            SetMaxLevelPropertys();
            return;
        }

        // The current magic, next magic and PropertyItems are read by the same index, so the next
        // array and the row array must be at least as long as the current one.
        for (int i = 0; i < curMagic.Length; ++i)
        {
            // A row is hidden only when both the current and the next first value are 0.
            if (curMagic[i].value[0] == 0 && nextMagic[i].value[0] == 0)
            {
                PropertyItems[i].gameObject.SetActive(false);
            }
            else
            {
                string magicName = string.Empty;
                string curValueDesc = string.Empty;
                string nextValueDesc = string.Empty;
                string magicDesc = UIHelper.GetMagicDesc(curMagic[i], false);
                magicDesc = UIHelper.ClearColorSymbol(magicDesc);
                // Each description is split on '+' into a name and a value. When both sides split
                // into two parts, the name comes from the next value.
                string[] curString = magicDesc.Split('+');
                string nextMagicDesc = UIHelper.GetMagicDesc(nextMagic[i], false);
                nextMagicDesc = UIHelper.ClearColorSymbol(nextMagicDesc);
                string[] nextString = nextMagicDesc.Split('+');
                if (curString.Length == 2)
                {
                    magicName = curString[0];
                    curValueDesc = curString[1];
                }
                if (nextString.Length == 2)
                {
                    magicName = nextString[0];
                    nextValueDesc = nextString[1];
                }
                PropertyItems[i].gameObject.SetActive(true);
                PropertyItems[i].SetData(magicName, curValueDesc, nextValueDesc);

                // On a star change, each visible row gets an effect. Existing effects are reused
                // by index, and more are cloned from the first one when rows outnumber them. Each
                // is shifted 190 units right of the row.
                if (mLastStar >= 0 && mLastStar != CurConfigData.Star && mMagicAddEffects.Count > 0)
                {
                    GameObject effectObj = null;
                    if (i < mMagicAddEffects.Count)
                    {
                        effectObj = mMagicAddEffects[i];
                    }
                    else
                    {
                        effectObj = UIBase.Instantiate(mMagicAddEffects[0], mMagicAddEffects[0].transform.parent, mMagicAddEffects[0].name);
                        mMagicAddEffects.Add(effectObj);
                    }
                    effectObj.SetActive(false);
                    var tempPos = effectObj.transform.parent.InverseTransformPoint(PropertyItems[i].transform.position);
                    tempPos.x += 190f;
                    effectObj.transform.localPosition = tempPos;
                    effectObj.SetActive(true);
                }
            }
        }
        PropertyView.ResetPosition();
    }

    /// <summary>
    /// Shows the current value only. Rows with a 0 first value, or whose description does not split
    /// into two parts, are not activated.
    /// </summary>
    private void SetMaxLevelPropertys()
    {
        var curMagic = GetCurMagic();
        for (int i = 0; i < curMagic.Length; ++i)
        {
            if (curMagic[i].value[0] == 0)
            {
                PropertyItems[i].gameObject.SetActive(false);
            }
            else
            {
                string magicDesc = UIHelper.GetMagicDesc(curMagic[i], false);
                magicDesc = UIHelper.ClearColorSymbol(magicDesc);
                string[] tempZone = magicDesc.Split('+');
                if (tempZone.Length == 2)
                {
                    PropertyItems[i].gameObject.SetActive(true);
                    PropertyItems[i].SetData(tempZone[0], tempZone[1], string.Empty);
                }
            }
        }
        PropertyView.ResetPosition();
    }

    /// <summary>
    /// The cost item comes from the next config's GDPL, which must split into 4 parts. The prop
    /// item is created once and then re-initialised. The count is shown in red when the bag holds
    /// fewer than Count, white otherwise. With no next config, the operation area is hidden and the
    /// max-level object is shown.
    /// </summary>
    private void SetCost()
    {
        WingSystemSettingData data = NextConfigData;
        if (data != null)
        {
            var vec = data.GDPL.Split(',');
            if (vec.Length != 4)
            {
                Debug.Log("GDPL setting is invalid");
                return;
            }
            
            ItemIndex itemIndex = UIHelper.Parse2ItemIndex(vec);

            Item item = Item.CreateItem(itemIndex);
            if(mCostPropItem == null)
            {
                mCostPropItem = UIPropItemMgr.Instance.GetPropItem(GodSystemUI, CostItemObj.transform, Vector3.zero, "item", "NGUI", false);
            }
            item.IsTrak = true;
            mCostPropItem.Init(item);
            mCostPropItem.FastSetClickDefault();
            
            int bagCount = ItemManager.instance.GetItemNumInBag(itemIndex);
            if (bagCount < data.Count)
            {
                CostItemNumLabel.text = string.Format("[FF0000]{0}/{1}[-]", bagCount, data.Count);
            }
            else
            {
                CostItemNumLabel.text = string.Format("[FFFFFF]{0}/{1}[-]", bagCount, data.Count);
            }
        }
        else
        {
            UpgradeOperateObj.SetActive(false);
            MaxUpgradeObj.SetActive(true);
        }
    }

    private void SetFightPower()
    {
        FightPowerLabel.bitmapFont = UIManager.Instance.mFightFont;
        FightPowerLabel.text = Global.BattlePointChange(GetBattlePoint(), 1);
    }

    /// <summary>
    /// The model is resolved from the config's Model, the Npc's sex (0 without an Npc) and the
    /// equip part. It is reloaded only when the bundle or resource name differs from the current
    /// load.
    /// </summary>
    private void SetModel()
    {
        int sex = Player.me.GetNpc() != null ? Player.me.GetNpc().sex : 0;
        ePlayerActorEquipPart part = GetActorEquipPart();
        string resName = ItemSetting.ResId2Name(CurConfigData.Model, sex, (int)part);

        if(string.IsNullOrEmpty(resName))
        {
            return;
        }

        string abName = ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)Player.me.GetFactionId(), 1, part, resName);

        if (ModelLoader.CurLoadData == null || (!ModelLoader.CurLoadData.ModelAbName.Equals(abName) || !ModelLoader.CurLoadData.ModelResName.Equals(resName)))
        {
            UIAddModelWithEffect.ModelWithEffectData loadData = new UIAddModelWithEffect.ModelWithEffectData();
            loadData.ModelTex = ModelTex;
            loadData.ModelAbName = abName;
            loadData.ModelResName = resName;
            SetModelLoaderArgs(loadData);

            ModelLoader.LoadModelAndEffect(loadData);
        }
    }

    protected virtual void SetModelLoaderArgs(UIAddModelWithEffect.ModelWithEffectData loadData)
    {
        
    }

    public void OnAutoBuyMaterail()
    {
        OnCheckBox(!mIsAutoBuy);
    }

    /// <summary>
    /// With no next config, nothing happens. When short of items and auto-buy is off, it shows the
    /// item tip instead of upgrading; otherwise it calls Upgrade.
    /// </summary>
    public void OnUpgrade()
    {
        if(NextConfigData != null)
        {
            var vec = NextConfigData.GDPL.Split(',');
            ItemIndex itemIndex = UIHelper.Parse2ItemIndex(vec);
            int bagCount = ItemManager.instance.GetItemNumInBag(itemIndex);
            if(bagCount < NextConfigData.Count)
            {
                if (!mIsAutoBuy)
                {
                    UIManager.Instance.ShowTips(Item.CreateItem(itemIndex));
                }
                else
                {
                    Upgrade(mIsAutoBuy);
                }
            }
            else
            {
                Upgrade(mIsAutoBuy);
            }
        }
    }

    public void OnAutoUpgrade()
    {
        AutoUpgrade(!mIsAutoUpgrade);
    }
    #endregion

    #region 升级
    /// <summary>
    /// Empty here; subclasses send the actual request.
    /// </summary>
    protected virtual void Upgrade(bool isAutoBuy)
    { }

    private void OnCheckBox(bool isAutoBuy)
    {
        mIsAutoBuy = isAutoBuy;
        AutoBuyCheckBoxSpr.gameObject.SetActive(isAutoBuy);
    }

    /// <summary>
    /// Turning auto upgrade on sends the first request immediately and switches the label text.
    /// </summary>
    private void AutoUpgrade(bool isAutoUpgrade)
    {
        mIsAutoUpgrade = isAutoUpgrade;
        if (mIsAutoUpgrade)
        {
            Upgrade(mIsAutoBuy);
            AutoUpgradeLabel.text = "停止進階";
        }
        else
        {
            AutoUpgradeLabel.text = "自動進階";
        }
    }

    /// <summary>
    /// On success, it plays the progress audio and refreshes. Auto upgrade then stops if the panel
    /// is inactive, or if the config object changed to one with wardrobe ids; otherwise it sends
    /// the next request. On failure, auto upgrade stops, and the currency prompt for LACK_MONEY
    /// appears only when auto upgrade was off.
    /// </summary>
    protected virtual void OnUpGradeResult(int result)
    {
        if (result == (int)EC_LUAEQUIP_UPGRADE_RESULT.EC_LUAEQUIP_RESULT_SUCCESS)
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayAudioById(mAddProgessAudioID);

            var oldConfig = CurConfigData;
            RefreshUI();
            if (mIsAutoUpgrade)
            {
                // Uses reference equality because RefreshUI replaces CurConfigData with a
                // different table entry when the level moves.
                if (!gameObject.activeSelf || (!object.ReferenceEquals(CurConfigData, oldConfig) && CurConfigData.wardrobeId != null))
                {
                    AutoUpgrade(false);
                }
                else
                {
                    Upgrade(mIsAutoBuy);
                }
            }
        }
        else
        {
            if (mIsAutoUpgrade)
            {
                AutoUpgrade(false);
            }
            else
            {
                if (result == (int)EC_LUAEQUIP_UPGRADE_RESULT.EC_LUAEQUIP_RESULT_LACK_MONEY)
                {
                    UIManager.Instance.ShowEcNumNotEnough(eCurrencyType.EC_TYPE_XIANYU, "貨幣不足請儲值");
                }
            }
        }
    }
    #endregion
}
