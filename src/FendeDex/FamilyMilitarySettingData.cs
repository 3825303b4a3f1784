/*
 * Loads the military house skill tables into static maps shared by every instance: base skill data
 * by id, plus per-skill maps from level to that level's requirements, costs and attribute. Each
 * cultivate row gets the name, type, icon and text of its skill's base row copied into it. The two
 * loads may run in either order, because LoadSkillBase copies these values again into the rows
 * that are already loaded. Lookups return null, -1 or empty lists for unknown skills, and skill
 * ids keep the order of the skill table.
 */
using System.Collections.Generic;

namespace FendeDex
{
    /// <summary>
    /// The family military house: besides its levels, the skills it trains (MilitaryHouseSkillSetting
    /// table: kind, name, icon and text of each skill) and what each skill level gives and asks
    /// (MilitaryHouseCultivate table). The skills by id and level are kept in _mSkillDataMap.
    /// </summary>
    public class FamilyMilitarySettingData : FamilyBuildingSettingData
    {
        public class MilitaryHouseSkillData
        {
            public int skillId;
            public int level;
            public int type;
            public string skillName = "";
            public string skillIcon = "";
            public string simpleDesc = "";
            public int levelUpExp;
            public int playerLevel;
            public int militaryHouseLevel;
            public int weeklyContributionSum;
            public int currencyType;
            public int currencyCost;
            public int familyCurrencyCost;
            public ItemIndex? costItem;
            public MagicAttrib attrib;
        }

        class SkillBase
        {
            public int type;
            public string name;
            public string icon;
            public string desc;
        }

        /// <summary>
        /// Outer key skill id, inner key level. It is static, so every instance and caller sees the
        /// same data.
        /// </summary>
        public static Dictionary<int, Dictionary<int, MilitaryHouseSkillData>> _mSkillDataMap =
            new Dictionary<int, Dictionary<int, MilitaryHouseSkillData>>();
        private static Dictionary<int, SkillBase> mSkillBases = new Dictionary<int, SkillBase>();
        /// <summary>
        /// Distinct skill ids in the order of their first row in the skill table; mSkillBases holds
        /// an entry for each one.
        /// </summary>
        private static List<int> mSkillIds = new List<int>();

        /// <summary>Rows: SkillId, Type, SkillName, SkillIcon, SimpleDesc.</summary>
        public void LoadSkillBase(byte[] data)
        {
            // Both are cleared, so a reload drops skills that are gone; cultivate rows whose base
            // disappears keep their old copied values.
            mSkillBases.Clear();
            mSkillIds.Clear();
            TabFileEx tabFile = new TabFileEx(data);
            for (int i = 2; i <= tabFile.GetHeight(); i++)
            {
                int skillId = tabFile.GetInteger(i, "SkillId");
                SkillBase skill = new SkillBase();
                skill.type = tabFile.GetInteger(i, "Type");
                skill.name = tabFile.GetString(i, "SkillName");
                skill.icon = tabFile.GetString(i, "SkillIcon");
                skill.desc = tabFile.GetString(i, "SimpleDesc");
                mSkillBases[skillId] = skill;
                // A repeated id keeps its first position in the list but takes its last row's
                // values in mSkillBases.
                if (!mSkillIds.Contains(skillId)) mSkillIds.Add(skillId);
            }
            // Copies the new base values into the cultivate rows that are already loaded, so
            // loading the bases after the cultivate table still fills them.
            foreach (Dictionary<int, MilitaryHouseSkillData> levels in _mSkillDataMap.Values)
            {
                foreach (MilitaryHouseSkillData level in levels.Values) ApplyBase(level);
            }
        }

