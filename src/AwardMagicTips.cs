/*
 * Derives reward results from the equip room. Each scan walks every cell, looks the ID up in
 * ItemManager and skips cells with no item. The scans count gem levels, sum gem levels or
 * enhancement, or count how many items reach each rune threshold in
 * BagInfo.mAwardMagicEnhanceDatas. GetMaxID then picks the highest gem entry whose count is met.
 * The enhancement selectors scan the rune counts in enumeration order and stop at the first one
 * below eight items.
 */
using System.Collections.Generic;
using UnityEngine;

public class AwardMagicTips
{
    /// <summary>
    /// 统计达到这个等级要求的宝石数量
    /// </summary>
    public static int GetGemAboveThisLevel(Dictionary<int, int> rAllGemLevelAndCount, int rNeedGemLevel)
    {
        // Adds the counts of every level at or above rNeedGemLevel; for {3:2, 5:1} and a need of 4
        // the result is 1, and an empty dictionary gives 0.
        int rCount = 0;

        foreach (KeyValuePair<int, int> roKV in rAllGemLevelAndCount)
        {
            if (roKV.Key >= rNeedGemLevel)
                rCount += roKV.Value;
        }
        return rCount;
    }

    /// <summary>
    /// 计算玩家拥有的所有宝石数量
    /// </summary>
    public static Dictionary<int, int> GetAllEquipGemCount()
    {
        Dictionary<int, int> roAllMyGemCount = new Dictionary<int, int>();
        // Keys are gem levels and values are how many socketed gems have that level; two gems at
        // level 3 and one at level 5 give {3:2, 5:1}.
        ItemRoom equipRoom = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);

