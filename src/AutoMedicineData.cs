/*
 * Loads the auto-medicine table, which gives for each config ID the genre, detail type, particular
 * and level that identify an item. It also answers lookups by ID and gives the entry count.
 */
using UnityEngine;


using System.Collections.Generic;
/// <summary>
/// 自动吃药
/// </summary>
public class AutoMedicineData
{
    public int nid;//配置id
    public int nGenre;
    public int nDetailType;
    public int nParticular;
    public int nLevel;
}
/// <summary>
///自动吃药数据管理器
/// </summary>
public class AutoMedicineDataMgr
{
	static Dictionary<int, AutoMedicineData> _mDict = new Dictionary<int, AutoMedicineData>();
    public static void Load(byte[] bytes)
    {
			TabFileEx tabFile = new TabFileEx(bytes);
			int nLen = tabFile.GetHeight();
			for (int nRow = 2; nRow <= nLen; ++nRow)
			{
				AutoMedicineData data = new AutoMedicineData();
				data.nid = tabFile.GetInteger(nRow, "ID");
	            data.nGenre = tabFile.GetInteger(nRow, "Genre");
	            data.nDetailType = tabFile.GetInteger(nRow, "DetailType");
	            data.nParticular = tabFile.GetInteger(nRow, "Particular");
	            data.nLevel = tabFile.GetInteger(nRow, "Level");
				// A repeated ID overwrites the earlier row.
				_mDict[data.nid] = data;
			}
    }
    public static AutoMedicineData Get(int id)
    {
        if (_mDict.ContainsKey(id))
            return _mDict[id];
        return null;
    }
    /// <summary>
    /// UIAutoFight loops Get over ids 0 up to this count minus one and uses each result directly.
    /// With that use, ids must run from 0 with no gaps, or those calls get null.
    /// </summary>
    public static int AutoMedicineDataLen()
    {
        return _mDict.Count;
    }
}
