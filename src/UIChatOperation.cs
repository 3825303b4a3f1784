/*
 * Drives the chat operations panel. Tab buttons switch between emoticons, bag items, input
 * history, wardrobe, stall goods and pets, and clicking an entry inserts a link or a past input
 * into the active chat input. mCurType records the open tab: Init skips a repeated request, and
 * the two message callbacks refresh only when their tab is open. The item tabs share mPropGrid,
 * reusing its children in order, drawing extra ones from UIPropItemMgr and hiding leftovers. Each
 * entry's GameObject name encodes its ids, which OnClickEvent splits back apart to decide what to
 * insert.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIChatOperation : MonoBehaviour {

	public UIChat mChat;
	public List<UIChatOperationInfo> mOperateInfo;
    public UIChatExpression mEmoticon;
    public UIScrollView mScrollView;
	public UIGrid mHistoryGrid;
	public UIGrid mPropGrid;
    public UIGrid mWardrobeGrid;
    public UIButton mHistoryTemp;
    public GameObject mLeftArrow;
    public GameObject mRightArrow;
    public UISprite mPanelBg;
    
    /// <summary>
    /// Stays None until a tab opens. Pos, RoleInfo and RedPacket never change it, so the open tab
    /// stays selected after those actions.
    /// </summary>
    private eChatOperateType mCurType = eChatOperateType.None;
	/// <summary>
	/// Sizes the background to the screen width less 345, with the collider and clip region 80
	/// narrower. For a width of 1334 the background is 989 and the collider 909. pos.x grows by
	/// 989/2 = 494 in integer division, so the prop grid lands at 90 - 494 = -404.
	/// </summary>
	private void Start()
    {
        mPanelBg.width = WindowWidth - 345;

        var panelSize = (float)WindowWidth;
        var boxCollider = mScrollView.GetComponentInParent<BoxCollider>();
        var pos = mPanelBg.transform.localPosition;
        pos.x += mPanelBg.width / 2;
        pos.y += mPanelBg.height / 2;
        boxCollider.transform.localPosition = pos;
        boxCollider.size = new Vector3(mPanelBg.width - 80, mPanelBg.height, 1);
        var panel = mScrollView.GetComponent<UIPanel> ();
        panel.baseClipRegion = new Vector4(0f, 0f, mPanelBg.width - 80f, mPanelBg.height);
        mPropGrid.transform.localPosition = new Vector3(mPanelBg.transform.localPosition.x + 90 - pos.x, mPropGrid.transform.localPosition.y, 0f);
        mHistoryGrid.transform.localPosition = new Vector3(mPanelBg.transform.localPosition.x + 40 + 123f + 2f - pos.x, 70, 0f);
        mEmoticon.mExpressionGrid.transform.localPosition = new Vector3(mPanelBg.transform.localPosition.x + 40 + 32f + 4f -pos.x, -32, 0f);

        mRightArrow.transform.localPosition = new Vector3(mPanelBg.transform.localPosition.x + mPanelBg.width - 20, mRightArrow.transform.localPosition.y, mRightArrow.transform.localPosition.z);
    }
	/// <summary>
	/// Listeners are added here and removed in OnDisable, so the callbacks arrive only while the
	/// panel is enabled.
	/// </summary>
	private void OnEnable()
    {
		Messenger.AddListener("NewHistoryInput", newChatMsg);
        Messenger.AddListener("Key_ExchangeQuerySelfCommodities", RefreshExchangeData);
    }
	private void OnDisable()
    {
        // 界面关闭时调用回收接口，保证多次打开界面，复用之前实例化的Item..
        List<UIPropItem> items = new List<UIPropItem>();
        int i = 0;
        int total = mPropGrid.transform.childCount;
        while (i < total)
        {
            items.Add(mPropGrid.transform.GetChild(i++).GetComponent<UIPropItem>());
        }
        for (int j = 0; j < items.Count; ++j)
        {
            UIPropItemMgr.Instance.Release(UIManager.Instance.mUIMain, items[j]);
        }
        // The grid tabs have just had their pooled items released, so mCurType is cleared for
        // them. Without this, the next Init with the same type would return early over an empty
        // grid. Expression and History keep their state.
        if (mCurType == eChatOperateType.Bag || mCurType == eChatOperateType.Wardrobe
            || mCurType == eChatOperateType.Stall || mCurType == eChatOperateType.PetDetail)
        {
            mCurType = eChatOperateType.None;
        }

        Messenger.RemoveListener("NewHistoryInput", newChatMsg);
        Messenger.RemoveListener("Key_ExchangeQuerySelfCommodities", RefreshExchangeData);

	}

	void newChatMsg()
    {
        if (mCurType == eChatOperateType.History)
        {
			RefreshHistory();
		}
	}

    /// <summary>
    /// Fired under the exchange query key. While the stall tab is open, it refills the list from
    /// CurStallData.
    /// </summary>
    void RefreshExchangeData()
    {
        if(mCurType == eChatOperateType.Stall)
        {
            RefreshExchangeItems();
        }
    }

	/// <summary>
	/// Each tab type sets mCurType, fills its content, shows only its container and highlights its
	/// button. The bag, wardrobe, stall and pet tabs all use mPropGrid and differ only in how they
	/// fill it.
	/// </summary>
	public void Init(eChatOperateType type)
    {
        if (mCurType == type)
        {
            return;
        }
        else if (type == eChatOperateType.Expression)
        {
            mCurType = type;
            CloseExcept(mEmoticon.gameObject);
            SetBtnSprite(type);
        }
        else if (type == eChatOperateType.Bag)
        {
            mCurType = type;
            RefreshProps();
            CloseExcept(mPropGrid.gameObject);
            SetBtnSprite(type);
        }
        else if (type == eChatOperateType.History)
        {
            mCurType = type;
            RefreshHistory();
            CloseExcept(mHistoryGrid.gameObject);
            SetBtnSprite(type);
        }
        else if (type == eChatOperateType.Pos)
        {
            UIChatInputModule ins = GetChatModule();
            if (ins)
            {
                ins.SetLinkToContent(eChatLinkType.rolePos, null);
            }
        }
        else if (type == eChatOperateType.RoleInfo)
        {
            UIChatInputModule ins = GetChatModule();
            if (ins)
            {
                ins.SetLinkToContent(eChatLinkType.roleInfo, null);
            }
        }
        else if (type == eChatOperateType.Wardrobe)
        {
            mCurType = eChatOperateType.Wardrobe;
            RefreshMyWardrobe();
            CloseExcept(mPropGrid.gameObject);
            SetBtnSprite(type);
        }
        else if (type == eChatOperateType.Stall)
        {
            mCurType = type;
            RefreshExchangeItems();
            CloseExcept(mPropGrid.gameObject);
            SetBtnSprite(type);
        }
        else if(type == eChatOperateType.RedPacket)
        {
            UIManager.Instance.OpenUI("UIRedPacket", new UIRedPacketData());

            if (mChat.gameObject.activeInHierarchy)
                mChat.SendMessage("ShowMoreOperation");
        }
        else if (type == eChatOperateType.PetDetail)
        {
            mCurType = type;
            CloseExcept(mPropGrid.gameObject);
            RefreshPets();
            SetBtnSprite(type);
        }
	}

    public void OnClickEvent(GameObject obj)
    {
        // Names are split on '_'. A name with no '_' makes nameParts[1] throw, and wardrobe and pet
        // entries also need nameParts[2].
        string[] nameParts = obj.name.Split('_');

        switch (nameParts[0])
        {
            // Button names carry an eChatOperateType member name after the prefix, such as
            // OperateBtn_History. Enum.Parse throws on a name that is not a member.
            case "OperateBtn":
                {
                    eChatOperateType type = (eChatOperateType)Enum.Parse(typeof(eChatOperateType), nameParts[1]);
                    Init(type);
                }
                break;
            // Links an item by the id that RefreshProps wrote into the name. A non-numeric id or a
            // missing input module does nothing.
            case "chatOperateItem":
                {
                    uint itemId = 0;
                    UIChatInputModule ins = GetChatModule();
                    if (uint.TryParse(nameParts[1], out itemId) && ins)
                    {
                        ins.SetLinkToContent(eChatLinkType.item, itemId);
                    }
                }
                break;
            case "history":
                {
                    int fromEnd = 0;
                    if (int.TryParse(nameParts[1], out fromEnd))
                    {
						// Buttons are named with the count of entries from the end, so
						// "history_01" is the newest, i.e. HistoryInput[total - 1]. fromEnd 0 would
						// index past the end.
						int total =ChatManager.instance.HistoryInput.Count;
                        UIChatInputModule ins = GetChatModule();
                        // With 5 entries, history_01 reads index 4 and history_05 reads index 0.
                        if (total >= fromEnd && ins)
                        {
							ins.SetHistoryInput(ChatManager.instance.HistoryInput[total - fromEnd]);
                        }
                    }
                 }
                break;
            // nameParts[2] is the wardrobe type written by RefreshMyWardrobe. int.Parse throws if
            // that part is absent or not a number.
            case "wardrobeItem":
                {
                    uint tId = 0;
                    if (uint.TryParse(nameParts[1], out tId))
                    {
                        UIChatInputModule ins = GetChatModule();
                        ins.SetLinkToContent(eChatLinkType.wardrobe, tId, int.Parse(nameParts[2]));
                    }
                    else
                    {
                        Debug.LogError("No WardrobeId!!");
                    }
                }
                break;
            // Linking needs both the nId and the petID written by RefreshPets. If either fails to
            // parse, an error is logged instead.
            case "petItem":
                {
                    int petid = 0;
                    uint nID = 0;

                    if (int.TryParse(nameParts[1], out petid) && uint.TryParse(nameParts[2], out nID))
                    {
                        UIChatInputModule ins = GetChatModule();
                        ins.SetLinkToContent(eChatLinkType.pet, petid, nID);
                    }
                    else
                    {
                        Debug.LogError("No WardrobeId!!");
                    }
                }
                break;
            // Looks the commodity up again in CurStallData by the id in the name. Each commodity
            // whose id matches is linked, and nothing happens when the stall data is null.
            case "stall":
                {

                    int commodityId = 0;
                    if (int.TryParse(nameParts[1], out commodityId))
                    {
                        UIChatInputModule ins = GetChatModule();
                        var data = Singleton<ExchangeMgr>.Instance.CurStallData;
                        if (data != null)
                        {
                            for (int i = 0; i < data.mCommodites.Count; ++i)
                            {
                                if (data.mCommodites[i].CommodityId == commodityId)
                                {
                                    ins.SetLinkToContent(eChatLinkType.exchangesell, data.mCommodites[i]);
                                }
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Prefers the friends page input inside the UIRelations window when that window is found,
    /// falls back to the main UI chat, and returns null when neither exists.
    /// </summary>
    UIChatInputModule GetChatModule()
    {
        UIRelations rtn = UIManager.Instance.GetUIByName("UIRelations") as UIRelations;

        UIChatInputModule input = null;
        if (rtn)
        {
            input = rtn.mUIRelationsMain.FriendsPage.communicate;
        }
        else if (UIManager.Instance.mUIMain)
        {
            input = UIManager.Instance.mUIMain.mChat;
        }
        return input;
    }

	#region Props
	/// <summary>
	/// Lists equipped items first, from row 0 of the equip room, then every main bag cell column by
	/// column (i over width, j over height). Cells with id 0 are skipped.
	/// </summary>
	void RefreshProps()
    {
		ItemRoom equipRoom = PlayerItem.GetRoom (ITEM_ROOM.EQUIP);
		ItemRoom mainRoom = PlayerItem.GetRoom (ITEM_ROOM.MAINBAG);
		int curItem = 0;
		int total = mPropGrid.transform.childCount;
		UIPropItem item = null;
		for (int i = 0; i < equipRoom.width; ++i)
        {
            uint id = equipRoom.GetCell(i, 0);
			if(id > 0)
            {
				// Existing children are reused in order and reactivated. Once they run out, new
				// items come from the pool with their click wired to OnClickEvent. The wardrobe,
				// stall and pet fills follow the same pattern.
				if(curItem<total){
					item = mPropGrid.transform.GetChild(curItem++).GetComponent<UIPropItem>();
					if(!item.gameObject.activeSelf){
						item.gameObject.SetActive(true);
					}


				}else{
					item = UIPropItemMgr.Instance.GetPropItem(UIManager.Instance.mUIMain,mPropGrid.transform, Vector3.zero,"","Top",false);
					item.FastSetClickEvent(this, "OnClickEvent", mScrollView.transform.parent.gameObject);
				}
                item.Init(id, 0, 64, null, false);
                item.gameObject.name = string.Format("chatOperateItem_{0}", id);
			}
		}
        for (int i = 0; i < mainRoom.width; ++i)
        {
            for (int j = 0; j < mainRoom.height; ++j)
            {
                uint id = mainRoom.GetCell(i, j);
                if (id > 0)
                {
					if(curItem<total){
						item = mPropGrid.transform.GetChild(curItem++).GetComponent<UIPropItem>();
						if(!item.gameObject.activeSelf){
							item.gameObject.SetActive(true);
						}
						
						
					}else{
						item = UIPropItemMgr.Instance.GetPropItem(UIManager.Instance.mUIMain,mPropGrid.transform, Vector3.zero,"","Top",false);
						item.FastSetClickEvent(this, "OnClickEvent", mScrollView.transform.parent.gameObject);
					}
                    item.Init(id, 0, 0, null, false);
                    item.gameObject.name = string.Format("chatOperateItem_{0}", id);
                }
            }
        }
		// Children past the filled count are hidden rather than removed, ready for the next
		// refresh or for release in OnDisable.
		while(curItem<total){
			mPropGrid.transform.GetChild(curItem++).gameObject.SetActive(false);
		}
        // Bag layout is two per line at y 50, after which the scroll view springs back to its
        // origin.
        Vector3 gridPos = mPropGrid.transform.localPosition;
        gridPos.y = 50f;
        mPropGrid.transform.localPosition = gridPos;
        mPropGrid.maxPerLine = 2;
        mPropGrid.Reposition();
        resetPanelToBegin();
    }

    /// <summary>
    /// Read from ScreenInfo on every access.
    /// </summary>
    int WindowWidth
    {
        get
        {
            return ScreenInfo.Instance.GetUIFullScreenWidth();
        }
    }
	#endregion Props

    #region Wardrobe

    /// <summary>
    /// Gathers items from wardrobe types 0 to 5 in type order, then fills mPropGrid one per line.
    /// </summary>
    void RefreshMyWardrobe()
    {
        int childCount = mPropGrid.transform.childCount;
        int curIndex = 0;

        List<WardrobeItem> list = new List<WardrobeItem>();
        for (byte type = 0; type < 6; type++)
        {
            list.AddRange(Player.me.mWardrobe.GetWardrobe(type).mDicWardrobeItems.Values);
        }

        for (int i = 0; i < list.Count; i++)
        {
            UIPropItem item = null;
            if (curIndex < childCount)
            {
                item = mPropGrid.transform.GetChild(curIndex++).GetComponent<UIPropItem>();
                if (!item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(true);
                }
            }
            else
            {
                item = UIPropItemMgr.Instance.GetPropItem(UIManager.Instance.mUIMain, mPropGrid.transform, Vector3.zero, "", "Top", false);
                item.FastSetClickEvent(this, "OnClickEvent", mScrollView.transform.parent.gameObject);
            }
            // ResetUI runs before filling, because the same children serve every grid tab.
            item.ResetUI();

            var wardr = list[i];
            // Name carries id and type, which OnClickEvent reads back as nameParts[1] and nameParts[2].
            item.gameObject.name = string.Format("wardrobeItem_{0}_{1}", wardr.id, (int)wardr.mType);

            var clothData = WardrobeSetting.GetData(wardr.mType, wardr.id);
            UIPropItem.setIcon(item.mIcon, clothData.iconName);
            UIPropItem.setIconBg(item.mQltBg, clothData.mQlt, true, item);
            item.mPropName.transform.parent.gameObject.SetActive(true);
            item.mPropName.text = ItemManager.GetColorStr(wardr.strName, clothData.mQlt);

            // The equipped marker is switched on when this item's id equals the current equip of
            // its own type's wardrobe.
            var wardrobe = Player.me.mWardrobe.GetWardrobe((byte)wardr.mType);
            if (wardrobe != null && wardrobe.mCurEquipItem != null && wardrobe.mCurEquipItem.id == wardr.id)
            {
                item.mEquipedSpr.SetActive(true);
            }
        }

        while (curIndex < childCount)
        {
            mPropGrid.transform.GetChild(curIndex++).gameObject.SetActive(false);
        }
        Vector3 gridPos = mPropGrid.transform.localPosition;
        gridPos.y = 10f;
        mPropGrid.transform.localPosition = gridPos;
        mPropGrid.maxPerLine = 1;
        mPropGrid.Reposition();
        mScrollView.ResetPosition();
    }
    #endregion

    /// <summary>
    /// When no stall data is loaded yet, it shows an empty list and sends a query. The exchange
    /// message then reaches RefreshExchangeData, which refills the list if the stall tab is still
    /// open.
    /// </summary>
    void RefreshExchangeItems()
    {
        int childCount = mPropGrid.transform.childCount;
        int curIndex = 0;

        Mall.ExchangeStallData stallData = Singleton<ExchangeMgr>.Instance.CurStallData;
        List<Mall.CommodityItem> items = null;
        if (stallData == null)
        {
            items = new List<Mall.CommodityItem>();
            Singleton<ExchangeMgr>.Instance.C2SQuerySelfCommodities();
        }
        else
        {
            items = stallData.mCommodites;
        }

        for (int i = 0; i < items.Count; i++)
        {
            var commdity = items[i];
            // Only commodities with Valid status that ExchangeMgr judges valuable are listed.
            // Skipped ones do not take up a child slot.
            if (commdity.CommodityStatus != Mall.eCommodityStatus.Valid || !Singleton<ExchangeMgr>.Instance.IsValuableCommodity(commdity))
            {
                continue;
            }

            UIPropItem item = null;
            if (curIndex < childCount)
            {
                item = mPropGrid.transform.GetChild(curIndex++).GetComponent<UIPropItem>();
                if (!item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(true);
                }
            }
            else
            {
                item = UIPropItemMgr.Instance.GetPropItem(UIManager.Instance.mUIMain, mPropGrid.transform, Vector3.zero, "", "Top", false);
                item.FastSetClickEvent(this, "OnClickEvent", mScrollView.transform.parent.gameObject);
            }
            item.ResetUI();
            // Pet commodities get their icon, quality background and colored name set by hand.
            // Other commodities go through Init with their PropItem.
            if (commdity.CommodityType == Mall.eCommodityType.PetItem)
            {
                var pet = commdity.PetItem.petData;
                UIPropItem.setIcon(item.mIcon, pet.iconName);
                UIPropItem.setIconBg(item.mQltBg, pet.qlt, true, item);
                item.mPropName.text = ItemManager.GetColorStr(pet.petName, pet.qlt);
                item.mPropName.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                item.Init(commdity.PropItem, 0, 1, null);
            }
            
            item.gameObject.name = string.Format("stall_{0}", commdity.CommodityId);
        }

        while (curIndex < childCount)
        {
            mPropGrid.transform.GetChild(curIndex++).gameObject.SetActive(false);
        }
        Vector3 gridPos = mPropGrid.transform.localPosition;
        gridPos.y = 10f;
        mPropGrid.transform.localPosition = gridPos;
        mPropGrid.maxPerLine = 1;
        mPropGrid.Reposition();
        mScrollView.ResetPosition();
    }

    /// <summary>
    /// Shows every pet two per line with a level label.
    /// </summary>
    void RefreshPets()
    {
        List<PetItem> pets = Player.me.mPets.GetDicAllPetData().AsList();
        int totalCount = mPropGrid.transform.childCount;
        int curIndex = 0;
        for (int i = 0; i < pets.Count; i++)
        {
            UIPropItem item = null;
            if (curIndex < totalCount)
            {
                item = mPropGrid.transform.GetChild(curIndex++).GetComponent<UIPropItem>();
                if (!item.gameObject.activeSelf)
                {
                    item.gameObject.SetActive(true);
                }
            }
            else
            {
                item = UIPropItemMgr.Instance.GetPropItem(UIManager.Instance.mUIMain, mPropGrid.transform, Vector3.zero, "", "Top", false);
                item.FastSetClickEvent(this, "OnClickEvent", mScrollView.transform.parent.gameObject);
            }
            // OnClickEvent parses nameParts[1] as int and nameParts[2] as uint.
            item.gameObject.name = string.Format("petItem_{0}_{1}", pets[i].nId, pets[i].petID);

            item.ResetUI();
            UIPropItem.setIconBg(item.mQltBg, pets[i].petData.qlt, true, item);
            UIPropItem.setIcon(item.mIcon, pets[i].petData.iconName);

            item.mNumLabel.transform.parent.gameObject.SetActive(true);
            item.mNumLabel.text = string.Format("{0}級", pets[i].level);
        }

        while (curIndex < totalCount)
        {
            mPropGrid.transform.GetChild(curIndex++).gameObject.SetActive(false);
        }

        Vector3 gridPos = mPropGrid.transform.localPosition;
        gridPos.y = 50f;
        mPropGrid.transform.localPosition = gridPos;
        mPropGrid.maxPerLine = 2;
        mPropGrid.Reposition();
        resetPanelToBegin();
    }

    #region History

    /// <summary>
    /// Names entries by counting down from the history count in two digits, so 3 entries become
    /// history_03, history_02 and history_01. Alphabetic sorting then puts the last HistoryInput
    /// entry first, and OnClickEvent maps each number back to its index.
    /// </summary>
    void RefreshHistory()
    {
        int childCount = mHistoryGrid.transform.childCount;
        int curIndex = 0;

        List<ChatInputHistory> history = ChatManager.instance.HistoryInput;
        int index = history.Count;
        for (int i = 0; i < history.Count; i++)
        {
            UIButton item = null;
            if (curIndex < childCount)
            {
                item = mHistoryGrid.transform.GetChild(curIndex++).GetComponent<UIButton>();
                item.gameObject.SetActive(true);
            }
            else
            {
                item = UIBase.Instantiate(mHistoryTemp.gameObject, mHistoryGrid.transform, string.Empty).GetComponent<UIButton>();
            }
            item.name = string.Format("history_{0:00}", index--);
            item.transform.GetChild(0).GetComponent<UILabel>().text = historyStringHandle(history[i].mDisplayStr);
        }
        while (curIndex < childCount)
        {
            mHistoryGrid.transform.GetChild(curIndex++).gameObject.SetActive(false);
        }
        mHistoryGrid.sorting = UIGrid.Sorting.Alphabetic;
        index = history.Count;
        // Up to nine entries fill rows of three. More entries switch to columns of three.
        if (index <= 9)
        {
            mHistoryGrid.arrangement = UIGrid.Arrangement.Horizontal;
            mHistoryGrid.maxPerLine = 3;
        }
        else
        {
            mHistoryGrid.arrangement = UIGrid.Arrangement.Vertical;
            mHistoryGrid.maxPerLine = 3;
        }
        mHistoryGrid.Reposition();

        mScrollView.ResetPosition();
    }
    #endregion
    /// <summary>
    /// Adds a SpringPanel to the scroll view when it has none, then aims it at the origin and
    /// enables it.
    /// </summary>
    void resetPanelToBegin()
    {
        var panel = mScrollView.GetComponent<SpringPanel>();
        if(!panel)
        {
            panel = mScrollView.gameObject.AddComponent<SpringPanel>();
        }
        panel.target = Vector3.zero;
        panel.enabled = true;
    }
    /// <summary>
    /// Returns the text unchanged before it goes on a history button.
    /// </summary>
    string historyStringHandle(string str)
    {
        return str;
    }

    /// <summary>
    /// Activates only the grid that matches obj. The emoticon panel goes through Open and Close
    /// instead of SetActive.
    /// </summary>
    void CloseExcept(GameObject obj)
    {
        mHistoryGrid.gameObject.SetActive(obj == mHistoryGrid.gameObject);
        mPropGrid.gameObject.SetActive(obj == mPropGrid.gameObject);        
        mWardrobeGrid.gameObject.SetActive(obj == mWardrobeGrid.gameObject);
        if(obj == mEmoticon.gameObject)
        {
            mEmoticon.Open();
        }
        else
        {
            mEmoticon.Close();
        }
    }
    /// <summary>
    /// The chosen type's button gets sprite c_38, and every other listed button gets c_39.
    /// </summary>
    void SetBtnSprite(eChatOperateType type)
    {
        for (int i = 0; i < mOperateInfo.Count; i++)
        {
            if (mOperateInfo[i].type != type)
            {
                mOperateInfo[i].button.normalSprite = "c_39";
            }
            else
            {
                mOperateInfo[i].button.normalSprite = "c_38";
            }
        }

    }

}
