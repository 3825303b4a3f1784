/*
 * Loads UI-unlock tips keyed by system id from a tab file into a static list, which Load adds to
 * without clearing. GetShowDataBySysId returns the visible entries for one system id in file
 * order.
 */
using System.Collections.Generic;

public class c_showuitips
{
    static List<UplevelShowData> mInfos = new List<UplevelShowData>();
    public static void Load(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        // Rows before row 3 are not read.
        for (int i = 3; i <= tabFile.GetHeight(); ++i)
        {
            UplevelShowData setting = new UplevelShowData(tabFile, i);

            setting.type = enUplevelShowData.en_ui;
            setting.Id = tabFile.GetInteger(i, "Id");
            setting.SysId = tabFile.GetInteger(i, "SysId");
            mInfos.Add(setting);
        }
    }

    /// <summary>
    /// Returns a new list, empty when no visible entry has that SysId.
    /// </summary>
    public static List<UplevelShowData> GetShowDataBySysId(int nSysId)
    {
        List<UplevelShowData> list = new List<UplevelShowData>();
        for (int i = 0; i < mInfos.Count; i++)
        {
            UplevelShowData obj = mInfos[i];
            if (!obj.show)
            {
                continue;
            }
            if (obj.SysId == nSysId)
            {
                list.Add(obj);
            }
        }
        return list;

    }

}