        for (int y = 0; y < equipRoom.width; y++)
        {
            for (int x = 0; x < equipRoom.height; x++)
            {
                uint itemID = equipRoom.GetCell(y, x);
                Item item = ItemManager.instance.GetItemByID(itemID);
                if (item != null && item.gemData.Length > 0)
                {
                    for (int i = 0; i < item.gemData.Length; i++)
                    {
                        // Empty sockets, either a null slot or one without mGem, are not counted.
                        if (item.gemData[i] != null && item.gemData[i].mGem != null)
                        {
                            if (roAllMyGemCount.ContainsKey(item.gemData[i].mGem.info.nLevel))
                            {
                                roAllMyGemCount[item.gemData[i].mGem.info.nLevel] += 1;
                            }
                            else
                            {
                                roAllMyGemCount.Add(item.gemData[i].mGem.info.nLevel, 1);
                            }
                        }
                    }
                }
            }
        }      
        return roAllMyGemCount;
    }

    /// <summary>
    /// 计算玩家拥有的所有宝石等级和
    /// </summary>
    public static float GetAllGemLevelTotal()
    {
        ItemRoom rEquipRoom = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        // Sums the int levels and returns the total as a float; with no socketed gems the result
        // is 0.
        int rGemLevelTotal = 0;
        for (int y = 0; y < rEquipRoom.width; y++)
        {
            for (int x = 0; x < rEquipRoom.height; x++)
            {
                uint itemID = rEquipRoom.GetCell(y, x);
                Item item = ItemManager.instance.GetItemByID(itemID);
                if (item != null && item.gemData.Length > 0)
                {
                    for (int i = 0; i < item.gemData.Length; i++)
                    {
                        if (item.gemData[i] != null && item.gemData[i].mGem != null)
                        {
                            rGemLevelTotal += item.gemData[i].mGem.info.nLevel;
                        }
                    }
                }
            }
        }
        return rGemLevelTotal;
    }

    /// <summary>
    /// 计算所有装备强化和
    /// </summary>
    public static float GetAllEquipEnhanceTotal()
    {
        ItemRoom rEquipRoom = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        // Holds the sum of enhance over every equipped item; items at +5 and +7 give 12.
        int rGemLevelTotal = 0;
        for (int y = 0; y < rEquipRoom.width; y++)
        {
            for (int x = 0; x < rEquipRoom.height; x++)
            {
                uint itemID = rEquipRoom.GetCell(y, x);
                Item item = ItemManager.instance.GetItemByID(itemID);
                if (item != null)
                {
                    rGemLevelTotal += item.enhance;
                }
            }
        }
        return rGemLevelTotal;
    }

    /// <summary>
    /// 计算所有符文
    /// </summary>
    public static Dictionary<int, int> GetAllEquipEnhance()
    {
        List<Item> roAllEquips = new List<Item>();
        ItemRoom rEquipRoom = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        for (int y = 0; y < rEquipRoom.width; y++)
        {
            for (int x = 0; x < rEquipRoom.height; x++)
            {
                uint itemID = rEquipRoom.GetCell(y, x);
                Item item = ItemManager.instance.GetItemByID(itemID);
                if (item != null)
                {
                    // Only non-null items are passed on, since the list overload reads
                    // item.enhance without a null check.
                    roAllEquips.Add(item);
                } 
            }
        }
        return GetAllEquipEnhance(roAllEquips);  
    }

    /// <summary>
    /// 计算所有符文
    /// </summary>
    public static Dictionary<int, int> GetAllEquipEnhance(List<Item> equips)
    {
        // Maps a rune key to how many items reach that rune's mEnhance; thresholds {1:5, 2:10} and
        // items at 12 and 7 give {1:2, 2:1}. A rune that no item reaches gets no key.
        Dictionary<int, int> roAllMyEquipCount = new Dictionary<int, int>();
   
        for (int i = 0; i < equips.Count; i++)
        {
            Item item = equips[i];
            foreach (KeyValuePair<int, AwardMagicEnhance> roKV in BagInfo.Instance.mAwardMagicEnhanceDatas)//找到装备满足条件的符文并增加强化值
            {
                if (item.enhance >= roKV.Value.mEnhance)
                {
                    if (roAllMyEquipCount.ContainsKey(roKV.Key))
                    {
                        roAllMyEquipCount[roKV.Key] += 1;
                    }
                    else
                    {
                        roAllMyEquipCount.Add(roKV.Key, 1);
                    }
                }
            }
        }
        return roAllMyEquipCount;
    }

    /// <summary>
    /// 找一个强化等级满足8件的符文
    /// </summary>
    public static AwardMagicEnhance GetMaxEnhanceAwardMagic(Dictionary<int, int> allEnhance = null)
    {

        // With no dictionary supplied, the current equip room is scanned.
        if (allEnhance == null)
        {
            allEnhance = GetAllEquipEnhance();
        }
        int rID = -1;
        // Takes the key of the last entry met before the first entry with fewer than eight items,
        // so the result depends on the dictionary's enumeration order. Counts {1:8, 2:8, 3:5} give
        // key 2, while a first entry below eight leaves rID at -1.
        foreach (KeyValuePair<int, int> roKV in allEnhance)
        {
            if (roKV.Value < 8)
            {
                break;
            }
            rID = roKV.Key;
        }
        AwardMagicEnhance rAenhance = null;
        // If no key qualifies, or the key is missing from the rune data, the result is null.
        if (rID>=0)
        {
            BagInfo.Instance.mAwardMagicEnhanceDatas.TryGetValue(rID,out rAenhance);
        }
        
        return rAenhance;
    }

    /// <summary>
    /// 找一个强化等级满足8件的符文
    /// </summary>
    public static AwardMagicEnhance GetMaxEnhanceAwardMagic(List<Item> equips)
    {
        return GetMaxEnhanceAwardMagic(GetAllEquipEnhance(equips));
    }

    /// <summary>
    /// 找强化等级满足8件的符文的技能ID
    /// </summary>
    public static int GetMaxActiveSkillId(List<Item> equips = null)
    {
        int roRuneID = 0;
        // Runs the same scan as GetMaxEnhanceAwardMagic, but keeps the last positive mSkillId seen
        // before the stop. Entries with no data or a skill of 0 keep the earlier value, and 0
        // means none qualified.
        Dictionary<int, int> roEnhance = equips == null ? GetAllEquipEnhance() : GetAllEquipEnhance(equips);
        foreach (KeyValuePair<int, int> roKV in roEnhance)
        {
            if (roKV.Value < 8)
            {
                break;
            }
            AwardMagicEnhance rAenhance = null;
            BagInfo.Instance.mAwardMagicEnhanceDatas.TryGetValue(roKV.Key, out rAenhance);
            if (rAenhance != null && rAenhance.mSkillId > 0)
            {
                roRuneID = rAenhance.mSkillId;
            }
        }
        return roRuneID;
    }
    /// <summary>
    /// 找最大的ID
    /// </summary>
    public static int GetMaxID(Dictionary<int, int> rAllMyGemCount)
    {
        int rMasgicID = 0;
        foreach (KeyValuePair<int, AwardMagicGem> roKV in BagInfo.Instance.mAwardMagicGemData)
        {
            // An entry qualifies only when the count at exactly mGemLevel reaches mNeedGemCount,
            // so higher-level gems do not count toward it. The largest qualifying key wins, or 0
            // if none qualifies.
            if (rAllMyGemCount.ContainsKey(roKV.Value.mGemLevel)
                && rAllMyGemCount[roKV.Value.mGemLevel] >= roKV.Value.mNeedGemCount)
            {
                if (rMasgicID < roKV.Key)
                {
                    rMasgicID = roKV.Key;
                }
            }
        }
        return rMasgicID;
    }
}
