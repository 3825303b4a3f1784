/*
 * Describes the boss tiers (world, personal, small-world, home and a second home table) and relays
 * boss status that arrives as message data. WorldBossSetting builds one INDEX-keyed table per tier
 * from tab-file data. For the small-world and both home tiers it also builds level-section
 * indexes, and it answers lookups by tier and section. WorldBossItemInfo keeps a boss's refresh
 * times and picks the next one from the current clock. WorldBossProxy converts Lua tables of boss
 * status into BossStateInfo lists and broadcasts them through Messenger under a key for each tier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One boss's status as decoded by WorldBossProxy. nRevTime stays 0 for the world tier, whose
/// decoder reads no revive time.
/// </summary>
public class BossStateInfo
{
    /// <summary>
    /// BOSS出生地表中对应的INDEX
    /// </summary>
    public int nCount;
    /// <summary>
    /// BOSS杀手名字
    /// </summary>
    public string killerName;
    public bool bLive = false;
    public int nRevTime = 0;
}

public class WorldBossProxy
{
    #region 消息
    /// <summary>
    /// Lua numbers arrive as double, so keys and numeric fields are unboxed as double and then
    /// truncated to int; unboxing a boxed double straight to int would throw. Each entry must carry
    /// szKillerName and bLive.
    /// </summary>
    public static void s2cGetBossState(object data)
    {
        LuaInterface.LuaTable table = data as LuaInterface.LuaTable;
        List<BossStateInfo> tempList = new List<BossStateInfo>();
        // List order is whatever the table enumeration yields; nCount keeps the key so listeners
        // can reorder.
        foreach (DictionaryEntry de in table)
        {
            int nCount = (int)((double)(de.Key));
            LuaInterface.LuaTable info = de.Value as LuaInterface.LuaTable;
            BossStateInfo bossInfo = new BossStateInfo();
            bossInfo.nCount = nCount;
            bossInfo.killerName = (string)info["szKillerName"];
            bossInfo.bLive = (bool)(info["bLive"]);
            tempList.Add(bossInfo);
        }
        // Listeners registered on this key receive a list built fresh on each call.
        Messenger<List<BossStateInfo>>.Broadcast("Key_GetWorldBossStateInfo", tempList);
    }
    /// <summary>
    /// Decodes like the world tier, and also reads nReviveTime, which every entry must carry; the
    /// list goes out under the small-world key.
    /// </summary>
    public static void s2cGetSmallBossState(object data)
    {
        LuaInterface.LuaTable table = data as LuaInterface.LuaTable;
        List<BossStateInfo> tempList = new List<BossStateInfo>();
        foreach (DictionaryEntry de in table)
        {
            int nCount = (int)((double)(de.Key));
            LuaInterface.LuaTable info = de.Value as LuaInterface.LuaTable;
            BossStateInfo bossInfo = new BossStateInfo();
            bossInfo.nCount = nCount;
            bossInfo.killerName = (string)info["szKillerName"];
            bossInfo.bLive = (bool)(info["bLive"]);
            bossInfo.nRevTime = (int)((double)(info["nReviveTime"]));
            tempList.Add(bossInfo);
        }
        Messenger<List<BossStateInfo>>.Broadcast("Key_GetSmallWorldBossStateInfo", tempList);
    }
    /// <summary>
    /// Same as the small-world decoder except for the broadcast key, which reaches the home-tier
    /// listeners.
    /// </summary>
    public static void s2cGetHomeBossState(object data)
    {
        LuaInterface.LuaTable table = data as LuaInterface.LuaTable;
        List<BossStateInfo> tempList = new List<BossStateInfo>();
        foreach (DictionaryEntry de in table)
        {
            int nCount = (int)((double)(de.Key));
            LuaInterface.LuaTable info = de.Value as LuaInterface.LuaTable;
            BossStateInfo bossInfo = new BossStateInfo();
            bossInfo.nCount = nCount;
            bossInfo.killerName = (string)info["szKillerName"];
            bossInfo.bLive = (bool)(info["bLive"]);
            bossInfo.nRevTime = (int)((double)(info["nReviveTime"]));
            tempList.Add(bossInfo);
        }
        Messenger<List<BossStateInfo>>.Broadcast("Key_GetHomeWorldBossStateInfo", tempList);
    }
    /// <summary>
    /// Same decoding again; the Glb key keeps these updates apart from the other home table's
    /// listeners.
    /// </summary>
    public static void s2cGetHomeBossStateGlb(object data)
    {
        LuaInterface.LuaTable table = data as LuaInterface.LuaTable;
        List<BossStateInfo> tempList = new List<BossStateInfo>();
        foreach (DictionaryEntry de in table)
        {
            int nCount = (int)((double)(de.Key));
            LuaInterface.LuaTable info = de.Value as LuaInterface.LuaTable;
            BossStateInfo bossInfo = new BossStateInfo();
            bossInfo.nCount = nCount;
            bossInfo.killerName = (string)info["szKillerName"];
            bossInfo.bLive = (bool)(info["bLive"]);
            bossInfo.nRevTime = (int)((double)(info["nReviveTime"]));
            tempList.Add(bossInfo);
        }
        Messenger<List<BossStateInfo>>.Broadcast("Key_GetHomeWorldBossGlbStateInfo", tempList);
    }
    /// <summary>
    /// Keys are ignored; each value is truncated from double to int and kept in enumeration order.
    /// </summary>
    public static void s2cGetRedTipsState(object data)
    {
        LuaInterface.LuaTable table = data as LuaInterface.LuaTable;
        List<int> tempList = new List<int>();
        foreach (DictionaryEntry de in table)
        {
            int killedState = (int)((double)(de.Value));
            tempList.Add(killedState);
        }
        Messenger<List<int>>.Broadcast("Key_GetWorldBossRedTipsState", tempList);
    }

    #endregion
}


/// <summary>
/// One boss row, shared by all tiers; subclasses for particular tiers add cost and level-section
/// fields.
/// </summary>
public class WorldBossItemInfo
{
    public int index;
    public int bossId;
    /// <summary>
    /// Recomputed from the clock on every read, so the text changes as refresh times pass; the
    /// minute-of-day value is passed on as uint.
    /// </summary>
    public string TimeString
    {
        get
        {
            int time = GetRefreshTime();
            return UIHelper.Min2Hour24Format((uint)time);
        }
    }
    public string dropDesc;
    public int bossLevel;
    public int mapId;
    public int zqMoneyNum;
    public Vector2 Pos = new Vector2();
    /// <summary>
    /// Times that GetRefreshTime compares with minutes since midnight, in ascending order. The
    /// loaders that take several times sort after parsing; the loaders that take one time add a
    /// single entry.
    /// </summary>
    public List<int> RefreshTimeList = new List<int>();
    /// <summary>
    /// Turns HHMM or HMM text into minutes since midnight and also appends the result to
    /// RefreshTimeList: "1930" gives 19*60+30 = 1170 and "930" gives 570. Any other length gives 0,
    /// which is still appended.
    /// </summary>
    public int ConvertTime(string str)
    {
        int time = 0;
        if (str.Length == 4)
        {
            int h = int.Parse(str.Substring(0, 2));
            int m = int.Parse(str.Substring(2, 2));
            time = h * 60 + m;
        }
        else if(str.Length == 3)
        {
            int h = int.Parse(str.Substring(0, 1));
            int m = int.Parse(str.Substring(1, 2));
            time = h * 60 + m;
        }
        RefreshTimeList.Add(time);
        return time;
    }
    /// <summary>
    /// 得到刷新时间
    /// </summary>
    /// <returns></returns>
    public int GetRefreshTime()
    {
        long curTime = GameUtils.GetTime();
        System.DateTime curTime1 = GameUtils.UnixTimeToDateTime(curTime);
        // Current time as minutes since midnight, so 11:40 gives 700.
        int time = curTime1.Minute + curTime1.Hour * 60;
        // Before the first time, or at or after the last, the next refresh wraps to the first:
        // with 600 and 1170, a time of 1200 returns 600. A single entry always takes this branch,
        // and an empty list throws here.
        if (time < RefreshTimeList[0] || time >= RefreshTimeList[RefreshTimeList.Count - 1])
        {
            return RefreshTimeList[0];
        }
        else
        {
            // Otherwise finds the interval [t(i), t(i+1)) that contains the current time and
            // returns its end: with 600 and 1170, a time of 700 returns 1170.
            for (int i = 0; i < RefreshTimeList.Count; i++)
            {
                if (i + 1 < RefreshTimeList.Count)
                {
                    if (time < RefreshTimeList[i + 1] && time >= RefreshTimeList[i])
                    {
                        return RefreshTimeList[i + 1];
                    }
                }
            }
        }

        return 0;
    }
    /// <summary>
    /// Keyed 1 to 5 by DROPSHOW column number; Load adds all five keys, including empty lists.
    /// </summary>
    public Dictionary<int, List<CommonMaterialData>> DropItemList = new Dictionary<int, List<CommonMaterialData>>();
    public ItemSetting.BPT_RANGE noticeLvlRange;
    /// <summary>
    /// Camera position and rotation come from the first two ';' parts of CameraParams.
    /// </summary>
    public Vector3 m_cameraPos;
    public Vector3 m_cameraRot;
}
/// <summary>
/// 个人boss
/// </summary>
public class WorldBossSingleItemInfo : WorldBossItemInfo
{
    /// <summary>
    /// freeCostVipLevel is always read; costType and cost keep their defaults when COST is empty.
    /// </summary>
    public int freeCostVipLevel;
    public eCurrencyType costType;
    public int cost;
}
/// <summary>
/// 小世界boss
/// </summary>
public class WorldBossSmallItemInfo : WorldBossItemInfo
{
    /// <summary>
    /// Key into the small-world level-section index that LoadSmallWorldBoss builds.
    /// </summary>
    public int levelSection;
    public int reqBattlePoint;
}
/// <summary>
/// 家园boss
/// </summary>
public class WorldBossHomeItemInfo : WorldBossItemInfo
{
    /// <summary>
    /// LoadHomeWorldBossGlb leaves the cost fields at their defaults; only LoadHomeWorldBoss fills
    /// them.
    /// </summary>
    public int levelSection;
    public CommonMaterialData costItem;
	public int freeCostVipLevel;
	public eCurrencyType costType;
    public int cost;
}
/// <summary>
/// Singleton that holds all boss tables. The tables start null and the getters dereference them, so
/// each tier's Load method must run before that tier's getters.
/// </summary>
public class WorldBossSetting:Singleton<WorldBossSetting>
{
    /// <summary>
    /// Each table maps INDEX to its row, kept in key order.
    /// </summary>
    private SortedDictionary<int, WorldBossItemInfo> _worldbossItemList = null;//世界boss
    private SortedDictionary<int, WorldBossItemInfo> _personalbossItemList = null;//个人boss
    private SortedDictionary<int, WorldBossItemInfo> _smallworldbossItemList = null;//小世界boss
    private SortedDictionary<int, WorldBossItemInfo> _homeworldbossItemList = null;//家园boss
    private SortedDictionary<int, WorldBossItemInfo> _homeworldbossGlbItemList = null;//家园boss

    /// <summary>
    /// Maps a level section to boss INDEX values in table row order.
    /// </summary>
    private Dictionary<int, List<int>> _smallworldbossLevelSection = null;//跨服战boss等级段
    private Dictionary<int, List<int>> _homeworldbossLevelSection = null;//家园boss等级段
    private Dictionary<int, List<int>> _homeworldbossGlbLevelSection = null;//家园boss等级段

    /// <summary>
    /// Chooses the table by type; any type not listed falls back to the world table. Returns null
    /// when the index is absent.
    /// </summary>
    public WorldBossItemInfo GetBossItemById(int nIndex, eFunctionType _type = eFunctionType.eFunctionType_WorldBossInfo)
    {
        SortedDictionary<int, WorldBossItemInfo> list = null;
        if (_type == eFunctionType.eFunctionType_PersonalBossInfo)
        {
            list = _personalbossItemList;
        }
        else if (_type == eFunctionType.eFunctionType_SmallWorldBossInfo)
        {
            list = _smallworldbossItemList;
        }
        else if (_type == eFunctionType.eFunctionType_HomeWorldBossInfo)
        {
            list = _homeworldbossItemList;
        }
        else if (_type == eFunctionType.eFunctionType_HomeWorldBossGlbInfo)
        {
            list = _homeworldbossGlbItemList;
        }
        else
        {
            list = _worldbossItemList;
        }
        if (list.ContainsKey(nIndex))
        {
            return list[nIndex];
        }
        else
        {
            return null;
        }
        
    }

    /// <summary>
    /// Values come out in ascending INDEX order because the tables are SortedDictionary. The list
    /// is new, but its items are the stored objects.
    /// </summary>
    public List<WorldBossItemInfo> GetBossList(eFunctionType _type = eFunctionType.eFunctionType_WorldBossInfo)
    {
        SortedDictionary<int, WorldBossItemInfo> list = null;
        if (_type == eFunctionType.eFunctionType_PersonalBossInfo)
        {
            list = _personalbossItemList;
        }
        else if (_type == eFunctionType.eFunctionType_SmallWorldBossInfo)
        {
            list = _smallworldbossItemList;
        }
        else if (_type == eFunctionType.eFunctionType_HomeWorldBossInfo)
        {
            list = _homeworldbossItemList;
        }
        else if (_type == eFunctionType.eFunctionType_HomeWorldBossGlbInfo)
        {
            list = _homeworldbossGlbItemList;
        }
        else
        {
            list = _worldbossItemList;
        }

        List<WorldBossItemInfo> bossInfoList = new List<WorldBossItemInfo>();
        foreach (KeyValuePair<int, WorldBossItemInfo> kvp in list)
        {
            bossInfoList.Add(kvp.Value);
        }
        return bossInfoList;
    }
    /// <summary>
    /// Only the small-world and both home types have level sections; any other type returns an
    /// empty list. Indices with no matching row are skipped.
    /// </summary>
    public List<WorldBossItemInfo> GetBossList(int nLevelSection, eFunctionType _type = eFunctionType.eFunctionType_SmallWorldBossInfo)
    {
        List<WorldBossItemInfo> bossInfoList = new List<WorldBossItemInfo>();
        if (_type == eFunctionType.eFunctionType_SmallWorldBossInfo)
        {
            if (_smallworldbossLevelSection.ContainsKey(nLevelSection))
            {
                foreach (int bossIndex in _smallworldbossLevelSection[nLevelSection])
                {
                    WorldBossItemInfo bossInfo = GetBossItemById(bossIndex, _type);
                    if (bossInfo != null)
                    {
                        bossInfoList.Add(bossInfo);
                    }
                }
            }
        }
        else if (_type == eFunctionType.eFunctionType_HomeWorldBossInfo)
        {
            if (_homeworldbossLevelSection.ContainsKey(nLevelSection))
            {
                foreach (int bossIndex in _homeworldbossLevelSection[nLevelSection])
                {
                    WorldBossItemInfo bossInfo = GetBossItemById(bossIndex, _type);
                    if (bossInfo != null)
                    {
                        bossInfoList.Add(bossInfo);
                    }
                }
            }
        }
        else if( _type == eFunctionType.eFunctionType_HomeWorldBossGlbInfo)
        {
            if (_homeworldbossGlbLevelSection.ContainsKey(nLevelSection))
            {
                foreach (int bossIndex in _homeworldbossGlbLevelSection[nLevelSection])
                {
                    WorldBossItemInfo bossInfo = GetBossItemById(bossIndex, _type);
                    if (bossInfo != null)
                    {
                        bossInfoList.Add(bossInfo);
                    }
                }
            }
        }
            
        return bossInfoList;
    }
    /// <summary>
    /// Returns the section keys of the chosen tier, and an empty list for other types. The order
    /// follows Dictionary enumeration, which is not guaranteed to be sorted.
    /// </summary>
    public List<int> GetBossLevelSectionList(eFunctionType _type = eFunctionType.eFunctionType_SmallWorldBossInfo)
    {
        List<int> levelSectionList = new List<int>();
        if (_type == eFunctionType.eFunctionType_SmallWorldBossInfo)
        {
            foreach (KeyValuePair<int, List<int>> kvp in _smallworldbossLevelSection)
            {
                levelSectionList.Add(kvp.Key);
            }
        }
        else if (_type == eFunctionType.eFunctionType_HomeWorldBossInfo)
        {
            foreach (KeyValuePair<int, List<int>> kvp in _homeworldbossLevelSection)
            {
                levelSectionList.Add(kvp.Key);
            }
        }
        else if (_type == eFunctionType.eFunctionType_HomeWorldBossGlbInfo)
        {
            foreach (KeyValuePair<int, List<int>> kvp in _homeworldbossGlbLevelSection)
            {
                levelSectionList.Add(kvp.Key);
            }
        }
        
        return levelSectionList;
    }
    /// <summary>
    /// Scans in ascending INDEX order and returns the section of the first boss on the map. Returns
    /// 0 when nothing matches or the type is neither home tier. The 'as' cast works because both
    /// home tables are filled only with WorldBossHomeItemInfo.
    /// </summary>
    public int GetHomeBossLevelSection(int mapId, eFunctionType _type = eFunctionType.eFunctionType_HomeWorldBossInfo)
    {
        if (_type == eFunctionType.eFunctionType_HomeWorldBossInfo)
        {
            foreach (KeyValuePair<int, WorldBossItemInfo> kvp in _homeworldbossItemList)
            {
                WorldBossHomeItemInfo info = kvp.Value as WorldBossHomeItemInfo;
                if (info.mapId == mapId)
                {
                    return info.levelSection;
                }
            }
        }
        else if (_type == eFunctionType.eFunctionType_HomeWorldBossGlbInfo)
        {
            foreach (KeyValuePair<int, WorldBossItemInfo> kvp in _homeworldbossGlbItemList)
            {
                WorldBossHomeItemInfo info = kvp.Value as WorldBossHomeItemInfo;
                if (info.mapId == mapId)
                {
                    return info.levelSection;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Fills the columns that every tier shares from row i; the tier loaders then add their own
    /// columns.
    /// </summary>
    private void Load(TabFileEx tabFile, int i, WorldBossItemInfo item)
    {
        item.index = tabFile.GetInteger(i, "INDEX");
        item.bossId = tabFile.GetInteger(i, "BOSSID");
        item.bossLevel = tabFile.GetInteger(i, "BOSSLEVEL");
        item.mapId = tabFile.GetInteger(i, "MAP");
        item.dropDesc = tabFile.GetString(i, "DESC");
        item.zqMoneyNum = tabFile.GetInteger(i, "RIGHTEOUSNESS");
        float x = tabFile.GetFloat(i, "POSX", 0);
        float y = tabFile.GetFloat(i, "POSY", 0);
        item.Pos = new Vector2(x, y);

        // DROPSHOW1 to DROPSHOW5 each hold ';'-separated entries of ','-separated fields. Empty
        // entries, such as the one after a trailing ';', are skipped, so two entries plus a
        // trailing ';' give two items.
        for (int idx = 1; idx <= 5; ++idx)
        {
            string[] itemstr = tabFile.GetString(i, "DROPSHOW" + idx, "").Split(';');
            List<CommonMaterialData> dataList = new List<CommonMaterialData>();
            for (int j = 0; j < itemstr.Length; ++j)
            {
                if (!string.IsNullOrEmpty(itemstr[j]))
                {
                    string[] materialFields = itemstr[j].Split(',');
                    CommonMaterialData info = ItemSetting.ParseCommonMaterialData(materialFields);
                    dataList.Add(info);
                }
            }
            // Add throws if the key already exists, so Load needs a freshly created item.
            item.DropItemList.Add(idx, dataList);
        }

        // prase camera data
        string CameraParams = tabFile.GetString(i, "CameraParams");
        // CameraParams needs at least two ';' parts, position then rotation, because part 1 is
        // indexed directly.
        string[] cameraParts = CameraParams.Split(';');
        item.m_cameraPos = ConstDefineMgr.Instance.ParseVector3(cameraParts[0]);
        item.m_cameraRot = ConstDefineMgr.Instance.ParseVector3(cameraParts[1]);

        // noticeLvl
        item.noticeLvlRange.nMin = tabFile.GetInteger(i, "NoticeLevelLowLimit");
        item.noticeLvlRange.nMax = tabFile.GetInteger(i, "NoticeLevelHighLimit");
    }
    /// <summary>
    /// Replaces the world table with one built from data rows 3 through tabFile.rows inclusive; a
    /// repeated INDEX makes Add throw.
    /// </summary>
    public void LoadWorldBoss(Byte[] tabData)
    {
        _worldbossItemList = new SortedDictionary<int, WorldBossItemInfo>();
        TabFileEx tabFile = new TabFileEx(tabData);
        _worldbossItemList.Clear();
        for (int i = 3; i <= tabFile.rows; ++i)
        {
            WorldBossItemInfo item = new WorldBossItemInfo();
            Load(tabFile, i, item);

            // TIME holds ';'-separated HHMM or HMM values. Empty pieces are skipped and the list
            // is sorted so GetRefreshTime's interval search works: "2000;1200" becomes 720, 1200.
            string[] timeList = tabFile.GetString(i, "TIME", "").Split(';');
            for (int j = 0; j < timeList.Length; ++j)
            {
                if (!string.IsNullOrEmpty(timeList[j]))
                {
                    item.ConvertTime(timeList[j]);
                }
            }
            item.RefreshTimeList.Sort();
            _worldbossItemList.Add(item.index, item);
        }
    }
    /// <summary>
    /// Task group and key numbers; no method in this class reads them.
    /// </summary>
    public int PERSONALBOSS_GROUPID = 3193;
    public int PERSONALBOSS_ENTER = 100;
    public int PERSONALBOSS_BUY = 101;
    public int PERSONALBOSS_MAXCOUNT = 2;
    /// <summary>
    /// Handles rows like the world tier, then reads the personal-boss cost columns.
    /// </summary>
    public void LoadPersonalBoss(Byte[] tabData)
    {
        _personalbossItemList = new SortedDictionary<int, WorldBossItemInfo>();
        TabFileEx tabFile = new TabFileEx(tabData);
        for (int i = 3; i <= tabFile.rows; ++i)
        {
            WorldBossSingleItemInfo item = new WorldBossSingleItemInfo();
            Load(tabFile, i, item);

            string[] timeList = tabFile.GetString(i, "TIME", "").Split(';');
            for (int j = 0; j < timeList.Length; ++j)
            {
                if (!string.IsNullOrEmpty(timeList[j]))
                {
                    item.ConvertTime(timeList[j]);
                }
            }
            item.RefreshTimeList.Sort();

            item.freeCostVipLevel = tabFile.GetInteger(i, "FREECOST");
            string cost = tabFile.GetString(i, "COST");
            if (!string.IsNullOrEmpty(cost))
            {
                // COST is "type,amount", with any trailing ';' trimmed: "3,50;" gives currency
                // type 3 and cost 50. It must contain a comma for costlist[1] to exist.
                cost = cost.Trim(';');
                string[] costlist = cost.Split(',');
                item.costType = (eCurrencyType)System.Convert.ToInt32(costlist[0]);
                item.cost = System.Convert.ToInt32(costlist[1]);
            }
            

            _personalbossItemList.Add(item.index, item);
        }
    }
    /// <summary>
    /// Rebuilds the small-world table and its level-section index together, so both describe the
    /// same rows.
    /// </summary>
    public void LoadSmallWorldBoss(Byte[] tabData)
    {
        _smallworldbossItemList = new SortedDictionary<int, WorldBossItemInfo>();
        _smallworldbossLevelSection = new Dictionary<int, List<int>>();

        TabFileEx tabFile = new TabFileEx(tabData);
        for (int i = 3; i <= tabFile.rows; ++i)
        {
            WorldBossSmallItemInfo item = new WorldBossSmallItemInfo();
            Load(tabFile, i, item);

            // TIME is read as one integer and stored as it is, without ConvertTime, as the only
            // refresh entry; the default when it is missing is 0.
            int time = tabFile.GetInteger(i, "TIME", 0);
            item.RefreshTimeList.Add(time);

            item.levelSection = tabFile.GetInteger(i, "LEVELSECTION");
            item.reqBattlePoint = tabFile.GetInteger(i, "REQBATTLEPOINT");

            // Creates the section's list the first time the section appears, then appends the
            // index in row order.
            if (!_smallworldbossLevelSection.ContainsKey(item.levelSection))
            {
                _smallworldbossLevelSection.Add(item.levelSection, new List<int>());
            }
            _smallworldbossLevelSection[item.levelSection].Add(item.index);
            _smallworldbossItemList.Add(item.index, item);
        }
    }
    /// <summary>
    /// Works like the small-world loader, and also reads a cost item from COSTITEM and parses COST
    /// as the personal loader does.
    /// </summary>
    public void LoadHomeWorldBoss(Byte[] tabData)
    {
        _homeworldbossItemList = new SortedDictionary<int, WorldBossItemInfo>();
        _homeworldbossLevelSection = new Dictionary<int, List<int>>();

        TabFileEx tabFile = new TabFileEx(tabData);
        for (int i = 3; i <= tabFile.rows; ++i)
        {
            WorldBossHomeItemInfo item = new WorldBossHomeItemInfo();
            Load(tabFile, i, item);

            int time = tabFile.GetInteger(i, "TIME", 0);
            item.RefreshTimeList.Add(time);
            item.levelSection = tabFile.GetInteger(i, "LEVELSECTION");

            // COSTITEM's comma-separated fields go to ItemSetting.ParseCommonItemData; an empty
            // cell gives a single empty field.
            string[] costFields = tabFile.GetString(i, "COSTITEM", "").Split(',');
            item.costItem = ItemSetting.ParseCommonItemData(costFields);
            item.freeCostVipLevel = tabFile.GetInteger(i, "FREECOST");
            string cost = tabFile.GetString(i, "COST");
            if (!string.IsNullOrEmpty(cost))
            {
                cost = cost.Trim(';');
                string[] costlist = cost.Split(',');
                item.costType = (eCurrencyType)System.Convert.ToInt32(costlist[0]);
                item.cost = System.Convert.ToInt32(costlist[1]);
            }
            if (!_homeworldbossLevelSection.ContainsKey(item.levelSection))
            {
                _homeworldbossLevelSection.Add(item.levelSection, new List<int>());
            }
            _homeworldbossLevelSection[item.levelSection].Add(item.index);
            _homeworldbossItemList.Add(item.index, item);
        }
    }
    /// <summary>
    /// Builds the second home table and its section index; unlike LoadHomeWorldBoss it reads no
    /// cost columns.
    /// </summary>
    public void LoadHomeWorldBossGlb(Byte[] tabData)
    {
        _homeworldbossGlbItemList = new SortedDictionary<int, WorldBossItemInfo>();
        _homeworldbossGlbLevelSection = new Dictionary<int, List<int>>();

        TabFileEx tabFile = new TabFileEx(tabData);
        for (int i = 3; i <= tabFile.rows; ++i)
        {
            WorldBossHomeItemInfo item = new WorldBossHomeItemInfo();
            Load(tabFile, i, item);

            int time = tabFile.GetInteger(i, "TIME", 0);
            item.RefreshTimeList.Add(time);
            item.levelSection = tabFile.GetInteger(i, "LEVELSECTION");
            
            if (!_homeworldbossGlbLevelSection.ContainsKey(item.levelSection))
            {
                _homeworldbossGlbLevelSection.Add(item.levelSection, new List<int>());
            }
            _homeworldbossGlbLevelSection[item.levelSection].Add(item.index);
            _homeworldbossGlbItemList.Add(item.index, item);
        }
    }
}
