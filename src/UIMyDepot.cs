/*
 * Shows the player's main bag and repository as two grids of item cells, moves items between them
 * on double-click, and handles the filter, sort and room-extension buttons. Awake registers
 * Messenger handlers and draws both grids, and those handlers redraw the grids when items are
 * added, removed, moved or recounted. Each cell's name carries its meaning: a prefix plus an item
 * id, or a placeholder name for the locked row. OnClickEvent uses that name to route clicks. A
 * single click on an occupied cell stores mBtnDepotName and mid, OnGUI reads them on a
 * double-click, and Deposit clears them. OnClickBag fills the extension panel and sets Isbag and
 * Isdepot, which OnBag reads when the player confirms.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIMyDepot : MonoBehaviour
{
    /// <summary>
    /// Prefix of repository cell names, and the key OnClickBag uses for a repository extension.
    /// </summary>
    private const string mUIid = "depot";
    /// <summary>
    /// Passed to Deposit to move a repository item into the bag.
    /// </summary>
    private const string mEnid = "extraction";
    private UIEventListener nEventListener;
    public UIMyRole mUIMyRole;
    /// <summary>
    /// One-shot static flag: the next FixedUpdate of any instance hides the extension panel and
    /// clears it.
    /// </summary>
    public static bool IsMyDepot = false;
    public UIDragScrollView mScrollView;
    public UIGrid mDepotGrid;
    public UIGrid mEquipGrid;

    public List<UIEquipPosInfo> mEquipPosInfos;

    public GameObject mBagFilterObj;
    public TweenScale mBagFilterTweener;
    public UIGrid mBagFilterGrid;
    public UIMainGeneralItem mBagFilterTemp;
    public UIMainGeneralItem mBagFileterBtn;
    /// <summary>
    /// Static, so the chosen filter outlives the component. InitBagFilterBtn only picks a default
    /// when it is empty. The grid refreshes pass it to GetFilterItemIndex, and toggle names are
    /// compared with it.
    /// </summary>
    public static string mCurFilter;
    private int BagCount;
    //物品展示框
    public UIDragScrollView leftmScrollView;
    public UIGrid mLeftDepotGrid;

    private Dictionary<string, UIButton> mFilterBtns = new Dictionary<string, UIButton>();
    private bool mCanClick = true;
	public UIMainGeneralItem noBtn;
	public UIMainGeneralItem offBtn;
	public GameObject mBtnPanel;
	public UISprite mBagTip;
	public UILabel mBagLabTip;
	public UILabel matCostLbl;
	/// <summary>
	/// Set by OnClickBag and read by OnBag. OnClickBag sets Isdepot true in both of its cost
	/// branches. Isbag picks the bag (true) or the repository (false) as the room to extend.
	/// </summary>
	bool Isdepot = false;
	bool Isbag = false;

    /// <summary>
    /// registerEvent comes first, then InitBagFilterBtn, because both grid refreshes read
    /// mCurFilter when they build their filter lists.
    /// </summary>
    void Awake()
    {
        registerEvent();
        InitBagFilterBtn();
        RefreshDepot();
        leftDepotbox();
	}
	/// <summary>
	/// 1 after a bag placeholder click, 2 after a repository placeholder click. It starts at 0, and
	/// the "item" branch treats 0 as 1.
	/// </summary>
	private int mItemPosType;
	/// <summary>
	/// Runs after Awake has settled mCurFilter, so the toggle for the current filter can start
	/// switched on.
	/// </summary>
	void Start()
	{
		InitToggleBtnName();
	}
    /// <summary>
    /// Read only by OnResetDepot, which sorts the bag, redraws it and then lowers the flag.
    /// </summary>
    public bool IsSortBag = false;
    void FixedUpdate()
    {
        if (IsMyDepot)
        {
            mBtnPanel.SetActive(false);
            IsMyDepot = false;
        }
    }
    private void OnResetDepot()
    {
        if (IsSortBag)
        {
            //sort
            BagInfo.Instance.SortBag();
            RefreshDepot();
            IsSortBag = false;
        }
    }

    void OnDestroy()
    {
        releaseEvent();
    }

    /// <summary>
    /// Logs only. The double-click that moves items is detected in OnGUI.
    /// </summary>
    public void OnDoubleClick(GameObject obj)
    {
        Debug.LogError("***");
    }

	/// <summary>
	/// "bag" or "depot", taken from the last single-clicked occupied cell. With mid it forms the
	/// pending double-click selection, and Deposit clears both.
	/// </summary>
	string mBtnDepotName;
	uint mItemId;
	uint mid;

	public UIToggle ToggleBtn;
	public UIGrid mFilterToggleGrid;
    public void OnClickEvent(GameObject obj)
    {
        // Every clickable widget is routed here by its name: a prefix, then an underscore and a
        // payload. Slot names hold the item id, with 0 meaning an empty slot. Names without an
        // underscore, such as "btnOk" or "depotBagbtn", match on the whole name, and nameParts[1] is
        // only read in branches whose names carry a payload.
        string[] nameParts = obj.name.Split('_');
        if (nameParts[0].Equals("bag"))
        {
            uint id;
            if (uint.TryParse(nameParts[1], out id))
            {
                // Only a non-zero id replaces the pending selection. Clicking an empty slot leaves
                // any earlier selection in place.
                if (nameParts[0].Equals("bag") && id > 0)
                {
                    mBtnDepotName = nameParts[0].ToString();
                    mid = id;
                }

                // numberF starts true and no code here changes it, so slot clicks show tips.
                if (numberF)
                {
                    UIManager.Instance.ShowTips(id, mUIMyRole, false);
                }
            }
        }
        else if (nameParts[0].Equals("equipment"))
        {
            uint id;
            if (uint.TryParse(nameParts[1], out id) && id > 0)
            {
                UIManager.Instance.ShowTips(id, null, false);
            }
        }
        else if (nameParts[0].Equals("bagfilter"))
        {
            // The dropdown closes on any choice. Picking the filter already in use returns without
            // a redraw, and a new filter redraws only the bag grid.
            mBagFilterObj.SetActive(false);
            if (mCurFilter.Equals(nameParts[1]))
            {
                return;
            }
            mCurFilter = nameParts[1];
            mBagFileterBtn.mDes.text = mCurFilter;
            RefreshDepot();
        }
        else if (nameParts[0].Equals("sortBtn"))
        {
            BagInfo.Instance.SortBag();
            // Tells other listeners on "Key_ShowResetBag" that the bag was sorted, then redraws
            // the bag locally.
            Messenger<bool>.Broadcast("Key_ShowResetBag",true);
            RefreshDepot();
        }
        else if (nameParts[0].Equals("depotBtn"))
        {
            // Asks BagInfo to sort the repository, then redraws only the repository grid.
            BagInfo.Instance.DepotBag();
            leftDepotbox();
        }
        else if (nameParts[0].Equals("filterBtn")) 
        {
            ShowBagFilterObj();
        }
        else if (nameParts[0].Equals(mUIid))
        {
            uint id;
            if (uint.TryParse(nameParts[1], out id))
            {
                if (nameParts[0].Equals(mUIid) && id > 0)
                {
                    mBtnDepotName = nameParts[0].ToString();
                    mid = id;
                }
                if (numberF)
                {
                    UIManager.Instance.ShowTips(id, mUIMyRole, false);
                }
             
                    
            }
        }
		
		else if(nameParts[0].Equals("btnOk"))
		{
			// The panel is hidden even when OnBag returns early because gold is short.
			OnBag();
            mBtnPanel.SetActive(false);
		}
		else if(nameParts[0].Equals("btnCancel"))
		{
            mBtnPanel.SetActive(false);
		}
		else if(nameParts[0].Equals("depotBagbtn"))
		{
		    // Placeholder cells in the bag grid are named "depotBagbtn" by RefreshDepot, so a
		    // click on one opens the bag extension panel.
		    string strbag = "bag";
			OnClickBag(strbag);
			mItemPosType = 1;
		}
		else if(nameParts[0].Equals("leftdepot"))
		{
		    string strLeftDepot = "depot";
			OnClickBag(strLeftDepot);
			mItemPosType = 2;
		}
        
        else if (nameParts[0].Equals("item"))
        {
            // OnClickBag renames mBagTip to "item". Clicking that icon shows the material tip for
            // whichever room was last chosen for extension.
            switch (mItemPosType)
            {
                case 1:
                case 2:
                    OnShowMatTips(mItemPosType);
                    break;
                default:
                    OnShowMatTips(1);
                    break;
            }
        }
        else
        {
            // Any name with no branch above shows the "not open" tip.
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_NO_OPEN"));
        }
    }




    //初始化过滤按钮
    void InitBagFilterBtn()
    {
        // Keeps a filter chosen in an earlier session. Only when none is set does it fall back to
        // the first filter name.
        if (string.IsNullOrEmpty(mCurFilter))
        {
            List<string> list = BagInfo.Instance.GetFilterName();
            if (list.Count > 0)
            {
                mCurFilter = list[0];
            }
        }
        mBagFileterBtn.mDes.text = mCurFilter;
    }

    void OnGUI()
    {
       
        // The check uses the global IMGUI event, so a double-click anywhere on screen moves the
        // pending selection. The two ifs below are exclusive because mBtnDepotName holds one
        // prefix.
        if (Event.current.isMouse && Event.current.type == EventType.mouseDown
             && Event.current.clickCount == 2)
        {

            if (mBtnDepotName!=null && mBtnDepotName.Equals(mUIid)&&mid>0)
            {
                Deposit(mEnid, mid);
            }
            if (mBtnDepotName != null && mBtnDepotName.Equals("bag") && mid > 0)
            {
                Deposit("deposit", mid);
            }
        }
    }
    /// <summary>
    /// Finds the first empty cell of the target room in row-major order and asks the server to move
    /// the item there. Rows past the unlocked count are skipped: the repository has 17 minus its
    /// extension count locked rows, and the bag has 10 minus its count. For example, with 5
    /// repository extensions, 12 rows are locked, and only rows 0 to itemRoomm.height - 13 are
    /// scanned. Nothing is redrawn here. The selection is cleared at the end in every case, so each
    /// double-click consumes it.
    /// </summary>
    void Deposit(string str,uint id)
    {
        mItemId = id;
        Item item = ItemManager.instance.GetItemByID(mItemId);
        if (item != null)
        {
            if (str.Equals("deposit"))
            {
                int cunCang = 17 - Player.me.GetRepExtendCount();
                ItemPos pos;
                // A deposit goes ahead only when the item currently sits in the main bag. An
                // extraction needs it in the repository.
                if (PlayerItem.allItems.TryGetValue(item.id, out pos) && pos.room == ITEM_ROOM.MAINBAG)
                {
                    ItemRoom itemRoomm = PlayerItem.GetRoom(ITEM_ROOM.REPOSITORY);
                    bool found = false;
                    for (int y = 0; y < (itemRoomm.height - cunCang); y++)
                    {
                        for (int x = 0; x < itemRoomm.width; x++)
                        {
                            uint cellItemId = itemRoomm.GetCell(x, y);
                            if (cellItemId == 0)
                            {
                                ProtocolFuns.ItemSwitch(pos, new ItemPos() { room = ITEM_ROOM.REPOSITORY, x = x, y = y });
                                found = true;
                                ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4071);
                                // The break leaves only the inner loop. The found check below
                                // stops the row loop too, so only one switch is sent.
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    if (!found)
                    {
                        UIManager.Instance.PushScreenTip("倉庫已滿");
                    }
                }
            }
            if (str.Equals("extraction"))
            {
                int baoHan = 10 - Player.me.GetmBagExtendCount();
                ItemPos pos;
                if (PlayerItem.allItems.TryGetValue(item.id, out pos) && pos.room == ITEM_ROOM.REPOSITORY)
                {

                    ItemRoom itemRoomm = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
                    bool found = false;
                    for (int y = 0; y < (itemRoomm.height - baoHan); y++)
                    {
                        for (int x = 0; x < itemRoomm.width; x++)
                        {
                            uint cellItemId = itemRoomm.GetCell(x, y);
                            if (cellItemId == 0)
                            {
                                ProtocolFuns.ItemSwitch(pos, new ItemPos() { room = ITEM_ROOM.MAINBAG, x = x, y = y });
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }

                        
                    if (!found)
                    {
                        UIManager.Instance.PushScreenTip("背包已滿");
                    }
                }
            }
        }
        mBtnDepotName = null;
        mid = 0;
    }

    /// <summary>
    /// A second click closes an open dropdown. With fewer than two filters it never opens. Existing
    /// rows are reused, missing ones are cloned from mBagFilterTemp, and rows past the list are
    /// hidden. Each row is named "bagfilter_&lt;filter&gt;" so its click reaches the bagfilter
    /// branch.
    /// </summary>
    void ShowBagFilterObj()
    {
        if (mBagFilterObj.activeSelf)
        {
            mBagFilterObj.SetActive(false);
            return;
        }

        List<string> list = BagInfo.Instance.GetFilterName();
        if (list.Count <= 1)
        {
            return;
        }
        mBagFilterObj.SetActive(true);
        int i = 0;
        int childrenCount = mBagFilterGrid.transform.childCount;
        while (i < list.Count)
        {
            UIMainGeneralItem item = null;
            if (i < childrenCount)
            {
                item = mBagFilterGrid.transform.GetChild(i).GetComponent<UIMainGeneralItem>();
                item.gameObject.SetActive(true);
            }
            else
            {
                item = UIBase.Instantiate(mBagFilterTemp.gameObject, mBagFilterGrid.transform, "").GetComponent<UIMainGeneralItem>();
            }
            item.name = string.Format("bagfilter_{0}", list[i]);
            item.mDes.text = list[i++];
        }

        while (i < childrenCount)
        {
            mBagFilterGrid.transform.GetChild(i++).gameObject.SetActive(false);
        }
        mBagFilterGrid.Reposition();
        // Sizes the background to the rows shown. For example, a cellHeight of 40 with 3 filters
        // gives 40 * 3 + 2 = 122.
        mBagFilterTweener.GetComponent<UISprite>().height = (int)mBagFilterGrid.cellHeight * list.Count + 2;
        mBagFilterTweener.ResetToBeginning();
        mBagFilterTweener.enabled = true;
    }

    /// <summary>
    /// Callback for the filter toggles, using UIToggle.current. It first repaints every toggle
    /// label in the unselected colour. Then, when the current toggle turned on, it adopts that
    /// toggle's name as the filter and redraws the bag. It relies on toggle names equalling filter
    /// names, as InitToggleBtnName sets them.
    /// </summary>
    public void IsActive()
    {
        List<string> list = BagInfo.Instance.GetFilterName();
        int childrenCount = mFilterToggleGrid.transform.childCount;
        for (int i = 0; i < childrenCount; i++)
        {
            UIToggle item = mFilterToggleGrid.transform.GetChild(i).GetComponent<UIToggle>();
            item.GetComponentInChildren<UILabel>(true).text = string.Format("[404040]{0}[-]", list[i]);
            item.GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.None;
        }
        if (UIToggle.current.value)
        {
            string tagName = UIToggle.current.name;
            // Reselecting the current filter returns here, before its label is repainted.
            if (mCurFilter.Equals(tagName))
            {
                return;
            }
            mCurFilter = tagName;
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4087);
            RefreshDepot();
        }
        if (childrenCount > 1)
        {
            // GameObject.Find searches the whole scene by name, so this finds the toggle named
            // after the filter and paints its label.
            GameObject ob = GameObject.Find(mCurFilter);
            GameObject tree = ob.transform.Find("Label").gameObject;
            UILabel label = tree.GetComponent<UILabel>();
            label.text = string.Format("[404040]{0}[-]", mCurFilter);
        }


    }
    /// <summary>
    /// Uses the same reuse, clone and hide pattern as the dropdown, this time with toggles. Each
    /// toggle is named after its filter, and only the current filter's toggle starts on.
    /// </summary>
    void InitToggleBtnName()
    {
        List<string> list = BagInfo.Instance.GetFilterName();
        int i = 0;
        int childrenCount = mFilterToggleGrid.transform.childCount;
        while (i < list.Count)
        {
            UIToggle item = null;
            if (i < childrenCount)
            {
                item = mFilterToggleGrid.transform.GetChild(i).GetComponent<UIToggle>();
                item.gameObject.SetActive(true);
            }
            else
            {
                item = UIBase.Instantiate(ToggleBtn.gameObject, mFilterToggleGrid.transform, "").GetComponent<UIToggle>();
            }
            item.value = mCurFilter.Equals(list[i]);
            item.name = list[i];
            item.GetComponentInChildren<UILabel>(true).text = string.Format("[232323]{0}[-]", list[i++]);
        }

        while (i < childrenCount)
        {
            mFilterToggleGrid.transform.GetChild(i++).gameObject.SetActive(false);
        }
        mFilterToggleGrid.Reposition();
    }

    /// 刷新背包
    void RefreshDepot()
    {
        // mingiens counts locked bag rows, which is 10 minus the extension count. depotMaxCount is
        // the number of unlocked cells plus one extra row that shows the extension placeholders,
        // or the full room once all 10 extensions are bought. For example, with maxWidth 5,
        // maxHeight 12 and 4 extensions: mingiens is 6, 30 item cells are needed, and 5 * (12 - 5)
        // = 35 cells exist.
        ItemRoom itemRoom = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
            int mingiens = 0;
            bool isFull = false;
            int depotMaxCount = 0;
            if (Player.me.GetmBagExtendCount() == 10)
            {
                mingiens = 0;
                isFull = true;    
            }
            else
            {
                mingiens = 10 - Player.me.GetmBagExtendCount();
            }
            if (isFull)
            {
                depotMaxCount = itemRoom.maxWidth * itemRoom.maxHeight;
            }
            else
            {
                depotMaxCount = itemRoom.maxWidth * (itemRoom.maxHeight - (mingiens - 1));
            }
            int childrenCount = mDepotGrid.transform.childCount;
            // The grid only grows. New cells start as "depotBagbtn" placeholders, and the fill
            // loop below renames the ones that fall inside unlocked rows. So after an extension,
            // the former placeholder row becomes item cells.
            while (childrenCount ++< depotMaxCount)
            {
                UIPropItem item = UIPropItemMgr.Instance.GetPropItem(mUIMyRole, mDepotGrid.transform, Vector3.zero, "", "NGUI", true);
                item.FastSetClickEvent(this, "OnClickEvent", mScrollView.gameObject); 
                item.name = string.Format("depotBagbtn");
                item.ResetSick();
                mDepotGrid.Reposition();
            }
           
            List <ItemIndex> lis = BagInfo.Instance.GetFilterItemIndex(mCurFilter);
            //例数
            int lieShu = 0;
            for (int y = 0; y < (itemRoom.maxHeight - mingiens); y++)
            {
                for (int x = 0; x < itemRoom.maxWidth; x++)
                {
                    int index = 0;
                    // With no filter, each cell mirrors its room position. With a filter, matching
                    // items are packed from the front in row-major order.
                    if (lis.Count == 0)
                    {
                        index = y * itemRoom.maxWidth + x;
                    }
                    else
                    {
                        index = lieShu;
                    }
                    // With a filter active, an empty or non-matching cell resets the slot at the
                    // current packing position, and the next match then overwrites it.
                    UIPropItem cell = mDepotGrid.transform.GetChild(index).GetComponent<UIPropItem>();
                    uint id = itemRoom.GetCell(x, y);
                    bool isbox = true;
                    if (id > 0)
                    {
                        Item item = ItemManager.instance.GetItemByID(id);
                        if (CanShowInBag(item,lis))
                        {
                            SetPropItemDisplayInfo(item, cell);
                            cell.name = string.Format("bag_{0}", id);
                            cell.CanClick = true;
                            lieShu++;
                        }
                        else
                        {
                            isbox = false;
                        }
                    }
                    else
                    {
                        isbox = false;
                    }

                    if (!isbox)
                    {
                        cell.ResetUI();
                        cell.name = string.Format("bag_{0}", 0);
                        cell.CanClick = false; 
                    }
                }
            }
            if (lis.Count != 0)
            {
                // Clears the packed slots after the last match, up to the usable count, which
                // leaves any final row of placeholders untouched.
                while (lieShu < itemRoom.maxWidth * (itemRoom.maxHeight - mingiens))
                {
                    UIPropItem cell = mDepotGrid.transform.GetChild(lieShu++).GetComponent<UIPropItem>();
                    cell.ResetUI();
                    cell.name = string.Format("bag_{0}", 0);
                    cell.CanClick = false;
                }
            }
    }
    /// 刷新仓库
    public void leftDepotbox()
    {
        int baoHan = 0;
        int depotMaxCount = 0;
        bool isFull = false;
        if (Player.me.GetRepExtendCount() == 17)
        {
            baoHan = 0;
            isFull = true;
        }
        else
        {
            baoHan = 17 - Player.me.GetRepExtendCount();
        }
        ItemRoom itemRoom = PlayerItem.GetRoom(ITEM_ROOM.REPOSITORY);
        if (isFull)
        {
            depotMaxCount = itemRoom.maxWidth * itemRoom.maxHeight;
        }
        else
        {
            depotMaxCount = itemRoom.maxWidth * (itemRoom.maxHeight - (baoHan - 1));
        }
        int childrenCount = mLeftDepotGrid.transform.childCount;
        while (childrenCount ++< depotMaxCount)
        {
            UIPropItem item = UIPropItemMgr.Instance.GetPropItem(mUIMyRole, mLeftDepotGrid.transform, Vector3.zero, "", "NGUI", true);
            item.FastSetClickEvent(this, "OnClickEvent", leftmScrollView.gameObject);
            item.name = string.Format("leftdepot");
            item.ResetSick();
            mLeftDepotGrid.Reposition();
        }
        List<ItemIndex> lis = BagInfo.Instance.GetFilterItemIndex(mCurFilter);
        int lieShu = 0;
        for (int y = 0; y < (itemRoom.maxHeight - baoHan); y++)
        {
            for (int x = 0; x < itemRoom.maxWidth; x++)
            {
                int index = 0;
                if (lis.Count == 0)
                {
                    index = y * itemRoom.maxWidth + x;
                }
                else
                {
                    index = lieShu;
                }
                UIPropItem cell = mLeftDepotGrid.transform.GetChild(index).GetComponent<UIPropItem>();
                uint id = itemRoom.GetCell(x, y);
                bool isbox = true;
                if (id > 0)
                {
                    Item item = ItemManager.instance.GetItemByID(id);
                    // SetPropItemDisplayInfo is called even if GetItemByID returns null for this
                    // id.
                    SetPropItemDisplayInfo(item, cell);
                    cell.name = string.Format("depot_{0}", id);
                    cell.CanClick = true;
                    lieShu++;
                }
                else
                {
                    isbox = false;
                }

                if (!isbox)
                {
                    cell.ResetUI();
                    cell.name = string.Format("depot_{0}", 0);
                    cell.CanClick = false;
                }
            }
        }
        if (lis.Count != 0)
        {
            if (isFull)
            {
                depotMaxCount = itemRoom.maxWidth * itemRoom.maxHeight;
            }
            else
            {
                // Recomputed as the unlocked cell count, without the placeholder row, so the
                // trailing clear stops before the placeholders.
                depotMaxCount = itemRoom.maxWidth * (itemRoom.maxHeight - (baoHan));
            }
            while (lieShu < depotMaxCount)
            {
                UIPropItem cell = mLeftDepotGrid.transform.GetChild(lieShu++).GetComponent<UIPropItem>();
                cell.ResetUI();
                cell.name = string.Format("depot_{0}", 0);
                cell.CanClick = false;
            }
        }
    }

    /// <summary>
    /// Returns false for a null item or list and true for an empty list, which means no filter.
    /// Otherwise an item passes if any entry matches on all four index fields. For example, the
    /// entry {nGenre 1, -1, -1, -1} passes every item whose nGenre is 1.
    /// </summary>
    bool CanShowInBag(Item item,List<ItemIndex> indexes)
    {
        if (item == null||indexes == null)
        {
            return false;
        }
        if (indexes.Count == 0)
        {
            return true;
        }
        for (int i = 0; i < indexes.Count; ++i)
        {
            if (match(item.index.nGenre, indexes[i].nGenre)
                && match(item.index.nDetailType, indexes[i].nDetailType)
                && match(item.index.nParticular, indexes[i].nParticular)
                && match(item.index.nLevel, indexes[i].nLevel))
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// The right-hand side comes from the filter entry, where -1 matches anything.
    /// </summary>
    bool match(int left,int right)
    {
        if (right == -1 || left == right)
        {
            return true;
        }
        return false;
    }
    /// 设置物品显示信息。
    void SetPropItemDisplayInfo(Item pitem, UIPropItem item)
    {
        if (pitem.IsEquip)
        {
            Item pchitem = ItemManager.instance.GetItemByID(PlayerItem.GetRoom(ITEM_ROOM.EQUIP).GetCell(ItemManager.GetEquipPos(pitem.index.nDetailType), 0));
            uint showstate = ((int)(UIPropItem.ITEM_SHOW_STATE.IS_EQUIP | UIPropItem.ITEM_SHOW_STATE.NAME));
            if (!ItemManager.IsMatchReq((pitem.info as ItemSetting.BASICPROP_EQUIPMENT).aryReq, null))
            {
                showstate |= ((int)UIPropItem.ITEM_SHOW_STATE.LEVEL_NOT_ENOUGH);
            }
            else if (pchitem == null || (pchitem.baseBattlePoint < pitem.baseBattlePoint))
            {
                showstate |= (int)UIPropItem.ITEM_SHOW_STATE.STRONG;
            }
            if (pitem.IsValuable)
            {
                showstate |= (uint)UIPropItem.ITEM_SHOW_STATE.IS_VALUEABLE;
            }
            item.Init(pitem, 0, showstate, null);
        }
        else
        {
            UIPropItem.ITEM_SHOW_STATE show = UIPropItem.ITEM_SHOW_STATE.IS_SINGLE | UIPropItem.ITEM_SHOW_STATE.NAME;
            ItemSetting.BASICPROP_OTHER sum = (pitem.info as ItemSetting.BASICPROP_OTHER);
            if (sum != null && sum.nReqLevel > Player.me.GetNpc().level)
            {
                show |= UIPropItem.ITEM_SHOW_STATE.LEVEL_NOT_ENOUGH;
            }
            if (pitem.IsValuable)
            {
                show |= UIPropItem.ITEM_SHOW_STATE.IS_VALUEABLE;
            }
            if (pitem.CanOpen)
            {
                show |= UIPropItem.ITEM_SHOW_STATE.CAN_OPEN;
            }
            item.Init(pitem, 0, (uint)show, null);
        }
    }

    #region 事件



    /// <summary>
    /// With no filter (status 0), only the one cell at y * maxWidth + x is updated, and only when
    /// the item is in the main bag. An item that passes an active filter (status 1) forces a full
    /// redraw, because the packed order shifts. A filtered-out item (-1) changes nothing.
    /// </summary>
    void addItem(uint id, byte way)
    {
        int status = IsShowInBag(id);
        if (status == 0)
        {
            ItemPos pos = PlayerItem.GetItemPos(id);
            if(pos.room == ITEM_ROOM.MAINBAG)
            {
                ItemRoom itemRoom = PlayerItem.GetRoom(pos.room);
                UIPropItem cell = mDepotGrid.transform.GetChild(pos.y * itemRoom.maxWidth + pos.x).GetComponent<UIPropItem>();
                if (id > 0)
                {
                    Item item = ItemManager.instance.GetItemByID(id);
                    if (item != null)
                    {
                        SetPropItemDisplayInfo(item, cell);
                        cell.name = string.Format("bag_{0}", id);
                        cell.CanClick = true;
                    }
                }
            }
        }else if (status == 1)
        {
            RefreshDepot();
        }
    }

    /// <summary>
    /// Returns 0 when no filter is active, 1 when the item passes the filter, and -1 when it fails.
    /// </summary>
    int IsShowInBag(uint id)
    {
        List<ItemIndex> lis = BagInfo.Instance.GetFilterItemIndex(mCurFilter);
        if (lis.Count == 0)
        {
            return 0;
        }
        Item item = ItemManager.instance.GetItemByID(id);
        // Honours the -1 wildcards of the filter entries.
        return CanShowInBag(item, lis) ? 1 : -1;
    }

    /// <summary>
    /// Handler for "Key_ShowResetDepot". Only a true argument sorts and redraws the bag.
    /// </summary>
    void IsRoleDepot(bool isRoleDepot)
    {
        if (isRoleDepot)
        {
            BagInfo.Instance.SortBag();
            RefreshDepot();
        }
    }
    /// <summary>
    /// Every listener added here is removed in releaseEvent with the same key and handler. Keep the
    /// two lists paired.
    /// </summary>
    void registerEvent()
    {
        Messenger<uint, byte>.AddListener("AddItem", addItem);
        Messenger<uint>.AddListener("RemoveItem", removeItem);
        Messenger<ITEM_ROOM, ITEM_ROOM>.AddListener("UpdateItemRoom", updateItemRoom);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", updateItemCount);
        Messenger.AddListener("Key_ResetDepot", ResetDepot);
        Messenger.AddListener("Key_ResetBag", ResetBag);
        Messenger<bool>.AddListener("Key_ShowResetDepot", IsRoleDepot);
    }

    void releaseEvent()
    {
        Messenger<uint, byte>.RemoveListener("AddItem", addItem);
        Messenger<uint>.RemoveListener("RemoveItem", removeItem);
        Messenger<ITEM_ROOM, ITEM_ROOM>.RemoveListener("UpdateItemRoom", updateItemRoom);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", updateItemCount);
        Messenger.RemoveListener("Key_ResetDepot", ResetDepot);
        Messenger.RemoveListener("Key_ResetBag", ResetBag);
        Messenger<bool>.RemoveListener("Key_ShowResetDepot", IsRoleDepot);
    }


    private Dictionary<int, GameObject> mEffectPools = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> mEffectProject = new Dictionary<int, GameObject>();

    /// <summary>
    /// Both grids are redrawn whenever either side of a move touches the bag, the equipment or the
    /// repository. Equipment counts because the STRONG flag compares bag items with worn ones.
    /// </summary>
    void updateItemRoom(ITEM_ROOM pick, ITEM_ROOM drop)
    {
        if(pick == ITEM_ROOM.MAINBAG || pick == ITEM_ROOM.EQUIP || pick == ITEM_ROOM.REPOSITORY
            || drop == ITEM_ROOM.MAINBAG || drop == ITEM_ROOM.EQUIP || drop == ITEM_ROOM.REPOSITORY)
        {
            RefreshDepot();
            leftDepotbox();
        }
    }

    /// <summary>
    /// Looks for the cell named "bag_&lt;id&gt;". If none is found, for example because the item is
    /// in the repository, nothing changes. With no filter the cell is simply cleared, and with a
    /// filter the whole bag is redrawn so the packed cells close the gap.
    /// </summary>
    void removeItem(uint id)
    {
        List<ItemIndex> lis = BagInfo.Instance.GetFilterItemIndex(mCurFilter);
        int count = mDepotGrid.transform.childCount;
        string find = string.Format("bag_{0}", id);
        for (int i = 0; i < count; i++)
        {
            if (mDepotGrid.transform.GetChild(i).name.Equals(find))
            {
                if (lis.Count == 0)
                {
                    UIPropItem cell = mDepotGrid.transform.GetChild(i).GetComponent<UIPropItem>();
                    cell.ResetUI();
                    cell.name = string.Format("bag_{0}", 0);
                    cell.CanClick = false;
                }
                else
                {
                    RefreshDepot();
                }
                return;
            }
        }
           
    }

    /// <summary>
    /// Redraws both grids whatever id and count arrive.
    /// </summary>
    void updateItemCount(uint id, ushort count)
    {
        leftDepotbox();
        RefreshDepot();
    }
#endregion

    

    #region 按钮事件
    /// <summary>
    /// Fills the extension panel for "bag" or "depot". A bag at 10 extensions, or a repository
    /// whose count plus 10 exceeds 27, shows a tip instead. The reset-data index is the bag count
    /// plus 1, or the repository count plus 11. For example, 3 repository extensions look up entry
    /// 14.
    /// </summary>
    void OnClickBag(string str)
    {
        int intdepotCurCount = 0;
        if (str.Equals("bag"))
        {
            if (Player.me.GetmBagExtendCount() >= 10)
            {
                mBtnPanel.SetActive(false);
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIMYDEPOT_DEPOT"));
                return;
            }
            intdepotCurCount = Player.me.GetmBagExtendCount();
            Isbag = true;
        }
        if (str.Equals(mUIid))
        {
            if (Player.me.GetRepExtendCount() + 10 > 27)
            {
                mBtnPanel.SetActive(false);
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIMYDEPOT_DEPOT"));
                return;
            }
            intdepotCurCount = Player.me.GetRepExtendCount() + 10;
            Isbag = false;
            }

            BagInfo.DepotData data = BagInfo.Instance.GetResetData(intdepotCurCount + 1);
            Item item = Item.CreateItem(data.gdpl);
            int mGoldMoneyBat = ItemManager.instance.GetItemNumInBag(data.gdpl);
            string Mat = "";
            if (mGoldMoneyBat >= data.cost)
            {
                mBagLabTip.text = StringsMgr.GetString("UIMYDEPOT_END");
                Mat = string.Format("{0}{1}", Mat,
                    string.Format("[262835]{0}/{1}[-]", mGoldMoneyBat, data.cost));
                Isdepot = true;
            }
            else
            {
                if (str.Equals("bag"))
                {
                    // price / cost uses integer division before the multiply. For example, with a
                    // cost of 5, a price of 100 and 2 items owned, the tip shows (5 - 2) * 20 = 60
                    // gold.
                    int strGoldMoney = (data.cost - mGoldMoneyBat) * (data.price / data.cost);
                    mBagLabTip.text = string.Format(StringsMgr.GetString("BagExtendCostNotEnoughTips"), strGoldMoney );
                }
                else if (str.Equals(mUIid))
                {
                    int strGoldMoney = (data.cost - mGoldMoneyBat) * (data.price / data.cost);
                    mBagLabTip.text = string.Format(StringsMgr.GetString("BagExtendCostNotEnoughTips"), strGoldMoney);
                }
                Mat = string.Format("{0}{1}", Mat,
                    string.Format("[ff0000]{0}[-][262835]/{1}[-]", mGoldMoneyBat, data.cost));
                Isdepot = true;
            }
            matCostLbl.text = Mat;
            if (item != null)
            {
               DynamicAtlasMgr.Instance.SetUISprite(mBagTip,item.info.szIconImage, null);
            }
            // Renamed so a click on the material icon reaches the "item" branch of OnClickEvent.
            mBagTip.name = "item";
            mBagTip.width = mBagTip.height = 56;
            mBtnPanel.SetActive(true);
        
    }
    /// <summary>
    /// Recomputes the gold shortfall from current counts rather than reusing the panel's figures.
    /// When enough material is owned, the shortfall is zero or negative and the check passes. For
    /// example, 7 owned against a cost of 5 gives -2 times the unit price. The room-size request
    /// goes out with 2 for the bag and 3 for the repository.
    /// </summary>
    void OnBag()
    {
        if (Isdepot)
        {
            if (Isbag)
            {
             
                int depotCurCount = Player.me.GetmBagExtendCount();
                BagInfo.DepotData data = BagInfo.Instance.GetResetData(depotCurCount + 1);
                int mGoldMoneyBat = ItemManager.instance.GetItemNumInBag(data.gdpl);
                int mGoldMoney = (data.cost - mGoldMoneyBat) * (data.price / data.cost);

                if (Player.me.goldMoney < mGoldMoney)
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIRESGOLDMONEYNOTENOUGHE"));
                    UIManager.Instance.OpenPayUI(string.Empty);
                    return;
                }
                else
                {
                    ProtocolFuns.RoomSize(2, 0);
                }
            }
            else
            {
                int depotCurCount = Player.me.GetRepExtendCount() + 10;
                BagInfo.DepotData data = BagInfo.Instance.GetResetData(depotCurCount + 1);
                int mGoldMoneyBat = ItemManager.instance.GetItemNumInBag(data.gdpl);
                int mGoldMoney = (data.cost - mGoldMoneyBat) * (data.price / data.cost);

                if (Player.me.goldMoney < mGoldMoney)
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIRESGOLDMONEYNOTENOUGHE"));
                    UIManager.Instance.OpenPayUI(string.Empty);
                    return;
                }
                else
                {
                    ProtocolFuns.RoomSize(3, 0);
                }
            }
        }
    }

    /// <summary>
    /// idx is 1 for the bag and 2 for the repository, as chosen by the "item" branch. The created
    /// item is marked IsTrak before its tip is shown.
    /// </summary>
    void OnShowMatTips(int idx)
    {
        ItemIndex idex = DepotMgr.Instance.GetResetData(idx);
        Item item = Item.CreateItem(idex);
        if(item != null) {
            item.IsTrak=true;
            UIManager.Instance.ShowTips(item);
           }
    }

	
	 /// <summary>
	 /// Handler for "Key_ResetDepot". It redraws the repository grid, then asks BagInfo to sort the
	 /// repository.
	 /// </summary>
	 void ResetDepot()
    {
        leftDepotbox();
        BagInfo.Instance.DepotBag();
    }
    /// <summary>
    /// Handler for "Key_ResetBag". It redraws the bag grid, then asks BagInfo to sort the bag.
    /// </summary>
    void ResetBag()
    {
        RefreshDepot();
        BagInfo.Instance.SortBag();
	}
	
	 private bool numberF = true;

    #endregion
}
