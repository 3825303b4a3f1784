/*
 * Holds one family building's upgrade table in memory, keyed by level and loaded from tab-file
 * bytes. LoadLevels replaces the whole table. Lookups return null or an empty description for
 * levels that aren't configured, and MaxLevel is derived from the keys on every call.
 */
using System.Collections.Generic;

namespace FendeDex
{
    /// <summary>
    /// A family building as configured: its name (familybuilding table) and, level by level (its
    /// Level table), what upgrading from that level costs and what the level gives.
    /// </summary>
    public class FamilyBuildingSettingData
    {
        public class UpgradeData
        {
            public int level;
            public int moneyNeed;
            public int woodNeed;
            public string desc;
        }

        public string BuildingName = "";
        protected Dictionary<int, UpgradeData> mLevels = new Dictionary<int, UpgradeData>();

        /// <summary>
        /// 0 when no level is loaded; levels below 1 never raise it.
        /// </summary>
        public int MaxLevel
        {
            get
            {
                int max = 0;
                foreach (int level in mLevels.Keys)
                {
                    if (level > max) max = level;
                }
                return max;
            }
        }

        /// <summary>Rows: Level, MoneyNeed, WoodNeed, Desc.</summary>
        public void LoadLevels(byte[] data)
        {
            // Clears first, so a reload drops levels that are no longer in the data.
            mLevels.Clear();
            TabFileEx tabFile = new TabFileEx(data);
            // Rows are read from 2 through GetHeight inclusive, so row 1 is skipped.
            for (int i = 2; i <= tabFile.GetHeight(); i++)
            {
                UpgradeData level = new UpgradeData();
                level.level = tabFile.GetInteger(i, "Level");
                level.moneyNeed = tabFile.GetInteger(i, "MoneyNeed");
                level.woodNeed = tabFile.GetInteger(i, "WoodNeed");
                level.desc = tabFile.GetString(i, "Desc");
                // A level listed twice keeps the values of its last row.
                mLevels[level.level] = level;
            }
        }

        public UpgradeData GetUpgradeData(int level)
        {
            UpgradeData data;
            // TryGetValue leaves data null for an unknown level, and null is returned.
            mLevels.TryGetValue(level, out data);
            return data;
        }

        public string GetDesc(int level)
        {
            UpgradeData data = GetUpgradeData(level);
            return data != null ? data.desc : "";
        }
    }
}
