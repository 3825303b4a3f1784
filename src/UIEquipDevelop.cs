/*
 * Runs the equipment development window, which hosts the up-star, refinement, slot, rune and
 * durability panels keyed by eFunctionType. It also shows a column of buttons for equipped items,
 * built from the EQUIP room in mEquipDevelopItemDisplayOrder. OpenWindow registers messenger
 * listeners and fills the panel and partial-refresh dictionaries. It then picks the starting
 * function from popped track data, or else from the window's UIData, and hands it to
 * mBaseWindow.Init, with Init set as the base window's RefreshEvent. Item, money, durability and
 * enhancement events refresh only the panel matching mBaseWindow.curOpen, and the RefreshTips
 * checks are redone on money and enhancement events. The selected button is kept in
 * mEquipDevelopSelectItem, and when another UI closes this one through tracking, the current
 * function and equip position are saved so a later open restores them.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using System;

public class UIEquipDevelop : UIBase
{
    /// <summary>
    /// Gives the order of equip positions in the button column; only positions holding an item get
    /// a button.
    /// </summary>
    public KE_EQUIP_POSITION[] mEquipDevelopItemDisplayOrder;
	public UIEquipSelect mSelectEquipObj;
	public UIEquipUpStar mEquipUpStar;
	public UIEquipInherit mEquipInherit;
	public UIEquipRefinement mEquipRefinement;
	public UIEquipSlot mEquipSlot;
	public UIEquipDurability mEquipDurability;
	public GemFastSynthesis mFastSynthesis;
	public UIGemSynthesis mGemSynthesis;
    public UIEquipRune mEquipRune;
    public UIEquipDevelopItemBase mEquipDevelopItemTmp;
    public UIGrid mEquipDevelopItemGrid;
    public UIScrollView mEquipDevelopItemScrollView;
    public GameObject mEquipDevelopItemSelectObj;
    private UIEquipDevelopItemBase mEquipDevelopSelectItem;
	private UIBaseWindow mBaseWindow;
	//当前显示界面
	private UIEquipDevelopEquipBase mCurSelBaseUI;
    /// <summary>
    /// Init reads this with the indexer, so it throws KeyNotFoundException for any function other
    /// than the five registered in OpenWindow.
    /// </summary>
    Dictionary<eFunctionType, UIEquipDevelopEquipBase> mEquipUIs = new Dictionary<eFunctionType, UIEquipDevelopEquipBase>();
    /// <summary>
    /// Read with TryGetValue in OnlyRefrshDetailUI, so a missing function simply skips the partial
    /// refresh.
    /// </summary>
    Dictionary<eFunctionType, Action> mEquipRefreshMethods = new Dictionary<eFunctionType, Action>();

    public UIEquipDevelopItemBase CurSelectItem
    {
        get { return mEquipDevelopSelectItem; }
    }
	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow (font, info);
        AddListener();
		mBaseWindow = GetComponent<UIBaseWindow>();
		mBaseWindow.RefreshEvent = Init;
		mEquipUIs[eFunctionType.EquipUpStar] = mEquipUpStar;
		mEquipUIs[eFunctionType.EquipRefinement] = mEquipRefinement;
		mEquipUIs[eFunctionType.EquipSlot] = mEquipSlot;
        mEquipUIs[eFunctionType.EquipRune] = mEquipRune;
        mEquipUIs[eFunctionType.EquipDurability] = mEquipDurability;
		mEquipRefreshMethods[eFunctionType.EquipUpStar] = mEquipUpStar.RefreshUpStarInfo;
		mEquipRefreshMethods[eFunctionType.EquipRefinement] = mEquipRefinement.RefreshRefinementInfo;
		mEquipRefreshMethods[eFunctionType.EquipSlot] = mEquipSlot.RefreshSlotInfo;
        mEquipRefreshMethods[eFunctionType.EquipRune] = mEquipRune.RefreshRuneInfo;
        mEquipRefreshMethods[eFunctionType.EquipDurability] = mEquipDurability.RefreshDetailRepairInfo;
		// Track data comes from OnNotifyUIClosedByTrack as an int[] of function then equip
		// position; a new UIEquipDevelopData is stored so RefreshEquip selects that position.
		object[] paramArr = UIManager.Instance.PopUITrackCustomData("UIEquipDevelop");
		if (paramArr != null && paramArr.Length > 0)
		{
			int[] intArr = paramArr[0] as int[];
			if (intArr.Length == 2)
			{
				eFunctionType open = (eFunctionType)intArr[0];
				KE_EQUIP_POSITION pos = (KE_EQUIP_POSITION)intArr[1];
				UIManager.Instance.AddUIData("UIEquipDevelop", new UIEquipDevelopData(open, pos));
				mBaseWindow.Init(open);
				// Returning here skips the fallback, so track data takes priority over
				// info.mUIData.
				return;
			}
		}
        mBaseWindow.Init((info.mUIData as UIEquipDevelopData).mWhichOpen);
	}
	
	public override void CloseWindow()
	{
        base.CloseWindow();
        RemoveListener();
	}

	void Start()
    {
        SetSelectItemVisible();
	    RefreshTips();
	}

	/// <summary>
	/// Updates the tip marker for each of four functions that is open; durability gets no tip here.
	/// </summary>
	void RefreshTips()
	{
		if(OpenSystemManager.Instance.IsOpened(eFunctionType.EquipUpStar) && mBaseWindow!=null)
		{
		 	mBaseWindow.SetFuncTipsState(eFunctionType.EquipUpStar, UIEquipDevelopData.CanUpStar());
		}

		if(OpenSystemManager.Instance.IsOpened(eFunctionType.EquipRefinement)) //装备洗练
		{
			mBaseWindow.SetFuncTipsState(eFunctionType.EquipRefinement, UIEquipDevelopData.CanRefinement());
		}

		if(OpenSystemManager.Instance.IsOpened(eFunctionType.EquipSlot) &&mBaseWindow!=null) //装备镶嵌
		{
			mBaseWindow.SetFuncTipsState(eFunctionType.EquipSlot, UIEquipDevelopData.CanStudded());
		}

        if (OpenSystemManager.Instance.IsOpened(eFunctionType.EquipRune) )   //装备铭刻
        {
            mBaseWindow.SetFuncTipsState(eFunctionType.EquipRune, UIEquipDevelopData.CanAddRune());
        }
	}

    public override void ReConnect()
    { }

    public override void OnClickEvent(GameObject obj)
    {
        var group = obj.name.Split('_');
        switch (group[0])
        {
            case "closeBtn":
                Close();
                break;
        }
    }

	/// <summary>
	/// Rebuilds the button column before switching panels, so the panel's RefreshEquip sees the
	/// current selection.
	/// </summary>
	void Init(eFunctionType open)
	{
        RefreshEquip();
	    mCurSelBaseUI = mEquipUIs[open];
        mCurSelBaseUI.RefreshEquip();
	}

    //局部UI刷新
    void OnlyRefrshDetailUI(eFunctionType open)
    {
        Action refresh = null;
        if (mEquipRefreshMethods.TryGetValue(open, out refresh) && refresh != null)
        {
            refresh();
        }
    }

    void AddListener()
    {
        Messenger<PlayerItem.ENHANCE_MODE, int>.AddListener("Key_EquipDevelop", RefreshUI);
        Messenger<uint, byte>.AddListener("AddItem", AddItem);
        Messenger<uint>.AddListener("RemoveItem", RemoveItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.AddListener("Key_DurabilityChange", RefreshRepairUI);
        Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", OnMoneyChange);
        Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger.AddListener("key_OpenGemSynthesis", mEquipSlot.OpenGemSynthesis);
        Messenger.AddListener("Key_ExchangeServerOver",OnExchangeOver);
    }

    void RemoveListener()
    {
        Messenger<PlayerItem.ENHANCE_MODE, int>.RemoveListener("Key_EquipDevelop", RefreshUI);
        Messenger<uint, byte>.RemoveListener("AddItem", AddItem);
        Messenger<uint>.RemoveListener("RemoveItem", RemoveItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.RemoveListener("Key_DurabilityChange", RefreshRepairUI);
        Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", OnMoneyChange);
        Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger.RemoveListener("key_OpenGemSynthesis", mEquipSlot.OpenGemSynthesis);
        Messenger.RemoveListener("Key_ExchangeServerOver",OnExchangeOver);
    }

    void OnNotifyUIClosedByTrack(string openUIName)
    {
        if (mBaseWindow.curOpen == eFunctionType.none)
        {
            return;
        }

        // No selection or a missing item ends without saving anything.
        if (!mEquipDevelopSelectItem)
        {
            return;
        }
        Item item = ItemManager.instance.GetItemByID(mEquipDevelopSelectItem.ItemId);
        if (item == null)
        {
            return;
        }
        //获取装备位置
        int equipPos = ItemManager.GetEquipPos(item.index.nDetailType);
        if (!string.IsNullOrEmpty(openUIName))
        {
            // The array order of function then position must match what OpenWindow reads when the
            // track data is popped.
            UIManager.Instance.PushUITrackData("UIEquipDevelop", openUIName, new object[] {new int[] {(int) mBaseWindow.curOpen, equipPos}});
        }
    }

	void OnExchangeServer()
	{
		Close ();
    }

	void OnExchangeOver()
	{
		// Rebuilds the whole view for the current function once a server exchange finishes.
		Init( mBaseWindow.curOpen );
	}

    void OnMoneyChange(eCurrencyType type)
    {
        // Events before login completes are ignored, so the listeners do nothing during initial
        // item and money sync.
        if (!GameClient.Instance.IsLoginEnd)
        {
            return;
        }
		// Each function refreshes differently on a money change, and tips are refreshed in every
		// case.
		if (mBaseWindow.curOpen == eFunctionType.EquipUpStar)
		{
			OnlyRefrshDetailUI(mBaseWindow.curOpen);
		}
		else if (mBaseWindow.curOpen == eFunctionType.EquipRefinement)
		{
			mEquipRefinement.SetMoneyDisplay();
		}
		else if (mBaseWindow.curOpen == eFunctionType.EquipDurability)
		{
			mEquipDurability.RefreshDetailRepairInfo();
		}

        RefreshTips();
    }

    void ItemCount(uint id, ushort num)
    {
        // A count sync reuses the add-item path with way 0, so it gets the same main-bag check and
        // refresh.
        AddItem(id, 0);
    }

	void UpdateGemSynthesis()
	{
		// Each synthesis view updates only while both it and its parent are active.
		if (mFastSynthesis.gameObject.activeSelf && mGemSynthesis.gameObject.activeSelf)
		{
			mFastSynthesis.UpdateBagGem();
		}

		if (mGemSynthesis.NormalGO.activeSelf && mGemSynthesis.gameObject.activeSelf)
		{
			mGemSynthesis.UpdateItems();
		}

	}

    void RemoveItem(uint id)
    {
        if (!GameClient.Instance.IsLoginEnd)
        {
            return;
        }
		if (mBaseWindow.curOpen == eFunctionType.EquipSlot)
		{
			mEquipSlot.ShowGems();
		}
		else if ( mBaseWindow.curOpen == eFunctionType.EquipRefinement )
		{
			mEquipRefinement.Refresh();
		}
		
		UpdateGemSynthesis();
    }

    void AddItem(uint id, byte way)
    {
        if (!GameClient.Instance.IsLoginEnd)
        {
            return;
        }
        // Only items landing in the main bag trigger a refresh; equipped or other rooms are
        // ignored.
        if (PlayerItem.GetItemPos(id).room == ITEM_ROOM.MAINBAG)
        {
			if (mBaseWindow.curOpen == eFunctionType.EquipUpStar)
			{
				OnlyRefrshDetailUI(mBaseWindow.curOpen);
			}
			else if (mBaseWindow.curOpen == eFunctionType.EquipSlot)
			{
				mEquipSlot.ShowGems();
			}
			else if (mBaseWindow.curOpen == eFunctionType.EquipDurability)
			{
				OnlyRefrshDetailUI(mBaseWindow.curOpen);
			}
			UpdateGemSynthesis();
        }
    }

    /// <summary>
    /// Maps the enhancement mode to a panel and function; a full Init happens only when that
    /// function is open and succ is 1, but the lock is released on every mapped result, failed ones
    /// included.
    /// </summary>
    void RefreshUI(PlayerItem.ENHANCE_MODE mode, int succ)
    {
        UIEquipDevelopEquipBase ui = null;
        eFunctionType open = eFunctionType.none;
        switch (mode)
        {
            case PlayerItem.ENHANCE_MODE.emENHANCE_MODE_ENHANCE:
                ui = mEquipUpStar;
                open = eFunctionType.EquipUpStar;
                break;
            case PlayerItem.ENHANCE_MODE.emENHANCE_MODE_INHERIT:
                ui = mEquipInherit;
                open = eFunctionType.EquipInherit;
                break;
            case PlayerItem.ENHANCE_MODE.emENHANCE_MODE_SUCCINCT:
                ui = mEquipRefinement;
                open = eFunctionType.EquipRefinement;
				break;
            case PlayerItem.ENHANCE_MODE.emENHANCE_MODE_MOUNTING:
                ui = mEquipSlot;
                open = eFunctionType.EquipSlot;
                break;
            case PlayerItem.ENHANCE_MODE.emENHANCE_MODE_SUITE:
                ui = mEquipRune;
                open = eFunctionType.EquipRune;
                break;
            // Unmapped modes leave ui null, so nothing below runs.
            default:
                break;
        }
        if (ui)
        {
            if (mBaseWindow.curOpen == open && succ == 1)
            {
                Init(open);
            }
            ui.ReleaseLock();
            RefreshTips();
        }
    }

    void RefreshRepairUI(uint id)
    {
        if (mBaseWindow.curOpen == eFunctionType.EquipDurability)
        {
            ItemPos pos;
            // Only the button whose ItemId matches is redrawn, and only for equipped items; the
            // sound plays whenever the durability panel is open, whatever room holds the item.
            if (PlayerItem.allItems.TryGetValue(id, out pos) && pos.room == ITEM_ROOM.EQUIP)
            {
                for (int i = 0; i < mEquipDevelopItemGrid.transform.childCount; ++i)
                {
                    UIEquipDevelopItemBase item = mEquipDevelopItemGrid.transform.GetChild(i).GetComponent<UIEquipDevelopItemBase>();
                    if (item && item.ItemId == id)
                    {
                        item.SetItem(ItemManager.instance.GetItemByID(id));
                        break;
                    }
                }
                mEquipDurability.OnChangeDurability(id);
            }
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4090);
		}
    }

	/// <summary>
	/// Scans all requirements and keeps the last level entry; with a requirement of 50 and player
	/// level 40 it yields "[cc1a1a]50[-]", and with no level entry it yields "無".
	/// </summary>
	public static string GetEquipLvlReqDes(ItemSetting.BPT_EQUIP_REQATTR[] req)
	{
		string lvlStr = "無";	//穿戴等级
		//装备要求
		for(int i = 0; i < req.Length; i++)
		{
			if(req[i].eType == KE_ITEM_REQUIREMENT.emEQUIP_REQ_LEVEL)
			{
				if(Player.me.GetLevel() < req[i].nValue)
				{
					lvlStr = string.Format("[cc1a1a]{0}[-]", req[i].nValue);
				}
				else
				{
					lvlStr = string.Format("[262835]{0}[-]", req[i].nValue);
				}
			}
		}
		return string.Format("穿戴等級：{0}級", lvlStr);
	}

    void RefreshEquip()
    {
        ItemRoom equip = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);

        //先激活部分装备图标
        int index = mEquipDevelopItemGrid.transform.childCount;
        int i = 0;
        UIEquipDevelopItemBase selectItem = null;
        bool haveSetSelected = false;
        var uiEquipData = uq.mUIData as UIEquipDevelopData;
        foreach (KE_EQUIP_POSITION pos in mEquipDevelopItemDisplayOrder)
        {
            uint itemId = equip.GetCell((int) pos);

            if (itemId > 0)
            {
                UIEquipDevelopItemBase item = null;
                if (i < index)
                {
                    item = mEquipDevelopItemGrid.transform.GetChild(i++).GetComponent<UIEquipDevelopItemBase>();
                    item.gameObject.SetActive(true);
                }
                else
                {
					bool needRecoverPatent = false;
				    // The selection marker may sit under the template, and cloning would copy it
				    // too, so it is moved out for the clone and then put back.
				    if (mEquipDevelopItemSelectObj.transform.parent == mEquipDevelopItemTmp.transform)
				    {
					    mEquipDevelopItemSelectObj.transform.parent = mEquipDevelopItemScrollView.transform;
						needRecoverPatent = true;
				    }

                    item =
                        UIBase.Instantiate(mEquipDevelopItemTmp.gameObject, mEquipDevelopItemGrid.transform,
                            mEquipDevelopItemTmp.name).GetComponent<UIEquipDevelopItemBase>();

				    if (needRecoverPatent)
				    {
					    mEquipDevelopItemSelectObj.transform.parent = mEquipDevelopItemTmp.transform;
				    }
                }

                var ieid = ItemManager.instance.GetItemByID(itemId);
                var ieidTp = ieid.info as ItemSetting.BASICPROP_EQUIPMENT;
                // The last argument is true once enhance has reached nEnhanceLimit.
                item.SetItem(ieid, false, ieidTp.nEnhanceLimit <= ieid.enhance);
                item.name = string.Format("EquipItem_{0:00}", (int) pos);
                // A selection is picked only when none exists: the button at the stored mEquipPos
                // wins, otherwise the first button; with order HEAD, BODY and stored BODY, HEAD is
                // taken first and then replaced by BODY.
                if (!mEquipDevelopSelectItem)
                {
                    if (pos == uiEquipData.mEquipPos)
                    {
                        selectItem = item;
                        haveSetSelected = true;
                        // Resetting the stored position means a later rebuild does not force that
                        // position again.
                        uiEquipData.mEquipPos = KE_EQUIP_POSITION.EQUIPPOS_HEAD;
                    }
                    else if(!haveSetSelected && !selectItem)
                    {
                        selectItem = item;
                    }
                }
            }
		}
		
		if (!mEquipDevelopSelectItem)
        {
			mEquipDevelopSelectItem = selectItem;
        }
		
		//再隐藏多余的
        while (i < index)
        {
            mEquipDevelopItemGrid.transform.GetChild(i++).gameObject.SetActive(false);
        }
		mEquipDevelopItemGrid.Reposition();
    }

    public void SetSelectItemVisible()
    {
        if (mEquipDevelopSelectItem)
        {
            // The marker becomes a child of the selected button at its origin, and the panel is
            // dragged to bring that button into view.
            mEquipDevelopItemSelectObj.transform.parent = mEquipDevelopSelectItem.transform;
            mEquipDevelopItemSelectObj.transform.localPosition = Vector3.zero;
            UIPanel panel = mEquipDevelopItemScrollView.GetComponent<UIPanel>();
            UIPanelExtension.DragTargetToPanel(panel, mEquipDevelopSelectItem.transform, 13f);
        }
    }

    /// <summary>
    /// Always returns false, so ItemClick never stops at this check.
    /// </summary>
    public bool ShowTips(UIEquipDevelopItemBase equip)
    {
        return false;
    }
    
    public void ItemClick(UIEquipDevelopItemBase item)
    {
        if (ShowTips(item))
        {
            return;
        }

        // Clicks are ignored while the current panel reports it cannot be clicked.
        if (mCurSelBaseUI && !mCurSelBaseUI.CanClick)
        {
            return;
        }

        // Clicking the already selected button does nothing; a new selection moves the marker and
        // refreshes only the open panel's details.
        if (item != mEquipDevelopSelectItem)
        {
            mEquipDevelopSelectItem = item;
            SetSelectItemVisible();
            OnlyRefrshDetailUI(mBaseWindow.curOpen);
        }
    }
}