        /// <summary>
        /// Rows: SkillId, Level, LevelUpExp, PlayerLevel, MilitaryHouseLevel, WeeklyContributionSum,
        /// CurrencyType, CurrencyCost, FamilyCurrencyCost, CostItem (g,d,p,l or empty), MagicName,
        /// MagicValue1 to MagicValue3.
        /// </summary>
        public void LoadCultivate(byte[] data)
        {
            // Only the cultivate data is cleared; the base table loaded earlier stays and is
            // applied to each new row.
            _mSkillDataMap.Clear();
            TabFileEx tabFile = new TabFileEx(data);
            for (int i = 2; i <= tabFile.GetHeight(); i++)
            {
                MilitaryHouseSkillData skill = new MilitaryHouseSkillData();
                skill.skillId = tabFile.GetInteger(i, "SkillId");
                skill.level = tabFile.GetInteger(i, "Level");
                skill.levelUpExp = tabFile.GetInteger(i, "LevelUpExp");
                skill.playerLevel = tabFile.GetInteger(i, "PlayerLevel");
                skill.militaryHouseLevel = tabFile.GetInteger(i, "MilitaryHouseLevel");
                skill.weeklyContributionSum = tabFile.GetInteger(i, "WeeklyContributionSum");
                skill.currencyType = tabFile.GetInteger(i, "CurrencyType");
                skill.currencyCost = tabFile.GetInteger(i, "CurrencyCost");
                skill.familyCurrencyCost = tabFile.GetInteger(i, "FamilyCurrencyCost");
                ItemIndex costItem;
                // costItem stays null unless TryGetItemIndex succeeds for the cell.
                if (ItemIndex.TryGetItemIndex(tabFile.GetString(i, "CostItem", ""), out costItem))
                {
                    skill.costItem = costItem;
                }
                skill.attrib = new MagicAttrib(MagicDesc.GetIdFormString(tabFile.GetString(i, "MagicName")),
                    tabFile.GetInteger(i, "MagicValue1"), tabFile.GetInteger(i, "MagicValue2"), tabFile.GetInteger(i, "MagicValue3"));
                ApplyBase(skill);

                Dictionary<int, MilitaryHouseSkillData> levels;
                if (!_mSkillDataMap.TryGetValue(skill.skillId, out levels))
                {
                    levels = new Dictionary<int, MilitaryHouseSkillData>();
                    _mSkillDataMap.Add(skill.skillId, levels);
                }
                // A repeated skill id and level keeps its last row.
                levels[skill.level] = skill;
            }
        }

        /// <summary>
        /// A skill without a base row keeps its defaults: type 0 and empty name, icon and text.
        /// </summary>
        static void ApplyBase(MilitaryHouseSkillData skill)
        {
            SkillBase skillBase;
            if (mSkillBases.TryGetValue(skill.skillId, out skillBase))
            {
                skill.type = skillBase.type;
                skill.skillName = skillBase.name;
                skill.skillIcon = skillBase.icon;
                skill.simpleDesc = skillBase.desc;
            }
        }

        public MilitaryHouseSkillData GetSkillData(int skillId, int level)
        {
            Dictionary<int, MilitaryHouseSkillData> levels;
            MilitaryHouseSkillData skill;
            // null when either the skill or the level is missing.
            if (_mSkillDataMap.TryGetValue(skillId, out levels) && levels.TryGetValue(level, out skill))
            {
                return skill;
            }
            return null;
        }

        /// <summary>The highest level configured for the skill; -1 when it has none.</summary>
        public int GetSkillMaxLevel(int skillId)
        {
            Dictionary<int, MilitaryHouseSkillData> levels;
            if (!_mSkillDataMap.TryGetValue(skillId, out levels) || levels.Count == 0)
            {
                return -1;
            }
            // Starting at int.MinValue means negative levels still count as levels.
            int max = int.MinValue;
            foreach (int level in levels.Keys)
            {
                if (level > max) max = level;
            }
            return max;
        }

        public List<int> GetAllSkillIds()
        {
            // Returns a copy, so the caller cannot change the shared id list.
            return new List<int>(mSkillIds);
        }

        public List<int> GetSkillDataListByType(int type)
        {
            List<int> ids = new List<int>();
            for (int i = 0; i < mSkillIds.Count; i++)
            {
                // Works only on base-table skills in base-table order; skills that appear only in
                // the cultivate table are never listed.
                if (mSkillBases[mSkillIds[i]].type == type) ids.Add(mSkillIds[i]);
            }
            return ids;
        }
    }
}
