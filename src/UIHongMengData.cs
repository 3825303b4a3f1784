/*
 * Holds static state for the amulet map list. Server data arrives as a Lua table in OnInit, and
 * local config rows come from a tab file through Load. OnInit rebuilds a flat list of map and line
 * entries, a per-map index and the map id order, then broadcasts HongMengDaJieData with 1. Query
 * methods read the net list and the local rows, and report whether a map is present or has nothing
 * left. OnClose clears and nulls the net list and the map ids, so net queries need OnInit to run
 * again first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LuaInterface;

public class HongmengAmuletData
{
    public int mapId;
    public int lineId; // 1 2 3 4 ...
    public int restMinute;  // 還有多少分鐘到期
    public int number; // 剩餘數量
}

public class HongmengAmuletLocalData
{
    public int mapId;
    public string pic;
    public string mapName;
    public string[] time;
    public int nextTime; // 下次刷新時間
}

public class UIHongMengData
{
    private static List<HongmengAmuletData> hongmengAmuletDataList;
    private static Dictionary<int, List<HongmengAmuletData>> hongmengAmuletDataDic; // 根據 mapId 切割資料:
    private static List<int> mapIds;

    /// <summary>
    /// Filled only by Load; OnClose leaves it as it is.
    /// </summary>
    private static List<HongmengAmuletLocalData> hongmengAmuletLocalDataList = new List<HongmengAmuletLocalData>();

    /// <summary>
    /// A null table broadcasts 0, then still resets the collections and broadcasts 1, so listeners
    /// receive both.
    /// </summary>
    public static void OnInit(LuaTable param)
    {
        if (param == null)
        {
            Messenger<int>.Broadcast("HongMengDaJieData", 0);
        }

        hongmengAmuletDataDic = new Dictionary<int, List<HongmengAmuletData>>();
        hongmengAmuletDataList = new List<HongmengAmuletData>();
        mapIds = new List<int>();

        if (param != null && param.Count > 0)
        {
            // Expected shape: each outer value is a table mapping mapId to a table of lineId to
            // remaining count. Lua numbers arrive as doubles, hence the double casts.
            IDictionaryEnumerator iterator = param.GetEnumerator();
            while (iterator.MoveNext())
            {
                double d = (double)iterator.Key;
                // Outer values that are not tables are skipped.
                if (iterator.Value.GetType() == typeof(LuaTable))
                {
                    IDictionaryEnumerator mapIter = ((LuaTable)iterator.Value).GetEnumerator();
                    while (mapIter.MoveNext())
                    {
                        int mapId = (int)(double)mapIter.Key;

                        // mapIds keeps first-seen order and lists each map once, even when several
                        // outer entries name it.
                        if (!hongmengAmuletDataDic.ContainsKey(mapId))
                        {
                            hongmengAmuletDataDic.Add(mapId, new List<HongmengAmuletData>());
                            mapIds.Add(mapId);
                        }

                        IDictionaryEnumerator lineIter = ((LuaTable)mapIter.Value).GetEnumerator();
                        while (lineIter.MoveNext())
                        {
                            int lineId = (int)(double)lineIter.Key;
                            int restCount = (int)(double)lineIter.Value;
                            hongmengAmuletDataList.Add(new HongmengAmuletData()
                            {
                                mapId = mapId,
                                lineId = lineId,
                                number = restCount
                            });
                            hongmengAmuletDataDic[mapId].Add(hongmengAmuletDataList[hongmengAmuletDataList.Count-1]);
                        }
                    }
                }
            }
        }

        Messenger<int>.Broadcast("HongMengDaJieData", 1);
    }

    /// <summary>
    /// Linear filter over the flat list that returns a new list, empty when nothing matches.
    /// </summary>
    public static List<HongmengAmuletData> GetList(int mapId)
    {
        List<HongmengAmuletData> result = new List<HongmengAmuletData>();
        for (int i = 0; i < hongmengAmuletDataList.Count; i++)
        {
            if (hongmengAmuletDataList[i].mapId == mapId)
            {
                result.Add(hongmengAmuletDataList[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Reads rows 3 through the height inclusive. Time is a comma list, and each time is later read
    /// as four HHMM digits.
    /// </summary>
    public static void Load(byte[] bytes)
    {
        TabFileEx tab = new TabFileEx(bytes);
        int len = tab.GetHeight();
        for (int i = 3; i <= len ; ++i)
        {
            HongmengAmuletLocalData data = new HongmengAmuletLocalData();
            data.mapId = tab.GetInteger(i, "MapId");
            data.pic = tab.GetString(i, "Pic");
            data.mapName = tab.GetString(i, "Text");
            data.time = tab.GetString(i, "Time").Split(',');
            hongmengAmuletLocalDataList.Add(data);
        }
    }

    // 本地
    public static HongmengAmuletLocalData GetHongmengAmuletLocalData(int mapId)
    {
        // The first row with the map id wins; null when there is none.
        for (int i = 0; i < hongmengAmuletLocalDataList.Count; i++ )
        {
            if (hongmengAmuletLocalDataList[i].mapId == mapId)
                return hongmengAmuletLocalDataList[i];
        }
        return null;
    }

    // 本地
    public static List<HongmengAmuletLocalData> GetHongmengAmuletLocalData()
    {
        // Returns the live list, so callers that change rows, such as setting nextTime, change the
        // shared data.
        return hongmengAmuletLocalDataList;
    }

    // 網路
    public static List<HongmengAmuletData> GetListDataNet()
    {
        // Null after OnClose until OnInit runs again.
        return hongmengAmuletDataList;
    }

    // 網路
    public static bool CheckIsShowHongmengDataNet(List<HongmengAmuletData> datas)
    {
        // True when any entry has a positive count; an empty list gives false.
        bool result = false;
        for (int i = 0; i < datas.Count; i++)
        {
            if (CheckIsShowHongmengDataNet(datas[i]))
            {
                result = true;
            }
        }
        return result;
    }

    // 網路
    public static bool CheckIsShowHongmengDataNet(HongmengAmuletData datas)
    {
        // A count of zero or less means nothing is left to show.
        if (datas.number <= 0)
        {
            return false;
        }
        return true;
    }

    // 網路
    public static List<int> GetRefreshMapIdListNet()
    {
        return mapIds;       
    }

    // 網路
    public static bool IsShowRefresh(int mapId)
    {
        if (string.IsNullOrEmpty(mapId.ToString()))
        {
            return false;
        }

        // True when OnInit saw the map in the server table, even if all of its lines are at zero.
        for (int i = 0; i < mapIds.Count; i++)
        {
            if (mapId == mapIds[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The per-map dictionary is kept, so isDieAll still reads the last OnInit data.
    /// </summary>
    public static void OnClose()
    {
        hongmengAmuletDataList.Clear();
        mapIds.Clear();
        mapIds = null;
        hongmengAmuletDataList = null;
    }

    /// <summary>
    /// Returns true both for maps missing from the server data and for maps whose every line count
    /// is zero or less.
    /// </summary>
    public static bool isDieAll(int mapId)
    {
        if (hongmengAmuletDataDic.ContainsKey(mapId))
        {
            for (int i = 0; i < hongmengAmuletDataDic[mapId].Count; i++)
            {
                // 大於0表示還存活
                if (hongmengAmuletDataDic[mapId][i].number > 0)
                {
                    return false;
                }
            }
        }
        return true;
    }
}
