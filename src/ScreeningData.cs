/*
 * Loads per-stage display data (names, boss info, recommended level, award text) from a tab file
 * into a static two-level dictionary. The outer key is the section and the inner key is the stage;
 * Get looks up that pair. File IDs are written as two numbers joined by '_'.
 */
using System.Collections.Generic;
using UnityEngine;
using Networking;


public class ScreeningData
{
    public int nid;
    public string ScreeningName;    // 监狱名称
    public string BossName;         // Boss名称
    public string BossIcon;         // ICON名称
    public int BossLv;              // Boss等级
    public string Function;         // 重现副本功能说明
    public int TJLevel;             // 推荐等级
    public string szAward;          // 展示奖励
}

public class ScreeningDataMgr
{
    // 容器
    static Dictionary<int, Dictionary<int, ScreeningData>> _mDict = new Dictionary<int, Dictionary<int, ScreeningData>>();


    public static void Load(byte[] bytes)
    {
        TabFileEx tabFileEx = new TabFileEx(bytes);

        // 行数
        int Height = tabFileEx.GetHeight();
        Dictionary<int, ScreeningData> NameValue = new Dictionary<int, ScreeningData>();
        // Rows must be grouped by section in file order. When the first part of an ID changes, the
        // current group is stored under Sectionid and the counter rises by one. Section keys
        // therefore come from the counter, not from the parsed value. Example: rows 1_1, 1_2, 2_1
        // give section 1 with stages 1 and 2, then section 2.
        int Sectionid = 1;
        // 下标为1，舍弃。
        for (int i = 2; i <= Height; i++)
        {
            // 实例化

            ScreeningData data = new ScreeningData();
            string Key = tabFileEx.GetString(i, "ID");
            string[] ch = Key.Split('_');
            // An ID without a '_' or with non-numeric parts makes the load throw.
            int id1 = int.Parse(ch[0]);
            int id2 = int.Parse(ch[1]);
            if (id1 != Sectionid)
            {
                _mDict[Sectionid] = NameValue;
                Sectionid++;
                NameValue = new Dictionary<int, ScreeningData>();

            }

            data.ScreeningName = tabFileEx.GetString(i, "ScreeningName");
            data.BossName = tabFileEx.GetString(i, "BossName");
            data.BossIcon = tabFileEx.GetString(i, "BossIcon");
            data.BossLv = tabFileEx.GetInteger(i, "BossLv");
            data.Function = tabFileEx.GetString(i, "Function");
            data.TJLevel = tabFileEx.GetInteger(i, "TJLevel");
            data.szAward = tabFileEx.GetString(i, "Award");
            // 插入容器
            NameValue[id2] = data;
        }
        // Stores the last group. With no data rows, an empty dictionary lands under section 1.
        _mDict[Sectionid] = NameValue;
    }

    // 查找，通类型查找
    public static ScreeningData Get(int Sectionid, int id)
    {
        // Returns null when either the section or the stage is missing.
        if (_mDict.ContainsKey(Sectionid))
        {
            if (_mDict[Sectionid].ContainsKey(id))
            {
                return _mDict[Sectionid][id];
            }
            return null;
        }
        return null;
    }
}
