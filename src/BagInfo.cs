/*
 * Loads item-category, bag-order, depot, gem award, enhance award and WX tables from tab-separated
 * bytes, and tidies the main bag and the repository. Each Load method builds a TabFileEx and fills
 * a collection on the one shared BagInfo instance, and the getters read those collections back.
 * SortBag and DepotBag first merge partial stacks through DealWithStackItem, then collect, order
 * and swap items into place, applying swaps locally through PlayerItem and sending them through
 * KgNetAgent. The list filled by LoadBagSortData decides which items are moved to the front of
 * either room; when it is empty, the comparator order alone is used. DepotMgr keeps a separate tip
 * table keyed by cost count.
 */
using System.Collections.Generic;
using Networking;
using System;
using System.Linq;
/// <summary>
/// One item category: the KindID key, the display name set by LoadKindName, and the item indexes
/// that LoadKindIndex appends to it.
/// </summary>
public class BagInfoFilter
{
	public int mFilterId;
	public string mFilterName;
	public List<ItemIndex> mFilterIndexes = new List<ItemIndex>();
}

/// <summary>
/// Same shape as BagInfoFilter; the BagInfo field named DepotInfoFilter holds DepotData values, not
/// this type.
/// </summary>
public class DepotInfoFilter
{
	public int mFilterId;
	public string mFilterName;
	public List<ItemIndex> mFilterIndexes = new List<ItemIndex>();
}

/// <summary>
/// One gem award row as read by LoadGemAward; mAttribute combines the magic name's id with the
/// three attribute values kept beside it.
/// </summary>
public class AwardMagicGem
{
	public int mAwardMagicID;	/// ID
	public int mGemLevel;	/// 等级
	public int mNeedGemCount;	/// 需要数量
	public string mMagicName;	/// 属性名称
	public int mAttrValue1;	/// 属性1的值
	public int mAttrValue2;	/// 属性2的值
	public int mAttrValue3;	/// 属性3的值
	public MagicAttrib mAttribute;
}

/// <summary>
/// One enhance award row from LoadEnhanceAward; only the combined mAttribute is kept, not the raw
/// attribute values, and mSkillId is 0 when the row has no BuffId.
/// </summary>
public class AwardMagicEnhance
{
	public int mAawardMagicID;	/// ID
	public int mEnhance;		/// 强化等级
	public MagicAttrib mAttribute;	
	public int mSkillId;		/// buff skillid
	public string mDisplayName;	/// 显示文字
}

public class BagInfo
{
    /// <summary>
    /// Created once, when the type is first used, so every caller shares these tables. Only
    /// LoadDepotData and LoadWxInfo clear what they load; the other tables keep growing across
    /// calls.
    /// </summary>
    private static BagInfo _instance = new BagInfo();
    static public BagInfo Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Returns the stored list itself, so a caller that changes it changes the table. Gives null
    /// when no filter has this KindID.
    /// </summary>
    public List<ItemIndex> GetFilterItemIndex(int id)
    {
        BagInfoFilter filterData;

        if (bagInfoFilter.TryGetValue(id, out filterData))
        {
            return filterData.mFilterIndexes;
        }

        return null;
    }

    /// <summary>
    /// Linear scan by display name that returns the first match in dictionary enumeration order, or
    /// null when none matches. name must not be null, since Equals is called on it.
    /// </summary>
    public List<ItemIndex> GetFilterItemIndex(string name)
    {
        BagInfoFilter filterData = null;

        var nums = bagInfoFilter.GetEnumerator();
        while(nums.MoveNext())
        {
            if (name.Equals(nums.Current.Value.mFilterName))
            {
                filterData = nums.Current.Value;
                return filterData.mFilterIndexes;
            }
        }
        return null;
    }

