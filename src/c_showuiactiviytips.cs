/*
 * Loads activity-unlock tips from a tab file into a static list, which Load adds to without
 * clearing. GetShowDataByLevel returns the visible entries whose required level equals the given
 * one.
 */
using System.Collections.Generic;

public class c_showuiactiviytips
{
    static List<UplevelShowData> mInfos = new List<UplevelShowData>();
    public static void Load(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        // Data rows start at row 3 and run through the height, inclusive.
        for (int i = 3; i <= tabFile.GetHeight(); ++i)
        {
            UplevelShowData setting = new UplevelShowData(tabFile, i);

            setting.type = enUplevelShowData.en_activity;
            setting.Id = tabFile.GetInteger(i, "Id");
            setting.Sysname = tabFile.GetString(i, "Sysname");
            mInfos.Add(setting);
        }
    }

    /// <summary>
    /// The match is exact on reqlevel and ignores faction; the result is a new list, empty when
    /// nothing matches.
    /// </summary>
    public static List<UplevelShowData> GetShowDataByLevel(int level)
    {
        List<UplevelShowData> list = new List<UplevelShowData>();
        for (int i = 0; i < mInfos.Count; i++)
        {
            UplevelShowData obj = mInfos[i];
            if (!obj.show)
            {
                continue;
            }
            if (obj.reqlevel == level)
            {
                list.Add(obj);
            }
        }
        return list;
    }  
}
