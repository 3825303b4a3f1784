/*
 * Loads the four-item reward for each stage chest from a tab file, keyed by the ID column string.
 * Get rebuilds that key from a section and an id. Each ScreeningboxData starts with four empty
 * AwardBox slots that the loader fills.
 */
using System.Collections.Generic;
using UnityEngine;
using Networking;

public class AwardBox
{
    public ItemIndex index;
    public ushort num;
}

public class ScreeningboxData
{
    /// <summary>
    /// Always four slots, matching the ITEM1 to ITEM4 and NUM1 to NUM4 columns.
    /// </summary>
    public AwardBox[] szAward = new AwardBox[4];
    public ScreeningboxData()
    {
        for (int i = 0; i < szAward.Length; ++i)
        {
            szAward[i] = new AwardBox();
        }
    }
}

public class ScreeningboxDataMgr
{
    // 容器
    static Dictionary<string, ScreeningboxData> _mDict = new Dictionary<string, ScreeningboxData>();


    public static void Load(byte[] bytes)
    {
        TabFileEx tabFileEx = new TabFileEx(bytes);

        // 行数
        int Height = tabFileEx.GetHeight();

        // 下标为1，舍弃。
        for (int i = 2; i <= Height; i++)
        {
            // 实例化

            ScreeningboxData data = new ScreeningboxData();
            string Key = tabFileEx.GetString(i, "ID");
            // idx runs from 1 to 4 to name the columns, and idx - 1 picks the slot.
            for (int idx = 1; idx < 5; ++idx)
            {
                string nAwardIndex = tabFileEx.GetString(i, "ITEM"+idx.ToString());
                // Each ITEM cell must hold four comma-separated integers, which are passed in
                // order to ItemIndex.CreateNew. Fewer parts or non-numbers make the load throw.
                string[] szAwardIndex = nAwardIndex.Split(',');
                ushort nNum = (ushort)tabFileEx.GetInteger(i, "NUM" + idx.ToString());
                data.szAward[idx-1].index = ItemIndex.CreateNew(int.Parse(szAwardIndex[0]), int.Parse(szAwardIndex[1]), int.Parse(szAwardIndex[2]), int.Parse(szAwardIndex[3]));
                data.szAward[idx-1].num = nNum;
            }
            // A repeated ID replaces the earlier row's data.
            _mDict[Key] = data;
        }
    }

    // 查找，通类型查找
    public static ScreeningboxData Get(int Sectionid, int id)
    {
        // Example: Get(2, 3) looks up the key "2_3", which has to match the file's ID text
        // exactly.
        string szKey = string.Format("{0}_{1}", Sectionid, id);
        if (_mDict.ContainsKey(szKey))
        {
            return _mDict[szKey];
        }
        return null;
    }
}
