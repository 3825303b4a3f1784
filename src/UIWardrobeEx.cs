/*
 * Runs the wardrobe window for clothes and mounts. The window has a left list of appearance
 * entries filtered by the player's job and by a normal or priceless tab. A middle panel shows
 * stars, skills, validity and an action button, and a right panel shows current and next-level
 * attributes with their material cost. A colour page recolours a preview model. OpenWindow
 * registers the Messenger and message-box listeners that CloseWindow removes, and the base window
 * calls InitPage on tab changes. Selecting an entry sets nSelectId, rebuilds a render-to-texture
 * preview through coroutines and redraws the panels, while clicks are routed by object names that
 * the refresh methods rewrite to match each entry's state.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Most inspector-assigned widget fields below are dereferenced without null checks, so each one
/// must be wired in the prefab before the window opens.
/// </summary>
public class UIWardrobeEx : UIBase
{
    public UIBaseWindowEx mBaseWindow;
    public UIGrid mLeftGrid;
    public UIScrollView mScrollView;
    public WardrobeScrolview mTempItem;
    public UIToggle[] leftTabs;
    public GameObject mItemPage;
    public GameObject mColorPage;
    public UISprite[] mPreviewColSpr;
    public UIToggle[] mPreColToggles;
    public GameObject partBtns;
    public UIToggle[] mainColorParts;
    public UIToggle[] subColorParts;//0颜色一1颜色二
    public UISlider mMainBar;
    public UISlider mSaturationBar;
    public UISlider mBrightnessBar;
    public UILabel mSatBarNum;
    public UILabel mBrightBarNum;

    public UIPropItem mColorCostItem;

    /// <summary>
    /// Opened by ShowTimeTip with the current wardrobe type and selected id when renewing an entry
    /// costs an item.
    /// </summary>
    public ContinueTimeTip TimeTipPanel;

    public UIMainGeneralItem mColorBtn;
    public UIMainGeneralItem mActiveCondition;
    public UILabel mTimeLab;
    public UIMainGeneralItem mActBtn;
    public GameObject mContinueTimeBtn;

    public UITexture mModeltex;

    public GameObject notShowInColorPage;
    public UITexture mBgTex;

    /// <summary>
    /// Used both to build the effect load path and to recognise the loaded object in
    /// EffectResourceLoadCallback.
    /// </summary>
    private const string UpStarEffectResName = "shenxing";
    private static string ContinueTimeTipKey = "ContinueTimeTipKey";
    /// <summary>
    /// Each key is placed in ItmTipInfo.contentCallback and registered in OpenWindow, so confirming
    /// that item-tip dialog calls ActiveTip, ColorTip or HairColorTip with the button result.
    /// </summary>
    private static string ActiveClothesTipKey = "ActiveClothesTipKey";
    private static string ColorClothesTipKey = "ColorClothesTipKey";
    private static string HairColorTipKey = "HairColorTipKey";
    /// <summary>
    /// Shown by ActiveCallBack after the server confirms an activation, with EquipCallBack as its
    /// action.
    /// </summary>
    public UIWardrobeActiveComponent m_activeTips;
    /// <summary>
    /// Filled in asynchronously by EffectResourceLoadCallback, so it stays null until the effect
    /// loads and every use checks for that.
    /// </summary>
    private GameObject mUpStarEffect;

    /// <summary>
    /// Id of the entry shown in the middle panel, -1 until the first selection; every Apply request
    /// and the skill popup read it instead of _curSelectItem.
    /// </summary>
    private int nSelectId = -1;
    /// <summary>
    /// Decides which mesh colour the sliders edit and which coloration table prices the dye.
    /// </summary>
    private eColorType curColorType = eColorType.eClothes1;
    /// <summary>
    /// True while the second left tab (priceless entries) is shown; SwitchLeftPage uses it to
    /// re-open the same tab.
    /// </summary>
    private bool curShowPriceLess = false;
    private WardrobeScrolview _curSelectItem = null;
    /// <summary>
    /// InitPage compares the requested type with this to skip rebuilding when the same function tab
    /// is chosen again.
    /// </summary>
    private eFunctionType curOpenType;
    /// <summary>
    /// Remembered main-slider positions for clothes part one and two, written in OnMainColorUpdate
    /// and restored by RefreshMainColorSlider when the part toggle changes.
    /// </summary>
    private float m_curCloth1ColorValue = 1.0f;
    private float m_curCloth2ColorValue = 1.0f;
    /// <summary>
    /// Colours sent with activation and dye requests; InitPage seeds them from the player's current
    /// mesh, and presets, slider changes or ChangeClothesColor overwrite them.
    /// </summary>
    private Color targetColor;
    private Color targetSecondColor;

    /// <summary>
    /// Wardrobe category used as the key for every WardrobeSetting lookup and every
    /// Player.me.mWardrobe call.
    /// </summary>
    private KE_WardrobeType _curType;
    /// <summary>
    /// Sorted entries backing the left grid; InitItemCallBack indexes it by row, so it must be
    /// rebuilt before the grid.
    /// </summary>
    private List<WardrobeSetting.KWardrobeData> dataList;

    /// <summary>
    /// Handle for the background texture loaded in OpenWindow and released in CloseWindow.
    /// </summary>
    private UITextureContext mBgTexContent;

    #region middle right
    //staticInfo
    public UILabel battlePointLab;
    public UIGrid mTopAttrGrid;
    public UIGrid mBottomAttrGrid;
    public UILabel mBottomBattlePointLab;
    public UILabel mTempAttrLab;

    /// <summary>
    /// Skill slot widgets; widget i shows the entry's skill for slot i + 1, matching the
    /// "skillItem_i" click handling.
    /// </summary>
    public UIMainGeneralItem[] SkillList;
    /// <summary>
    /// One cost widget shared by the activation cost and the next-star upgrade cost, depending on
    /// whether the entry is owned.
    /// </summary>
    public UIPropItem mActiveCostItem;

    /// <summary>
    /// Star sprites for one tier of five levels; index 4 is the fifth star, where S2cStarLvUp puts
    /// the effect on a full tier.
    /// </summary>
    public UISprite[] StarList;
    public GameObject mCannotUpgrade;
    public GameObject mNextAttrObj;
    public GameObject mUpgradeBtn;

    public UISprite curAttrTitle;

    public GameObject SkillInfoObj;//技能描述面板
    public UILabel SkillNameLabel;
    public UILabel SkillDesLabel;
    public UIScrollView CurSkillInfoView;
    public UILabel CurSkillMagicLabel;
    public GameObject NextSkillInfoObj;
    public UIScrollView NextSkillInfoView;
    public UILabel NextSkillMagicLabel;
    #endregion

    #region pageColor

    /// <summary>
    /// Set only by user colour changes or a preset pick and cleared when the main part changes; the
    /// dye button refuses to send a request while it is false.
    /// </summary>
    private bool canDoColor = false;
    #endregion
    #region initPage
    /// <summary>
    /// Base OpenWindow runs first, then listeners are added; CloseWindow removes the same set, so
    /// any listener added here needs a matching removal there.
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        Messenger<KE_WardrobeType, uint>.AddListener("Key_WardrobeActive", ActiveCallBack);
        Messenger<uint>.AddListener("Key_WardrobeEquip", EquipSuccess);
        Messenger<uint>.AddListener("Key_WardrobeUnequip", UnEquip);

        Messenger<uint>.AddListener("Key_WardrobeDoColor", DoColorCallBack);
        Messenger<uint>.AddListener("Key_WardrobeContinueTime", ContinueTimeCallBack);
        Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);

        UIManager.Instance.AddMessageBoxListener(HairColorTipKey, HairColorTip);
        UIManager.Instance.AddMessageBoxListener(ActiveClothesTipKey, ActiveTip);
        UIManager.Instance.AddMessageBoxListener(ColorClothesTipKey, ColorTip);

        Messenger<uint>.AddListener("RemoveItem", RemoveItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
        Messenger<uint, byte>.AddListener("AddItem", AddItem);

        Messenger<uint, byte>.AddListener("Key_WardrobeSetLevel", S2cStarLvUp);
        // Keeps the texture context so CloseWindow can release the background texture.
        mBgTexContent = UIHelper.LoadTex("textures/publictex/ch_bg", "ch_bg", mBgTex);

        // A press on either the thumb or the bar body of any of the three sliders clears
        // isFirstSelect, so the slider change callbacks start recolouring the model.
        UIEventListener.Get(mMainBar.thumb.gameObject).onPress += OnPressMainBar;
        UIEventListener.Get(mSaturationBar.thumb.gameObject).onPress += OnPressMainBar;
        UIEventListener.Get(mBrightnessBar.thumb.gameObject).onPress += OnPressMainBar;

        UIEventListener.Get(mMainBar.gameObject).onPress += OnPressMainBar;
        UIEventListener.Get(mSaturationBar.gameObject).onPress += OnPressMainBar;
        UIEventListener.Get(mBrightnessBar.gameObject).onPress += OnPressMainBar;

        // The base window calls InitPage whenever its function tab changes, which is how the list
        // first gets built.
        mBaseWindow.RefreshEvent = InitPage;
        // Without UIWardrobeExData, Init is not called here, so no page is built from this method.
        UIWardrobeExData tempData = info.mUIData as UIWardrobeExData;
        if (tempData != null)
            mBaseWindow.Init(tempData.mOpenType, false);

        LoadEffect();
        // Red-dot sprites on the left tabs start hidden; ShowLeftTabRedTips turns them on once the
        // data is known.
        for (int i = 0; i < leftTabs.Length; i++)
        {
            UIMainGeneralItem tab = leftTabs[i].GetComponent<UIMainGeneralItem>();
            if (tab != null && tab.mExtSpr != null)
            {
                tab.mExtSpr.enabled = false;
            }
        }
        // mExtObj is optional on this widget, so its width is set only when present.
        if (mActiveCondition.mExtObj)
        {
            mActiveCondition.mExtObj.GetComponent<UISprite>().width = 370;
        }

    }
    /// <summary>
    /// Maps the base window's function type to a wardrobe type and rebuilds the view; Count and any
    /// unhandled type return without changing _curType or redrawing.
    /// </summary>
    private void InitPage(eFunctionType t)
    {
        if (curOpenType == t)
            return;
        // Clears the selection so a row from the previous category is not kept.
        _curSelectItem = null;
        curOpenType = t;
        switch (t)
        {
            case eFunctionType.Cloths:
                _curType = KE_WardrobeType.emWARDROBE_CLOTHES;
                // Clothes start with the colours currently on the player's mesh, so activating
                // without touching the sliders sends the colours already worn.
                targetColor = Player.me.GetNpc().GetActor().GetAvatarMesh().ClothColor;
                targetSecondColor = Player.me.GetNpc().GetActor().GetAvatarMesh().SecondClothColor;
                break;
            case eFunctionType.Horse:
                _curType = KE_WardrobeType.emWARDROBE_HORSE;
                break;
            case eFunctionType.Count:
                return;
            default:
                return;
        }
        ShowInfo();
    }

    /// <summary>
    /// Scans every entry for the player's job and splits "can act" results by label: normal entries
    /// light tab 0 and priceless entries light tab 1. An unowned entry counts if it can be
    /// activated, and an owned one counts if it can be upgraded.
    /// </summary>
    private void ShowLeftTabRedTips()
    {
       bool canActiveOrStarUp = false;
        bool canActive_priceLess = false;

        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
        Dictionary<uint, WardrobeSetting.KWardrobeData> wardDatas = WardrobeSetting.GetWardrobeByJob(_curType, (int)Player.me.GetNpc().job);
        if (wardDatas != null && wardDatas.Count > 0)
        {
            Dictionary<uint, WardrobeSetting.KWardrobeData>.Enumerator it = wardDatas.GetEnumerator();
            while (it.MoveNext())
            {
                // A null item means the entry is not owned yet, so activation rules apply instead
                // of upgrade rules.
                WardrobeItem tempItem = wb.GetItem((uint)it.Current.Value.nId);
                if (tempItem == null)
                {
                    bool canActive = WardrobeSetting.wardItemCanActive(it.Current.Value);
                    if (canActive)
                    {
                        if (it.Current.Value.isPriceLess)
                            canActive_priceLess = true;
                        else
                        {
                            canActiveOrStarUp = true;
                        }
                    }
                }
                else
                {
                    if (WardrobeSetting.wardItemCanUpgrade(it.Current.Value, _curType))
                    {
                        if (it.Current.Value.isPriceLess)
                            canActive_priceLess = true;
                        else
                        {
                            canActiveOrStarUp = true;
                        }
                    }
                }
            }
        }
        // Both tabs are assumed to carry a UIMainGeneralItem with mExtSpr.
        leftTabs[0].GetComponent<UIMainGeneralItem>().mExtSpr.gameObject.SetActive(canActiveOrStarUp);
        leftTabs[1].GetComponent<UIMainGeneralItem>().mExtSpr.gameObject.SetActive(canActive_priceLess);
        // The function tip for clothes is always recomputed for the clothes category, even while
        // the mount page is shown.
        mBaseWindow.SetFuncTipsState(eFunctionType.Cloths, WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_CLOTHES));
    }

    /// <summary>
    /// Returns the left side to the item page through SwitchLeftPage, then refreshes the tab red
    /// dots.
    /// </summary>
    void ShowInfo()
    {
        SwitchLeftPage(false);
        ShowLeftTabRedTips();
    }
    /// <summary>
    /// Rebuilds the left grid for one tab. It loads entries for the job and label, sorts them and
    /// creates one row per entry through InitItemCallBack, then selects the first row.
    /// </summary>
    void RefreshLeftItem(bool isPriceLess)
    {
        Dictionary<uint, WardrobeSetting.KWardrobeData> wardDatas = WardrobeSetting.GetWardrobeByJobAndLabel(_curType, (int)Player.me.GetNpc().job, isPriceLess);
        if (wardDatas == null || wardDatas.Count <= 0)
        {
            // With no entries, a toast is shown and the previous grid and selection stay as they
            // were.
            UIManager.Instance.PushScreenTip("當前沒有該類型外觀");
            return;
        }
        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);

        dataList = new List<WardrobeSetting.KWardrobeData>(wardDatas.Values);
        // dataList must hold the sorted order before InitItem runs, because the callback indexes
        // rows by position.
        dataList = WardrobeSetting.Sort(dataList, _curType);
        UIHelper.InitItem<WardrobeScrolview>(
            mLeftGrid.transform,
            mTempItem,
            dataList.Count,
            InitItemCallBack);
        mLeftGrid.Reposition();
        mScrollView.ResetPosition();
        // The count check above guarantees at least one row, so child 0 exists; it is the first
        // entry in sorted order.
        _curSelectItem = mLeftGrid.GetChild(0).GetComponent<WardrobeScrolview>();

        SelectItem(_curSelectItem);
    }
    /// <summary>
    /// Called once per grid row with its index into dataList.
    /// </summary>
    void InitItemCallBack(WardrobeScrolview item, int index)
    {
        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
        item.UpdateShow(dataList[index], wb);
        // The "btnItem_<id>" name is what OnClickEvent and RemoveItem parse to recover the entry
        // id.
        item.gameObject.name = "btnItem_" + dataList[index].nId;
    }
    /// <summary>
    /// Records the selection, then broadcasts it, rebuilds the preview and refreshes the middle
    /// panels; an unknown id stops after nSelectId is set.
    /// </summary>
    void SelectItem(WardrobeScrolview item)
    {
        if (item == null)
            return;
        _curSelectItem = item;
        nSelectId = _curSelectItem.nId;
        WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(_curType, (uint)_curSelectItem.nId);
        if (data == null)
            return;
        // Broadcasts the chosen id and row to MSG_SelectItem listeners.
        GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem() { selectIdx = item.nId, sender = _curSelectItem });
        ShowModel(data);
        RefreshMiddleInfo(data);
    }
    /// <summary>
    /// Fills the middle panel from ownership and equip state, renaming buttons so OnClickEvent
    /// routes the next click. Owned entries show validity and equip or unequip, unowned ones show
    /// the activation condition and "DoAct". It then redraws stars, skills and the right panel.
    /// </summary>
    void RefreshMiddleInfo(WardrobeSetting.KWardrobeData data)
    {
        mColorBtn.gameObject.SetActive(data.canColor);
        if (data.canColor)
        {
            mColorBtn.mDes.text = "染色";
            // The colour button is renamed back from "GotoFashionPage", which SwitchLeftPage set
            // while the colour page was open.
            mColorBtn.gameObject.name = "GotoColorPage";
            mColorBtn.GetComponent<UIButton>().normalSprite = "btn_rs";
            mColorBtn.mIcon.MakePixelPerfect();
        }

        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
        WardrobeItem item = wb.GetItem((uint)data.nId);
        if (item != null)
        {
            mActiveCondition.gameObject.SetActive(false);
            // A configured timeout of zero or less means the entry never expires, so no renew
            // button is offered.
            if (data.sTimeOut.dwTimeout <= 0)
            {
                mTimeLab.text = "有效期:永久";
                mContinueTimeBtn.gameObject.SetActive(false);
            }
            else
            {
                if (item.GetStatus() == WardrobeItem.StatusType.emWARDROBE_STATUS_EXPIRED)
                {
                    mTimeLab.text = "有效期:已過時";
                }
                else
                {
                    // item.timeOut is a Unix timestamp converted for display as a year-month-day
                    // string.
                    System.DateTime expiry = GameUtils.UnixTimeToDateTime(item.timeOut);
                    mTimeLab.text = "有效期:" + GameUtils.ShowYMDTimeString(expiry);
                }
                mContinueTimeBtn.gameObject.SetActive(true);
                mContinueTimeBtn.name = "DoTime";

            }
            // The equipped entry of the mount category can be unequipped, while the equipped
            // outfit shows no action button at all.
            if (wb.mCurEquipItem != null && item.id == wb.mCurEquipItem.id)
            {
                if (_curType == KE_WardrobeType.emWARDROBE_HORSE)
                {
                    mActBtn.gameObject.SetActive(true);
                    mActBtn.mDes.text = "卸下";
                    mActBtn.gameObject.name = "DoUnEqu";
                }
                else
                {
                    mActBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                mActBtn.gameObject.SetActive(true);
                if (_curType == KE_WardrobeType.emWARDROBE_HORSE)
                {
                    mActBtn.mDes.text = "裝備";
                }
                else
                {
                    mActBtn.mDes.text = "穿戴";
                }
                mActBtn.gameObject.name = "DoEqu";
            }
        }
        else
        {
            // Unowned entries show the activation description and no expiry text.
            mActiveCondition.gameObject.SetActive(true);
            mActiveCondition.mDes.text = data.activeDesc;
            mTimeLab.text = "";

            // Clicking this button then runs the "DoAct" branch of OnClickEvent.
            mActBtn.name = "DoAct";
            mActBtn.mDes.text = "啟動";
            mActBtn.gameObject.SetActive(true);
            mContinueTimeBtn.gameObject.SetActive(false);
        }

        ShowMidleStars(data);
        ShowMiddleSkill(data);
        RefreshRightInfo(data);
    }
    /// <summary>
    /// Loads the star-up effect asynchronously and passes this window as the callback argument.
    /// </summary>
    private void LoadEffect()
    {
        ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(this, Global.getUIEffectPath(UpStarEffectResName), UpStarEffectResName,
            new ResourceLoadCallback(EffectResourceLoadCallback), this);
    }
    /// <summary>
    /// Static loader callback; the window arrives in arg, so the callback still works if the
    /// instance has been destroyed.
    /// </summary>
    private static void EffectResourceLoadCallback(Object obj, string abName, string resName, object arg)
    {
        UIWardrobeEx uiWardrobe = arg as UIWardrobeEx;
        // Unity's bool conversion is false for a destroyed window, in which case the loaded object
        // is destroyed instead of parented.
        if (uiWardrobe)
        {
            GameObject target = obj as GameObject;
            if (resName.Equals(UpStarEffectResName))
            {
                uiWardrobe.mUpStarEffect = target;
                // Parked under the first star until S2cStarLvUp moves it to the star that just
                // lit.
                uiWardrobe.mUpStarEffect.transform.parent = uiWardrobe.StarList[0].transform;
            }
            target.transform.localScale = Vector3.one;
            target.SetActive(false);
            UIPanel panel = NGUITools.FindInParents<UIPanel>(target);
            for (int i = 0; i < target.transform.childCount; i++)
            {
                ParticleSystem ps = target.transform.GetChild(i).GetComponent<ParticleSystem>();
                if (ps)
                {
                    // Adds the panel's order plus 2 to each child particle's own order so
                    // particles draw above the panel; for example, panel order 10 and particle
                    // order 0 give 12.
                    ps.GetComponent<Renderer>().sortingOrder += panel.sortingOrder + 2;
                }
            }
            resetUIParticleSize(target.transform);
        }
        else
        {
            Object.Destroy(obj);
        }
    }

    /// <summary>
    /// Shows the star row only for owned entries that can gain stars. Stars are shown modulo five
    /// with the tier sprite from GetStarName.
    /// </summary>
    void ShowMidleStars(WardrobeSetting.KWardrobeData data)
    {
        if (!data.CanBeUpStar)
        {
            StarList[0].transform.parent.gameObject.SetActive(false);
            if (mUpStarEffect != null)
                mUpStarEffect.SetActive(false);
            return;
        }
        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
        WardrobeItem item = wb.GetItem((uint)data.nId);
        if (item == null)
        {
            StarList[0].transform.parent.gameObject.SetActive(false);
            if (mUpStarEffect != null)
                mUpStarEffect.SetActive(false);
            return;
        }
        StarList[0].transform.parent.gameObject.SetActive(true);

        int level = item != null ? item.GetLevel() : 0;
        // Worked example: level 7 gives mod 2, so stars 0 and 1 show; level 10 gives mod 0, so all
        // five show; level 0 shows none.
        int mod = level % 5;
        for (int i = 0; i < StarList.Length; i++)
        {
            if (mod == 0)
            {
                if (level != 0)
                {
                    StarList[i].gameObject.SetActive(true);
                    StarList[i].spriteName = WardrobeSetting.GetStarName(level);
                }
                else
                {
                    StarList[i].gameObject.SetActive(false);
                    StarList[i].spriteName = "";
                }
            }
            else
            {
                if (i < mod)
                {
                    StarList[i].gameObject.SetActive(true);
                    StarList[i].spriteName = WardrobeSetting.GetStarName(level);
                }
                else
                {
                    StarList[i].gameObject.SetActive(false);
                    StarList[i].spriteName = "";
                }
            }
        }
    }
    /// <summary>
    /// Server reply to a star upgrade; plays the effect on the star that just lit, then redraws
    /// skills, attributes and stars for that entry.
    /// </summary>
    private void S2cStarLvUp(uint id, byte level)
    {
        // Example: level 5 gives mod 0, so the effect goes on the fifth star (index 4); level 3
        // goes on index 2.
        int mod = level % 5;
        
        
        if (mUpStarEffect != null)
        {
            mUpStarEffect.SetActive(false);
            if (mod == 0)
            {
                // The effect is deactivated before reparenting and reactivated at the new star's
                // origin, which restarts it.
                mUpStarEffect.transform.SetParent( StarList[4].transform) ;
            }
            else
            {
                mUpStarEffect.transform.SetParent(StarList[mod - 1].transform);
            }
            mUpStarEffect.transform.localPosition = Vector3.zero;
            mUpStarEffect.SetActive(true);
                
        }
        // Looks up by the reply's id under the current category, so the panels show that entry
        // even if another is selected.
        WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(_curType, id);
        ShowMiddleSkill(data);
        RefreshRightInfo(data);
        ShowMidleStars(data);
    }

    /// <summary>
    /// Fills each skill slot for the entry's magic type at the current level and hides slots with
    /// no data. A slot that is still locked shows a star count and star sprite for its unlock
    /// level.
    /// </summary>
    void ShowMiddleSkill(WardrobeSetting.KWardrobeData data)
    {
        if (!data.CanBeUpStar)
        {
            for (int i = 0; i < SkillList.Length; i++)
            {
                SkillList[i].gameObject.SetActive(false);
            }
            return;
        }
        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
        WardrobeItem item = wb.GetItem((uint)data.nId);

        // Unowned entries are looked up at level 1, so the skills they would have after activation
        // are shown.
        int level = item != null ? item.GetLevel() : 1;

        for (int i = 0; i < SkillList.Length; i++)
        {
            // Slot numbers start at 1, hence i + 1.
            WardrobeSetting.KWardrobeskillShowData sdata = WardrobeSetting.GetSKillDataByLevel(data.nMagicType, i + 1, level);
            if (sdata != null)
            {
                FightSkill skill = FightSkillManager.instance.GetSkill(sdata.nSkillId);
                DynamicAtlasMgr.Instance.SetUISprite(SkillList[i].mIcon, skill.GetSkillIcon());
                SkillList[i].mDes.text = skill.GetFightSkillName();

                if (item == null)
                {
                    SkillList[i].mExtSpr.gameObject.SetActive(true);
                    // The unlock level is shown as stars within its tier: 10 gives 5 stars and 7
                    // gives 2.
                    int starCount = sdata.nReqUnLockLevel % 5 == 0 ? 5 : sdata.nReqUnLockLevel % 5;
                    SkillList[i].mExtLabel.gameObject.SetActive(true);
                    SkillList[i].mExtLabel.text = "x" + starCount + " 可解鎖";
                    SkillList[i].mExtObj.GetComponent<UISprite>().spriteName = WardrobeSetting.GetStarName(sdata.nReqUnLockLevel);
                }
                else
                {
                    // The lock overlay shows only while the owned level is below the unlock level.
                    SkillList[i].mExtSpr.gameObject.SetActive(level < sdata.nReqUnLockLevel);
                    if (sdata.nReqUnLockLevel > level)
                    {
                        int starCount = sdata.nReqUnLockLevel%5==0? 5:sdata.nReqUnLockLevel%5;
                        SkillList[i].mExtLabel.gameObject.SetActive(true);
                        SkillList[i].mExtLabel.text = "x" + starCount + " 可解鎖";
                        SkillList[i].mExtObj.GetComponent<UISprite>().spriteName = WardrobeSetting.GetStarName(sdata.nReqUnLockLevel);
                    }
                    else
                    {
                        SkillList[i].mExtLabel.gameObject.SetActive(false);
                    }
                }
                SkillList[i].gameObject.SetActive(true);
            }
            else
            {
                SkillList[i].gameObject.SetActive(false);
            }
        }
    }

    public void CloseSkillInfoPanel()
    {
        SkillInfoObj.SetActive(false);
    }
    /// <summary>
    /// Opens the skill popup for a 1-based slot of the selected entry. It shows the current skill
    /// text and either its unlock requirement in red or the next skill step.
    /// </summary>
    void OnClickSkillItem(int slot)
    {
        WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(_curType, (uint)nSelectId);
        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
        WardrobeItem item = wb.GetItem((uint)nSelectId);
        // Unowned entries use level 1, as ShowMiddleSkill does.
        int level = item != null ? item.GetLevel() : 1;

        SkillInfoObj.SetActive(true);
        WardrobeSetting.KWardrobeskillShowData sdata = WardrobeSetting.GetSKillDataByLevel(data.nMagicType, slot, level);
        FightSkill skill = FightSkillManager.instance.GetSkill(sdata.nSkillId);
        SkillNameLabel.text = string.Format(StringsMgr.GetString("UISKILLPOINTSKLNAME"), skill.GetFightSkillName(), sdata.nSkillLevel);
        SkillDesLabel.text = skill.GetStaticDes();

        string curInfo = UIHelper.GetSklDescWithChild(sdata.nSkillId, sdata.nSkillLevel).TrimStart(new char[] { '\n' });
        int unlockCount = 0;
        // Stars lit within the current tier: level 5 gives 5 and level 6 gives 1; an unowned entry
        // is forced back to 0 below.
        if (level > 0)
        {
            unlockCount = level % 5 == 0 ? 5 : level % 5;
        }
        if (item == null)
        {
            unlockCount = 0;
        }
        // When the slot is still locked, the popup shows the requirement in red and hides the
        // next-step section.
        if (sdata.nReqUnLockLevel > level)
        {
            CurSkillMagicLabel.transform.GetChild(0).gameObject.SetActive(true);
            CurSkillMagicLabel.text ="[ff0000]外觀        x" + unlockCount + "[-]\n" + curInfo;
            CurSkillMagicLabel.transform.GetChild(0).GetComponent<UISprite>().spriteName = WardrobeSetting.GetStarName(level);
            NextSkillInfoObj.SetActive(false);
        }
        else
        {
            CurSkillMagicLabel.text = curInfo;
            CurSkillMagicLabel.transform.GetChild(0).gameObject.SetActive(false);
            NextSkillInfoObj.SetActive(true);
            // The next step is looked up as slot + 1 at level 1; null means there is no further
            // step.
            WardrobeSetting.KWardrobeskillShowData rData = WardrobeSetting.GetSKillDataByLevel(data.nMagicType, slot + 1, 1, true);
            if (rData == null)
            {
                NextSkillMagicLabel.text =string.Format("[ffffff]已達到最高等級[-]");
                NextSkillMagicLabel.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                string nextInfo = UIHelper.GetSklDescWithChild(rData.nSkillId, rData.nSkillLevel).TrimStart(new char[] { '\n' });
                int nextLevel = level + 1;
                // Next level's stars within its tier: level 4 gives nextLevel 5, so 5; level 5
                // gives nextLevel 6, so 1.
                int unlockCount1 = nextLevel>0&&  nextLevel % 5 == 0 ? 5 : nextLevel%5;
                NextSkillMagicLabel.text = "[ff0000]外觀        x" + unlockCount1 + "解鎖[-]\n" + nextInfo;
                NextSkillMagicLabel.transform.GetChild(0).gameObject.SetActive(true);
                NextSkillMagicLabel.transform.GetChild(0).GetComponent<UISprite>().spriteName = WardrobeSetting.GetStarName(nextLevel);
            }
            NextSkillInfoView.ResetPosition();
        }
        CurSkillInfoView.ResetPosition();
    }


    /// <summary>
    /// Shows current (or, for unowned entries, level-0 activation) attributes and battle point on
    /// top. Below it shows the next level's attributes and upgrade cost, or a "cannot upgrade"/"max
    /// level" label. Unowned entries show the activation cost instead.
    /// </summary>
    void RefreshRightInfo(WardrobeSetting.KWardrobeData data)
    {
        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
        WardrobeItem item = wb.GetItem((uint)data.nId);

        byte level = 0;
        if (item != null)
        {
            level = (byte)item.GetLevel();
        }

        if (item != null)
        {
            curAttrTitle.spriteName = "font_dqdj";
        }
        else
        {
            curAttrTitle.spriteName = "font_jhsx";
        }
        curAttrTitle.MakePixelPerfect();

        mTopAttrGrid.ShowChildren(false);
        // Unowned entries use level 0, whose magic data is shown under the activation title.
        WardrobeSetting.KWardrobeMagicData mData = WardrobeSetting.GetMagicData(data.nMagicType, level);
        for (int i = 0; i < mData.sMagicAttrib.Length; i++)
        {
            string s = UIHelper.GetMagicDesc(mData.sMagicAttrib[i]);
            // Attributes with an empty description are skipped in the top list only.
            if (!string.IsNullOrEmpty(s))
            {
                GameObject obj = mTopAttrGrid.AddChildFromTemplate(mTempAttrLab.gameObject, i.ToString());
                UILabel lab = obj.GetComponent<UILabel>();
                lab.text = s ;
            }
        }
        mTopAttrGrid.Reposition();
        battlePointLab.bitmapFont = UIManager.Instance.mFightFont;
        battlePointLab.text = Global.BattlePointChange(mData.nBattlePoint, 1);

        if (item != null)
        {
            mActiveCostItem.gameObject.SetActive(false);
            // Entries that cannot gain stars and expired entries both end at the "cannot upgrade"
            // label.
            if (!data.CanBeUpStar || item.GetStatus() == WardrobeItem.StatusType.emWARDROBE_STATUS_EXPIRED)
            {
                mCannotUpgrade.SetActive(true);
                mCannotUpgrade.GetComponent<UILabel>().text = "不可升級";
                mNextAttrObj.SetActive(false);
                mUpgradeBtn.SetActive(false);
            }
            else
            {
                mBottomAttrGrid.ShowChildren(false);
                // A null result for level + 1 means the entry is at its highest level.
                WardrobeSetting.KWardrobeMagicData nextData = WardrobeSetting.GetMagicData(data.nMagicType, (byte)(item.GetLevel() + 1));
                if (nextData != null)
                {
                    mBottomBattlePointLab.bitmapFont = UIManager.Instance.mFightFont;
                    mBottomBattlePointLab.text = Global.BattlePointChange(nextData.nBattlePoint, 1);

                    for (int i = 0; i < nextData.sMagicAttrib.Length; i++)
                    {
                        GameObject obj = mBottomAttrGrid.AddChildFromTemplate(mTempAttrLab.gameObject, i.ToString());
                        UILabel lab = obj.GetComponent<UILabel>();
                        lab.text = UIHelper.GetMagicDesc(nextData.sMagicAttrib[i]);
                    }
                    mBottomAttrGrid.Reposition();

                    mCannotUpgrade.SetActive(false);
                    mUpgradeBtn.SetActive(true);

                    // The upgrade cost reuses mActiveCostItem, shown again here after being hidden
                    // above.
                    SetUpgradeCostItem(nextData.mCostItem);
                    mNextAttrObj.SetActive(true);
                }
                else
                {
                    mCannotUpgrade.SetActive(true);
                    mCannotUpgrade.GetComponent<UILabel>().text = "等級已滿";
                    mNextAttrObj.SetActive(false);
                    mUpgradeBtn.SetActive(false);
                }
            }
        }
        else
        {
            mCannotUpgrade.SetActive(false);
            mNextAttrObj.SetActive(false);
            mUpgradeBtn.SetActive(false);
            // Unowned entries show the activation material in the same shared cost widget.
            SetActiveCostItem(data);
        }
        // The grid holding the upgrade button is repositioned so hidden siblings leave no gaps.
        mUpgradeBtn.transform.parent.GetComponent<UIGrid>().Reposition();
    }
    /// <summary>
    /// Shows the activation material with bag count over required count; for example, 3 in the bag
    /// against 5 required renders red "3/5", and 5 or more renders green.
    /// </summary>
    private void SetActiveCostItem(WardrobeSetting.KWardrobeData data)
    {
        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);

        var activeCost = data.ActiveStuffItem;
        // An nGenre of zero or less means activation needs no item, so the widget is hidden.
        if (data.ActiveStuffItem.nGenre > 0)
        {
            mActiveCostItem.gameObject.SetActive(true);
            mActiveCostItem.Init(activeCost);
            mActiveCostItem.FastSetClickDefault();
            int num = ItemManager.instance.GetItemNumInBag(data.ActiveStuffItem);
            if (num < data.CostItemNum)
            {
                mActiveCostItem.mNumLabel.text = string.Format("[ff0000]{0}/{1}[-]", num, data.CostItemNum);
            }
            else
            {
                mActiveCostItem.mNumLabel.text = string.Format("[00ff00]{0}/{1}[-]", num, data.CostItemNum);
            }
            mActiveCostItem.showCountBg(true, 0);
        }
        else
        {
            mActiveCostItem.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Same display as SetActiveCostItem, but for the next-star material taken from magic data.
    /// </summary>
    private void SetUpgradeCostItem(CommonMaterialData data)
    {
        if (data.itemIndex.nGenre > 0)
        {
            mActiveCostItem.gameObject.SetActive(true);
            mActiveCostItem.Init(data);
            mActiveCostItem.FastSetClickDefault();
            int num = ItemManager.instance.GetItemNumInBag(data.itemIndex);
            if (num < data.materialNum)
            {
                mActiveCostItem.mNumLabel.text = string.Format("[ff0000]{0}/{1}[-]", num, data.materialNum);
            }
            else
            {
                mActiveCostItem.mNumLabel.text = string.Format("[00ff00]{0}/{1}[-]", num, data.materialNum);
            }
            mActiveCostItem.showCountBg(true, 0);
        }
        else
        {
            mActiveCostItem.gameObject.SetActive(false);
        }
    }

    #endregion

    #region pagecolor
    /// <summary>
    /// Opens or closes the colour page; on open it re-selects the main part matching curColorType
    /// so the sliders and cost are set up again.
    /// </summary>
    void ShowColorPage(bool showColorPage)
    {
        SwitchLeftPage(showColorPage);

        if (showColorPage)
        {
            // Toggle 0 is the clothes part and toggle 1 is hair, the indices parsed in
            // MainPartValueChange.
            if (curColorType != eColorType.eHair)
            {
                mainColorParts[0].ForceChangeValue(true);
            }
            else
            {
                mainColorParts[1].ForceChangeValue(true);
            }
        }
    }

    /// <summary>
    /// Shows or hides the preset colour toggles. When shown, it paints them from the entry's
    /// preview colours and, for unowned clothes, picks the first preset. The setting argument must
    /// be non-null when show is true.
    /// </summary>
    void ShowPreviewCol(bool show = true, WardrobeSetting.KWardrobeData WardRobeSetting = null)
    {
        for (int i = 0; i < mPreColToggles.Length; i++)
        {
            mPreColToggles[i].value = false;
        }

        GameObject coloByCreeObj = mPreColToggles[0].transform.parent.gameObject;
        if (coloByCreeObj.activeSelf != show)
            coloByCreeObj.SetActive(show);
        if (show)
        {
            //预设的皮肤颜色展示，可以一键染色
            for (int i = 0; i < mPreviewColSpr.Length; i++)
            {
                mPreviewColSpr[i].color = WardRobeSetting.previewColor[i];
            }
            WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_CLOTHES);
            if (!wb.mDicWardrobeItems.ContainsKey((uint)WardRobeSetting.nId))
            {
                // Setting false then true makes the toggle change, so PreviewColorChange applies
                // the first preset colours to the model.
                mPreColToggles[0].value = false;
                mPreColToggles[0].value = true;
            }
        }
    }

    /// <summary>
    /// Sets the saturation and brightness bars from the entry's defaultSaturation and writes both
    /// as percentages, for example 0.75 becomes "75%".
    /// </summary>
    void SetDefaultSV(WardrobeSetting.KWardrobeData wardrobeSetting)
    {
        //亮度 饱和度
        mSaturationBar.value = wardrobeSetting.defaultSaturation;
        mBrightnessBar.value = wardrobeSetting.defaultSaturation;

        mSatBarNum.text = string.Format("{0}%", Mathf.RoundToInt(mSaturationBar.value * 100));
        mBrightBarNum.text = string.Format("{0}%", Mathf.RoundToInt(mBrightnessBar.value * 100));
    }
    /// <summary>
    /// Toggles between the item list and the colour page and hides widgets flagged as not shown in
    /// colour mode. Returning to the list re-activates the tab that was open.
    /// </summary>
    void SwitchLeftPage(bool showColor)
    {
        mItemPage.SetActive(!showColor);
        mColorPage.SetActive(showColor);

        if (!showColor) //show item page
        {
            if (curShowPriceLess)
                leftTabs[1].ForceChangeValue(true);
            else
                leftTabs[0].ForceChangeValue(true);
        }
        else
        {
            // While the colour page is open, the same button is renamed to "GotoFashionPage" so
            // the next click leads back.
            mColorBtn.mDes.text = "時裝";
            mColorBtn.gameObject.name = "GotoFashionPage";
            mColorBtn.GetComponent<UIButton>().normalSprite = "btn_sz03";
            mColorBtn.mIcon.MakePixelPerfect();
        }
        notShowInColorPage.gameObject.SetActive(!showColor);
    }
    #endregion
    #region button Event

    /// <summary>
    /// Routes clicks by the text before the first '_' in the clicked object's name, so renaming a
    /// button in the refresh methods changes what it does.
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);

        // Names such as "btnItem_12" or "skillItem_0" carry a number after the underscore, which
        // some branches parse.
        string[] names = obj.name.Split('_');
        switch (names[0])
        {
            case "btnItem":
                {
                    WardrobeScrolview item = obj.GetComponent<WardrobeScrolview>();
                    // Clicking the already selected row does nothing, which avoids rebuilding the
                    // preview.
                    if (_curSelectItem == null || _curSelectItem.nId != item.nId)
                        SelectItem(item);
                }
                break;
            case "GotoColorPage":
                {
                    ShowColorPage(true);
                }
                break;
            case "GotoFashionPage":
                {
                    ShowColorPage(false);
                }
                break;
            case "DoAct":
                {
                    WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(_curType, (uint)nSelectId);
                    if (data == null)
                        return;
                    // A required item opens a confirm dialog with the bag count; otherwise
                    // activation is requested at once through ActiveTip.
                    if (data.ActiveStuffItem.nGenre > 0)
                    {
                        int num = ItemManager.instance.GetItemNumInBag(data.ActiveStuffItem);
                        ItmTipInfo tipInfo = new ItmTipInfo();
                        if (curOpenType == eFunctionType.Horse)
                        {
                            tipInfo.titleStr = "啟動坐騎";
                        }
                        else
                        {
                            tipInfo.titleStr = "啟動時裝";
                        }
                        tipInfo.content = string.Format("啟動[00ff00]{0}[-]需要消耗", ItemManager.GetColorStr(data.strName, data.mQlt));
                        tipInfo.okBtnStr = "啟動";
                        tipInfo.mItem = data.ActiveStuffItem;
                        // Confirming the dialog calls ActiveTip through the key registered in
                        // OpenWindow.
                        tipInfo.contentCallback = ActiveClothesTipKey;
                        if (num < data.CostItemNum)
                        {
                            tipInfo.strLabNum = string.Format("[ff0000]{0}/{1}[-]", num, data.CostItemNum);
                        }
                        else
                        {
                            tipInfo.strLabNum = string.Format("[00ff00]{0}/{1}[-]", num, data.CostItemNum);
                        }
                        UIManager.Instance.ShowItemTipBox(tipInfo);
                    }
                    else
                    {
                        ActiveTip(true);
                    }
                }
                break;
            case "DoEqu":
                {
                    // Equips the selected entry; the result arrives through the
                    // "Key_WardrobeEquip" event.
                    Player.me.mWardrobe.ApplyEquip((byte)_curType, (uint)nSelectId);
                }
                break;
            case "DoUpgrade":
                {
                    // For owned entries, missing materials open the item-search tip instead of
                    // sending the upgrade request.
                    WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
                    WardrobeItem item = wb.GetItem((uint)nSelectId);
                    WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(_curType, (uint)nSelectId);
                    if (item != null)
                    {
                        WardrobeSetting.KWardrobeMagicData nextData = WardrobeSetting.GetMagicData(data.nMagicType, (byte)(item.GetLevel() + 1));
                        int num = ItemManager.instance.GetItemNumInBag(nextData.mCostItem.itemIndex);
                        if (num < nextData.mCostItem.materialNum)
                        {
                            UIManager.Instance.ShowSearchItemTip(nextData.mCostItem.itemIndex);
                            return;
                        }
                    }
                    // The outcome returns as "Key_WardrobeSetLevel", handled by S2cStarLvUp.
                    Player.me.mWardrobe.ApplyStarUpgrade((byte)_curType, (uint)nSelectId);
                }
                break;
            case "DoUnEqu":
                {
                    Player.me.mWardrobe.ApplyUnEquip((byte)_curType, (uint)nSelectId);
                }
                break;
            case "DoTime":
                {
                    WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(_curType, (uint)nSelectId);
                    if (data == null)
                        return;
                    // Renewal that costs an item goes through the time-tip panel; free renewal is
                    // requested at once.
                    if (data.TimeExpendStuffItem.nGenre > 0)
                    {
                        ShowTimeTip();
                    }
                    else
                    {
                        ContinueTimeTip(true);
                    }
                }
                break;
            case "DoColorBtn":
                {
                    // Blocks a dye request when the colour has not been changed since the part was
                    // chosen.
                    if (!canDoColor)
                    {
                        UIManager.Instance.PushScreenTip("顏色未改變，無需重複染色！");
                        return;
                    }
                    // Hair uses the hair coloration table at the main slider value and needs no
                    // owned entry.
                    if (curColorType == eColorType.eHair)
                    {
                        float value = mMainBar.value;
                        WardrobeSetting.Coloration mData = WardrobeSetting.GetHairColorationByValue(value);
                        if (mData == null)
                        {
                            Debug.LogError("check your BarValue:" + value);
                        }
                        if (mData.mCostItem.nGenre > 0)
                        {
                            int num = ItemManager.instance.GetItemNumInBag(mData.mCostItem);
                            ItmTipInfo tipInfo = new ItmTipInfo();
                            tipInfo.titleStr = "染髮";
                            tipInfo.content = "給頭髮染色需要消耗";
                            tipInfo.okBtnStr = "染色";
                            tipInfo.mItem = mData.mCostItem;
                            tipInfo.contentCallback = HairColorTipKey;
                            if (num < mData.CostNum)
                            {
                                tipInfo.strLabNum = string.Format("[ff0000]{0}/{1}[-]", num, mData.CostNum);
                            }
                            else
                            {
                                tipInfo.strLabNum = string.Format("[00ff00]{0}/{1}[-]", num, mData.CostNum);
                            }
                            UIManager.Instance.ShowItemTipBox(tipInfo);
                        }
                        else
                        {
                            HairColorTip(true);
                        }
                        return;
                    }

                    {
                        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
                        WardrobeItem item = wb.GetItem((uint)nSelectId);
                        if (item == null)
                        {
                            UIManager.Instance.PushScreenTip("請先啟動外觀");
                            return;
                        }
                        // Clothes can be dyed only while the entry is active; an expired entry
                        // gets a toast, and other statuses do nothing.
                        if (item.GetStatus() == WardrobeItem.StatusType.emWARDROBE_STATUS_ACTIVE)
                        {
                            float value = mMainBar.value;
                            WardrobeSetting.Coloration mData = WardrobeSetting.GetColorationByValue(value);
                            if (mData == null)
                            {
                                Debug.LogError("check your BarValue:" + value);
                            }
                            if (mData.mCostItem.nGenre > 0)
                            {
                                int num = ItemManager.instance.GetItemNumInBag(mData.mCostItem);
                                WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(_curType, (uint)nSelectId);
                                ItmTipInfo tipInfo = new ItmTipInfo();
                                tipInfo.titleStr = "染色";
                                tipInfo.content = string.Format("給{0}染色需要消耗", ItemManager.GetColorStr(data.strName, data.mQlt));
                                tipInfo.okBtnStr = "染色";
                                tipInfo.mItem = mData.mCostItem;
                                tipInfo.contentCallback = ColorClothesTipKey;
                                if (num < mData.CostNum)
                                {
                                    tipInfo.strLabNum = string.Format("[ff0000]{0}/{1}[-]", num, mData.CostNum);
                                }
                                else
                                {
                                    tipInfo.strLabNum = string.Format("[00ff00]{0}/{1}[-]", num, mData.CostNum);
                                }
                                UIManager.Instance.ShowItemTipBox(tipInfo);
                            }
                            else
                            {
                                ColorTip(true);
                            }
                        }
                        else if (item.GetStatus() == WardrobeItem.StatusType.emWARDROBE_STATUS_EXPIRED)
                        {
                            UIManager.Instance.PushScreenTip("該外觀已過時");
                        }
                    }
                }
                break;
            case "skillItem":
                {
                    // The number in "skillItem_N" is 0-based, while OnClickSkillItem takes 1-based
                    // slots.
                    int slot = int.Parse(names[1]);
                    OnClickSkillItem(slot + 1);
                }
                break;
        }
    }

    #endregion
    /// <summary>
    /// Releases the background texture, destroys the preview objects including the root, and
    /// removes every listener added in OpenWindow.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();
        if (mBgTexContent != null)
            mBgTexContent.Release();
        // Passing true also destroys mRoot, which DontDestroyOnLoad would otherwise keep alive.
        ResetModle(true);
        Messenger<KE_WardrobeType, uint>.RemoveListener("Key_WardrobeActive", ActiveCallBack);
        Messenger<uint>.RemoveListener("Key_WardrobeEquip", EquipSuccess);
        Messenger<uint>.RemoveListener("Key_WardrobeUnequip", UnEquip);

        Messenger<uint>.RemoveListener("Key_WardrobeDoColor", DoColorCallBack);
        Messenger<uint>.RemoveListener("Key_WardrobeContinueTime", ContinueTimeCallBack);
        Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        UIManager.Instance.RemoveMessageBoxListener(HairColorTipKey, HairColorTip);
        UIManager.Instance.RemoveMessageBoxListener(ActiveClothesTipKey, ActiveTip);
        UIManager.Instance.RemoveMessageBoxListener(ColorClothesTipKey, ColorTip);
        Messenger<uint>.RemoveListener("RemoveItem", RemoveItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
        Messenger<uint, byte>.RemoveListener("AddItem", AddItem);

        Messenger<uint, byte>.RemoveListener("Key_WardrobeSetLevel", S2cStarLvUp);
    }
    /// <summary>
    /// Puts the main slider back to the position stored for the current clothes part; hair leaves
    /// the slider where it is.
    /// </summary>
    void RefreshMainColorSlider()
    {
        switch (curColorType)
        {
            case eColorType.eHair:
                break;
            case eColorType.eClothes1:
                mMainBar.value = m_curCloth1ColorValue;
                break;
            case eColorType.eClothes2:
                mMainBar.value = m_curCloth2ColorValue;
                break;
        }
    }
    #region color page callback
    #region left tab
    /// <summary>
    /// Left tab handler: the number after '_' in the toggle name picks the label, and a value above
    /// 1 means priceless, so "tab_2" shows priceless entries.
    /// </summary>
    public void LefttabToggleValue(UIToggle mToggle)
    {
        if (mToggle.value)
        {
            string[] names = mToggle.gameObject.name.Split('_');


            // Changing tab clears the selection, then the list is rebuilt for the new label.
            bool priceLess = int.Parse(names[1]) > 1;
            if (curShowPriceLess != priceLess)
            {
                _curSelectItem = null;
                curShowPriceLess = priceLess;
            }
            RefreshLeftItem(curShowPriceLess);
        }
    }
    #endregion
    #region subPart
    /// <summary>
    /// Clothes part toggle: a name ending "_0" edits colour one and anything else edits colour two,
    /// then the slider and dye cost follow the part.
    /// </summary>
    public void SubPartBtnValueChange(UIToggle mToggle)
    {
        if (mToggle.value)
        {
            string[] names = mToggle.gameObject.name.Split('_');
            curColorType = names[1].Equals("0") ? eColorType.eClothes1 : eColorType.eClothes2;
            //将颜色Slider的值设置为上一时刻颜色Slider的值
            RefreshMainColorSlider();

            RefreshColorItemCost();
        }
    }
    #endregion
    #region mainPart
    /// <summary>
    /// Main part toggle (0 clothes, 1 hair). Each change resets isFirstSelect and canDoColor, so
    /// slider changes caused by the reset do not recolour the model or enable the dye button.
    /// </summary>
    public void MainPartValueChange(UIToggle mToggle)
    {

        if (mToggle.value)
        {
            isFirstSelect = true;
            string[] names = mToggle.gameObject.name.Split('_');
            int index = int.Parse(names[1]);//0皮肤 1 头发
            // Hair hides presets and part buttons and sets saturation and brightness to full,
            // shown as "100%".
            if (index > 0)
            {
                canDoColor = false;
                mPreColToggles[0].transform.parent.gameObject.SetActive(false);
                partBtns.SetActive(false);
                curColorType = eColorType.eHair;
                mSaturationBar.value = 1;
                mBrightnessBar.value = 1;
                mSatBarNum.text = string.Format("{0}%", Mathf.RoundToInt(1 * 100));
                mBrightBarNum.text = string.Format("{0}%", Mathf.RoundToInt(1 * 100));
                RefreshColorItemCost();
            }
            else
            {
                canDoColor = false;
                curColorType = eColorType.eClothes1;
                partBtns.SetActive(true);
                mPreColToggles[0].transform.parent.gameObject.SetActive(true);
                // Forcing colour part one on runs SubPartBtnValueChange, which restores that
                // part's slider and cost.
                subColorParts[0].ForceChangeValue(true);
                if (_curSelectItem != null)
                {
                    WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(_curType, (uint)_curSelectItem.nId);
                    if (data != null)
                    {
                        // Presets and default bar values come from the selected entry, when one
                        // exists.
                        ShowPreviewCol(data.canColor, data);
                        SetDefaultSV(data);
                    }
                }
            }

        }

    }
    #endregion
    /// <summary>
    /// Opens the renewal panel for the current category and selected id.
    /// </summary>
    public void ShowTimeTip()
    {
        TimeTipPanel.Show(_curType, nSelectId);
    }

    /// <summary>
    /// Sends activation for the selected entry with both target colours packed as uints; a cancel
    /// result does nothing.
    /// </summary>
    void ActiveTip(bool isOk)
    {
        if (isOk)
            Player.me.mWardrobe.ApplyActivation((byte)_curType, (uint)nSelectId, GameUtils.Color2Uint(targetColor), GameUtils.Color2Uint(targetSecondColor));
    }

    /// <summary>
    /// Sends renewal for the selected entry when the dialog is confirmed.
    /// </summary>
    void ContinueTimeTip(bool isOk)
    {
        if (isOk)
            Player.me.mWardrobe.ApplySetTimeOut((byte)_curType, (uint)nSelectId);
    }

    /// <summary>
    /// Rechecks the bag count at confirm time and opens the item-search tip if it is short.
    /// Otherwise it sends a hair dye for the coloration at the current slider value.
    /// </summary>
    void HairColorTip(bool isOk)
    {
        if (isOk)
        {
            float value = mMainBar.value;
            WardrobeSetting.Coloration mData = WardrobeSetting.GetHairColorationByValue(value);
            int num = ItemManager.instance.GetItemNumInBag(mData.mCostItem);
            if (num < mData.CostNum)
            {
                UIManager.Instance.ShowSearchItemTip(mData.mCostItem);
                return;
            }
            // The hair request passes 1 and the coloration id in the places where ColorTip passes
            // 0 and the selected entry id.
            Player.me.mWardrobe.ApplyColoration(1, (uint)mData.nId, GameUtils.Color2Uint(targetColor), 0, (uint)mData.nId);
        }
    }

    /// <summary>
    /// Clothes dye: checks materials as HairColorTip does, then sends both target colours for the
    /// selected entry with the coloration id.
    /// </summary>
    void ColorTip(bool isOk)
    {
        if (isOk)
        {
            float value = mMainBar.value;
            WardrobeSetting.Coloration mData = WardrobeSetting.GetColorationByValue(value);
            int num = ItemManager.instance.GetItemNumInBag(mData.mCostItem);
            if (mData.CostNum > num)
            {
                UIManager.Instance.ShowSearchItemTip(mData.mCostItem);
                return;
            }
            Player.me.mWardrobe.ApplyColoration(0, (uint)nSelectId, GameUtils.Color2Uint(targetColor), GameUtils.Color2Uint(targetSecondColor), (uint)mData.nId);
        }
    }

    #endregion

    #region mainColorCondition
    /// <summary>
    /// Applies a preset: the toggle's icon colour becomes colour one and its ext sprite colour
    /// colour two, and both go to the preview mesh.
    /// </summary>
    public void PreviewColorChange(UIToggle mToggle)
    {
        if (mToggle.value)
        {
            canDoColor = true;
            //预设
            UIMainGeneralItem item = mToggle.gameObject.GetComponent<UIMainGeneralItem>();
            if (item != null)
            {
                targetColor = item.mIcon.color;
                targetSecondColor = item.mExtSpr.color;
                if (_mBodyMesh != null)
                {
                    _mBodyMesh.SetClothColor(targetColor);
                    _mBodyMesh.SetClothSecondColor(targetSecondColor);
                }
            }
        }
    }

    /// <summary>
    /// Stores a colour into the target for the current part and paints it on the preview mesh; hair
    /// shares targetColor with clothes part one.
    /// </summary>
    private void OnChangeMeshColor(Color col)
    {
        switch (curColorType)
        {
            case eColorType.eClothes1:
                targetColor = col;
                if (_mBodyMesh != null)
                    _mBodyMesh.SetClothColor(col);
                break;
            case eColorType.eClothes2:
                targetSecondColor = col;
                if (_mBodyMesh != null)
                    _mBodyMesh.SetClothSecondColor(col);
                break;
            case eColorType.eHair:
                targetColor = col;
                if (_mBodyMesh != null)
                    _mBodyMesh.SetHairColor(col);
                break;
        }
    }
    /// <summary>
    /// True right after a main part change; slider callbacks ignore changes until the user presses
    /// a bar or starts a drag.
    /// </summary>
    private bool isFirstSelect = true;
    /// <summary>
    /// Horizontal pixel shift applied to the thumb position before sampling the hue texture.
    /// </summary>
    int offset = 7;

    void OnDragStart(GameObject go)
    {
        isFirstSelect = false;
    }

    /// <summary>
    /// Bound to the press events added in OpenWindow.
    /// </summary>
    void OnPressMainBar(GameObject go, bool press)
    {
        if (press)
            isFirstSelect = false;
    }


    /// <summary>
    /// Last colour sampled from the hue bar; saturation and brightness changes take their hue from
    /// it.
    /// </summary>
    private Color m_mainColor = Color.white;
    private Color saturationColor = Color.white;
    private Color brightnessColor = Color.white;


    /// <summary>
    /// Main slider change: samples the bar's background texture under the thumb and keeps only its
    /// hue. It then rebuilds the colour with the saturation and brightness bar values, applies it,
    /// and remembers the slider position for the current clothes part.
    /// </summary>
    public void OnMainColorUpdate()
    {
        if (!isFirstSelect)
        {
            canDoColor = true;
            UITexture texture = mMainBar.backgroundWidget as UITexture;
            Vector3 centerPos = mMainBar.thumb.localPosition;
            Texture2D texture2D = texture.mainTexture as Texture2D;
            if (texture2D != null)
            {
                // GetPixelBilinear takes 0..1 coordinates; for example, a thumb x of 107 on a
                // 200-wide texture gives u = (107 - 7) / 200 = 0.5.
                Color color = texture2D.GetPixelBilinear((centerPos.x - offset) / texture.width, (centerPos.y) / texture.height);
                UITexture tex2 = mSaturationBar.backgroundWidget as UITexture;
                // A fully transparent sample is given alpha 0.5 before it tints the saturation
                // bar.
                if (color.a == 0)
                {
                    color.a = 0.5f;
                }
                tex2.color = color;
                Vector3 hsv = GameUtils.ColorToHSV(color);
                // Example: a sampled hue of 0.3 with bars at 0.8 and 0.6 yields the HSV colour
                // (0.3, 0.8, 0.6).
                Color value = GameUtils.HSVToColor(new Vector3(hsv.x, mSaturationBar.value, mBrightnessBar.value));
                OnChangeMeshColor(value);
                m_mainColor = color;
                saturationColor = color;
                brightnessColor = color;
            }
            // Hair positions are not stored, matching RefreshMainColorSlider.
            switch (curColorType)
            {
                case eColorType.eClothes1:
                    m_curCloth1ColorValue = mMainBar.value;
                    break;
                case eColorType.eClothes2:
                    m_curCloth2ColorValue = mMainBar.value;
                    break;
            }
        }

    }
    /// <summary>
    /// Recomputes the colour from the stored hue with the new saturation and current brightness,
    /// and updates the percentage label.
    /// </summary>
    public void OnSaturationChange()
    {
        if (isFirstSelect)
            return;
        canDoColor = true;
        float value = mSaturationBar.value;
        mSatBarNum.text = string.Format("{0}%", Mathf.RoundToInt(value * 100));
        if (mSaturationBar != null)
        {
            Color mainColor = m_mainColor;
            if (mainColor.a == 0)
            {
                mainColor.a = 0.5f;
            }
            Vector3 hsv = GameUtils.ColorToHSV(mainColor);
            // Only the hue of m_mainColor is used; its own saturation and value are replaced.
            Color target = GameUtils.HSVToColor(new Vector3(hsv.x, value, mBrightnessBar.value));
            OnChangeMeshColor(target);
            saturationColor = target;
        }
    }
    /// <summary>
    /// Same as OnSaturationChange with the roles of the two bars swapped.
    /// </summary>
    public void OnBrightnessChange()
    {
        if (isFirstSelect)
            return;
        canDoColor = true;
        float value = mBrightnessBar.value;
        mBrightBarNum.text = string.Format("{0}%", Mathf.RoundToInt(value * 100));
        if (mBrightnessBar != null)
        {
            Color mainColor = m_mainColor;
            Vector3 hsv = GameUtils.ColorToHSV(mainColor);
            Color target = GameUtils.HSVToColor(new Vector3(hsv.x, mSaturationBar.value, value));
            OnChangeMeshColor(target);
            brightnessColor = target;
        }
    }

    /// <summary>
    /// Shows the dye material for the current part at the main slider value, using the hair table
    /// for hair and the clothes table otherwise, with bag count against cost in red or green.
    /// </summary>
    private void RefreshColorItemCost()
    {
        float value = mMainBar.value;
        WardrobeSetting.Coloration mData = null;
        if (curColorType == eColorType.eHair)
        {
            mData = WardrobeSetting.GetHairColorationByValue(value);
        }
        else
        {
            mData = WardrobeSetting.GetColorationByValue(value);
        }

        if (mData != null)
        {
            // A zero or negative nGenre means this colour costs nothing, so the cost widget is
            // hidden.
            if (mData.mCostItem.nGenre <= 0)
            {
                mColorCostItem.gameObject.SetActive(false);
            }
            else
            {
                mColorCostItem.gameObject.SetActive(true);
                // The widget is released before being set up with a newly created item.
                mColorCostItem.Release();
                mColorCostItem.Init(Item.CreateItem(mData.mCostItem));
                mColorCostItem.FastSetClickDefault();

                int num = ItemManager.instance.GetItemNumInBag(mData.mCostItem);
                if (num < mData.CostNum)
                {
                    mColorCostItem.mNumLabel.text = string.Format("[ff0000]{0}[-]", num + "/" + mData.CostNum);
                }
                else
                {
                    mColorCostItem.mNumLabel.text = string.Format("[00ff00]{0}[-]", num + "/" + mData.CostNum);
                }
            }
        }
    }
    #endregion

    #region receive msg
    /// <summary>
    /// Server confirmation of an activation; with a selection present, it selects the activated id,
    /// refreshes tab red dots and opens the activation panel offering to equip.
    /// </summary>
    private void ActiveCallBack(KE_WardrobeType type, uint id)
    {
        UIWingSystemFastEquipData _data = new UIWingSystemFastEquipData();
        _data.id = (int)id;
        _data.type = (int)_curType ;
        if (_curSelectItem == null)
            return;
        // nSelectId is what EquipCallBack sends, so it must match the activated entry.
        nSelectId = (int)id;
        WardrobeSetting.KWardrobeData wardData = WardrobeSetting.GetData(_curType, id);
        _data.m_cfg = wardData;
        ShowLeftTabRedTips();
        m_activeTips.ShowEx(EquipCallBack, _data , mRoot.transform, () => { });
    }

    /// <summary>
    /// Equips whatever nSelectId holds when the player accepts in the activation panel.
    /// </summary>
    private void EquipCallBack(UIWingSystemFastEquipData _data)
    {
        Player.me.mWardrobe.ApplyEquip((byte)_curType, (uint)nSelectId);
    }
    /// <summary>
    /// After a successful equip, a UI sound plays and the page is redrawn through ShowInfo.
    /// </summary>
    private void EquipSuccess(uint id)
    {
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4001);
        ShowInfo();
    }
    private void DoColorCallBack(uint id)
    {
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4000);
    }

    /// <summary>
    /// Server confirmation of an unequip: the selected row is redrawn with the entry for the reply
    /// id and renamed to match, and the middle panel is refreshed.
    /// </summary>
    private void UnEquip(uint id)
    {
        if (_curSelectItem != null)
        {
            WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
            WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(_curType, id);
            _curSelectItem.UpdateShow(data, wb);
            _curSelectItem.gameObject.name = "btnItem_" + data.nId;
            RefreshMiddleInfo(data);
        }
    }

    /// <summary>
    /// Renewal confirmed: the middle panel and the selected row are redrawn with the new expiry; an
    /// unknown id is ignored.
    /// </summary>
    private void ContinueTimeCallBack(uint id)
    {
        WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(_curType, id);
        if (data == null)
        {
            return;
        }
        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
        RefreshMiddleInfo(data);
        if (_curSelectItem != null)
            _curSelectItem.UpdateShow(data, wb);
    }

    /// <summary>
    /// Bag change handler shared with ItemCount and AddItem; the argument is not read. The colour
    /// page only refreshes the dye cost; the list page recomputes each row's marker and refreshes
    /// the visible cost widget.
    /// </summary>
    private void RemoveItem(uint count)
    {
        // In colour mode the list is not touched.
        if (mColorPage.activeSelf)
        {
            RefreshColorItemCost();
            return;
        }
        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)_curType);
        Dictionary<uint, WardrobeSetting.KWardrobeData> wardDatas = WardrobeSetting.GetWardrobeByJob(_curType, (int)Player.me.GetNpc().job);
        WardrobeScrolview[] scros = mLeftGrid.GetComponentsInChildren<WardrobeScrolview>();
        for (int i = 0; i < scros.Length; i++)
        {
            // Ids come from the "btnItem_<id>" row names; rows without a number after '_' are
            // skipped.
            string[] names = scros[i].gameObject.name.Split('_');
            if (names.Length > 1)
            {
                uint id = uint.Parse(names[1]);
                WardrobeItem tempItem = wb.GetItem(id);
                if (tempItem == null)
                {
                    if (wardDatas.ContainsKey(id))
                    {
                        scros[i].mItem.mCDSpr.gameObject.SetActive(WardrobeSetting.wardItemCanActive(wardDatas[id]));
                    }
                }
                else
                {
                    if (wardDatas.ContainsKey(id))
                    {
                        scros[i].mItem.mCDSpr.gameObject.SetActive(WardrobeSetting.wardItemCanUpgrade(wardDatas[id], _curType));
                    }
                }
            }
        }

        // The cost widget is refreshed only while shown, choosing upgrade or activation cost by
        // ownership.
        if (mActiveCostItem.gameObject.activeInHierarchy)
        {
            WardrobeItem item = wb.GetItem((uint)nSelectId);
            WardrobeSetting.KWardrobeData data = WardrobeSetting.GetData(_curType, (uint)nSelectId);
            if (item != null)
            {
                WardrobeSetting.KWardrobeMagicData nextData = WardrobeSetting.GetMagicData(data.nMagicType, (byte)(item.GetLevel() + 1));
                SetUpgradeCostItem(nextData.mCostItem);
            }
            else
            {
                SetActiveCostItem(data);
            }
        }
    }

    /// <summary>
    /// Any item count sync is handled as a bag change.
    /// </summary>
    private void ItemCount(uint count, ushort type)
    {
        RemoveItem(count);
    }

    private void AddItem(uint count, byte type)
    {
        RemoveItem(count);
    }

    /// <summary>
    /// Saves the open function type and selected id as track data when the window is closed through
    /// a tip.
    /// </summary>
    void OnNotifyUIClosedByTrack(string s)
    {
        UIManager.Instance.PushUITrackData("UIWardrobe", s, new object[] { (int)curOpenType, nSelectId });
    }

    #endregion

    #region model
    /// <summary>
    /// Shared parent for the preview model and its camera, created on demand and destroyed only by
    /// ResetModle(true).
    /// </summary>
    GameObject mRoot;
    Camera mModelCamera;

    /// <summary>
    /// At most one of these meshes is built per preview; ResetModle destroys whichever exists.
    /// </summary>
    AvatarMesh _mMountMesh;
    AvatarMesh _mBodyMesh;
    /// <summary>
    /// Destroys the current preview, then builds a new one in a coroutine once the old meshes are
    /// gone.
    /// </summary>
    public void ShowModel(WardrobeSetting.KWardrobeData data)
    {
        ResetModle();
        StartCoroutine(ShowWardModel(data));
    }

    /// <summary>
    /// Builds the outfit preview. It copies the player's mesh and skeleton, puts the current weapon
    /// and the entry's body mesh on it, renders it with a private camera into mModeltex, and then
    /// applies colours once loading completes.
    /// </summary>
    void ShowClothes(WardrobeSetting.KWardrobeData data)
    {
        if (mRoot == null)
            mRoot = new GameObject("BodyMeshRoot");
        // The root sits far from the origin, 3000 on each axis, so the preview stays apart from
        // world objects.
        mRoot.transform.localPosition = Vector3.zero + Vector3.one * 3000;
        // The root survives scene loads, so it must be destroyed explicitly in CloseWindow.
        DontDestroyOnLoad(mRoot);

        Transform t = new GameObject("splayer").transform;
        t.parent = mRoot.transform;
        t.localPosition = Vector3.zero;

        _mBodyMesh = t.gameObject.AddComponent<AvatarMesh>();
        _mBodyMesh.SetQuality(SkinQuality.Bone4);
        // The mesh is copied from the player's actor before the weapon and body parts are
        // replaced.
        _mBodyMesh.CopyMeshFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());
        int job = (int)Player.me.GetNpc().job;
        string weaponRes = Player.me.GetNpc().mMeshInfo[ePlayerActorEquipPart.Weapon];
        // The weapon keeps the player's current weapon resource; only the body comes from the
        // entry.
        _mBodyMesh.SetMesh((int)ePlayerActorEquipPart.Weapon, ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)job, 1, ePlayerActorEquipPart.Weapon, weaponRes), weaponRes);
        _mBodyMesh.SetMesh((int)ePlayerActorEquipPart.Body, ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)job, 1, ePlayerActorEquipPart.Body, data.szResMale), data.szResMale);
        _mBodyMesh.CopySkeletonFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());

        _mBodyMesh.SetLayer(Layers.UIMesh);
        mModeltex.GetComponent<RotateObj>().mTarget = t;
        if (mModelCamera == null)
        {
            mModelCamera = new GameObject("Camera").AddComponent<Camera>();

        }
        mModelCamera.transform.parent = mRoot.transform;
        mModelCamera.transform.localPosition = data.camPos;
        mModelCamera.transform.localRotation = Quaternion.Euler(data.camRot);
        mModelCamera.fieldOfView = data.camField;
        // The camera sees only the UIMesh and Vfx layers, so it renders just the preview and its
        // effects.
        mModelCamera.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        // Clears to a transparent colour each frame, so the UI behind the texture shows through
        // and just the model is drawn.
        mModelCamera.clearFlags = CameraClearFlags.SolidColor;
        mModelCamera.backgroundColor = Color.clear;
        UIHelper.RenderToTexture(mModelCamera, mModeltex);

        // Colours can be applied only after the skeleton loads, hence the coroutine.
        StartCoroutine(ChangeClothesColor(data));
    }
    /// <summary>
    /// Waits for the skeleton, then applies the stored colours of an owned outfit. For an unowned
    /// recolourable entry it uses preview colours 0 and 1, which also become the target colours
    /// used by activation.
    /// </summary>
    IEnumerator ChangeClothesColor(WardrobeSetting.KWardrobeData data)
    {
        // Polls once per frame until the skeleton exists.
        while (_mBodyMesh.GetSkeleton() == null)
        {
            yield return null;
        }
        // Always reads the clothes category, since only outfits are previewed here.
        WardrobeBase wb = Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_CLOTHES);
        WardrobeItem wardItem = wb.GetItem((uint)data.nId);
        if (wardItem != null)
        {
            Color col = GameUtils.Uint2Color(wardItem.GetColorScheme());
            _mBodyMesh.SetClothColor(col);
            col = GameUtils.Uint2Color(wardItem.GetColorScheme2());
            _mBodyMesh.SetClothSecondColor(col);
        }
        else
        {
            if (data.canColor)
            {
                targetColor = data.previewColor[0];
                targetSecondColor = data.previewColor[1];
                if (_mBodyMesh != null)
                {
                    _mBodyMesh.SetClothColor(targetColor);
                    _mBodyMesh.SetClothSecondColor(targetSecondColor);
                }
            }
        }
    }


    /// <summary>
    /// Builds the mount preview from the entry's resource with its effect and sound definitions,
    /// without a shadow, and renders it the same way as outfits.
    /// </summary>
    void ShowMount(WardrobeSetting.KWardrobeData data)
    {
        if (mRoot == null)
            mRoot = new GameObject("mountRoot");
        mRoot.transform.localPosition = Vector3.zero + Vector3.one * 1000;
        DontDestroyOnLoad(mRoot.gameObject);

        GameObject goMesh = new GameObject("MountMesh");
        goMesh.transform.parent = mRoot.transform;
        goMesh.transform.localPosition = Vector3.zero;
        _mMountMesh = goMesh.AddComponent<AvatarMesh>();
        // Shadow mesh is turned off for the UI preview.
        _mMountMesh.shadowMesh.Open(false);

        string mountResPath = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Horse, data.szResMale);
        _mMountMesh.SetSkeletonPath(mountResPath, data.szResMale);
        _mMountMesh.SetVfxDefine(mountResPath, data.szResMale + "_Vfx", VisualEffectGroup.UI);
        _mMountMesh.SetSfxDefine(mountResPath, data.szResMale + "_Sfx");

        // Keeps the mesh updating while the renderer is off screen.
        _mMountMesh.updateWhenOffscreen = true;

        _mMountMesh.SetLayer(Layers.UIMesh);
        mModeltex.GetComponent<RotateObj>().mTarget = goMesh.transform;
        if (mModelCamera == null)
        {
            mModelCamera = new GameObject("Camera").AddComponent<Camera>();

        }
        mModelCamera.transform.parent = mRoot.transform;
        mModelCamera.transform.localPosition = data.camPos;
        mModelCamera.transform.localRotation = Quaternion.Euler(data.camRot);
        mModelCamera.fieldOfView = data.camField;
        mModelCamera.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        mModelCamera.clearFlags = CameraClearFlags.SolidColor;
        mModelCamera.backgroundColor = Color.clear;
        UIHelper.RenderToTexture(mModelCamera, mModeltex);
    }

    /// <summary>
    /// Releases and destroys the mount and body meshes and the camera; with clearAll the root is
    /// destroyed too.
    /// </summary>
    public void ResetModle(bool clearAll = false)
    {
        // 卸载坐骑模型
        if (_mMountMesh != null)
        {
            _mMountMesh.ReleaseAll();
            DestroyImmediate(_mMountMesh.gameObject);
        }
        if (_mBodyMesh != null)
        {
            _mBodyMesh.ReleaseAll();
            DestroyImmediate(_mBodyMesh.gameObject);
        }
        // After DestroyImmediate, Unity's null comparison is true, so the next preview builds a
        // new camera.
        if (mModelCamera)
        {
            DestroyImmediate(mModelCamera.gameObject);
        }
        // The root is kept between selections unless everything is being cleared.
        if (clearAll && mRoot)
        {
            DestroyImmediate(mRoot.gameObject);
        }
    }

    /// <summary>
    /// Waits until old meshes are gone or have no active children, then one more frame. It then
    /// stops earlier coroutines and builds the preview for the current category.
    /// </summary>
    IEnumerator ShowWardModel(WardrobeSetting.KWardrobeData data)
    {
        // A destroyed AvatarMesh compares equal to null in Unity, so after ResetModle this loop
        // usually ends at once.
        while (_mMountMesh != null && _mMountMesh.transform.childCount > 0 || _mBodyMesh != null && CheckChildIsActive(_mBodyMesh.transform))
        {
            yield return null;
        }
        yield return null;
        // Stops coroutines started earlier on this window, such as a colour coroutine still
        // waiting on a previous skeleton; the code after it in this step still runs.
        StopAllCoroutines();
        _mMountMesh = null;
        _mBodyMesh = null;
        switch (_curType)
        {
            case KE_WardrobeType.emWARDROBE_HORSE:
                ShowMount(data);
                break;
            case KE_WardrobeType.emWARDROBE_CLOTHES:
                ShowClothes(data);
                break;
        }
    }

    /// <summary>
    /// Returns true if any direct child of the transform is active itself; parents' state is not
    /// considered.
    /// </summary>
    bool CheckChildIsActive(Transform _trans)
    {
        for (int i = 0; i < _trans.childCount; i++)
        {
            if (_trans.GetChild(i).gameObject.activeSelf == true)
                return true;
        }
        return false;
    }
    #endregion
}
