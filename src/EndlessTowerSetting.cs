/*
 * Loads two tab-file config tables from raw bytes into dictionaries keyed by id and answers
 * lookups on them. LoadDailyConfig and LoadMissionConfig each clear their own dictionary before
 * refilling it, so a second load replaces the first, and the getters return nothing until a load
 * has run. Daily rows carry a reward list parsed from one packed string; mission rows carry floor
 * stats plus up to three item rewards built from per-slot columns.
 */
using System;
using System.Collections.Generic;
public class EndlessTowerSetting : Singleton<EndlessTowerSetting>
{
    private Dictionary<int, EndlessDaily> dicEndlessDailyInfo = new Dictionary<int, EndlessDaily>();
    private Dictionary<int, EndlessMissionInfo> dicEndlessMissionInfo = new Dictionary<int, EndlessMissionInfo>();

    /// <summary>
    /// Returns the field itself rather than a new dictionary, so any change a caller makes alters
    /// the loaded config.
    /// </summary>
    public Dictionary<int, EndlessDaily> GetAllDailyInfo()
    {
        return dicEndlessDailyInfo;
    }

    /// <summary>
    /// Returns null when no mission row had this nRoomLevel value.
    /// </summary>
    public EndlessMissionInfo GetMissionInfo(int nId)
    {
        if (dicEndlessMissionInfo.ContainsKey(nId))
        {
            return dicEndlessMissionInfo[nId];
        }

        return null;
    }

    /// <summary>
    /// Walks the rows in the dictionary's enumeration order and returns the first one whose
    /// needMission is at most nId. For example, with rows needing 10 and then 5, nId 7 skips the
    /// first row and returns the second, and nId 3 gets null.
    /// </summary>
    public EndlessDaily GetDailyInfo(int nId)
    {
        foreach (var daily in dicEndlessDailyInfo)
        {
            if (nId >= daily.Value.needMission)
            {
                return daily.Value;
            }
        }

        return null;
    }

    public void LoadDailyConfig(byte[] bytes)
    {
        TabFileEx tabFile = new TabFileEx(bytes);
        dicEndlessDailyInfo.Clear();
        // Reads rows 2 through GetHeight inclusive; nothing before row 2 is read as data.
        for (int line = 2, count = tabFile.GetHeight(); line <= count; line++)
        {
            EndlessDaily daily = new EndlessDaily();
            daily.nId = tabFile.GetInteger(line, "awardID");
            daily.needMission = tabFile.GetInteger(line, "needmission");
            // Entries are separated by ';' and their parts by ','; empty entries, such as one left
            // by a trailing ';', are skipped, so "a,b;c,d;" yields two rewards.
            string[] szItems = tabFile.GetString(line, "awarditem").Split(';');
            for (int i = 0; i < szItems.Length; i++)
            {
                if (!string.IsNullOrEmpty(szItems[i]))
                {
                    CommonMaterialData aItem = ItemSetting.ParseCommonItemData(szItems[i].Split(','));
                    daily.rewardList.Add(aItem);
                }
            }
            // Dictionary.Add throws on a repeated awardID, which ends the load with only the
            // earlier rows stored.
            dicEndlessDailyInfo.Add(daily.nId, daily);
        }
    }

    public void LoadMissionConfig(byte[] bytes)
    {
        TabFileEx tabFile = new TabFileEx(bytes);
        dicEndlessMissionInfo.Clear();
        for (int line = 2, count = tabFile.GetHeight(); line <= count; line++)
        {
            EndlessMissionInfo mission = new EndlessMissionInfo();
            // Missions are keyed by room level, which is the id that GetMissionInfo expects.
            mission.nId = tabFile.GetInteger(line, "nRoomLevel");
            mission.nFightPower = tabFile.GetInteger(line, "nRecommendFightPower");
            mission.nBossId = tabFile.GetInteger(line, "nNpcId");
            mission.nBossLevel = tabFile.GetInteger(line, "nNpcLevel");
            mission.nExp = tabFile.GetInteger(line, "nAwardExp");
            mission.nMapId = tabFile.GetInteger(line, "nMapTemplateId");
            mission.abName = tabFile.GetString(line, "modelshowab");
            mission.resName = tabFile.GetString(line, "modelshowres");
            // Reads three reward slots from the columns nAward1G through nAward3N. A slot is kept
            // unless its G, D, P and L parts are all zero; the count N alone never keeps a slot.
            for (int i = 1; i <= 3; i++)
            {
                int nGenre = tabFile.GetInteger(line, "nAward" + i + "G");
                int nDetail = tabFile.GetInteger(line, "nAward" + i + "D");
                int nParticular = tabFile.GetInteger(line, "nAward" + i + "P");
                int nLevel = tabFile.GetInteger(line, "nAward" + i + "L");
                int nRewardCount = tabFile.GetInteger(line, "nAward" + i + "N");
                if (!(nGenre == 0 && nDetail == 0 && nParticular == 0 && nLevel == 0))
                {
                    CommonMaterialData aItemData = new CommonMaterialData();
                    aItemData.materialType = eRewardType.REWARD_Type_Item;
                    aItemData.itemIndex = ItemIndex.CreateNew(nGenre, nDetail, nParticular, nLevel);
                    aItemData.materialNum = nRewardCount;
                    mission.rewardList.Add(aItemData);
                }
            }
            // A repeated nRoomLevel makes Add throw, which ends the load.
            dicEndlessMissionInfo.Add(mission.nId, mission);
        }
    }

    /// <summary>
    /// Holds one daily-award row; needMission is the threshold that GetDailyInfo compares with the
    /// caller's id.
    /// </summary>
    public class EndlessDaily
    {
        public int nId;
        public int needMission;
        public List<CommonMaterialData> rewardList = new List<CommonMaterialData>();
    }

    /// <summary>
    /// Holds one tower floor row; rewardList holds zero to three item rewards.
    /// </summary>
    public class EndlessMissionInfo
    {
        public int nId;
        public int nFightPower;
        public int nBossId;
        public int nBossLevel;
        public int nMapId;
        public string abName;
        public string resName;
        public int nExp;
        public List<CommonMaterialData> rewardList = new List<CommonMaterialData>();
    }
}