    /// <summary>
    /// One name per filter, in dictionary enumeration order; a filter that LoadKindIndex created
    /// and no LoadKindName row named gives a null entry.
    /// </summary>
    public List<string> GetFilterName()
    {
        var nums = bagInfoFilter.GetEnumerator();
        List<string> lstData = new List<string>();
        while (nums.MoveNext())
        {
            lstData.Add(nums.Current.Value.mFilterName);
        }
        return lstData;
    }

    /// <summary>
    /// Reads rows 2 through tab.rows. It creates a filter when the KindID is new and otherwise only
    /// sets the name, so it can run before or after LoadKindIndex without losing indexes. A row
    /// without KindID goes to filter 0.
    /// </summary>
    public void LoadKindName(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);
        for (int i = 2; i <= tab.rows; i++)
        {
            BagInfoFilter filterData = null;
            int nFilterId = tab.GetInteger(i, "KindID", 0);
            if (!bagInfoFilter.TryGetValue(nFilterId, out filterData))
            {
                filterData = new BagInfoFilter();
                filterData.mFilterId = nFilterId;

                bagInfoFilter[nFilterId] = filterData;
            }
            filterData.mFilterName = tab.GetString(i, "KindName", "");

        }
    }

    /// <summary>
    /// Data rows start at 3 here, unlike the kind tables. The first row for an AwardMagicID wins;
    /// later rows with that id, and every row seen again on a second call, are skipped. Rows with
    /// no id column all share key -1, so only the first of them is kept.
    /// </summary>
    public void LoadGemAward(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);
        for (int i = 3; i < tab.rows + 1; i++)
        {
            int nID = tab.GetInteger(i, "AwardMagicID", -1);
            if (mAwardMagicGemData.ContainsKey(nID) == false)
            {
                AwardMagicGem info = new AwardMagicGem();
                info.mAwardMagicID = nID;
                info.mGemLevel = tab.GetInteger(i, "GemLevel", -1);
                info.mNeedGemCount = tab.GetInteger(i, "Count", -1);
                info.mMagicName = tab.GetString(i, "MagicName", "");
                info.mAttrValue1 = tab.GetInteger(i, "MA1", -1);
                info.mAttrValue2 = tab.GetInteger(i, "MA2", -1);
                info.mAttrValue3 = tab.GetInteger(i, "MA3", -1);

                // MagicDesc turns the attribute name into an id, and the three values complete the
                // attribute.
                info.mAttribute = new MagicAttrib(MagicDesc.GetIdFormString(info.mMagicName), info.mAttrValue1, info.mAttrValue2, info.mAttrValue3);

                mAwardMagicGemData.Add(nID, info);
            }
        }
    }

    /// <summary>
    /// Same row range and first-row-wins rule as LoadGemAward. The three raw values only feed
    /// mAttribute.
    /// </summary>
    public void LoadEnhanceAward(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);
        for (int i = 3; i < tab.rows + 1; i++)
        {
            int nID = tab.GetInteger(i, "AwardMagicID", -1);
            if (mAwardMagicEnhanceDatas.ContainsKey(nID) == false)
            {
                AwardMagicEnhance info = new AwardMagicEnhance();
                info.mAawardMagicID = nID;
                info.mEnhance = tab.GetInteger(i, "Enhance", -1);

                string magicName = tab.GetString(i, "MagicName", "");

                int nAttrValue1 = tab.GetInteger(i, "MA1", -1);
                int nAttrValue2 = tab.GetInteger(i, "MA2", -1);
                int nAttrValue3 = tab.GetInteger(i, "MA3", -1);
                info.mAttribute = new MagicAttrib(MagicDesc.GetIdFormString(magicName), nAttrValue1, nAttrValue2, nAttrValue3);

                info.mSkillId = tab.GetInteger(i, "BuffId", 0);
                info.mDisplayName = tab.GetString(i, "DisplayName");

                mAwardMagicEnhanceDatas.Add(nID, info);
            }
        }
    }

    /// <summary>
    /// Appends one ItemIndex per row to the filter for its KindID. A missing filter is created with
    /// no name, which LoadKindName can set later. Nothing is cleared, so loading the same data
    /// twice lists every index twice.
    /// </summary>
    public void LoadKindIndex(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);
        for (int i = 2; i <= tab.rows; i++)
        {
            BagInfoFilter filterData = null;
            int nFilterId = tab.GetInteger(i, "KindID", 0);
            if (!bagInfoFilter.TryGetValue(nFilterId, out filterData))
            {
                filterData = new BagInfoFilter();
                filterData.mFilterId = nFilterId;

                bagInfoFilter[nFilterId] = filterData;
            }

            // Declared without new and filled field by field, which C# allows for a struct only
            // once every field is set, so these four reads cover all of ItemIndex's fields.
            ItemIndex index;
            index.nGenre = tab.GetInteger(i, "Genre", 0);
            index.nDetailType = tab.GetInteger(i, "DetailType", 0);
            index.nParticular = tab.GetInteger(i, "ParticularType", 0);
            index.nLevel = tab.GetInteger(i, "Level", 0);

            filterData.mFilterIndexes.Add(index);
            
        }
    }

    /// <summary>
    /// Appends the priority order used by SortBag and DepotBag. Items whose index equals an entry
    /// are placed first, in this list's order. Each call appends, so reloading repeats entries.
    /// </summary>
    public void LoadBagSortData(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);
        for (int i = 2; i <= tab.rows; i++)
        {
            ItemIndex index;
            index.nGenre = tab.GetInteger(i, "Genre", 0);
            index.nDetailType = tab.GetInteger(i, "DetailType", 0);
            index.nParticular = tab.GetInteger(i, "ParticularType", 0);
            index.nLevel = tab.GetInteger(i, "Level", 0);

            bagRankData.Add(index);
        }
    }

    /// <summary>
    /// Clears first, so a reload replaces the table, and a later row with the same CostID
    /// overwrites an earlier one. GDPL must hold at least four comma-separated integers: "1,2,3,4"
    /// gives nGenre 1, nDetailType 2, nParticular 3, nLevel 4. int.Parse throws on anything else,
    /// which stops the load partway.
    /// </summary>
    public void LoadDepotData(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);
        DepotInfoFilter.Clear();
        for (int i = 2; i <= tab.rows; i++)
        {
            DepotData index = default(DepotData);
            int costId = tab.GetInteger(i, "CostID", 0);
            index.extendCount = tab.GetInteger(i, "ExtendCount", 0);
            index.gd = tab.GetString(i, "GDPL", string.Empty);
            index.cost = tab.GetInteger(i, "Count", 0);
            index.bagType = tab.GetInteger(i, "BagType", 0);
            index.price = tab.GetInteger(i, "Price", 0);
            // The raw text stays in gd, and the parsed form goes to gdpl.
            string [] gd = index.gd.Split(',');
            index.gdpl = new ItemIndex() { nGenre = int.Parse(gd[0]), nDetailType = int.Parse(gd[1]), nParticular = int.Parse(gd[2]), nLevel = int.Parse(gd[3]) };
            DepotInfoFilter[costId] = index;
           
        }
    }

    /// <summary>
    /// Filters keyed by KindID, shared by LoadKindName and LoadKindIndex.
    /// </summary>
    private Dictionary<int, BagInfoFilter> bagInfoFilter = new Dictionary<int, BagInfoFilter>();
    /// <summary>
    /// Depot rows keyed by CostID; replaced as a whole by each LoadDepotData call.
    /// </summary>
    private Dictionary<int, DepotData> DepotInfoFilter = new Dictionary<int, DepotData>();
    /// <summary>
    /// Priority order for the two sort methods; see LoadBagSortData.
    /// </summary>
    private List<ItemIndex> bagRankData = new List<ItemIndex>();
    public Dictionary<int, AwardMagicEnhance> mAwardMagicEnhanceDatas = new Dictionary<int, AwardMagicEnhance>();
    public Dictionary<int, AwardMagicGem> mAwardMagicGemData = new Dictionary<int, AwardMagicGem>();

    /// <summary>
    /// One depot row: cost comes from the Count column, gd is the raw GDPL text and gdpl is that
    /// text parsed.
    /// </summary>
    public struct DepotData
    {
        public ItemIndex indexDepot;
        public int cost;
        public int price;
        public int extendCount;
        public int bagType;
        public ItemIndex gdpl;
        public string gd;
    }

    /// <summary>
    /// Costid is the CostID value that LoadDepotData used as the key.
    /// </summary>
    public DepotData GetResetData(int Costid)
    {
        return DepotInfoFilter.GetValue(Costid);
    }




    /// <summary>
    /// WX rows keyed by ID, refilled from scratch by each LoadWxInfo call.
    /// </summary>
    private Dictionary<int, WxInfo> wx_info = new Dictionary<int, WxInfo>();
    /// <summary>
    /// Clears first. Rows without an ID column all go to key 0, and the last of them wins.
    /// </summary>
    public void LoadWxInfo(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);
        wx_info.Clear();
        for(int i = 2;i<=tab.rows;i++)
        {
            WxInfo wx = new WxInfo();
            wx.Id = tab.GetInteger(i,"ID",0);
            wx.Wx = tab.GetString(i,"WX","");
            wx.Xg = tab.GetString(i,"XG","");
            wx.Xk = tab.GetString(i,"XK","");
            wx_info[wx.Id] = wx;
        }

    }

    public WxInfo GetQueryData(int id)
    {
        return wx_info.GetValue(id);
    }


    /// <summary>
    /// Merges partial stacks inside one room. Cells are scanned row by row, and each stackable item
    /// below its stack max is poured into matching partial stacks that come after it in scan order.
    /// Counts change locally at once, and a fully merged source is removed through PlayerItem. Each
    /// pour is recorded as a StackItem, with the source as pick cell and the target as drop cell,
    /// and all of them go out in one DealWithStackItems message. Nothing is sent when nothing
    /// merged.
    /// </summary>
    public void DealWithStackItem(ItemRoom room, ITEM_ROOM type)
    {
        List<StackItem> lstStackItem = new List<StackItem>();

        for (int i = 0; i < room.maxHeight; i++)
        {
            for (int j = 0; j < room.maxWidth; j++)
            {

                // GetCell takes the column first, then the row; 0 marks an empty cell.
                uint id = room.GetCell(j, i);
                if (id > 0)
                {
                   
                    Item item = ItemManager.instance.GetItemByID(id);
                    // Only BASICPROP_OTHER items with a stack max above 1 take part, and full
                    // stacks are skipped as sources.
                    var baseProp = item.info as ItemSetting.BASICPROP_OTHER;
                    if (null != baseProp && baseProp.nStackMax > 1)
                    {
                        if (item.count != baseProp.nStackMax)
                        {
                            // Starts at the source's own row and skips cells up to and including
                            // the source, so each pair is looked at once, with the earlier cell as
                            // source.
                            for (int k = i; k < room.maxHeight; k++)
                            {
                                for (int m = 0; m < room.maxWidth; m++)
                                {
                                    // item becomes null once it is fully merged, which ends the
                                    // column scan.
                                    if (item == null)
                                    {
                                        break;
                                    }
                                    if (k == i && m <= j)
                                    {
                                        continue;
                                    }

                                    uint targetId = room.GetCell(m, k);
                                    if (targetId > 0)
                                    {
                                       
                                        Item targetItem = ItemManager.instance.GetItemByID(targetId);
                                        // CanStack decides whether the two match; targets already
                                        // at their stack max are passed over.
                                        if (item.CanStack(targetItem))
                                        {
                                            var targetProp = targetItem.info as ItemSetting.BASICPROP_OTHER;
                                            if (null != targetProp && targetItem.count != targetProp.nStackMax)
                                            {
                                                // This is the room left in the target. With a stack
                                                // max of 20 and a target holding 15, space is 5.
                                                int space = targetProp.nStackMax - targetItem.count;
                                              
                                                // Recorded before the size check, so a full pour and
                                                // a partial pour each add one entry.
                                                StackItem stackItem = new StackItem();
                                                stackItem.byDropRoom = (byte)type;
                                                stackItem.byDropX = (byte)m;
                                                stackItem.byDropY = (byte)k;
                                                stackItem.byPickRoom = (byte)type;
                                                stackItem.byPickX = (byte)j;
                                                stackItem.byPickY = (byte)i;
                                                lstStackItem.Add(stackItem);

                                                // If the whole source fits, for example 4 into a
                                                // space of 5, the target grows by 4 and the source
                                                // item is removed.
                                                if (item.count <= space)
                                                {
                                                    targetItem.count += item.count;
                                                    PlayerItem.Remove(item.id);
                                                    item = null;
                                                    break;
                                                }
                                                else
                                                {
                                                    // The source is larger than the room. It gives up
                                                    // space and the target becomes full. Example: source
                                                    // 8 into room 5 leaves a source of 3 and a full
                                                    // target, and the scan goes on for another target.
                                                    item.count -= (ushort)space;
                                                    targetItem.count = (ushort)targetProp.nStackMax;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                         
                        }
                    }
                }
            }
        }
        // byCount is cast to byte, so it keeps only the low 8 bits of the entry count.
        if (lstStackItem.Count > 0)
        {
            DealWithStackItems dealWithStackItem = new DealWithStackItems();
            dealWithStackItem.byCount = (byte)lstStackItem.Count;
            dealWithStackItem.asStackItems = lstStackItem.ToArray();
            KgNetAgent.Instance.Send(dealWithStackItem);
        }
    }

    /// <summary>
    /// 整理背包
    /// </summary>
    public void SortBag()
    {
        // Tidies the main bag in four steps: merge stacks, collect items with their cells, order
        // them, then turn the new order into cell swaps.
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);

        List<Item> itemList = new List<Item>();
        List<Item> itemSortList = new List<Item>();
        // Item id to current cell. It is updated as swaps are planned, so each later swap starts
        // from where its item sits by then.
        Dictionary<uint, ItemPos> itemPosDic = new Dictionary<uint, ItemPos>();

        // Merging comes first; the scan below then reads the room as it stands after that step.
        DealWithStackItem(room, ITEM_ROOM.MAINBAG);

        for (int i = 0; i < room.maxHeight; i++)
        {
            for (int j = 0; j < room.maxWidth; j++)
            {
                uint itemId = room.GetCell(j, i);
                if (itemId > 0)
                {
                    itemList.Add(ItemManager.instance.GetItemByID(itemId));
                    itemPosDic[itemId] = new ItemPos((int)ITEM_ROOM.MAINBAG, j, i);
                }
            }
        }

        // Openable items come first. Among openable items, those with a positive timeOut come
        // first, the smallest timeOut ahead. Other ties fall through to the index fields in the
        // order genre, detail type, particular type, then higher level first, then larger count
        // first. Example: two items with the same index and counts 5 and 20 put the 20 stack
        // first.
        itemList.Sort((Item x, Item y) =>
        {
            bool xCanOpen = x.CanOpen;
            bool yCanOpen = y.CanOpen;
            if (xCanOpen && yCanOpen)
            {
                if (x.timeOut > 0 && y.timeOut > 0)
                {
                    return x.timeOut.CompareTo(y.timeOut);
                }
                else if (x.timeOut > 0)
                {
                    return -1;
                }
                else if (y.timeOut > 0)
                {
                    return 1;
                }
            }
            else if (xCanOpen)
            {
                return -1;
            }
            else if (yCanOpen)
            {
                return 1;
            }

            if (x.index.nGenre != y.index.nGenre)
            {
                return x.index.nGenre.CompareTo(y.index.nGenre);
            }
            else
            {
                if (x.index.nDetailType != y.index.nDetailType)
                {
                    return x.index.nDetailType.CompareTo(y.info.nDetailType);
                }
                else
                {
                    if (x.index.nParticular != y.index.nParticular)
                    {
                        return x.index.nParticular.CompareTo(y.index.nParticular);
                    }
                    else
                    {
                        if (x.index.nLevel != y.index.nLevel)
                        {
                            // Negated so a higher level sorts first: levels 3 and 1 give CompareTo
                            // 1, negated to -1, so level 3 comes ahead.
                            return -x.index.nLevel.CompareTo(y.index.nLevel);
                        }
                        return -x.count.CompareTo(y.count);
                    }
                }
            }
        });

        // Pulls out the items equal to each bagRankData entry, in that list's order. The inner
        // scan stops at the first non-match after a run of matches, so it relies on equal items
        // sitting next to each other after the sort; a match past a gap is left for the tail loop.
        for (int i = 0; i < bagRankData.Count; ++i)
        {
            bool isEnd = false;
            for (int j = 0; j < itemList.Count; ++j)
            {
                if (itemList[j] != null && itemList[j].index == bagRankData[i])
                {
                    itemSortList.Add(itemList[j]);
                    itemList[j] = null;
                    isEnd = true;
                }
                else
                {
                    if (isEnd)
                    {
                        break;
                    }
                }
            }
        }

        // Items not taken above follow, in comparator order.
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (itemList[i] != null)
            {
                itemSortList.Add(itemList[i]);
            }
        }

        // Gives the k-th sorted item cell k in row-major order: with maxWidth 6, item 8 goes to
        // row 1, column 2. Items already in their cell need no swap.
        List<Switch> lstSwitch = new List<Switch>();
        for (int i = 0; i < room.maxHeight; i++)
        {
            for (int j = 0; j < room.maxWidth; j++)
            {
                int iIndex = i * room.maxWidth + j;

                // break only ends this row; later rows hit the same test at once, so cells past
                // the last item are left as they are.
                if (iIndex >= itemSortList.Count)
                {
                    break;
                }
                // The item's current cell as tracked in itemPosDic, which may differ from where
                // the first scan found it.
                ItemPos pos = itemPosDic[itemSortList[iIndex].id];
                if (pos.x == j && pos.y == i)
                {
                    itemPosDic.Remove(itemSortList[iIndex].id);
                    continue;
                }
                Switch _switch = new Switch();
                _switch.byDropRoom = (byte)ITEM_ROOM.MAINBAG;
                _switch.byPickRoom = (byte)ITEM_ROOM.MAINBAG;
                _switch.byDropX = (byte)j;
                _switch.byDropY = (byte)i;
                _switch.byPickX = (byte)pos.x;
                _switch.byPickY = (byte)pos.y;


                // Whatever item is tracked at the drop cell is moved in the map to the vacated
                // pick cell, matching what the swap does, so its own later lookup finds its new
                // place. Example: A at (3,0) bound for (0,0) while B sits at (0,0); B's entry
                // becomes (3,0).
                itemPosDic.Remove(itemSortList[iIndex].id);
                var enums = itemPosDic.GetEnumerator();
                while (enums.MoveNext())
                {
                    if (enums.Current.Value.x == j && enums.Current.Value.y == i)
                    {
                        ItemPos newPos = enums.Current.Value;
                        newPos.x = pos.x;
                        newPos.y = pos.y;
                        itemPosDic[enums.Current.Key] = newPos;
                        break;
                    }
                }

                lstSwitch.Add(_switch);
            }

        }

        // Swaps are applied locally in planned order, then sent together; byCount is cast to byte
        // like the stack count.
        if (lstSwitch.Count > 0)
        {
            for (int i = 0; i < lstSwitch.Count; ++i)
            {
                PlayerItem.switchItem.ItemSwitch(
                    new ItemPos((int)ITEM_ROOM.MAINBAG, lstSwitch[i].byPickX, lstSwitch[i].byPickY),
                    new ItemPos((int)ITEM_ROOM.MAINBAG, lstSwitch[i].byDropX, lstSwitch[i].byDropY));
            }

            ItemSwitchs isw = new ItemSwitchs();
            isw.asSwitch = lstSwitch.ToArray();
            isw.byCount = (byte)lstSwitch.Count;
            KgNetAgent.Instance.Send(isw);
        }


    }
    /// <summary>
    /// 整理仓库
    /// </summary>
    public void DepotBag()
    {
        // Same steps as SortBag on the repository, except that the comparator has no openable or
        // timeOut rule. It reuses the same bagRankData for front ordering.
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.REPOSITORY);

        List<Item> itemList = new List<Item>();
        List<Item> itemSortList = new List<Item>();
        Dictionary<uint, ItemPos> itemPosDic = new Dictionary<uint, ItemPos>();

        DealWithStackItem(room, ITEM_ROOM.REPOSITORY);

        for (int i = 0; i < room.maxHeight; i++)
        {
            for (int j = 0; j < room.maxWidth; j++)
            {
                uint itemId = room.GetCell(j, i);
                if (itemId > 0)
                {
                    itemList.Add(ItemManager.instance.GetItemByID(itemId));
                    itemPosDic[itemId] = new ItemPos((int)ITEM_ROOM.REPOSITORY, j, i);
                }
            }
        }

        // Index fields only: genre, detail type and particular type, then higher level first, then
        // larger count first.
        itemList.Sort((Item x, Item y) =>
        {
            if (x.index.nGenre != y.index.nGenre)
            {
                return x.index.nGenre.CompareTo(y.index.nGenre);
            }
            else
            {
                if (x.index.nDetailType != y.index.nDetailType)
                {
                    return x.index.nDetailType.CompareTo(y.info.nDetailType);
                }
                else
                {
                    if (x.index.nParticular != y.index.nParticular)
                    {
                        return x.index.nParticular.CompareTo(y.index.nParticular);
                    }
                    else
                    {
                        if (x.index.nLevel != y.index.nLevel)
                        {
                            return -x.index.nLevel.CompareTo(y.index.nLevel);
                        }
                        return -x.count.CompareTo(y.count);
                    }
                }
            }
        });

        // Same grouping rule as SortBag: a run of equal items is taken, and the scan stops at the
        // first non-match after it.
        for (int i = 0; i < bagRankData.Count; ++i)
        {
            bool isEnd = false;
            for (int j = 0; j < itemList.Count; ++j)
            {
                if (itemList[j] != null && itemList[j].index == bagRankData[i])
                {
                    itemSortList.Add(itemList[j]);
                    itemList[j] = null;
                    isEnd = true;
                }
                else
                {
                    if (isEnd)
                    {
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < itemList.Count; ++i)
        {
            if (itemList[i] != null)
            {
                itemSortList.Add(itemList[i]);
            }
        }

        // Same row-major swap planning as SortBag, with itemPosDic tracking each item's moving
        // position.
        List<Switch> lstSwitch = new List<Switch>();
        for (int i = 0; i < room.maxHeight; i++)
        {
            for (int j = 0; j < room.maxWidth; j++)
            {
                int iIndex = i * room.maxWidth + j;

                if (iIndex >= itemSortList.Count)
                {
                    break;
                }
                ItemPos pos = itemPosDic[itemSortList[iIndex].id];
                if (pos.x == j && pos.y == i)
                {
                    itemPosDic.Remove(itemSortList[iIndex].id);
                    continue;
                }
                Switch _switch = new Switch();
                _switch.byDropRoom = (byte)ITEM_ROOM.REPOSITORY;
                _switch.byPickRoom = (byte)ITEM_ROOM.REPOSITORY;
                _switch.byDropX = (byte)j;
                _switch.byDropY = (byte)i;
                _switch.byPickX = (byte)pos.x;
                _switch.byPickY = (byte)pos.y;


                itemPosDic.Remove(itemSortList[iIndex].id);
                var enums = itemPosDic.GetEnumerator();
                while (enums.MoveNext())
                {
                    if (enums.Current.Value.x == j && enums.Current.Value.y == i)
                    {
                        ItemPos newPos = enums.Current.Value;
                        newPos.x = pos.x;
                        newPos.y = pos.y;
                        itemPosDic[enums.Current.Key] = newPos;
                        break;
                    }
                }

                lstSwitch.Add(_switch);
            }

        }

        // Applied locally first, then sent as one ItemSwitchs message.
        if (lstSwitch.Count > 0)
        {
            for (int i = 0; i < lstSwitch.Count; ++i)
            {
                PlayerItem.switchItem.ItemSwitch(
                    new ItemPos((int)ITEM_ROOM.REPOSITORY, lstSwitch[i].byPickX, lstSwitch[i].byPickY),
                    new ItemPos((int)ITEM_ROOM.REPOSITORY, lstSwitch[i].byDropX, lstSwitch[i].byDropY));
            }

            ItemSwitchs isw = new ItemSwitchs();
            isw.asSwitch = lstSwitch.ToArray();
            isw.byCount = (byte)lstSwitch.Count;
            KgNetAgent.Instance.Send(isw);
        }


    }


}
/// <summary>
/// 仓库、背包提示信息
/// </summary>
public class DepotMgr : Singleton<DepotMgr>
{

    /// <summary>
    /// One tip row: the cost item's index and the nCount value that also keys it.
    /// </summary>
    public struct ResetDepotData
    {
        public ItemIndex index;
        public int cost;
    }

    /// <summary>
    /// Keyed by nCount, so of two rows with the same count only the later one stays.
    /// </summary>
    private Dictionary<int, ResetDepotData> DepotMgrTip = new Dictionary<int, ResetDepotData>();
    /// <summary>
    /// Scratch value reused for each row; the dictionary holds its own copy, since the type is a
    /// struct.
    /// </summary>
    private ResetDepotData _tabData;

    /// <summary>
    /// Clears first, then parses CostItem as four comma-separated integers, like GDPL in
    /// LoadDepotData. nCount defaults to 1 when absent.
    /// </summary>
    public void LoadDepotTipsData(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);
        DepotMgrTip.Clear();
        for (int i = 2; i <= tab.rows; i++)
        {
            _tabData = new ResetDepotData();
            int nCost = tab.GetInteger(i, "nCount", 1);
            string gd = tab.GetString(i, "CostItem", string.Empty);
            string[] nGd = gd.Split(',');
            ItemIndex index;
            index.nGenre = int.Parse(nGd[0]);
            index.nDetailType = int.Parse(nGd[1]);
            index.nParticular = int.Parse(nGd[2]);
            index.nLevel = int.Parse(nGd[3]);

            _tabData.index = index;
            _tabData.cost = nCost;
            DepotMgrTip[nCost] = _tabData;
        }
    }

    /// <summary>
    /// Uses the indexer, so an idx that no row used as nCount throws KeyNotFoundException.
    /// </summary>
    public ItemIndex GetResetData(int idx)
    {
        return DepotMgrTip[idx].index;
    }
}
/// <summary>
/// 问卷配置信息
/// </summary>
public class WxInfo
{
    /// <summary>
    /// ID column value, also the key in BagInfo's wx_info.
    /// </summary>
    public int Id;
    public string Wx;
    public string Xg;
    public string Xk;
}
