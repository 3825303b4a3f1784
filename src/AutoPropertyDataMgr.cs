/*
 * Loads per-job values for strength, dexterity, vitality and energy from a table read with
 * TabFileEx into a static dictionary keyed by the row's Job column, and serves lookups by job.
 * Load must run before Get. Load never clears the dictionary, so a later row or a later load with
 * the same Job replaces the earlier entry.
 */
using System.Collections.Generic;


public class AutoPropertyData
{
    public int nStrength;
    public int nDexterity;
    public int nVitality;
    public int nEnergy;
}

public class AutoPropertyDataMgr
{
    static Dictionary<int, AutoPropertyData> _mDict = new Dictionary<int, AutoPropertyData>();

    public static void Load(byte[] bytes)
    {
        TabFileEx file = new TabFileEx(bytes);

        int rows = file.GetHeight();
        // Rows 2 through GetHeight() inclusive are read; lower rows are skipped.
        for (int i = 2; i <= rows; ++i)
        {
            AutoPropertyData item = new AutoPropertyData();

            int job = file.GetInteger(i, "Job");
            item.nStrength = file.GetInteger(i, "Strength");
            item.nDexterity = file.GetInteger(i, "Dexterity");
            item.nVitality = file.GetInteger(i, "Vitality");
            item.nEnergy = file.GetInteger(i, "Energy");

            _mDict[job] = item;
        }
    }

    /// <summary>
    /// Returns null when the job was never loaded, so callers must check before reading fields.
    /// </summary>
    public static AutoPropertyData Get(int job)
    {
        if (_mDict.ContainsKey(job))
        {
            return _mDict[job];
        }
        return null;
    }
}
