/*
 * Builds random player names from tab-separated text assets by picking a weighted name type and
 * then one random entry for each of three name parts. StartLoad reads the "randname" table, calls
 * LoadTypeNameData and LoadPartName for each nonzero type, and turns the raw weights into
 * cumulative thresholds out of 10000. GetName later rolls against those thresholds in
 * GetRandNameType and joins the surname, middle and last parts chosen by GetNamePart. Loaded name
 * lists and thresholds stay in the singleton's dictionaries, so StartLoad must run before names
 * are requested.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>  
/// 玩家本地随机名字  
/// </summary>
public class PlayerRandName
{
    /// <summary>
    /// Created lazily on first access to Instance; the getter has no locking.
    /// </summary>
    protected static PlayerRandName mInstance = null;
    public static PlayerRandName Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new PlayerRandName();
            }
            return mInstance;
        }
    }
    public enum NamePart
    {
        emFirstPart = 0,    //姓
        emMidPart,          //名中间
        emLastPart,         //名
        emPartNum,          //分割块数
    }

    /// <summary>
    /// Maps each part to a file prefix; LoadPartName appends "_" and the type, so the first part of
    /// type 2 is read from the asset "firstname_2".
    /// </summary>
    protected Dictionary<NamePart, String> dicNamePart2FileName = new Dictionary<NamePart, String>();
    /// <summary>
    /// Holds cumulative thresholds out of 10000, keyed by name type, not raw weights.
    /// </summary>
    protected Dictionary<int, RandNameInfo> dicRandNameInfo = new Dictionary<int, RandNameInfo>();
    /// <summary>
    /// Name entries keyed by type, then by part; one list per part, each filled from one asset.
    /// </summary>
    protected Dictionary<int, Dictionary<NamePart, List<NamePartInfo>>> dicPartNameInfo = new Dictionary<int, Dictionary<NamePart, List<NamePartInfo>>>();
    public PlayerRandName()
    {
        dicNamePart2FileName[NamePart.emFirstPart] = "firstname";
        dicNamePart2FileName[NamePart.emMidPart] = "midname";
        dicNamePart2FileName[NamePart.emLastPart] = "lastname";
    }

    public void StartLoad(Dictionary<string, TextAsset> dataDic)
    {
        TextAsset csv = null;
        if (dataDic.TryGetValue("randname", out csv))
        {
            var tabFile = new TabFileEx(csv.bytes);
            int height = tabFile.GetHeight();
            int maxPercent = 0;
            Dictionary<int, RandNameInfo> dicMidRandInfo = new Dictionary<int, RandNameInfo>();
            // The first row is not read as data; rows with Type 0 are skipped entirely.
            for (int row = 2; row <= height; row++)
            {
                int Type = tabFile.GetInteger(row, "Type", 0);
                if (Type == 0)
                    continue;
                int Right = tabFile.GetInteger(row, "Right", 0);
                // LoadTypeNameData returns true even when part files are missing, so every nonzero
                // type is kept and missing parts just come out empty.
                if (!LoadTypeNameData(dataDic, Type))
                    continue;
                RandNameInfo value = new RandNameInfo();
                value.percent = Right;
                // Dictionary.Add throws if the same Type appears on two rows.
                dicMidRandInfo.Add(Type, value);
                maxPercent += Right;
            }

            int leftCount = dicMidRandInfo.Count;
            int nowPercent = 0;
            foreach (var pairValue in dicMidRandInfo)
            {
                --leftCount;
                //先算个比例除以10000
                int useValue = pairValue.Value.percent * 10000 / maxPercent;
                nowPercent += useValue;
                RandNameInfo value = new RandNameInfo();
                value.percent = nowPercent;
                // Forcing the last threshold to 10000 absorbs the rounding loss so that a roll of
                // up to 10000 always lands on some type.
                if (leftCount == 0)//最后一次
                {
                    value.percent = 10000;
                }
                dicRandNameInfo.Add(pairValue.Key, value);
            }
        }
    }

    public bool LoadTypeNameData(Dictionary<string, TextAsset> dicData, int type)
    {
        for (int i = 0; i < (int)NamePart.emPartNum; ++i)
        {
            if (!LoadPartName(dicData, type, (NamePart)i))
            {
                Debug.LogError(string.Format("[PlayerRandName]load this part{0} failed!!!", i));
            }
        }
        return true;
    }

    public bool LoadPartName(Dictionary<string, TextAsset> dicData, int type, NamePart part)
    {
        if (!dicNamePart2FileName.ContainsKey(part))
        {
            Debug.LogError("[PlayerRandName]no this part!!!");
            return false;
        }
        if (!dicPartNameInfo.ContainsKey(type))
        {
            dicPartNameInfo[type] = new Dictionary<NamePart, List<NamePartInfo>>();
        }
        if (!dicPartNameInfo[type].ContainsKey(part))
        {
            dicPartNameInfo[type][part] = new List<NamePartInfo>();
        }
        String Name = String.Format("{0}_{1}", dicNamePart2FileName[part], type);

        TextAsset csv = null;
        if (!dicData.TryGetValue(Name, out csv))
        {
            return false;
        }
        var tabFile = new TabFileEx(csv.bytes);
        int height = tabFile.GetHeight();
        // Appends rows from the second row on; calling it again for the same type and part adds
        // the names a second time.
        for (int row = 2; row <= height; row++)
        {
            NamePartInfo info = new NamePartInfo();
            info.name = tabFile.GetString(row, "Name", "");
            dicPartNameInfo[type][part].Add(info);
        }
        return true;
    }

    public struct RandNameInfo
    {
        public int percent;
    }

    public struct NamePartInfo
    {
        public String name;
    }

    public int GetRandNameType()
    {
        // Rolls a value from 0 to 10000 and returns the first type whose cumulative threshold is
        // at least the roll: with thresholds 3000 and 10000, a roll of 4500 picks the second type.
        int tempPercent = (int)(UnityEngine.Random.value * 10000);
        foreach (var pair in dicRandNameInfo)
        {
            if (tempPercent <= pair.Value.percent)
            {
                return pair.Key;
            }
        }
        // Reached when no thresholds were loaded.
        return 1;
    }

    /// <summary>
    /// faction is passed through, but GetNamePart does not read it.
    /// </summary>
    public string GetName(int faction = -1)
    {
        string NameFir = string.Empty;
        string NameMid = string.Empty;
        string NameLast = string.Empty;
        int type = GetRandNameType();

        NameFir = GetNamePart(type, NamePart.emFirstPart, faction);
        NameMid = GetNamePart(type, NamePart.emMidPart, faction);
        NameLast = GetNamePart(type, NamePart.emLastPart, faction);


        return (NameFir + NameMid + NameLast);
    }

    protected string GetNamePart(int type, NamePart part, int faction)
    {
        string nameRet = string.Empty;
        if (dicPartNameInfo.ContainsKey(type) && dicPartNameInfo[type].ContainsKey(part))
        {
            var list = dicPartNameInfo[type][part];
            if (list.Count == 0)
                return nameRet;

            // Scales Random.value by the list size to choose an index; a part with no list or an
            // empty list yields an empty string.
            int nRandIndex = (int)(UnityEngine.Random.value * list.Count);
            nameRet = list[nRandIndex].name;
        }
        return nameRet;
    }
}
