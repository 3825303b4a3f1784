/*
 * Runs one wardrobe panel that is shared by the wing, weapon, god-equipment and mount screens.
 * Init maps the function type to a wardrobe slot (_curType). ShowInfo then turns on one of the two
 * left tabs. The tab handler LefttabToggleValue rebuilds the left list, and SelectItem fills the
 * 3D preview and the middle and right panels from the selected entry. Server and bag events come
 * in through Messenger and re-run parts of that chain, but only while the GameObject is active.
 * Button clicks go through OnClickEvent, which picks the action from the clicked object's name and
 * sends requests with _curType and nSelectId. Preview meshes and a render camera sit under a
 * separate root object, mRoot, that ResetModle tears down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// UIWingEx的父类
public class UIWingExBase : MonoBehaviour
{
    public UIGrid mLeftGrid;
    public UIScrollView mScrollView;
    /// <summary>
    /// Template cloned into mLeftGrid once per wardrobe entry. Each clone is named
    /// "btnItem_&lt;id&gt;", and other methods read the id back from that name.
    /// </summary>
    public WardrobeScrolview mTempItem;
    /// <summary>
    /// SwitchLeftPage and ShowLeftTabRedTips index entries 0 and 1 directly, so at least two
    /// toggles must be assigned. LefttabToggleValue reads the number after '_' in a toggle's name
    /// to decide which list that toggle shows.
    /// </summary>
    public UIToggle[] leftTabs; //0所有1不可激活
    public ContinueTimeTip TimeTipPanel; //续时间对话框
    public UIMainGeneralItem mActiveCondition;
    public UILabel mTimeLab;
    /// <summary>
    /// RefreshMiddleInfo renames this button's GameObject to DoAct, DoEqu or DoUnEqu. OnClickEvent
    /// dispatches on that name, so the name always stands for the button's current action.
    /// </summary>
    public UIMainGeneralItem mActBtn;
    /// <summary>
    /// RefreshMiddleInfo renames this button to "DoTime" when it shows it, which routes its clicks
    /// to the time-extension branch of OnClickEvent.
    /// </summary>
    public GameObject mContinueTimeBtn;
    public UITexture mModeltex;
    public UITexture mBgTex;
    /// <summary>
    /// Red-dot object for the BtnBinLing button. If it is not assigned in the inspector, Awake
    /// creates a sprite under that child. Its visibility comes from ShowGhostBtnState.
    /// </summary>
    public GameObject ghostBtnRed;
    /// <summary>
    /// When assigned, ActiveCallBack shows this component after an activation. When missing,
    /// ActiveCallBack opens the UIFastEquip UI instead.
    /// </summary>
    public UIWardrobeActiveComponent m_activeTips;
    public UIBase mBaseUI;
    //attr
    public UILabel battlePointLab;//战斗力
    public UIGrid mTopAttrGrid;//现有属性格子
    public UIGrid mBottomAttrGrid;//底下的属性
    public UILabel mBottomBattlePointLab;
    public UILabel mTempAttrLab;
    public UIMainGeneralItem[] SkillList;
    /// <summary>
    /// Shared by the activation cost and the star-upgrade cost. Whether it is active in the
    /// hierarchy tells RemoveItem if a cost count is on screen and needs recounting.
    /// </summary>
    public UIPropItem mActiveCostItem;//激活外观的tip
    //star
    public UISprite[] StarList;
    /// <summary>
    /// Filled asynchronously by EffectResourceLoadCallback. It stays null until the effect loads,
    /// which is why every use checks for null first.
    /// </summary>
    private GameObject mUpStarEffect;
    public GameObject mCannotUpgrade;
    public GameObject mNextAttrObj;//红色行
    public GameObject mUpgradeBtn;
    public UISprite curAttrTitle;
    public GameObject SkillInfoObj;
    public UILabel SkillNameLabel;
    public UILabel SkillDesLabel;
    public UIScrollView CurSkillInfoView;
    public UILabel CurSkillMagicLabel;
    public GameObject NextSkillInfoObj;
    public UIScrollView NextSkillInfoView;
    public UILabel NextSkillMagicLabel;
    private const string UpStarEffectResName = "shenxing";//升星特效名称
    //--------------------------------------
    private KE_WardrobeType _curType = KE_WardrobeType.emWARDROBE_BACK;
    private eFunctionType curOpenType = eFunctionType.eFunctionWing;//上次点开的是哪个面板
    /// <summary>
    /// Id of the selected wardrobe entry. It is -1 until the first SelectItem and is cast to uint
    /// in every request.
    /// </summary>
    private int nSelectId = -1;//装备id
    private static string ContinueTimeTipKey = "ContinueTimeTipKey";
    /// <summary>
    /// Key registered in Awake with ActiveTip. The activation item-tip box passes it as
    /// contentCallback, so confirming that box calls ActiveTip.
    /// </summary>
    private static string ActiveClothesTipKey = "ActiveClothesTipKey";
    
    /// <summary>
    /// True when the second left tab (index 1) is the current list. A change of value clears
    /// _curSelectItem so that the new list starts at its first entry.
    /// </summary>
    private bool curShowPriceLess = false;
    private WardrobeScrolview _curSelectItem = null;
    /// <summary>
    /// The sorted entries that were last used to build the left grid.
    /// </summary>
    private List<WardrobeSetting.KWardrobeData> dataList;
    /// <summary>
    /// Background texture handle that Awake loads and OnDestroy releases.
    /// </summary>
    private UITextureContext mBgTexContent;
    
    #region unity life
    void Awake()
    {
        // Every listener added here is removed in OnDestroy with the same key and delegate. A
        // listener added here without a matching removal would stay subscribed after the panel is
        // destroyed.
        UIManager.Instance.AddMessageBoxListener(ActiveClothesTipKey,ActiveTip);
        Messenger<KE_WardrobeType, uint>.AddListener("Key_WardrobeActive", ActiveCallBack);
        Messenger<uint>.AddListener("Key_WardrobeEquip",EquipSuccess);
        Messenger<uint>.AddListener("Key_WardrobeUnequip",UIWardS2cInit);
        Messenger<uint>.AddListener("Key_WardrobeContinueTime",ContinueTimeCallBack);
        //监听背包变化
        Messenger<uint>.AddListener("RemoveItem", RemoveItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
        Messenger<uint, byte>.AddListener("AddItem", AddItem);
        Messenger<uint, byte>.AddListener("Key_WardrobeSetLevel", S2cStarLvUp);

        if (mBgTex != null)
        {
            mBgTexContent = UIHelper.LoadTex("textures/publictex/ch_bg", "ch_bg", mBgTex);
        }
        if (null == ghostBtnRed)
        {
            // Fallback red dot: the sprite is added as a child of BtnBinLing at depth 6, placed at
            // the top right of the button.
            var btnObj = GameObjectTools.FindChildByName(gameObject, "BtnBinLing");
            if (btnObj != null)
            {
                UISprite sprite = NGUITools.AddChild<UISprite>(btnObj);
                
                sprite.depth = 6;
                sprite.transform.localPosition = new Vector3(25, 38, 0);
                DynamicAtlasMgr.Instance.SetUISprite(sprite, "c_44", UIManager.ms_uicommon_atlas);
                ghostBtnRed = sprite.gameObject;
            }
        }
        LoadEffect();
		if (mBaseUI) {
			// For the god weapon and god equipment panels, the extra sprite on each left tab is
			// turned off.
			if (mBaseUI is UIGodWeaponSystem || mBaseUI is UIGodEquipmentSystem) {
				for (int i = 0; i < leftTabs.Length; i++) {
					UIMainGeneralItem mainItem = leftTabs[i].GetComponent<UIMainGeneralItem>();
					if (mainItem && mainItem.mExtSpr) {
						mainItem.mExtSpr.enabled = false;
					}
				}
			}
		}
        // Widens the activation-condition background sprite to 370 so that the longer description
        // text fits.
        if (mActiveCondition.mExtObj) {
            mActiveCondition.mExtObj.GetComponent<UISprite>().width = 370;
        }
    }

    void OnDestroy()
    {
        if (mBgTexContent != null)
        {
            mBgTexContent.Release();
        }
        UIManager.Instance.RemoveMessageBoxListener(ActiveClothesTipKey,ActiveTip);
        Messenger<KE_WardrobeType, uint>.RemoveListener("Key_WardrobeActive", ActiveCallBack);
        Messenger<uint>.RemoveListener("Key_WardrobeEquip",EquipSuccess);
        Messenger<uint>.RemoveListener("Key_WardrobeUnequip",UIWardS2cInit);
        Messenger<uint>.RemoveListener("Key_WardrobeContinueTime",ContinueTimeCallBack);
        Messenger<uint>.RemoveListener("RemoveItem", RemoveItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
        Messenger<uint, byte>.RemoveListener("AddItem", AddItem);
        Messenger<uint, byte>.RemoveListener("Key_WardrobeSetLevel", S2cStarLvUp);

        // Passing true also destroys mRoot. mRoot is marked DontDestroyOnLoad and is not under
        // this panel, so it would otherwise outlive the panel.
        ResetModle(true);
    }

    void OnEnable()
    {
        // This listener exists only while the panel is enabled, so a tracking notice is recorded
        // only for a visible panel.
        Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        // mRoot is not a child of the UI, so its active state has to follow the panel by hand here
        // and in OnDisable.
        if (mRoot != null)
        {
            mRoot.gameObject.SetActive(true);
        }
    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        if (mRoot != null)
        {
            mRoot.gameObject.SetActive(false);
        }
        // Hides the star effect so that it does not replay on its own the next time the panel
        // opens.
        if (mUpStarEffect != null)
        {
            mUpStarEffect.SetActive(false);
        }
    }
    #endregion
    
    #region do btn methods
    //显示绑灵按钮的小红点
    public static bool ShowGhostBtnState(eFunctionType nType)
    {
        // Function types other than wing, weapon and god ride, such as god equipment, return
        // false.
        bool show = false;
        if (nType == eFunctionType.eFunctionWing)
        {
            show = WingManager.Instance.GhostRedPointState();
        }
        else if (nType == eFunctionType.eFunctionWeapon)
        {
            show = GodWeaponManager.Instance.GhostRedPointState();
        }
        else if (nType == eFunctionType.eFunctionGodRide)
        {
            show = Singleton<GodRideManager>.Instance.GhostRedPointState();
        }
        return show;
    }

    //发送激活成功
    void ActiveCallBack(KE_WardrobeType nType, uint id)
    {
        // Server events can arrive while the panel is hidden. They are ignored then, and the next
        // ShowInfo refresh picks up the state.
        if (!gameObject.activeSelf)
        {
            return; 
        }
        //如果是激活，就要询问是否要直接装备
        var fastEquipData = new UIWingSystemFastEquipData();
        // The activated id and the current slot go to the quick-equip prompt.
        fastEquipData.id = (int) id;
        fastEquipData.type = (int) _curType;
        if (_curSelectItem == null)
        {
            return;
        }
        // nSelectId is pinned to the id of the item selected at this moment, so the later
        // EquipCallBack equips that item.
        nSelectId = _curSelectItem.nId;//防止连续点击激活造成的小id跑到大id里面去的错误
        WardrobeSetting.KWardrobeData oldData = null; //获取衣服的卡
        // Slot 0 is read as the clothing wardrobe. The currently equipped clothing's data is
        // passed along as m_cfg.
        var wardobeBase = Player.me.mWardrobe.GetWardrobe(0);
        if (wardobeBase != null)
        {
            oldData = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_CLOTHES, wardobeBase.mCurEquipItem.id);
        }
        fastEquipData.m_cfg = oldData;
        
        if (m_activeTips) {
			m_activeTips.BaseUI = gameObject;
            // EquipCallBack runs when the prompt confirms. The lambda runs when the prompt closes
            // and refreshes the whole panel.
            m_activeTips.ShowEx(EquipCallBack,fastEquipData,mRoot.transform,()=> {
                UIWardS2cInit(id);//这里很重要，因为激活的装备可能某些状态下不能装备，那这次刷新可以把按钮刷成行。
            });
        }
        else {
            // Without m_activeTips, the standalone quick-equip UI is opened with the slot and id
            // instead.
            UIManager.Instance.OpenUI("UIFastEquip", new UIFastEquipData(_curType,(int) id),"");
        }
    }

    private void EquipCallBack(UIWingSystemFastEquipData _data)
    {
        // Ignores the prompt data. It equips nSelectId in the current slot, which ActiveCallBack
        // set just before.
        Player.me.mWardrobe.ApplyEquip((byte) _curType, (uint) nSelectId); 
    }

    //发送装备成功
    void EquipSuccess(uint id)
    {
        if (!gameObject.activeSelf)
        {
            return; 
        }
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4001);

        // Plays a UI sound, then rebuilds the panel through the same path as an unequip.
        UIWardS2cInit(id);
    }

    //收到卸载或者星阶改变的回调
    void UIWardS2cInit(uint id)
    {
        if (!gameObject.activeSelf)
        {
            return; 
        }
        // The id is not used. ShowInfo re-forces the current tab and refreshes the red dots, so
        // the whole panel redraws from player data.
        ShowInfo();
    }

    //续时间回调
    void ContinueTimeCallBack(uint id)
    {
        if (!gameObject.activeSelf)
        {
            return; 
        }
        // Uses the id from the event, not nSelectId. It refreshes only the middle and right panels
        // and that one left item, and does not rebuild the list.
        WardrobeSetting.KWardrobeData tempData = WardrobeSetting.GetData(_curType, id);
        if (tempData == null)
        {
            return;
        }
        WardrobeBase wardrobe = Player.me.mWardrobe.GetWardrobe((byte) _curType);
        RefreshMiddleInfo(tempData);
        if (_curSelectItem != null)
        {
            _curSelectItem.UpdateShow(tempData, wardrobe);
        }
    }

    //数据变化
    private void RemoveItem(uint count)
    {
        if (!gameObject.activeSelf)
        {
            return; 
        }
        //刷新左侧红点
        WardrobeBase wardrobe = Player.me.mWardrobe.GetWardrobe((byte) _curType);
        Dictionary<uint, WardrobeSetting.KWardrobeData> wardDic =
            WardrobeSetting.GetWardrobeByJob(_curType, (int) Player.me.GetNpc().job);
        var itemArray = mLeftGrid.GetComponentsInChildren<WardrobeScrolview>();
        for (int i = 0; i < itemArray.Length; i++)
        {
            // The id comes from the clone's name; for example, "btnItem_1203" splits into
            // ["btnItem","1203"], giving 1203. Names without '_' are skipped.
            string[] p = itemArray[i].gameObject.name.Split('_');
            if (p.Length > 1)
            {
                var id = uint.Parse(p[1]);
                WardrobeItem wardItem = wardrobe.GetItem(id);
                if (wardItem == null)
                {
                    // Entries missing from the job's dictionary keep whatever dot state they
                    // already had.
                    if (wardDic.ContainsKey(id))
                        itemArray[i].mItem.mCDSpr.gameObject.SetActive(WardrobeSetting.wardItemCanActive(wardDic[id]));
                }
                else
                {
                    if (wardDic.ContainsKey(id))
                        itemArray[i].mItem.mCDSpr.gameObject.SetActive(WardrobeSetting.wardItemCanUpgrade(
                            wardDic[id], _curType));
                }
            }
        }
        if (ghostBtnRed!= null)
        {
            ghostBtnRed.gameObject.SetActive(ShowGhostBtnState(curOpenType));
        }

        //刷新激活计数显示
        if (mActiveCostItem.gameObject.activeInHierarchy)
        {
            WardrobeItem wardItem = wardrobe.GetItem((uint)nSelectId);
            var wardData = WardrobeSetting.GetData(_curType,(uint)nSelectId);
            if (wardItem != null)
            {
                var costData = WardrobeSetting.GetMagicData(wardData.nMagicType, (byte)(wardItem.GetLevel()+1));
                SetUpgradeCostItem(costData.mCostItem);
            }
            else
            {
                SetActiveCostItem(wardData);
            }
        }
    }

    //数据变化
    void ItemCount(uint count, ushort type)
    {
        // Count syncs and additions both funnel into RemoveItem. The count and type arguments are
        // not read there.
        RemoveItem(count);
    }

    //数据变化
    void AddItem(uint count, byte type)
    {
        RemoveItem(count);
    }
    #endregion

    void OnNotifyUIClosedByTrack(string s)
    {
		// Picks which top-level UI to record by the current function type; the default is
		// UIWardrobe. It stores the type and the selected id so that the screen can be reopened on
		// the same entry.
		var uiname = "UIWardrobe";
		switch (curOpenType) {
		case eFunctionType.eFunctionWing:
			uiname = "UIWingSystem";
			break;
		case eFunctionType.eFunctionWeapon:
			uiname = "UIGodWeaponSystem";
			break;
		case eFunctionType.eFunctionGodEquipment:
			uiname = "UIGodEquipmentSystem";
			break;
        case eFunctionType.eFunctionGodRide:
            uiname = "UIGodRideSystem";
            break;
		}
        UIManager.Instance.PushUITrackData(uiname, s, new object[] { (int)curOpenType, nSelectId });
    }
    public virtual void Init(eFunctionType nType)
    {
        curOpenType = nType;
        // Types other than these four leave _curType as it was. ShowInfo still runs afterwards.
        switch (nType)
        {
            case eFunctionType.eFunctionWing:
                _curType = KE_WardrobeType.emWARDROBE_BACK;
                break;
            case eFunctionType.eFunctionWeapon:
                _curType = KE_WardrobeType.emWARDROBE_WEAPON;
                break;
            case eFunctionType.eFunctionGodEquipment:
                _curType = KE_WardrobeType.emWARDROBE_MASK;
                break;
            case eFunctionType.eFunctionGodRide:
                _curType = KE_WardrobeType.emWARDROBE_HORSE;
                break;
        }
        ShowInfo();
    }

    void ShowInfo()
    {
        // Turns on the toggle that matches curShowPriceLess. The list rebuild happens in the
        // toggle's handler, LefttabToggleValue.
        SwitchLeftPage(false);
        ShowLeftTabRedTips();

        if (ghostBtnRed != null)
        {
            ghostBtnRed.gameObject.SetActive(ShowGhostBtnState(curOpenType));
        }
    }

    void RefreshLeftItem(bool isPriceLess)
    {
        // Takes the entries for the player's job and the chosen tab. When there are none, a screen
        // tip is shown and the grid is left as it was.
        Dictionary<uint, WardrobeSetting.KWardrobeData> wardDic =
            WardrobeSetting.GetWardrobeByJobAndLabel(_curType, (int) Player.me.GetNpc().job,isPriceLess);
        if (wardDic == null || wardDic.Count <= 0)
        {
            UIManager.Instance.PushScreenTip("當前沒有該類型外觀");
            return;
        }
        WardrobeBase wardrobe = Player.me.mWardrobe.GetWardrobe((byte) _curType);
        dataList = new List<WardrobeSetting.KWardrobeData>(wardDic.Values);
        dataList = WardrobeSetting.Sort(dataList,_curType);
        // Existing children are hidden before the clones are added. Each clone is named "btnItem_"
        // plus its id, which SelectItem and RemoveItem parse later.
        mLeftGrid.ShowChildren(false);
        for (int i = 0; i < dataList.Count; i++)
        {
            var go = mLeftGrid.AddChildFromTemplate(mTempItem.gameObject, "btnItem_" + dataList[i].nId, false);
            WardrobeScrolview item = go.GetComponent<WardrobeScrolview>();
            item.UpdateShow(dataList[i], wardrobe);
        }
        mLeftGrid.Reposition();
        mScrollView.ResetPosition();
        // After a tab change, _curSelectItem is null, so the first child is selected. Otherwise
        // the previous selection is selected again.
        if (_curSelectItem == null)
            _curSelectItem = mLeftGrid.GetChild(0).GetComponent<WardrobeScrolview>();
        SelectItem(_curSelectItem);
    }

    void SelectItem(WardrobeScrolview item)
    {
        if (item == null)
            return;
        _curSelectItem = item;
        // nSelectId is set before the data check. If GetData returns null, the id is kept, but the
        // preview and panels are left unchanged.
        nSelectId = int.Parse(_curSelectItem.name.Replace("btnItem_", ""));
        var wardData = WardrobeSetting.GetData(_curType, uint.Parse(_curSelectItem.name.Replace("btnItem_", "")));
        if (wardData == null)
        {
            return;
        }
		// Broadcasts the new selection with its id and sender to any MSG_SelectItem listeners.
		MSG_SelectItem handler = new MSG_SelectItem() { selectIdx = item.nId, sender = _curSelectItem };
        GameMessage<MSG_SelectItem>.Call(handler);
        ShowModel(wardData);
        // RefreshMiddleInfo goes on to stars, skills and the right panel, so this one call redraws
        // every info area.
        RefreshMiddleInfo(wardData);
    }

    void RefreshMiddleInfo(WardrobeSetting.KWardrobeData data)
    {
        WardrobeBase wardrobe = Player.me.mWardrobe.GetWardrobe((byte) _curType);
        WardrobeItem item = wardrobe.GetItem((uint) data.nId);
        //item中的timeOut是时间点字段，data的timeOut是有效期天数
        if (item != null)//已激活
        {
            mActiveCondition.gameObject.SetActive(false);
            // A configured timeout of 0 or less means the entry never expires, so there is nothing
            // to extend and the extend button is hidden.
            if (data.sTimeOut.dwTimeout <= 0)//永久性
            {
                mTimeLab.text = "有效期：永久";
                mContinueTimeBtn.gameObject.SetActive(false);
            }
            else
            {
                // Expired entries show the expired text. Otherwise the item's Unix timestamp is
                // converted and shown as a date.
                if (item.GetStatus() == WardrobeItem.StatusType.emWARDROBE_STATUS_EXPIRED)
                {
                    mTimeLab.text = "有效期：已過時";
                }
                else
                {
                    var dt = GameUtils.UnixTimeToDateTime(item.timeOut);
                    mTimeLab.text = "有效期到:" + GameUtils.ShowYMDTimeString(dt);
                }
                mContinueTimeBtn.gameObject.SetActive(true);
                mContinueTimeBtn.name = "DoTime";
            }
            // The entry is both owned and equipped. For weapons, the action button is hidden, so a
            // weapon cannot be unequipped from here.
            if (wardrobe.mCurEquipItem != null && item.id == wardrobe.mCurEquipItem.id)//已激活的，而且是装备中的
            {
                if (_curType == KE_WardrobeType.emWARDROBE_WEAPON) //永久存在的，不显示装备按钮
                {
                    mActBtn.gameObject.SetActive(false);
                }
                else
                {
                    mActBtn.gameObject.SetActive(true);
                    mActBtn.mDes.text = "卸下";
                    mActBtn.gameObject.name = "DoUnEqu";
                }
            }
            else
            {
                mActBtn.gameObject.SetActive(true);
                mActBtn.mDes.text = "裝備";
                mActBtn.gameObject.name = "DoEqu";
            }
        }
        else//未激活
        {
            // Not owned: the activation condition text is shown and the action button becomes an
            // activate button.
            mActiveCondition.gameObject.SetActive(true);
            mActiveCondition.mDes.text = data.activeDesc;
            mTimeLab.text = "";
            mActBtn.gameObject.name = "DoAct";
            mActBtn.mDes.text = "啟動";
            mActBtn.gameObject.SetActive(true);
            mContinueTimeBtn.gameObject.SetActive(false);
        }
        ShowMidleStars(data);
        ShowMiddleSkill(data);
        RefreshRightInfo(data);
    }
    #region star
    private void LoadEffect()
    {
        
        // Passes this panel as the callback argument, because EffectResourceLoadCallback is static
        // and uses the argument to find its owner.
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(mBaseUI, Global.getUIEffectPath(UpStarEffectResName),
            UpStarEffectResName, new ResourceLoadCallback(EffectResourceLoadCallback), this);//神翼升星的特效
    }

    private static void EffectResourceLoadCallback(UnityEngine.Object obj, string abName, string resName,object arg)
    {
        // If the panel no longer exists when the load finishes, Unity's null check fails and the
        // loaded object is destroyed.
        var ui = arg as UIWingExBase;
        if (ui)
        {
            GameObject go = obj as GameObject;
            if (resName.Equals(UpStarEffectResName))
            {
                ui.mUpStarEffect = go;
                // The star effect starts under the first star. S2cStarLvUp moves it to whichever
                // star just lit.
                ui.mUpStarEffect.transform.parent = ui.StarList[0].transform;
            }
            go.transform.localScale = Vector3.one;
            go.SetActive(false);
            var uiPanel = NGUITools.FindInParents<UIPanel>(go);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                var psParticle = go.transform.GetChild(i).GetComponent<ParticleSystem>();
                if (psParticle)
                {
                    // Each child particle renderer is raised by the panel's sorting order plus 2.
                    // For example, a panel order of 10 and a renderer order of 0 give 12.
                    psParticle.GetComponent<Renderer>().sortingOrder += uiPanel.sortingOrder+2;
                }
            }
            UIBase.resetUIParticleSize(go.transform, 1);
            
        }
        else
        {
            UnityEngine.Object.Destroy(obj);
        }
    }

    void ShowMidleStars(WardrobeSetting.KWardrobeData data)
    {
        // Entries that cannot gain stars hide the whole star row and its effect.
        if (!data.CanBeUpStar)
        {
            StarList[0].transform.parent.gameObject.SetActive(false);
            if (mUpStarEffect != null)
            {
                mUpStarEffect.SetActive(false);
            }
           return;
        }
       
        WardrobeBase wardrobe = Player.me.mWardrobe.GetWardrobe((byte) _curType);
        WardrobeItem item = wardrobe.GetItem((uint) data.nId);
        if (item == null)
        {
            StarList[0].transform.parent.gameObject.SetActive(false);
            if (mUpStarEffect != null)
            {
                mUpStarEffect.SetActive(false);
            }
            return;
        }
        StarList[0].transform.parent.gameObject.SetActive(true);
        int curLevel = item != null ? item.GetLevel() : 0;
        // Lights level % 5 stars. Level 7 gives index 2, so two stars are lit. Level 10 gives 0,
        // and because the level is not 0, all stars are lit. Level 0 hides every star.
        int curIndex = curLevel%5;
        for (int index = 0; index < StarList.Length; index++)
        {
            if (curIndex == 0)
            {
                if (curLevel!=0)
                {
                    //满级的时候，所有星星点亮
                    StarList[index].gameObject.SetActive(true);
                    // The sprite is chosen from the full level, not from the index, so every lit
                    // star uses the same sprite.
                    StarList[index].spriteName = WardrobeSetting.GetStarName(curLevel);
                }
                else
                {
                    StarList[index].gameObject.SetActive(false);
                    StarList[index].spriteName = "";
                }
            }
            else if (index < curIndex)
            {
                //当前等级
                StarList[index].gameObject.SetActive(true);
                StarList[index].spriteName = WardrobeSetting.GetStarName(curLevel);
            }
            else //当前等级大
            {
                StarList[index].gameObject.SetActive(false);
                StarList[index].spriteName = "";
            }
        }
    }

    void S2cStarLvUp(uint id, byte level)
    {
        // Puts the effect on the star that just lit. Level 7 gives index 2, so StarList[1]. Level
        // 10 gives 0, so StarList[4]. There is no active-self check here.
        int curIndex = level % 5;
        if (mUpStarEffect != null)
        {
            mUpStarEffect.SetActive(false);
            if (curIndex==0)
            {
                mUpStarEffect.transform.SetParent(StarList[4].transform);
            }
            else
            {
                mUpStarEffect.transform.SetParent(StarList[curIndex-1].transform);
            }
            mUpStarEffect.transform.localPosition = Vector3.zero;
            // Turning the effect off and then on again makes it restart on the new star.
            mUpStarEffect.SetActive(true);
        }
        var wardData = WardrobeSetting.GetData(_curType, id);
        // The id from the event is looked up in the current slot, and the skill, attribute and
        // star areas are redrawn for it.
        ShowMiddleSkill(wardData);
        RefreshRightInfo(wardData);
        ShowMidleStars(wardData);
    }

    void ShowMiddleSkill(WardrobeSetting.KWardrobeData data)
    {
        if (!data.CanBeUpStar)//目前不可升星的东西就不显示技能了
        {
            for (int index = 0; index < SkillList.Length; index++)
            {
                SkillList[index].gameObject.SetActive(false);
            }
            return;
        }
        WardrobeBase wardrobe = Player.me.mWardrobe.GetWardrobe((byte)_curType);
        WardrobeItem item = wardrobe.GetItem((uint)data.nId);
        // An entry that is not owned is treated as level 1 when skills are looked up.
        int curLevel = item != null ? item.GetLevel() : 1;
        for (int index = 0; index < SkillList.Length; index++)
        {
            // Skill slots are 1-based here. A slot with no skill data is hidden.
            var skillData = WardrobeSetting.GetSKillDataByLevel(data.nMagicType,index + 1, curLevel, false);
            if (skillData == null)
            {
                SkillList[index].gameObject.SetActive(false); continue;
            }
            FightSkill skill = FightSkillManager.instance.GetSkill(skillData.nSkillId, 1);
            DynamicAtlasMgr.Instance.SetUISprite(SkillList[index].mIcon, skill.GetSkillIcon());
            SkillList[index].mDes.text = skill.GetFightSkillName();
            if (item == null)
            {
                SkillList[index].mExtSpr.gameObject.SetActive(true);
                // Maps the unlock level to a 1–5 star count for the label. An unlock level of 10
                // gives 5, and 7 gives 2.
                int dataIndex = skillData.nReqUnLockLevel%5==0?5: skillData.nReqUnLockLevel % 5;
                (SkillList[index].mExtLabel).gameObject.SetActive(true);
                SkillList[index].mExtLabel.text = string.Format("x{0} 可解鎖", dataIndex);
                SkillList[index].mExtObj.GetComponent<UISprite>().spriteName =
                    WardrobeSetting.GetStarName(skillData.nReqUnLockLevel);
            }
            else
            {
                // The lock sprite stays on while the current level is below the skill's unlock
                // level.
                SkillList[index].mExtSpr.gameObject.SetActive((curLevel < skillData.nReqUnLockLevel));
                //可以激活继续技能
                if (skillData.nReqUnLockLevel > curLevel)
                {
                    int dataIndex = skillData.nReqUnLockLevel % 5 == 0 ? 5 : skillData.nReqUnLockLevel % 5;
                    (SkillList[index].mExtLabel).gameObject.SetActive(true);
                    SkillList[index].mExtLabel.text = string.Format("x{0} 可解鎖", dataIndex);
                    SkillList[index].mExtObj.GetComponent<UISprite>().spriteName =
                        WardrobeSetting.GetStarName(skillData.nReqUnLockLevel);
                }
                else
                {
                    SkillList[index].mExtLabel.gameObject.SetActive(false);
                }
            }
            SkillList[index].gameObject.SetActive(true);
        }
    }

    public void CloseSkillInfoPanel()
    {
        SkillInfoObj.SetActive(false);
    }
    /// <summary>
    /// slot is 1-based; OnClickEvent turns "skillItem_0" into 1.
    /// </summary>
    void OnClickSkillItem(int slot)
    {
        
        // Reads the config from _curSelectItem and the ownership from nSelectId. SelectItem and
        // ActiveCallBack keep these two ids in step.
        var wardData = WardrobeSetting.GetData(_curType, (uint)_curSelectItem.nId);
        WardrobeBase wardrobe = Player.me.mWardrobe.GetWardrobe((byte)_curType);
        WardrobeItem item = wardrobe.GetItem((uint)nSelectId);
        int curLevel = item != null ? item.GetLevel() : 1;
        SkillInfoObj.SetActive(true);
        var skillData = WardrobeSetting.GetSKillDataByLevel(wardData.nMagicType, slot, curLevel, false);
        FightSkill skill = FightSkillManager.instance.GetSkill(skillData.nSkillId, 1);
        //技能名称跟着增加
        SkillNameLabel.text = string.Format(StringsMgr.GetString("UISKILLPOINTSKLNAME"),skill.GetFightSkillName(),skillData.nSkillLevel);
        SkillDesLabel.text = skill.GetStaticDes();
        string desc = UIHelper.GetSklDescWithChild(skillData.nSkillId, skillData.nSkillLevel).TrimStart(new[] { '\n' });
        // Star count for the current level: 10 gives 5, 7 gives 2, 0 gives 0. It is forced to 0
        // when the entry is not owned.
        var curLambIndex = curLevel > 0 && curLevel % 5 == 0 ? 5 : curLevel % 5;
        if (item==null)
        {
            curLambIndex = 0;
        }
        // Skill still locked: a red header with the star count is added above the description, and
        // the next-skill box is hidden.
        if (skillData.nReqUnLockLevel > curLevel)
        {
            CurSkillMagicLabel.transform.GetChild(0).gameObject.SetActive(true);
            CurSkillMagicLabel.text = string.Format("[ff0000]外觀        x{0}[-]\n{1}",
                curLambIndex, desc);
            CurSkillMagicLabel.transform.GetChild(0).GetComponent<UISprite>().spriteName =
                WardrobeSetting.GetStarName(curLevel);
            NextSkillInfoObj.SetActive(false);
        }
        else
        {
            CurSkillMagicLabel.text = desc;
            CurSkillMagicLabel.transform.GetChild(0).gameObject.SetActive(false);
            NextSkillInfoObj.SetActive(true);
            //获取下个星级技能
            var nextSKillData = WardrobeSetting.GetSKillDataByLevel(wardData.nMagicType, slot + 1, 1, true);
            if (nextSKillData == null)
            {
                NextSkillMagicLabel.text = string.Format("[ffffff]已達到最高等級[-]");
                NextSkillMagicLabel.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                desc =UIHelper.GetSklDescWithChild(nextSKillData.nSkillId, nextSKillData.nSkillLevel).TrimStart(new[] {'\n'});
                // Star count for the next level. A current level of 4 gives 5, and 5 gives 1.
                var nextLambIndex = (curLevel + 1) > 0 && (curLevel + 1) % 5 == 0 ? 5 : (curLevel + 1) % 5;
                NextSkillMagicLabel.text = string.Format("[ff0000]外觀        x{0}解鎖[-]\n{1}",
                    nextLambIndex, desc);
                NextSkillMagicLabel.transform.GetChild(0).gameObject.SetActive(true);
                NextSkillMagicLabel.transform.GetChild(0).GetComponent<UISprite>().spriteName =
                    WardrobeSetting.GetStarName(curLevel + 1);
            }
            NextSkillInfoView.ResetPosition();
        }
        CurSkillInfoView.ResetPosition();
    }
    #endregion


    void RefreshRightInfo(WardrobeSetting.KWardrobeData data)
    {
        WardrobeBase wardrobe = Player.me.mWardrobe.GetWardrobe((byte) _curType);
        WardrobeItem item = wardrobe.GetItem((uint) data.nId);
        if (item != null)//已激活
        {
            // The title sprite differs between owned entries and preview entries.
            curAttrTitle.spriteName = "font_dqdj";
        }
        else
        {
            curAttrTitle.spriteName = "font_jhsx";
        }
        // Entries that are not owned use the level-0 attribute data, so the panel previews what
        // activation would give.
        byte level = 0;
        if (item != null)
        {
            level = (byte)item.GetLevel();
        }
        var dataMagic = WardrobeSetting.GetMagicData(data.nMagicType, level);
        // Sizes the top grid to one label per attribute. Empty attribute text hides its label.
        UIHelper.InitItem<UILabel>(mTopAttrGrid.transform, mTempAttrLab, dataMagic.sMagicAttrib.Length, null);
        var attrLabs = mTopAttrGrid.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < dataMagic.sMagicAttrib.Length; i++)
        {
            string strAttr = UIHelper.GetMagicDesc(dataMagic.sMagicAttrib[i],false);
            var mLabel = attrLabs[i];
            mLabel.name = i.ToString();
            if (!string.IsNullOrEmpty(strAttr))
            {
                mLabel.gameObject.SetActive(true);
                // For mounts, attributes after index 4 get a yellow prefix.
                mLabel.text = _curType == KE_WardrobeType.emWARDROBE_HORSE && i > 4 ? "[ffff00]騎乘:[-]" + strAttr : strAttr;
            }
            else
            {
                mLabel.gameObject.SetActive(false);
            }
        }
        mTopAttrGrid.Reposition();
        battlePointLab.bitmapFont = UIManager.Instance.mFightFont;
        battlePointLab.text =Global.BattlePointChange( dataMagic.nBattlePoint,1);
        if (item != null)
        {
            mActiveCostItem.gameObject.SetActive(false);
            // Expired entries, and entries that cannot gain stars, show a fixed message instead of
            // the next-level attributes and cost.
            if (!data.CanBeUpStar||item.GetStatus()==WardrobeItem.StatusType.emWARDROBE_STATUS_EXPIRED)
            {
                mCannotUpgrade.SetActive(true);
                mCannotUpgrade.GetComponent<UILabel>().text = "不可升級";
                mNextAttrObj.SetActive(false);
                mUpgradeBtn.SetActive(false);
            }
            else
            {
                mBottomAttrGrid.ShowChildren(false);
                // Data for the next level. Null means the entry is at its maximum level.
                var nextDataMagic= WardrobeSetting.GetMagicData(data.nMagicType, (byte)(item.GetLevel()+1));
                if (nextDataMagic!=null)
                {
                    mBottomBattlePointLab.bitmapFont = UIManager.Instance.mFightFont;
                    mBottomBattlePointLab.text = Global.BattlePointChange(nextDataMagic.nBattlePoint,1);
                    // Builds exactly five labels, named "0" to "4", from the first five next-level
                    // attributes. The next level's sMagicAttrib therefore needs at least five
                    // entries.
                    for (int i = 0; i < 5; i++)
                    {
                        var go = mBottomAttrGrid.AddChildFromTemplate(mTempAttrLab.gameObject, i.ToString(), false);
                        UILabel mLabel = go.GetComponent<UILabel>();
                        mLabel.text = UIHelper.GetMagicDesc(nextDataMagic.sMagicAttrib[i],false);//格式化
                    }
                    mBottomAttrGrid.Reposition();
                    mCannotUpgrade.SetActive(false);
                    mUpgradeBtn.SetActive(true);
                    SetUpgradeCostItem(nextDataMagic.mCostItem);
                    mNextAttrObj.SetActive(true);
                }
                else//等级已满的话就显示等级已满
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
            // Not owned: only the activation cost is shown.
            SetActiveCostItem(data);
        }
        //重定位一个安放行列的脚本
        mUpgradeBtn.transform.parent.GetComponent<UIGrid>().Reposition();
    }

    #region  btn item
    void SetActiveCostItem(WardrobeSetting.KWardrobeData data)
    {
        var wardrobe = Player.me.mWardrobe.GetWardrobe((byte) _curType);
        // nGenre > 0 means an activation item is configured. Otherwise the cost slot is hidden.
        if (data.ActiveStuffItem.nGenre > 0)
        {
            mActiveCostItem.gameObject.SetActive(true);
            mActiveCostItem.Init(data.ActiveStuffItem, 2u);
			mActiveCostItem.FastSetClickDefault();
            int itemCount = ItemManager.instance.GetItemNumInBag(data.ActiveStuffItem);
            if (itemCount < data.CostItemNum)
            {
                // The count is shown as bag/need, in red when short and green otherwise. For
                // example, 3 in the bag against 5 needed shows a red "3/5".
                mActiveCostItem.mNumLabel.text = string.Format("[ff0000]{0}/{1}[-]", itemCount,data.CostItemNum );
            }
            else
            {
                mActiveCostItem.mNumLabel.text = string.Format("[00ff00]{0}/{1}[-]", itemCount, data.CostItemNum);
            }
			mActiveCostItem.showCountBg(true);

        }
        else
        {
            mActiveCostItem.gameObject.SetActive(false);
        }
    }

    void SetUpgradeCostItem(CommonMaterialData data)
    {
        // Same display as SetActiveCostItem, but it reads the upgrade material and its
        // materialNum.
        if (data.itemIndex.nGenre > 0)
        {
            mActiveCostItem.gameObject.SetActive(true);
            mActiveCostItem.Init(data, 2u);
			mActiveCostItem.FastSetClickDefault();
            int itemCount = ItemManager.instance.GetItemNumInBag(data.itemIndex);
            if (itemCount < data.materialNum)
            {
                mActiveCostItem.mNumLabel.text = string.Format("[ff0000]{0}/{1}[-]", itemCount,data.materialNum );
            }
            else
            {
                mActiveCostItem.mNumLabel.text = string.Format("[00ff00]{0}/{1}[-]", itemCount, data.materialNum);
            }
			mActiveCostItem.showCountBg(true);
        }
        else
        {
            mActiveCostItem.gameObject.SetActive(false);
        }
    }
    #endregion

    #region left page
    void SwitchLeftPage(bool showColor)
    {
        // Forces the tab that matches the stored tab state.
        if (curShowPriceLess)
        {
            leftTabs[1].ForceChangeValue(true);
        }
        else
        {
            leftTabs[0].ForceChangeValue(true);
        }
    }

    void ShowLeftTabRedTips()
    {
        // Each tab gets a red dot if any entry for the player's job in that tab can be activated
        // (when not owned) or upgraded (when owned).
        bool isAllShow = false;
        bool isPriceLessShow = false;
        var data = Player.me.mWardrobe.GetWardrobe((byte) _curType);
        WardrobeItem item = null;
        Dictionary<uint, WardrobeSetting.KWardrobeData> dic =
            WardrobeSetting.GetWardrobeByJob(_curType, (int) Player.me.GetNpc().job);
        if (dic != null && dic.Count > 0)
        {
            foreach (var kvp in dic)
            {
                item = data.GetItem((uint) kvp.Value.nId);
                if (item == null)
                {
                    if (WardrobeSetting.wardItemCanActive(kvp.Value))
                    {
                        
                        // isPriceLess decides which tab's dot an entry counts toward.
                        if (kvp.Value.isPriceLess)
                        {
                            isPriceLessShow = true;
                        }
                        else
                        {
                            isAllShow = true;
                        }
                    }
                }
                else
                {
                    if (WardrobeSetting.wardItemCanUpgrade(kvp.Value, _curType))
                    {
                        if (kvp.Value.isPriceLess)
                        {
                            isPriceLessShow = true;
                        }
                        else
                        {
                            isAllShow = true;
                        }
                    }
                }
            }
        }
        //设置小红点
        leftTabs[0].GetComponent<UIMainGeneralItem>().mExtSpr.gameObject.SetActive(isAllShow);
        leftTabs[1].GetComponent<UIMainGeneralItem>().mExtSpr.gameObject.SetActive(isPriceLessShow);
    }

    #endregion
    #region doWardrobe
    public void OnClickEvent(GameObject obj)
    {
        // The action comes from the part of the clicked object's name before the first '_'; for
        // example, "btnItem_1203" gives "btnItem".
        string[] param = obj.name.Split('_');
        switch (param[0])
        {
            case "btnItem":
                var item = obj.GetComponent<WardrobeScrolview>();
                // Clicking the entry that is already selected does nothing. _curSelectItem must be
                // set before any item can be clicked.
                if (_curSelectItem.nId != item.nId)
                {
                    SelectItem(item);
                }
                break;
            case "DoAct":    //激活
                var typeData = WardrobeSetting.GetData(_curType, (uint) nSelectId);
                if (typeData == null)
                {
                    return;
                }
			// With a cost item, a confirmation box opens, and confirming it calls ActiveTip
			// through ActiveClothesTipKey. With no cost item, activation is requested at once.
			if (typeData.ActiveStuffItem.nGenre > 0)
			{
				int itemCount = ItemManager.instance.GetItemNumInBag(typeData.ActiveStuffItem);
				var tempInfo = new ItmTipInfo();
				switch (curOpenType)
				{
					// The title depends on the panel. The default branch covers wings and mounts.
					case eFunctionType.eFunctionWeapon:
						tempInfo.titleStr = "啟動神兵"; 
						break;
					case eFunctionType.eFunctionGodEquipment:
						tempInfo.titleStr = "啟動神器";
						break;
					default:
						tempInfo.titleStr = "啟動神翼"; break;
				}
			    tempInfo.content = string.Format("啟動[00ff00]{0}[-]需要消耗",ItemManager.GetColorStr(typeData.strName, typeData.mQlt, false));
					tempInfo.okBtnStr = "啟動";
					tempInfo.mItem = typeData.ActiveStuffItem;
			    tempInfo.contentCallback = ActiveClothesTipKey;
                // A shortage only turns the count red. The box still opens and the request can
                // still be sent.
                if (itemCount<typeData.CostItemNum)
                {
                    tempInfo.strLabNum = string.Format("[ff0000]{0}/{1}[-]",itemCount,
                        typeData.CostItemNum);
                }
                else
                {
                    tempInfo.strLabNum = string.Format("[00ff00]{0}/{1}[-]", itemCount,
                        typeData.CostItemNum);
                }
				UIManager.Instance.ShowItemTipBox(tempInfo);
			}
			else {
				ActiveTip(true);
			}
			        break;
                case "DoEqu":    //装备
                // Equip and unequip both send the slot and the selected id.
                Player.me.mWardrobe.ApplyEquip((byte)_curType, (uint)nSelectId);
                break;
            case "DoUnEqu":    //卸下
                Player.me.mWardrobe.ApplyUnEquip((byte)_curType, (uint)nSelectId);
                break;
            case "DoTime":    //续时间
                var dataContinueTime = WardrobeSetting.GetData(_curType, (uint) nSelectId);
                if (dataContinueTime == null)
                {
                    return;
                }
                // An extension that costs an item opens TimeTipPanel. A free extension is
                // requested directly.
                if (dataContinueTime.TimeExpendStuffItem.nGenre > 0)
                {
                    ShowTimeTip();
                }
                else
                {
                    ContinueTimeTip(true);
                }
                break;
            case "BtnBinLing":
                // The weapon panel maps to the weapon soul type and the wing panel to the wing
                // soul type. Every other panel maps to the beast soul type.
                var GhostSoulType = GhostSoulManager.eGhostSoulType.eWingSoul;
                switch (curOpenType)
                {
                    case eFunctionType.eFunctionWeapon:
                        GhostSoulType = GhostSoulManager.eGhostSoulType.eWeaponSoul;
                        break;
                    default:
                        GhostSoulType = curOpenType == eFunctionType.eFunctionWing
                            ? GhostSoulManager.eGhostSoulType.eWingSoul
                            : GhostSoulManager.eGhostSoulType.eBeastSoul;
                        break;
                }

                UIManager.Instance.OpenUI("UIWeaponAndWingSoul", new UIWeaponAndWingSoulData(GhostSoulType), "");
                break;
            case "DoUpgrade":  //升星按钮
                WardrobeBase wardrobe = Player.me.mWardrobe.GetWardrobe((byte) _curType);
                WardrobeItem selectedItem = wardrobe.GetItem((uint) nSelectId);
                var wardData = WardrobeSetting.GetData(_curType, (uint) nSelectId);
                // For an owned entry, the next level's material is checked first. If there is not
                // enough, an item search tip opens and no request is sent. An entry that is not
                // owned skips the check.
                if (selectedItem != null)
                {
                    var costData = WardrobeSetting.GetMagicData(wardData.nMagicType, (byte)(selectedItem.GetLevel()+1));
                    var itemCount = ItemManager.instance.GetItemNumInBag(costData.mCostItem.itemIndex);
                    if (itemCount < costData.mCostItem.materialNum)
                    {
                        UIManager.Instance.ShowSearchItemTip(costData.mCostItem.itemIndex);
                        return;
                    }
                }
                Player.me.mWardrobe.ApplyStarUpgrade((byte)_curType, (uint)nSelectId);
                break;
            case "skillItem":
                // The number after '_' is 0-based and is passed on as a 1-based slot.
                int slot = int.Parse(param[1]);
                OnClickSkillItem(slot + 1);
                break;
        }
    }
	private void ActiveTip(bool isOk)
	{
		// Callback of the message box: activation is requested only when the box was confirmed.
		if (isOk)
		{
			Player.me.mWardrobe.ApplyActivation((byte)_curType, (uint)nSelectId);
		}
	}
    private void ContinueTimeTip(bool isOk)
    {
        // Extension is requested only when confirmed.
        if (isOk)
        {
            Player.me.mWardrobe.ApplySetTimeOut((byte)_curType, (uint)nSelectId);
        }
    }

    public void ShowTimeTip()
    {
        // Opens the extension dialog for the current slot and the selected id.
        TimeTipPanel.Show(_curType, nSelectId);
    }

    #endregion
    
    /// <summary>
    /// lefttab左边标签点事件
    /// </summary>
    /// <param name="mToggle"></param>
    public void LefttabToggleValue(UIToggle mToggle)
    {
        // Reacts only to a toggle being turned on. With names like "tab_1" and "tab_2", a number
        // above 1 selects the second list.
        if (mToggle.value)
        {
            string[] strSplit = mToggle.gameObject.name.Split('_');
            var showPriceLess = int.Parse(strSplit[1]) > 1;
            if (curShowPriceLess != showPriceLess)
            {
                // Switching lists clears the selection, so RefreshLeftItem selects the first entry
                // of the new list.
                _curSelectItem = null;
                curShowPriceLess = showPriceLess;
            }
            RefreshLeftItem(curShowPriceLess);
        }
    }


    #region model

    #region weapon
    /// <summary>
    /// Root for the preview meshes and the camera. It is kept across scene loads, lives outside the
    /// UI, and is destroyed only by ResetModle(true).
    /// </summary>
    private GameObject mRoot;
    /// <summary>
    /// The camera renders the preview layer into mModeltex. It is recreated whenever ResetModle has
    /// destroyed it.
    /// </summary>
    private Camera mModelCamera;
    private AvatarMesh _mMountMesh;//休闲装坐骑
    private AvatarMesh _mBodyMesh;
    private AvatarMesh _mWingMesh;
    private AvatarMesh _mMaskMesh;
    public void ShowModel(WardrobeSetting.KWardrobeData data)
    {
        // Tears down the previous preview at once. The new one is built in a coroutine.
        ResetModle();
        StartCoroutine(ShowWardModel(data));
    }

    public void ResetModle(bool clearAll = false)
    {
        // Each mesh releases its assets before its GameObject is destroyed. The fields are then
        // nulled so that the Show* methods build new ones.
        if (_mWingMesh != null)
        {
            _mWingMesh.ReleaseAll();
            DestroyImmediate(_mWingMesh.gameObject);
        }
        if (_mMaskMesh != null)
        {
            _mMaskMesh.ReleaseAll();
            DestroyImmediate(_mMaskMesh.gameObject);
        }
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
        if (mModelCamera!=null)
        {
            DestroyImmediate(mModelCamera.gameObject);
        }
        _mBodyMesh = null;
        _mWingMesh = null;
        _mMaskMesh = null;
        _mMountMesh = null;
        // mRoot survives a plain reset, so later previews reuse it. Only OnDestroy passes true.
        if (clearAll && mRoot != null)
        {
            DestroyImmediate(mRoot.gameObject);
        }
    }

    IEnumerator ShowWardModel(WardrobeSetting.KWardrobeData data)
    {
        // Waits while an old body mesh still has an active child or the wing mesh still has
        // children, then waits one more frame.
        while (_mBodyMesh != null && CheckChildIsActive(_mBodyMesh.transform) ||
               _mWingMesh != null && _mWingMesh.transform.childCount > 0)
        {
            yield return null;
        }
        yield return null;
        // Stops every other coroutine on this behaviour, such as an earlier preview or bone wait.
        // This run still carries on to its end, because it does not yield again.
        StopAllCoroutines();
        _mBodyMesh = null;
        
        //这里根据不同部位进行加载
        switch (_curType)
        {
            case KE_WardrobeType.emWARDROBE_WEAPON:
                ShowWeapon(data);
                break;
            case KE_WardrobeType.emWARDROBE_BACK:
                ShowSingleWing(data);
                break;
            case KE_WardrobeType.emWARDROBE_MASK:
                ShowSingleMask(data);
                break;
            case KE_WardrobeType.emWARDROBE_HORSE:
                ShowMount(data);
                break;
        }
    }

    void ShowWeapon(WardrobeSetting.KWardrobeData data)
    {
        if (mRoot == null)
        {
            mRoot = new GameObject("BodyMeshRoot");
        }
        // Sets the root to (2000,2000,2000) in world units, away from the scene; the preview layer
        // camera is the only thing that shows it.
        mRoot.transform.localPosition = Vector3.one * 2000;
        DontDestroyOnLoad(mRoot);
        Transform sPlayer = new GameObject("splayer").transform;
        sPlayer.parent = mRoot.transform;
        sPlayer.localPosition = Vector3.zero;
        _mBodyMesh = sPlayer.gameObject.AddComponent<AvatarMesh>();
        _mBodyMesh.SetQuality(SkinQuality.Bone4);
        // Copies the player's own avatar. The body mesh goes into slot 1 and the previewed weapon
        // (szResMale) into slot 2, both with the player's job.
        _mBodyMesh.CopyMeshFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());
        int job = (int) GameClient.Instance.mainPlayerNpc.job;
        var bodyName = Player.me.GetNpc().mMeshInfo[ePlayerActorEquipPart.Body];
        _mBodyMesh.SetMesh(1, ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)job, 1, ePlayerActorEquipPart.Body, bodyName),bodyName);
        _mBodyMesh.SetMesh(2, ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)job, 1, ePlayerActorEquipPart.Weapon, data.szResMale), data.szResMale);
        _mBodyMesh.CopySkeletonFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());
        _mBodyMesh.SetLayer(Layers.UIMesh);
        // Drag rotation on the texture turns this player object.
        mModeltex.GetComponent<RotateObj>().mTarget = sPlayer;

        if (mModelCamera == null)
        {
            mModelCamera = new GameObject("Camera").AddComponent<Camera>();
        }
        // Camera placement comes from the entry's camPos, camRot and camField. A transparent solid
        // background lets the model sit over the UI.
        mModelCamera.transform.parent = mRoot.transform;
        mModelCamera.transform.localPosition = data.camPos;
        mModelCamera.transform.localRotation = Quaternion.Euler(data.camRot);
        mModelCamera.fieldOfView = data.camField;
        mModelCamera.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        mModelCamera.clearFlags = CameraClearFlags.SolidColor;
        mModelCamera.backgroundColor = Color.clear;

        ///切换渲染到texture以及修改参数
        UIHelper.RenderToTexture(mModelCamera, mModeltex);
    }
    #endregion
 #region Wing
    //这里是翅膀的
    void ShowWing(WardrobeSetting.KWardrobeData data)
    {
        if (mRoot == null)
        {
            mRoot = new GameObject("BodyMeshRoot");
        }
        DontDestroyOnLoad(mRoot);
        Transform sPlayer = new GameObject("splayer").transform;
        sPlayer.parent = mRoot.transform;
        sPlayer.localPosition = Vector3.zero;
        _mBodyMesh = sPlayer.gameObject.AddComponent<AvatarMesh>();
        _mBodyMesh.SetQuality(SkinQuality.Bone4);
        _mBodyMesh.CopyMeshFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());
        int job = (int)GameClient.Instance.mainPlayerNpc.job;

        _mBodyMesh.CopySkeletonFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());
        _mBodyMesh.SetLayer(Layers.UIMesh);
        mModeltex.GetComponent<RotateObj>().mTarget = sPlayer;

        // The wing can attach only after the body's bones exist, so the rest continues in
        // WaitForWingBone.
        StartCoroutine(WaitForWingBone(data));
    }
    //只显示单个翅膀
    void ShowSingleWing(WardrobeSetting.KWardrobeData data)
    {
        if (mRoot == null)
        {
            mRoot = new GameObject("BodyMeshRoot");
        }
        DontDestroyOnLoad(mRoot);
        mRoot.transform.localPosition = Vector3.one*2000;
        // An existing wing mesh is reused. The skeleton loaded is the "<res>_UI" variant from the
        // back-part bundle.
        if (_mWingMesh == null)
        {
            GameObject @new = new GameObject("wing");
            @new.transform.parent = mRoot.transform;
            @new.transform.localPosition = Vector3.zero;
            _mWingMesh = @new.AddComponent<AvatarMesh>();
        }

        var bodyName = data.szResMale;
        var bodyBundleName = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Back, bodyName);
        _mWingMesh.SetLayer(Layers.UIMesh);
        //这里要注意翅膀置于武器层级之前后面
        _mWingMesh.SetSkeletonPath(bodyBundleName,bodyName + "_UI",eAssetLoadQueue.Front);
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
        ///切换渲染到texture以及修改参数
        UIHelper.RenderToTexture(mModelCamera, mModeltex);
    }

    bool IsWingBoneReady()
    {
        // Ready only when the body mesh, its special bones and the wing bind bone all exist.
        if (_mBodyMesh == null)
        {
            return false;
        }
        if (_mBodyMesh.GetSpecialBones() == null)
        {
            return false;
        }
        if (_mBodyMesh.GetSpecialBones().GetBindWingBone() == null)
        {
            return false;
        }
        return true;
    }

    void UpdateWing()
    {
        // Runs only when both a body and a wing exist. The wing then copies the bind bone's
        // position and rotation every physics step; a wing shown alone is not touched.
        if (_mWingMesh != null && _mBodyMesh != null)
        {
            PlayerSpecialBones specBone = this._mBodyMesh.GetSpecialBones();
            if (specBone != null)
            {
                Transform bindWing = specBone.GetBindWingBone();
                if (bindWing != null)
                {
                    _mWingMesh.transform.rotation = bindWing.rotation;
                    _mWingMesh.transform.position = bindWing.position;
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Keeps an attached wing and mask on their bones.
        UpdateWing();
        UpdateMask();
    }

    IEnumerator WaitForWingBone(WardrobeSetting.KWardrobeData data)
    {
        // Polls once per frame until the bones are ready.
        while (!IsWingBoneReady())
        {
            yield return null;
        }
        _mBodyMesh.GetSpecialBones().GetBindWingBone();
        if (_mWingMesh == null)
        {
            GameObject @new = new GameObject("wing");
            @new.transform.parent = _mBodyMesh.transform.parent;
            @new.transform.localPosition = Vector3.zero;
            _mWingMesh = @new.AddComponent<AvatarMesh>();
        }
        var bodyName = data.szResMale;
        var bodyBundleName = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Back, bodyName);
        _mWingMesh.SetLayer(Layers.UIMesh);
        // The wing's shadow follows the body's shadow state.
        _mWingMesh.shadowMesh.Open(_mBodyMesh.shadowMesh.IsOpen());
        _mWingMesh.SetSkeletonPath(bodyBundleName, bodyName,eAssetLoadQueue.Front);
        //截图
        if (mModelCamera == null)
        {
            mModelCamera = new GameObject("Camera").AddComponent<Camera>();
        }
        mModelCamera.transform.parent = mRoot.transform;
        // Camera placement is taken from the equipped clothing's data in slot 0, not from the wing
        // entry.
        var wardrobe = Player.me.mWardrobe.GetWardrobe(0);
        WardrobeSetting.KWardrobeData data1 = null; //获取衣服的卡
        if (wardrobe!=null)
        {
            data1 = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_CLOTHES, wardrobe.mCurEquipItem.id);
        }
        mModelCamera.transform.localPosition = data1.camPos;
        mModelCamera.transform.localRotation = Quaternion.Euler(data1.camRot);
        mModelCamera.fieldOfView = data1.camField;
        mModelCamera.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        mModelCamera.clearFlags = CameraClearFlags.SolidColor;
        mModelCamera.backgroundColor = Color.clear;
        UIHelper.RenderToTexture(mModelCamera, mModeltex);
    }
    #endregion

    #region mask
    void ShowMask(WardrobeSetting.KWardrobeData data)
    {
        if (mRoot == null)
        {
            mRoot = new GameObject("BodyMeshRoot");
        }
        DontDestroyOnLoad(mRoot);
        mRoot.transform.localPosition = Vector3.one * 2000f;
        Transform sPlayer = new GameObject("splayer").transform;
        sPlayer.parent = mRoot.transform;
        sPlayer.localPosition = Vector3.zero;
        _mBodyMesh = sPlayer.gameObject.AddComponent<AvatarMesh>();
        _mBodyMesh.SetQuality(SkinQuality.Bone4);
        _mBodyMesh.CopyMeshFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());
        int job = (int)GameClient.Instance.mainPlayerNpc.job;

        _mBodyMesh.CopySkeletonFrom(Player.me.GetNpc().GetActor().GetAvatarMesh());
        _mBodyMesh.SetLayer(Layers.UIMesh);
        mModeltex.GetComponent<RotateObj>().mTarget = sPlayer;
        // Like ShowWing, the mask attaches in a coroutine once the body is built.
        StartCoroutine(WaitForMaskBone(data));
    }
    
    void ShowSingleMask(WardrobeSetting.KWardrobeData data)
    {
        if (mRoot == null)
        {
            mRoot = new GameObject("BodyMeshRoot");
        }
        DontDestroyOnLoad(mRoot);
        mRoot.transform.localPosition = Vector3.one * 2000;
        if (_mMaskMesh == null)
        {
            GameObject @new = new GameObject("mask");
            @new.transform.parent = mRoot.transform;
            @new.transform.localPosition = Vector3.zero;
            _mMaskMesh = @new.AddComponent<AvatarMesh>();
        }

        // The skeleton asset is the "<res>_ui" variant, while the bundle name uses the plain
        // resource name.
        var bodyName = data.szResMale+"_ui";
        var bodyBundleName = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Mask, data.szResMale);

        _mMaskMesh.SetLayer(Layers.UIMesh);
        _mMaskMesh.SetSkeletonPath(bodyBundleName, bodyName, eAssetLoadQueue.Front);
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
        ///切换渲染到texture以及修改参数
        UIHelper.RenderToTexture(mModelCamera, mModeltex);
    }

    bool IsMaskBoneReady()
    {
        if (_mBodyMesh == null)
        {
            return false;
        }
        if (_mBodyMesh.GetSpecialBones() == null)
        {
            return false;
        }
        if (_mBodyMesh.GetSpecialBones().GetBindMaskBone() == null)
        {
            return false;
        }
        return true;
    }
    
    IEnumerator WaitForMaskBone(WardrobeSetting.KWardrobeData data)
    {
        // Polls once per frame before the mask mesh is attached.
        while (!IsWingBoneReady())
        {
            yield return null;
        }
        if (_mMaskMesh == null)
        {
            GameObject @new = new GameObject("mask");
            @new.transform.parent = _mBodyMesh.transform.parent;
            @new.transform.localPosition = Vector3.zero;
            _mMaskMesh = @new.AddComponent<AvatarMesh>();
        }
        var bodyName = data.szResMale;
        var bodyBundleName = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Mask, bodyName);

        _mMaskMesh.SetLayer(Layers.UIMesh);
        // The mask's shadow follows the body's shadow state.
        _mMaskMesh.shadowMesh.Open(_mBodyMesh.shadowMesh.IsOpen());
        _mMaskMesh.SetSkeletonPath(bodyBundleName, bodyName, eAssetLoadQueue.Front);
        ///截图
        if (mModelCamera == null)
        {
            mModelCamera = new GameObject("Camera").AddComponent<Camera>();
        }
        mModelCamera.transform.parent = mRoot.transform;
        // Camera placement comes from the equipped clothing in slot 0.
        var wardrobe = Player.me.mWardrobe.GetWardrobe(0);
        WardrobeSetting.KWardrobeData data1 = null; //获取衣服的卡
        if (wardrobe != null)
        {
            data1 = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_CLOTHES, wardrobe.mCurEquipItem.id);
        }
        mModelCamera.transform.localPosition = data1.camPos;
        mModelCamera.transform.localRotation = Quaternion.Euler(data1.camRot);
        mModelCamera.fieldOfView = data1.camField;
        mModelCamera.cullingMask = LayerMasks.UIMesh | LayerMasks.Vfx;
        mModelCamera.clearFlags = CameraClearFlags.SolidColor;
        mModelCamera.backgroundColor = Color.clear;
        UIHelper.RenderToTexture(mModelCamera, mModeltex);
    }

    void UpdateMask()
    {
        // Only the position follows the mask bind bone, each physics step. Rotation is left
        // unchanged.
        if (_mMaskMesh != null && _mBodyMesh != null)
        {
            PlayerSpecialBones specBone = this._mBodyMesh.GetSpecialBones();
            if (specBone != null)
            {
                Transform bindMask = specBone.GetBindMaskBone();
                if (bindMask != null)
                {
                    _mMaskMesh.transform.position = bindMask.position;
                }
            }
        }
    }
    #endregion

    #region mount
    void ShowMount(WardrobeSetting.KWardrobeData data)
    {
        if (mRoot == null)
        {
            // A root created here is named differently, and the root is placed at (1,1,1) instead
            // of the far-away position used by the other builders.
            mRoot = new GameObject("mountRoot");
        }
        mRoot.transform.localPosition = Vector3.one;
        DontDestroyOnLoad(mRoot.gameObject);
        GameObject @new = new GameObject("MountMesh");
        @new.transform.parent = mRoot.transform;
        @new.transform.localPosition = Vector3.zero;
        // A new mount mesh is made on every call, with its shadow off. The skeleton, VFX
        // ("<res>_Vfx") and SFX ("<res>_Sfx") all come from the horse bundle.
        _mMountMesh = @new.AddComponent<AvatarMesh>();
        _mMountMesh.shadowMesh.Open(false);
        var bodyBundleName = ActorDefine.GetPlayerEquipmentBundleName(ePlayerDefId.None, 1, ePlayerActorEquipPart.Horse, data.szResMale);
        _mMountMesh.SetSkeletonPath(bodyBundleName, data.szResMale,eAssetLoadQueue.Front);
        _mMountMesh.SetVfxDefine(bodyBundleName, data.szResMale + "_Vfx", VisualEffectGroup.UI);
        _mMountMesh.SetSfxDefine(bodyBundleName, data.szResMale + "_Sfx");
        // The mount keeps animating even when its bounds are off screen.
        _mMountMesh.updateWhenOffscreen = true;
        _mMountMesh.SetLayer(Layers.UIMesh);
        
        // Drag rotation turns the mount mesh itself.
        mModeltex.GetComponent<RotateObj>().mTarget = _mMountMesh.transform;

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

    #endregion

    private bool CheckChildIsActive(Transform _trans)
    {
        // Returns true as soon as any direct child is active. A transform with no children returns
        // false.
        for (int i = 0; i < _trans.childCount; i++)
        {
            if (_trans.GetChild(i).gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
