/*
 * Loads per-item rows of up to five activity entries (icon, name and seek-way id) from a
 * tab-separated table into a static dictionary keyed by ID, and looks them up by id.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ItemTrackData
{
    public int nid;
    public string nActivityIcon1;
    public string szActivityName1;
    public string nSeekWayID1;
    public string nActivityIcon2;
    public string szActivityName2;
    public string nSeekWayID2;
    public string nActivityIcon3;
    public string szActivityName3;
    public string nSeekWayID3;
    public string nActivityIcon4;
    public string szActivityName4;
    public string nSeekWayID4;
    public string nActivityIcon5;
    public string szActivityName5;
    public string nSeekWayID5;
}

public class ItemTrackDataMgr
{
    /// <summary>
    /// Shared by all callers. Load adds or replaces entries and never clears the dictionary, so
    /// loading again keeps ids that are missing from the new table.
    /// </summary>
    private static Dictionary<int, ItemTrackData> _mDict = new Dictionary<int, ItemTrackData>();
	  
    public static void Load(byte[] bytes)
    {
        TabFileEx tab = new TabFileEx(bytes);

        int height = tab.GetHeight();
        // Rows start at 2, so row 1 is not read as data; a later row with the same ID replaces the
        // earlier one.
        for (int i = 2; i <= height; ++i)
        {
            ItemTrackData data = new ItemTrackData();
            data.nid = tab.GetInteger(i, "ID");
            data.nActivityIcon1 = tab.GetString(i, "ActivityIcon1");
            data.szActivityName1 = tab.GetString(i, "ActivityName1");
            data.nSeekWayID1 = tab.GetString(i, "SeekWayID1");
            data.nActivityIcon2 = tab.GetString(i, "ActivityIcon2");
            data.szActivityName2 = tab.GetString(i, "ActivityName2");
            data.nSeekWayID2 = tab.GetString(i, "SeekWayID2");
            data.nActivityIcon3 = tab.GetString(i, "ActivityIcon3");
            data.szActivityName3 = tab.GetString(i, "ActivityName3");
            data.nSeekWayID3 = tab.GetString(i, "SeekWayID3");
            data.nActivityIcon4 = tab.GetString(i, "ActivityIcon4");
            data.szActivityName4 = tab.GetString(i, "ActivityName4");
            data.nSeekWayID4 = tab.GetString(i, "SeekWayID4");
            data.nActivityIcon5 = tab.GetString(i, "ActivityIcon5");
            data.szActivityName5 = tab.GetString(i, "ActivityName5");
            data.nSeekWayID5 = tab.GetString(i, "SeekWayID5");
            _mDict[data.nid] = data;
        }
    }

    public static ItemTrackData Get(int id)
    {
        // Unknown ids give null rather than throwing.
        if (_mDict.ContainsKey(id))
        {
            return _mDict[id];
        }
        return null;
    }
}
