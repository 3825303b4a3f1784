using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Model limits by hardware level, from the "modelloadsetting" table (columns Level, MinMemory,
/// MaxNpcCount, MaxMonsterCount; names in row 1, data from row 3). The device's level is the
/// highest one whose MinMemory its memory reaches; its row gives NpcSet its display counts.
/// </summary>
public class ModelLoadSetting : Singleton<ModelLoadSetting>
{
    List<ModelLoadSettingData> mDatas = new List<ModelLoadSettingData>();

    public void StartLoad(Dictionary<string, TextAsset> dataDic)
    {
        TextAsset tex;
        if (!dataDic.TryGetValue("modelloadsetting", out tex))
        {
            return;
        }
        mDatas.Clear();
        TabFileEx file = new TabFileEx(tex.bytes);
        for (int i = 3; i <= file.rows; ++i)
        {
            ModelLoadSettingData data = new ModelLoadSettingData();
            data.level = (HardWareLevel)file.GetInteger(i, "Level");
            data.minMemory = file.GetInteger(i, "MinMemory");
            data.maxNpcCount = file.GetInteger(i, "MaxNpcCount");
            data.maxMonsterCount = file.GetInteger(i, "MaxMonsterCount");
            mDatas.Add(data);
        }
        // Once at start: the display counts, the saved ones (UISetting) or the device level's.
        NpcSet.instance.InitMaxDisPlayCount(GetData(GetHardWareLevel()));
    }

    public ModelLoadSettingData GetData(HardWareLevel level)
    {
        return mDatas.Find(d => d.level == level);
    }

    public HardWareLevel GetHardWareLevel()
    {
        HardWareLevel level = HardWareLevel.Low;
        for (int i = 0; i < mDatas.Count; ++i)
        {
            if (SystemInfo.systemMemorySize >= mDatas[i].minMemory && mDatas[i].level > level)
            {
                level = mDatas[i].level;
            }
        }
        return level;
    }
}
