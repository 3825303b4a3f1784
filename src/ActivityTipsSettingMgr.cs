/*
 * Parses a tab-separated table of activity tip settings into a static dictionary keyed by Id and
 * serves lookups from it. Load must run before Get, Add, GetKeys or GetDictionary, because the
 * dictionary stays null until then, and each Load replaces the whole table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityTipsSetting
{
    public UInt32 Id;//活动ID
    public ActivityTitleData[] ActivityTitles;//活动特色
    public string Image;//活动图片
    public string Name;//活动名称
    public eActBtnClickEventType SignType;//标识
    public string SignParam;//参数
    public string Desc;//活动描述
}

public class ActivityTipsSettingMgr
{
    private static Dictionary<UInt32, ActivityTipsSetting> _dictionary;

    public static void Load(byte[] datas)
    {
        _dictionary = new Dictionary<uint, ActivityTipsSetting>();
        TabFileEx tabfile = new TabFileEx(datas);
        // Row 1 is skipped, so data runs from row 2 through GetHeight inclusive.
        for (int row = 2; row <= tabfile.GetHeight(); row++)
        {
            ActivityTipsSetting setting = new ActivityTipsSetting();
            setting.Id = uint.Parse(tabfile.GetString(row, "Id"));

            // The cell holds entries split by ';', each written as "name,sprite". For example
            // "A,x;B,y;" gives two titles, and the empty piece after the trailing ';' is skipped.
            // An entry without a comma throws on content[1].
            string[] titles = tabfile.GetString(row, "ActivityTitles").Split(';');
            List<ActivityTitleData> titleList = new List<ActivityTitleData>();
            for (int i = 0; i < titles.Length; i++)
            {
                if (!string.IsNullOrEmpty(titles[i]))
                {
                    string[] content = titles[i].Split(',');//特殊读取
                    titleList.Add(new ActivityTitleData() {titleName = content[0], titleSp = content[1]});
                }
            }
            setting.ActivityTitles = titleList.ToArray();
            setting.Desc = tabfile.GetString(row, "Desc");
            setting.Image = tabfile.GetString(row, "Image");
            setting.Name = tabfile.GetString(row, "Name");
                setting.SignType = (eActBtnClickEventType)tabfile.GetInteger(row, "SignType");
            setting.SignParam = tabfile.GetString(row, "SignParam");

            // Dictionary.Add throws on a duplicate Id, so a repeated Id in the table stops the
            // load.
            Add(setting.Id,setting);
        }
    }

    public static ActivityTipsSetting Get(UInt32 key)
    {
        // Unknown keys throw KeyNotFoundException here rather than returning null.
        return _dictionary[key];
    }

    public static Dictionary<uint, ActivityTipsSetting> GetDictionary()
    {
        return _dictionary;
    }

    public static void Add(UInt32 key, ActivityTipsSetting value)
    {
        _dictionary.Add(key, value);
    }

    /// <summary>
    /// Builds a new list from the current keys, so callers can change it without touching the
    /// dictionary.
    /// </summary>
    public static List<uint> GetKeys()
    {
        List<uint> list = new List<uint>();
        foreach(uint key in _dictionary.Keys) {
            list.Add(key);
        }
        return list;
    }
}
