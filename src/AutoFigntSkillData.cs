/*
 * Loads a table of auto-fight entries from tab-separated bytes, mapping each ID to a skill-id
 * string, and looks them up by ID. Data rows start at row 2.
 */
using UnityEngine;


using System.Collections.Generic;
/// <summary>
/// 自动打斗
/// </summary>
public class AutoFigntSkillData
{
    public string szSkillid;
}
/// <summary>
/// 自动打斗技能数据管理器
/// </summary>
public class AutoFigntSkillDataMgr
{
	static Dictionary<int, AutoFigntSkillData> _mDict = new Dictionary<int, AutoFigntSkillData>();
    public static void Load(byte[] bytes)
    {
			TabFileEx tabFile = new TabFileEx(bytes);
			int nLen = tabFile.GetHeight();
			for (int nRow = 2; nRow <= nLen; ++nRow)
			{
				AutoFigntSkillData data = new AutoFigntSkillData();
				int key = tabFile.GetInteger(nRow, "ID");
	            data.szSkillid=tabFile.GetString(nRow, "SKILLID");
				// Indexer assignment lets a repeated ID overwrite the earlier row instead of
				// throwing.
				_mDict[key] = data;
			}
    }
    public static AutoFigntSkillData Get(int id)
    {
        // Returns null for unknown ids instead of throwing.
        if (_mDict.ContainsKey(id))
            return _mDict[id];
        return null;
    }
    public static int AutoFigntSkillDataLen()
    {
        return _mDict.Count;
    }
}
