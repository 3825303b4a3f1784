/*
 * Holds the tower's config tables as a singleton: cumulative rewards keyed by award id, mission
 * data keyed by floor level, and one define row of sweep costs and VIP thresholds. Each Load
 * method parses a TabFileEx byte table from row index 2 through GetHeight inclusive, and must run
 * before the UIs query; mMonsterDefine stays null until LoadMonsterDefine runs. GetDailyInfo picks
 * an entry by comparing a level with needMission and the player's TaskGroupId2 values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LockMonsterTowerSetting : Singleton<LockMonsterTowerSetting>
{
    private Dictionary<int, LockMonsterDaily> dicLockMonsterDailyInfo = new Dictionary<int, LockMonsterDaily>();
    private Dictionary<int, LockMonsterMissionInfo> dicLockMonsterMissionInfo = new Dictionary<int, LockMonsterMissionInfo>();
    public class LockMonsterDaily
    {
        public int nId;
        public int needMission;
        public List<CommonMaterialData> rewardList = new List<CommonMaterialData>(); 
    }

    public class LockMonsterMissionInfo
    {
        public int nId;
        public int nFightPower;
        public int nBossId;
        public int nBossLevel;
        public List<CommonMaterialData> firstRewardList = new List<CommonMaterialData>();
        public List<CommonMaterialData> rewardList = new List<CommonMaterialData>(); 
    }

    public LockMonsterDefine mMonsterDefine;
    public class LockMonsterDefine
    {
        public int nPassNeedVip;
        public int nFreeNeedVip;
        public int nCostMoneyType;
        public int nCostMoneyNum;
        public int nBuffId;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so a caller that edits it changes the settings.
    /// </summary>
    public Dictionary<int, LockMonsterDaily> GetAllDailyInfo()
    {
        return dicLockMonsterDailyInfo;
    }

    /// <summary>
    /// Returns null for a floor with no mission row, such as one past the last configured floor.
    /// </summary>
    public LockMonsterMissionInfo GetMissionInfo(int nId)
    {
        if (dicLockMonsterMissionInfo.ContainsKey(nId))
        {
            return dicLockMonsterMissionInfo[nId];
        }
        return null;
    }

    /// <summary>
    /// 累计奖励
    /// </summary>
    /// <returns></returns>
    public LockMonsterDaily GetDailyInfo(int level)
    {
        // First pass: the first entry, in dictionary enumeration order, whose floor is already
        // reached (needMission <= level) and whose TaskGroupId2 value is zero or less, i.e.
        // reached but not marked as 1.
        foreach (KeyValuePair<int, LockMonsterDaily> kv in dicLockMonsterDailyInfo)
        {
            if (level >= kv.Value.needMission)
            {
                int value = Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId2, kv.Key);
                if (value <= 0)
                {
                    return kv.Value;
                }
            }
        }

        // Second pass, reached only when every reached entry is marked: the first entry with
        // needMission >= level whose value is not 1. Example: A (need 5, value 1) and B (need 10,
        // value 0) with level 7; pass one skips A and B is unreached, so pass two returns B. Null
        // when nothing matches.
        foreach (KeyValuePair<int, LockMonsterDaily> kv in dicLockMonsterDailyInfo)
        {
            if (level <= kv.Value.needMission)
            {
                int value = Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId2, kv.Key);
                if (value != 1)
                {
                    return kv.Value;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 累计奖励(下一个)
    /// </summary>
    /// <returns></returns>
    public LockMonsterDaily GetNextDailyInfo(int nId)
    {
        // Returns the first entry, in enumeration order, whose needMission is strictly above nId;
        // an entry equal to nId is skipped.
        foreach (KeyValuePair<int, LockMonsterDaily> kv in dicLockMonsterDailyInfo)
        {
            if (nId < kv.Value.needMission)
            {
                return kv.Value;
            }
        }
        return null;
    }





    public void LoadDailyConfig(byte[] bytes)
    {
        TabFileEx tab = new TabFileEx(bytes);
        dicLockMonsterDailyInfo.Clear();

        int count = tab.GetHeight();
        for (int i = 2; i <= count; i++)
        {
            LockMonsterDaily dd = new LockMonsterDaily();
            dd.nId = tab.GetInteger(i, "nAwardId");
            dd.needMission = tab.GetInteger(i, "nRoomLevel");
            // szAwardItems is a ';'-separated item list, each item a ','-separated field list
            // handed to ItemSetting.ParseCommonItemData; empty pieces, such as one after a
            // trailing ';', are skipped.
            var rewardStrs = tab.GetString(i, "szAwardItems").Split(';');            
            for (int j = 0; j < rewardStrs.Length; j++)
            {
                if (!string.IsNullOrEmpty(rewardStrs[j]))
                {
                    var data = ItemSetting.ParseCommonItemData(rewardStrs[j].Split(','));
                    dd.rewardList.Add(data);
                }
            }
            // A repeated nAwardId makes Dictionary.Add throw, leaving the table partly loaded.
            dicLockMonsterDailyInfo.Add(dd.nId, dd);
        }
    }

    public void LoadMonsterDefine(byte[] bytes)
    {
        TabFileEx tab = new TabFileEx(bytes);
        // Only row 2 is read; any later rows are ignored, and the new object replaces the old one
        // in one assignment.
        int i = 2;
        LockMonsterDefine monsterDefine = new LockMonsterDefine();
        monsterDefine.nPassNeedVip = tab.GetInteger(i, "passneedvip");
        monsterDefine.nFreeNeedVip = tab.GetInteger(i, "freepassneedvip");
        monsterDefine.nCostMoneyType = tab.GetInteger(i, "costtype");
        monsterDefine.nCostMoneyNum = tab.GetInteger(i, "costNum");
        monsterDefine.nBuffId = tab.GetInteger(i, "npcbuffId");
        mMonsterDefine = monsterDefine;
    }

    public void LoadMissionConfig(byte[] bytes)
    {
        TabFileEx tab = new TabFileEx(bytes);
        dicLockMonsterMissionInfo.Clear();

        int count = tab.GetHeight();
        for (int i = 2; i <= count; i++)
        {
            LockMonsterMissionInfo dd = new LockMonsterMissionInfo();
            dd.nId = tab.GetInteger(i, "nRoomLevel");
            dd.nFightPower = tab.GetInteger(i, "nRecommendFightPower");
            dd.nBossId = tab.GetInteger(i, "nNpcId");
            dd.nBossLevel = tab.GetInteger(i, "nNpcLevel");

            // Three fixed reward slots per row, each built from the nAward{k}G/D/P/L columns that
            // form the ItemIndex and an nAward{k}N count; a slot whose four index columns are all
            // zero counts as empty and is skipped.
            for (int k = 1; k <= 3; k++)
			{
                int G = tab.GetInteger(i, string.Format("nAward{0}G", k));
                int D = tab.GetInteger(i, string.Format("nAward{0}D", k));
                int P = tab.GetInteger(i, string.Format("nAward{0}P", k));
                int L = tab.GetInteger(i, string.Format("nAward{0}L", k));
                int num = tab.GetInteger(i, string.Format("nAward{0}N", k));
			    if (G!=0 || D!=0 || P!=0 ||L!=0)
			    {		 
                    CommonMaterialData itemData = new CommonMaterialData();
                    itemData.materialType = eRewardType.REWARD_Type_Item;
                    itemData.itemIndex = ItemIndex.CreateNew(G, D, P, L);
                    itemData.materialNum = num;
                    dd.rewardList.Add(itemData);
			    }
            }

            // Same three-slot layout for first-clear rewards, read from the nAwardFirst{k} columns
            // into firstRewardList.
            for (int k = 1; k <= 3; k++)
            {
                int G = tab.GetInteger(i, string.Format("nAwardFirst{0}G", k));
                int D = tab.GetInteger(i, string.Format("nAwardFirst{0}D", k));
                int P = tab.GetInteger(i, string.Format("nAwardFirst{0}P", k));
                int L = tab.GetInteger(i, string.Format("nAwardFirst{0}L", k));
                int num = tab.GetInteger(i, string.Format("nAwardFirst{0}N", k));
                if (G != 0 || D != 0 || P != 0 || L != 0)
                {
                    CommonMaterialData itemData = new CommonMaterialData();
                    itemData.materialType = eRewardType.REWARD_Type_Item;
                    itemData.itemIndex = ItemIndex.CreateNew(G, D, P, L);
                    itemData.materialNum = num;
                    dd.firstRewardList.Add(itemData);
                }
            }
            dicLockMonsterMissionInfo.Add(dd.nId, dd);
        }
    }
}
