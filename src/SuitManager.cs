/*
 * Loads equipment suit tables and turns the runes on equipped gear into suit bonuses on the
 * player's Npc. The Load methods fill lookups keyed by detail type, level, rune quality and suit
 * attribute id, and LoadGroupBaseInfoTable must run before LoadGroupLevelDataTable. On login,
 * server exchange or Key_UpdateSuitRuneAttrib, ModifySuiteMagicAttrib groups the equipped items
 * that carry runes by suit type and finds which suit sizes are met and at what rune level. It then
 * applies or removes magic attributes by the difference from the counts it applied last time,
 * which it keeps in mCurSuitAttribAdded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One suit bonus tier: a magic attribute id, looked up through LoadMagicAttribInfo's table, and
/// its battle point value.
/// </summary>
public class SuitInfo
{
    public int SuitAttribId;
    public int SuitBattlePoint;
}

/// <summary>
/// Rune data for one suit type at one equipment level and rune quality; entry i of BaseSuitInfoList
/// holds the bonus that ModifySuiteMagicAttrib uses for a set of SuitNums[i] pieces.
/// </summary>
public class RuneInfo
{
    public int GroupLevel;
    public int RuneBattlePoint;
    public List<SuitInfo> BaseSuitInfoList;
}

/// <summary>
/// One object is shared by every detail type of a suit type; RuneInfoDic maps equipment level, then
/// rune quality, to a RuneInfo.
/// </summary>
public class EquipGroupData
{
    public eEquipGroupType GroupType;
    public string GroupName;
    public Dictionary<int, Dictionary<eRuneLevel, RuneInfo>> RuneInfoDic;
}

public class SuitManager : Singleton<SuitManager>
{
    /// <summary>
    /// Maps each equipment detail type to its group, so several detail types can share one
    /// EquipGroupData.
    /// </summary>
    private Dictionary<int, EquipGroupData> mGroupInfo = new Dictionary<int, EquipGroupData>();
    private Dictionary<int, MagicAttrib[]> mAttribInfo = new Dictionary<int, MagicAttrib[]>();
    private Dictionary<eEquipGroupType, EquipGroupData> mGroupDic = new Dictionary<eEquipGroupType, EquipGroupData>();
    private Dictionary<RuneAttachCostIndex, CommonMaterialData[]> mCostMaterails = new Dictionary<RuneAttachCostIndex, CommonMaterialData[]>();

    public readonly int[] SuitNums = { 2, 3, 4 };

    /// <summary>
    /// Per suit type, the equipped items that carry runes, best first; it is filled only during
    /// ModifySuiteMagicAttrib and emptied again at its end.
    /// </summary>
    private Dictionary<eEquipGroupType, List<Item>> mEquipSortDic;
    /// <summary>
    /// How many times each suit attribute id is currently applied to the Npc; swapped with
    /// mTempSuitAttribDic after each update.
    /// </summary>
    private Dictionary<int, int> mCurSuitAttribAdded = new Dictionary<int, int>();
    private Dictionary<int, int> mTempSuitAttribDic = new Dictionary<int, int>();

    public SuitManager()
    {
        // Login and server exchange reset the counts and recompute; Key_UpdateSuitRuneAttrib,
        // which SwitchItem broadcasts on equipment changes, recomputes against the counts already
        // applied.
        Messenger.AddListener("PlayerLoginEnd", OnLoginEnd);
        Messenger.AddListener("Key_ExchangeServerOver", OnLoginEnd);
        Messenger.AddListener("Key_UpdateSuitRuneAttrib", ModifySuiteMagicAttrib);
    }

    public void LoadGroupBaseInfoTable(byte[] data)
    {
        TabFileEx tabfile = new TabFileEx(data);
        // 从第四行开始
        for (int i = 3; i <= tabfile.rows; ++i)
        {
            // The first row of a suit type creates its group and sets its name; later rows of that
            // type only add their detail type to mGroupInfo, and a repeated detail type points at
            // the last group read.
            eEquipGroupType equipType = (eEquipGroupType)tabfile.GetInteger(i, "SuiteType");
            EquipGroupData groupData = null;
            if (!mGroupDic.TryGetValue(equipType, out groupData))
            {
                groupData = new EquipGroupData();
                mGroupDic[equipType] = groupData;
                groupData.GroupType = equipType;

                groupData.GroupName = tabfile.GetString(i, "SuiteName");
            }

            // 等级装备类型
            int levelDetailType = tabfile.GetInteger(i, "DetailType");
            mGroupInfo[levelDetailType] = groupData;
        }
    }

    public void LoadGroupLevelDataTable(byte[] data)
    {
        TabFileEx tabfile = new TabFileEx(data);
        // 从第四行开始
        for (int i = 3; i <= tabfile.rows; ++i)
        {
            eEquipGroupType equipType = (eEquipGroupType)tabfile.GetInteger(i, "SuiteType");
            int groupLevel = tabfile.GetInteger(i, "Level");
            // Throws KeyNotFoundException for a suit type that LoadGroupBaseInfoTable did not
            // load.
            EquipGroupData groupData = mGroupDic[equipType];
            if (groupData.RuneInfoDic == null)
            {
                groupData.RuneInfoDic = new Dictionary<int, Dictionary<eRuneLevel, RuneInfo>>();
            }
            eRuneLevel runeLevel = (eRuneLevel)tabfile.GetInteger(i, "SuiteQuality");
            Dictionary<eRuneLevel, RuneInfo> levelDic = null;
            if (!groupData.RuneInfoDic.TryGetValue(groupLevel, out levelDic))
            {
                levelDic = new Dictionary<eRuneLevel, RuneInfo>();
                groupData.RuneInfoDic[groupLevel] = levelDic;
            }

            RuneInfo curInfo = new RuneInfo();
            curInfo.GroupLevel = groupLevel;
            ParseRuneInfo(tabfile, i, curInfo);
            levelDic[runeLevel] = curInfo;
        }
    }

    private void ParseRuneInfo(TabFileEx tf, int row, RuneInfo info)
    {
        info.RuneBattlePoint = tf.GetInteger(row, "AttachBattlePoint");
        info.BaseSuitInfoList = new List<SuitInfo>();
        // Reads SuiteMagicIdN and SuiteBattlePointN for N from 1 to SuitNums.Length + 1.
        for (int i = 0; i <= SuitNums.Length; ++i)
        {
            SuitInfo addInfo = new SuitInfo();
            addInfo.SuitAttribId = tf.GetInteger(row, string.Format("SuiteMagicId{0}", i + 1));
            addInfo.SuitBattlePoint = tf.GetInteger(row, string.Format("SuiteBattlePoint{0}", i + 1));
            info.BaseSuitInfoList.Add(addInfo);
        }
    }

    public void LoadMagicAttribInfo(byte[] data)
    {
        TabFileEx tf = new TabFileEx(data);
        for (int i = 3; i <= tf.rows; ++i)
        {
            int attribId = tf.GetInteger(i, "SuiteMagicId");
            List<MagicAttrib> attribList = new List<MagicAttrib>();
            // Reads up to three attributes per id, each with three parameters; a blank name skips
            // that attribute, so an id may map to an empty array.
            for (int j = 1; j <= 3; ++j)
            {
                string attribName = tf.GetString(i, string.Format("SuiteMA{0}Name", j));
                if (!string.IsNullOrEmpty(attribName))
                {
                    MagicAttrib curAttrib = new MagicAttrib();
                    curAttrib.attribType = MagicDesc.GetIdFormString(attribName);
                    curAttrib.value = new int[3];
                    for (int valueId = 0; valueId < curAttrib.value.Length; ++valueId)
                    {
                        curAttrib.value[valueId] = tf.GetInteger(i, string.Format("SuiteMA{0}PA{1}", j, valueId + 1));
                    }
                    attribList.Add(curAttrib);
                }
            }
            mAttribInfo[attribId] = attribList.ToArray();
        }
    }

    public void LoadSuitCost(byte[] data)
    {
        TabFileEx tf = new TabFileEx(data);
        for (int i = 3; i <= tf.rows; ++i)
        {
            RuneAttachCostIndex index = new RuneAttachCostIndex();
            index.DetailType = tf.GetInteger(i, "DetailType");
            index.Level = tf.GetInteger(i, "Level");
            index.RuneLevel = (eRuneLevel)tf.GetInteger(i, "SuiteQuality");

            List<CommonMaterialData> dataList = new List<CommonMaterialData>();
            // Entries are separated by ';' and fields within an entry by ','; empty entries, such
            // as the one after a trailing ';', are skipped.
            string[] tmp = tf.GetString(i, "AttachCost").Split(';');
            for(int a = 0; a < tmp.Length; ++a)
            {
                if (!string.IsNullOrEmpty(tmp[a]))
                {
                    dataList.Add(ItemSetting.ParseCommonMaterialData(tmp[a].Split(',')));
                }
            }
            mCostMaterails[index] = dataList.ToArray();
        }
    }

    public eEquipGroupType GetGroupType(int detailType)
    {
        EquipGroupData data = null;
        if (mGroupInfo.TryGetValue(detailType, out data))
        {
            return data.GroupType;
        }
        return eEquipGroupType.None;
    }

    public string GetGroupName(int detailType)
    {
        EquipGroupData data = null;
        if (mGroupInfo.TryGetValue(detailType, out data))
        {
            return data.GroupName;
        }
        return string.Empty;
    }

    public RuneInfo GetRuneInfo(int detailType, int level, eRuneLevel runeLevel)
    {
        EquipGroupData data = null;
        RuneInfo rune = null;
        if (mGroupInfo.TryGetValue(detailType, out data))
        {
            Dictionary<eRuneLevel, RuneInfo> dic = null;
            if (data.RuneInfoDic.TryGetValue(level, out dic))
            {
                dic.TryGetValue(runeLevel, out rune);
            }
        }
        return rune;
    }

    public RuneInfo GetRuneInfo(Item equip)
    {
        RuneInfo info = null;
        if (equip.HasAddedRune)
        {
            info = GetRuneInfo(equip.index.nDetailType, equip.index.nLevel, equip.RuneLevel);
        }
        return info;
    }

    public MagicAttrib[] GetMagicAttribs(int magicId)
    {
        MagicAttrib[] attribs = null;
        mAttribInfo.TryGetValue(magicId, out attribs);
        return attribs;
    }

    /// <summary>
    /// Collects every detail type whose group equals the group of detailType. An unknown detail
    /// type has group None, so it matches only detail types that map to None.
    /// </summary>
    public List<int> GetSameGroupTypeEquip(int detailType)
    {
        List<int> list = new List<int>();
        eEquipGroupType groupType = GetGroupType(detailType);
        Dictionary<int, EquipGroupData>.Enumerator iter = mGroupInfo.GetEnumerator();
        while (iter.MoveNext())
        {
            if (iter.Current.Value.GroupType == groupType)
            {
                list.Add(iter.Current.Key);
            }
        }
        return list;
    }

    public List<int> GetBetterEquip(int detailType, int level, eRuneLevel runeLevel, List<Item> equipedList = null)
    {
        List<int> list = new List<int>();
        List<int> dlist = GetSameGroupTypeEquip(detailType);
        // When no list is given, reads the equipment slot of each detail type of the same suit
        // type and collects the items found there.
        if (equipedList == null)
        {
            equipedList = new List<Item>();
            ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
            for (int i = 0; i < dlist.Count; ++i)
            {
                int idx = ItemManager.GetEquipPos(dlist[i]);
                uint itemId = room.GetCell(idx, 0);
                if (itemId > 0)
                {
                    Item item = ItemManager.instance.GetItemByID(itemId);
                    if (item != null)
                    {
                        equipedList.Add(item);
                    }
                }
            }
        }
        for (int i = 0; i < equipedList.Count; ++i)
        {
            Item equip = equipedList[i];
            // Keeps the items whose rune level and equipment level both reach the requested ones,
            // and returns their detail types.
            if (equip != null && equip.HasAddedRune && equip.RuneLevel >= runeLevel && equip.index.nLevel >= level)
            {
                list.Add(equip.index.nDetailType);
            }
        }
        return list;
    }

    /// <summary>
    /// Adds up the attach cost of every rune level from the item's current one down to 1, so rune
    /// level 3 gives the costs of levels 3, 2 and 1. Returns null when the item has no rune or no
    /// level has a cost entry.
    /// </summary>
    public List<CommonMaterialData> GetRuneRecyleMaterail(Item equip)
    {
        List<CommonMaterialData> list = null;
        if (equip.HasAddedRune)
        {
            eRuneLevel lvl = equip.RuneLevel;
            while (lvl > 0)
            {
                CommonMaterialData[] materials = GetRuneAttachCostMaterails(equip.index.nDetailType, equip.index.nLevel, lvl);
                if (materials != null)
                {
                    if (list == null)
                    {
                        list = new List<CommonMaterialData>();
                    }
                    list.AddRange(materials);
                }
                lvl--;
            }
        }
        return list;
    }

    public CommonMaterialData[] GetNextRuneAttachCostMaterails(Item equip)
    {
        // Looks up the cost of RuneLevel + 1, and returns null when CanAddRune is false.
        if (equip.CanAddRune)
        {
            return GetRuneAttachCostMaterails(equip.index.nDetailType, equip.index.nLevel,
                equip.RuneLevel + 1);
        }
        return null;
    }

    public CommonMaterialData[] GetRuneAttachCostMaterails(int detailType, int level, eRuneLevel runeLevel)
    {
        CommonMaterialData[] costMaterails = null;
        // Only levels strictly between None and Count have costs; any other level returns null
        // without a lookup.
        if (runeLevel < eRuneLevel.Count && runeLevel > eRuneLevel.None)
        {
            RuneAttachCostIndex index = new RuneAttachCostIndex();
            index.DetailType = detailType;
            index.Level = level;
            index.RuneLevel = runeLevel;
            mCostMaterails.TryGetValue(index, out costMaterails);
        }
        return costMaterails;
    }

    public void ClearData()
    {
        // Only forgets the applied counts and leaves the attributes already on the Npc in place,
        // which is why OnLoginEnd follows it with a full recompute.
        mCurSuitAttribAdded.Clear();
    }

    private void ClearCachedLevelData()
    {
        // The first call creates a list for each suit type from Defense up to but not including
        // Count; later calls empty those lists and keep them.
        if (mEquipSortDic == null)
        {
            mEquipSortDic = new Dictionary<eEquipGroupType, List<Item>>();
            for (eEquipGroupType tp = eEquipGroupType.Defense; tp < eEquipGroupType.Count; ++tp)
            {
                mEquipSortDic[tp] = new List<Item>();
            }
        }
        else
        {
            Dictionary<eEquipGroupType, List<Item>>.Enumerator iter = mEquipSortDic.GetEnumerator();
            while (iter.MoveNext())
            {
                iter.Current.Value.Clear();
            }
        }
    }

    private void SortCachedLevelData()
    {
        if (mEquipSortDic != null)
        {
            Dictionary<eEquipGroupType, List<Item>>.Enumerator iter = mEquipSortDic.GetEnumerator();
            while (iter.MoveNext())
            {
                // Descending order puts the strongest pieces at the front, and GetSuitRuneLevel
                // and ModifySuiteMagicAttrib rely on this when they read the first count items.
                iter.Current.Value.Sort((x, y) =>
                {
                    // 优先装备等级，次选镶嵌等级
                    if (x.index.nLevel != y.index.nLevel)
                    {
                       return -x.index.nLevel.CompareTo(y.index.nLevel);
                    }
                    else
                    {
                        return -x.RuneLevel.CompareTo(y.RuneLevel);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Finds the rune level at which count pieces of one sorted suit list form a set, or None when
    /// the list is shorter than count. It starts from the lowest rune among the first count items.
    /// If the item at index count - 1 has a higher rune, it tries each level from that rune
    /// downward and accepts the first level at which at least count items have that rune or higher
    /// and at least that item's equipment level.
    /// </summary>
    private eRuneLevel GetSuitRuneLevel(List<Item> list, int count)
    {
        eRuneLevel lvl = eRuneLevel.None;
        Item maxItem = null;
        if (list.Count >= count)
        {
            // Count serves as a start value above every real rune level, so the first item always
            // lowers it.
            lvl = eRuneLevel.Count;
            for (int i = 0; i < count; ++i)
            {
                if (list[i].RuneLevel < lvl)
                {
                    lvl = list[i].RuneLevel;
                }
            }
            maxItem = list[count - 1];
        }

        if (maxItem != null && lvl < maxItem.RuneLevel)
        {
            eRuneLevel maxLvl = maxItem.RuneLevel;
            int maxItemLevel = maxItem.index.nLevel;

            // Example with count 2 and a list of level 50 rune 1, level 40 rune 3, level 40 rune
            // 3: the minimum is 1, the item at index 1 has rune 3, and two items have rune 3 or
            // more at level 40 or more, so the result is 3. The loop ends at the latest when
            // maxLvl falls to lvl.
            while (maxLvl > lvl)
            {
                int sameNum = 0;
                for (int i = 0; i < list.Count; ++i)
                {
                    if (list[i].RuneLevel >= maxLvl && list[i].index.nLevel >= maxItemLevel)
                    {
                        sameNum++;
                        if (sameNum >= count)
                        {
                            break;
                        }
                    }
                }
                if (sameNum >= count)
                {
                    // Setting lvl to maxLvl ends the loop at once.
                    lvl = maxLvl;
                }
                else
                {
                    maxLvl = maxLvl - 1;
                }
            }
        }
        return lvl;
    }

    public void ModifySuiteMagicAttrib(Npc npc)
    {
        mTempSuitAttribDic.Clear();
        GetEquipedLevelDatas();
        Dictionary<eEquipGroupType, List<Item>>.Enumerator iter = mEquipSortDic.GetEnumerator();
        while (iter.MoveNext())
        {
            List<Item> list = iter.Current.Value;
            for (int i = 0; i < SuitNums.Length; ++i)
            {
                SuitInfo mainInfo = null;
                eRuneLevel runeLvl = GetSuitRuneLevel(list, SuitNums[i]);
                if (runeLvl > eRuneLevel.None)
                {
                    // The bonus comes from the weakest of the first SuitNums[i] items, using its
                    // detail type and level together with the suit rune level.
                    Item maxItem = list[SuitNums[i] - 1];
                    RuneInfo info = GetRuneInfo(maxItem.index.nDetailType, maxItem.index.nLevel, runeLvl);
                    mainInfo = info.BaseSuitInfoList[i];
                }
                if (mainInfo == null)
                {
                    // Once one size is not met, the larger sizes for this suit type are not
                    // checked.
                    break;
                }
                else
                {
                    // One attribute id can be counted more than once, for example when two suit
                    // types or two sizes share it.
                    if (mTempSuitAttribDic.ContainsKey(mainInfo.SuitAttribId))
                    {
                        mTempSuitAttribDic[mainInfo.SuitAttribId]++;
                    }
                    else
                    {
                        mTempSuitAttribDic[mainInfo.SuitAttribId] = 1;
                    }
                }
            }
        }

        Dictionary<int, int>.Enumerator tmpIter = mTempSuitAttribDic.GetEnumerator();
        while (tmpIter.MoveNext())
        {
            if (mCurSuitAttribAdded.ContainsKey(tmpIter.Current.Key))
            {
                // After this loop each entry of mCurSuitAttribAdded holds the old count minus the
                // new count: negative means more applications are needed, positive means some must
                // be removed.
                mCurSuitAttribAdded[tmpIter.Current.Key] -= tmpIter.Current.Value;
            }
            else
            {
                mCurSuitAttribAdded[tmpIter.Current.Key] = -tmpIter.Current.Value;
            }
        }

        Dictionary<int, int>.Enumerator addIter = mCurSuitAttribAdded.GetEnumerator();
        while (addIter.MoveNext())
        {
            int calcaluteId = addIter.Current.Value;
            if (calcaluteId != 0)
            {
                MagicAttrib[] attribs = GetMagicAttribs(addIter.Current.Key);
                // Applies or removes the whole attribute set once per unit of difference. Example:
                // an id applied once before and counted twice now gives 1 - 2 = -1, so the set is
                // applied once more; an id no longer counted keeps its positive old count and is
                // removed that many times.
                while (calcaluteId != 0)
                {
                    for (int i = 0; i < attribs.Length; ++i)
                    {
                        if (calcaluteId < 0)
                        {
                            npc.ApplyMagicAttrib(attribs[i], true);
                        }
                        else
                        {
                            npc.RemoveMagicAttrib(attribs[i], true);
                        }
                    }
                    calcaluteId = calcaluteId > 0 ? (calcaluteId - 1) : (calcaluteId + 1);
                }
            }
        }

        // The swap leaves the new counts in mCurSuitAttribAdded; the old map, which now holds
        // differences, becomes the temp map and is cleared at the next call.
        Dictionary<int, int> tmpVal = mTempSuitAttribDic;
        mTempSuitAttribDic = mCurSuitAttribAdded;
        mCurSuitAttribAdded = tmpVal;

        ClearCachedLevelData();
    }

    /// <summary>
    /// Rebuilds mEquipSortDic from the equipment slot of every known detail type, keeping the items
    /// that carry a rune, then sorts each list. Each kept item's EquipGroupType must be one of the
    /// keys that ClearCachedLevelData created.
    /// </summary>
    private void GetEquipedLevelDatas()
    {
        ClearCachedLevelData();
        Dictionary<int, EquipGroupData>.Enumerator iter = mGroupInfo.GetEnumerator();
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        while (iter.MoveNext())
        {
            int idx = ItemManager.GetEquipPos(iter.Current.Key);
            uint itemId = room.GetCell(idx, 0);
            if (itemId > 0)
            {
                Item item = ItemManager.instance.GetItemByID(itemId);
                if (item != null && item.HasAddedRune)
                {
                    mEquipSortDic[item.EquipGroupType].Add(item);
                }
            }
        }
        SortCachedLevelData();
    }

    private void OnLoginEnd()
    {
        // Clearing first makes every current suit attribute count as new, so it is applied in
        // full.
        ClearData();
        ModifySuiteMagicAttrib();
    }

    private void ModifySuiteMagicAttrib()
    {
        Npc npc = Player.me.GetNpc();
        if (npc != null)
        {
            ModifySuiteMagicAttrib(npc);
        }
    }

    /// <summary>
    /// True only when the next rune level has a cost entry and the bag holds at least the required
    /// number of every material; an empty cost array counts as affordable.
    /// </summary>
    public bool CanAddRune(Item equip)
    {
        CommonMaterialData[] materials = GetNextRuneAttachCostMaterails(equip);
        bool canAtt = materials != null;
        if (materials != null)
        {
            for (int i = 0; i < materials.Length; ++i)
            {
                int hasNum = ItemManager.instance.GetItemNumInBag(materials[i].itemIndex);
                if (hasNum < materials[i].materialNum)
                {
                    canAtt = false;
                    break;
                }
            }
        }
        return canAtt;
    }
}
