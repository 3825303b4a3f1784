/*
 * Parses a tab table from raw bytes into one record per row, keyed by its ID column. Each record
 * is registered with UITips and stored in a static dictionary, which Get then serves.
 */
using System.Collections.Generic;

public class TrackActvityData
{
    ///ID	
    public string szId;

    ///ID	
    public string ActivityIdActvity;
}

public class TrackActvityDataMgr
{
    public static void Load(byte[] bytes)
    {
        var tabFile = new TabFileEx(bytes);

        int nHeight = tabFile.GetHeight();
        // Rows are read from 2 through nHeight inclusive, and a repeated ID overwrites the earlier
        // record in the dictionary.
        for (int i = 2; i <= nHeight; ++i)
        {
            var pData = new TrackActvityData();
            pData.szId = tabFile.GetString(i, "ID");
            pData.ActivityIdActvity = tabFile.GetString(i, "ActivityID");

            UITips.AddTrackActvityData(pData.szId, pData);
            _mDict[pData.szId] = pData;
        }
    }
    public static TrackActvityData Get(string szid)
    {
        if (_mDict.ContainsKey(szid))
            return _mDict[szid];

        return null;
    }
    static Dictionary<string, TrackActvityData> _mDict = new Dictionary<string, TrackActvityData>();
}
