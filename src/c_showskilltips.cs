/*
 * Loads skill-unlock tips from a tab file and groups them by faction. GetShowDataByLevel returns
 * the visible entries for the local player's faction that unlock at the given level. Load adds to
 * the static map and never clears it, so each call adds its rows again.
 */
using System.Collections.Generic;

public class c_showskilltips
{
    static Dictionary<int, List<UplevelShowData>> mInfos = new Dictionary<int, List<UplevelShowData>>();
    public static void Load(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        // Data rows start at row 3 and run through the height, inclusive.
        for (int i = 3; i <= tabFile.GetHeight(); ++i)
        {
            UplevelShowData setting = new UplevelShowData(tabFile, i);
            setting.type = enUplevelShowData.en_skill;
            setting.faction = tabFile.GetInteger(i, "faction");
            setting.skillid = tabFile.GetInteger(i, "skillid");
            // The first row for a faction creates its list, and later rows are appended in file
            // order.
            if (mInfos.ContainsKey( setting.faction))
            {
                mInfos[setting.faction].Add(setting);
            }
            else
            {
                List<UplevelShowData> listobj = new List<UplevelShowData>();
                listobj.Add(setting);
                mInfos[setting.faction] = listobj;
            }
        }
    }

    /// <summary>
    /// Returns a new list, which is empty when the faction has no entries or none match. Entries
    /// with show false are skipped, and reqlevel must equal the level exactly, so level 30 returns
    /// only reqlevel-30 tips and none below.
    /// </summary>
    public static List<UplevelShowData> GetShowDataByLevel(int level)
    {
        List<UplevelShowData> list = new List<UplevelShowData>();
        if (mInfos.ContainsKey(Player.me.GetFactionId()))
        {
            List<UplevelShowData> listobj = mInfos[Player.me.GetFactionId()];
            for (int i = 0; i < listobj.Count; i++)
            {
                UplevelShowData obj = listobj[i];
                if (!obj.show)
                {
                    continue;
                }
                if (obj.reqlevel == level)
                {
                    list.Add(obj);
                }
            }
        }
        return list;
    }
}
