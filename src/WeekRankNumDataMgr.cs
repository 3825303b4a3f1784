/*
 * Holds per-ID rank data read from a table through TabFileEx, kept in a static dictionary that all
 * callers share.
 */
using UnityEngine;
using Engine;
using System.Collections.Generic;

public class WeekRankNumData
{
    public int nid;
    public int nNoce;
    public int nNoDie;
    public int nMaxFaction;
    public int nIsFriend;
    public int nISFamily;
}

public class WeekRankNumDataMgr
{
    public static void Load(byte[] bytes)
    {
        TabFileEx tabFile = new TabFileEx(bytes);
        int line = tabFile.GetHeight();
        // Reading starts at row 2 and runs through the last row. A repeated ID overwrites the
        // earlier row, and because the dictionary is never cleared, a second Load merges with the
        // first.
        for (int row = 2; row <= line; ++row)
        {
            WeekRankNumData newData = new WeekRankNumData();
            newData.nid = tabFile.GetInteger(row, "ID");
            newData.nNoce = tabFile.GetInteger(row, "Noce");
            newData.nNoDie = tabFile.GetInteger(row, "NoDie");
            newData.nMaxFaction = tabFile.GetInteger(row, "MaxFaction");
            newData.nIsFriend = tabFile.GetInteger(row, "IsFriend");
            newData.nISFamily = tabFile.GetInteger(row, "ISFamily");
            _mDict[newData.nid] = newData;
        }
    }

    /// <summary>
    /// Returns null for IDs that were not loaded.
    /// </summary>
    public static WeekRankNumData Get(int id)
    {
        if (_mDict.ContainsKey(id))
        {
            return _mDict[id];
        }
        else
        {
            return null;
        }
    }

    static Dictionary<int, WeekRankNumData> _mDict = new Dictionary<int, WeekRankNumData>();
}
