/*
 * Loads a table file that maps map template ids to a show flag into a static dictionary. GetThis
 * returns that flag and defaults to false for unknown ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class c_scensechangecfg {
    static Dictionary<int, bool> dic = new Dictionary<int, bool>();
    public static void Load(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        // Rows before 3 are skipped, and the loop includes GetHeight itself.
        for (int i = 3; i <= file.GetHeight(); i++)
        {
            int id = file.GetInteger(i, "TemplateId");
            bool shown = (file.GetInteger(i, "show") == 0) ? false : true;
            // A non-zero show value means true, and a repeated id keeps the last row's value.
            dic[id] = shown;
        }
    }

    public static bool GetThis(int mapid)
    {
        bool shown = false;
        // TryGetValue writes false when the id is missing.
        dic.TryGetValue(mapid, out shown);
        return shown;
    }
}
