/*
 * Holds the family configuration tables, each parsed from tab-separated data handed to one of the
 * Load methods. Building settings live in a five-slot array indexed by FamilyBuildingType and
 * created lazily by Building. Building picks the hall, bank or military-house subclass for its
 * slot, so the type-specific loaders can cast the slot back to that subclass whatever order the
 * tables load in. Activities, the transmit row and the war-map cities are each rebuilt from their
 * own table, skipping row 1, which holds the column names. The upgrade check combines a building's
 * level table with the local family's money and wood.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FendeDex
{
    /// <summary>
    /// The family's configuration tables, loaded by TableMgr: the buildings (names and level
    /// tables, with the hall's, bank's and military house's own tables), the family activities,
    /// the transmit-to-member rules, the bank donation table and the territory war map.
    /// </summary>
    public class FamilySettingMgr : Singleton<FamilySettingMgr>
    {
        /// <summary>
        /// Filled in place from the single data row by LoadFamilyTransmitInfo, and left as it was
        /// when that table has no data row.
        /// </summary>
        public FamilyTransmitInfo mFamilyTransmitInfo;
        /// <summary>
        /// Keyed by city Id; a later row with the same Id replaces the earlier one.
        /// </summary>
        public Dictionary<int, FamilyBattleMapData> mBattleMapDatas = new Dictionary<int, FamilyBattleMapData>();

        /// <summary>
        /// One slot per building type, indexed by the enum's integer value; the length 5 also
        /// bounds the ids that LoadBuildingName and GetBaseBuildingSetting accept. Slots start null
        /// and only Building fills them.
        /// </summary>
        private FamilyBuildingSettingData[] mBuildings = new FamilyBuildingSettingData[5];
        /// <summary>
        /// Activity rows in table order. GetActDataList hands out this same list, not a copy.
        /// </summary>
        private List<FamilyActivityData> mActDatas = new List<FamilyActivityData>();

        /// <summary>
        /// Returns the slot for a type, creating it on first use. The subclass is chosen here so
        /// later casts in the Load methods hold: if LoadBuildingName touches Bank first, the slot
        /// is still a FamilyBankSettingData when LoadBankBonus casts it. A type whose value is
        /// outside 0..4 throws IndexOutOfRangeException at the array access.
        /// </summary>
        FamilyBuildingSettingData Building(FamilyBuildingType type)
        {
            int index = (int)type;
            if (mBuildings[index] == null)
            {
                switch (type)
                {
                    case FamilyBuildingType.Hall: mBuildings[index] = new FamilyHallSettingData(); break;
                    case FamilyBuildingType.Bank: mBuildings[index] = new FamilyBankSettingData(); break;
                    case FamilyBuildingType.MilitaryHouse: mBuildings[index] = new FamilyMilitarySettingData(); break;
                    default: mBuildings[index] = new FamilyBuildingSettingData(); break;
                }
            }
            return mBuildings[index];
        }

        public void LoadBaseSetting(FamilyBuildingType type, byte[] data)
        {
            // Level rows go into the shared slot, so they sit alongside the name and extra tables
            // whichever loads first.
            Building(type).LoadLevels(data);
        }

        /// <summary>Rows: Id (a FamilyBuildingType), Name.</summary>
        public void LoadBuildingName(byte[] data)
        {
            TabFileEx tabFile = new TabFileEx(data);
            // Data starts at row 2, and the <= includes the last row GetHeight reports.
            for (int i = 2; i <= tabFile.GetHeight(); i++)
            {
                int id = tabFile.GetInteger(i, "Id");
                // Ids outside 0..4 are skipped instead of failing the whole load.
                if (id >= 0 && id < mBuildings.Length)
                {
                    Building((FamilyBuildingType)id).BuildingName = tabFile.GetString(i, "Name");
                }
            }
        }

        public void LoadBankBonus(byte[] data)
        {
            ((FamilyBankSettingData)Building(FamilyBuildingType.Bank)).LoadBonus(data);
        }

        public void LoadHallMaintain(byte[] data)
        {
            ((FamilyHallSettingData)Building(FamilyBuildingType.Hall)).LoadMaintain(data);
        }

        public void LoadHallMemberSetting(byte[] data)
        {
            ((FamilyHallSettingData)Building(FamilyBuildingType.Hall)).LoadMember(data);
        }

        public void LoadMilitaryHouseCultivate(byte[] data)
        {
            ((FamilyMilitarySettingData)Building(FamilyBuildingType.MilitaryHouse)).LoadCultivate(data);
        }

        public void LoadMilitarySkillBaseSetting(byte[] data)
        {
            ((FamilyMilitarySettingData)Building(FamilyBuildingType.MilitaryHouse)).LoadSkillBase(data);
        }

        public void LoadBackDonate(byte[] data)
        {
            // Nothing reads the donation table yet.
        }

        public int GetBuildSettingCount()
        {
            // Always 5, whether or not any slot has been loaded yet.
            return mBuildings.Length;
        }

        public FamilyBuildingSettingData GetBaseBuildingSetting(int index)
        {
            // An out-of-range index gives null instead of throwing.
            if (index < 0 || index >= mBuildings.Length)
            {
                return null;
            }
            // A valid index never gives null: an unloaded slot is created empty here.
            return Building((FamilyBuildingType)index);
        }

        /// <summary>
        /// Whether the family can upgrade the building now: below its top level, with the family
        /// money and wood that upgrading from this level needs.
        /// </summary>
        public bool CheckBuildCanUpgrade(int index, int level)
        {
            FamilyBuildingSettingData setting = GetBaseBuildingSetting(index);
            Family family = FamilyManager.Instance.SelfFamily;
            // False with no own family, an invalid index, or a building already at or above
            // MaxLevel.
            if (setting == null || family == null || level >= setting.MaxLevel)
            {
                return false;
            }
            FamilyBuildingSettingData.UpgradeData upgrade = setting.GetUpgradeData(level);
            // Both resources must reach the need. For example, money 500 and wood 80 against a
            // need of 400 and 100 gives false. A missing upgrade entry also gives false.
            return upgrade != null && family.FamilyMoney >= upgrade.moneyNeed && family.FamilyWood >= upgrade.woodNeed;
        }

        /// <summary>
        /// Rows: Id, ActName, ActDesc, DateType, DayParam1, DayParam2, TimeType, TimeParam1,
        /// TimeParam2, SignBtnName, SignType, SignParam, TipsType.
        /// </summary>
        public void LoadFamilyActivity(byte[] data)
        {
            // Cleared first so that reloading replaces the rows instead of appending to them.
            mActDatas.Clear();
            TabFileEx tabFile = new TabFileEx(data);
            for (int i = 2; i <= tabFile.GetHeight(); i++)
            {
                FamilyActivityData act = new FamilyActivityData();
                act.id = tabFile.GetInteger(i, "Id");
                act.actName = tabFile.GetString(i, "ActName");
                act.actDesc = tabFile.GetString(i, "ActDesc");
                // The integer is cast without a range check; an unknown number becomes an enum
                // value with no name.
                act.dateType = (eActDateType)tabFile.GetInteger(i, "DateType");
                act.dayParam1 = tabFile.GetString(i, "DayParam1");
                act.dayParam2 = tabFile.GetString(i, "DayParam2");
                act.timeType = (eActTimeType)tabFile.GetInteger(i, "TimeType");
                act.timeParam1 = tabFile.GetString(i, "TimeParam1");
                act.timeParam2 = tabFile.GetString(i, "TimeParam2");
                act.signBtnName = tabFile.GetString(i, "SignBtnName");
                act.signType = (eFamilySignType)tabFile.GetInteger(i, "SignType");
                act.signParam = tabFile.GetString(i, "SignParam");
                // TipsType is the only column here read with an explicit empty-string default.
                act.tipsType = tabFile.GetString(i, "TipsType", "");
                mActDatas.Add(act);
            }
        }

        public List<FamilyActivityData> GetActDataList()
        {
            return mActDatas;
        }

        /// <summary>
        /// One row: TransmitLevel, TransmitedLevel, LevelDifference, Sprite, TransmitTime,
        /// TransmitCD.
        /// </summary>
        public void LoadFamilyTransmitInfo(byte[] data)
        {
            TabFileEx tabFile = new TabFileEx(data);
            // A height below 2 means there is no data row, and the previous values stay.
            if (tabFile.GetHeight() < 2)
            {
                return;
            }
            mFamilyTransmitInfo.mTransmitLevel = tabFile.GetInteger(2, "TransmitLevel");
            mFamilyTransmitInfo.mTransmitedLevel = tabFile.GetInteger(2, "TransmitedLevel");
            mFamilyTransmitInfo.mLevelDifference = tabFile.GetInteger(2, "LevelDifference");
            mFamilyTransmitInfo.mSprite = tabFile.GetString(2, "Sprite");
            mFamilyTransmitInfo.mTransmitTime = tabFile.GetFloat(2, "TransmitTime", 0f);
            mFamilyTransmitInfo.mTransmitCD = tabFile.GetFloat(2, "TransmitCD", 0f);
        }

        /// <summary>
        /// Rows: Id, CityName, CityType, CityTypeName, CityOfficialName, the four colours as hex
        /// (CityTypeUpColor, CityTypeDownColor, TitleUpColor, TitleDownColor), SpriteName,
        /// CityTypeSpriteName, SpritePosition (x,y,z), AttackCost, AttackCityIDs and DefendCityIDs
        /// (comma separated).
        /// </summary>
        public void LoadFamilyBattleMap(byte[] data)
        {
            // Cleared first so that reloading drops cities missing from the new table.
            mBattleMapDatas.Clear();
            TabFileEx tabFile = new TabFileEx(data);
            for (int i = 2; i <= tabFile.GetHeight(); i++)
            {
                FamilyBattleMapData city = new FamilyBattleMapData();
                city.mID = tabFile.GetInteger(i, "Id");
                city.mCityName = tabFile.GetString(i, "CityName");
                city.mCityType = tabFile.GetInteger(i, "CityType");
                city.mCityTypeName = tabFile.GetString(i, "CityTypeName");
                city.mCityOfficialName = tabFile.GetString(i, "CityOfficialName");
                // Hex colours are converted once at load, so readers get ready Color values.
                city.mCityTypeUpColor = UIHelper.HexColorToColor(tabFile.GetString(i, "CityTypeUpColor"));
                city.mCityTypeDownColor = UIHelper.HexColorToColor(tabFile.GetString(i, "CityTypeDownColor"));
                city.mTitleUpColor = UIHelper.HexColorToColor(tabFile.GetString(i, "TitleUpColor"));
                city.mTitleDownColor = UIHelper.HexColorToColor(tabFile.GetString(i, "TitleDownColor"));
                city.mSpriteName = tabFile.GetString(i, "SpriteName");
                city.mCityTypeSpriteName = tabFile.GetString(i, "CityTypeSpriteName");
                // A missing SpritePosition falls back to "0,0,0".
                string[] pos = tabFile.GetString(i, "SpritePosition", "0,0,0").Split(',');
                // Parsed with the invariant culture, so "1.5" reads the same under every locale.
                // The third part is optional: "120,-40" gives (120, -40, 0). Fewer than two parts
                // throws IndexOutOfRangeException, and non-numeric text throws FormatException.
                city.mSpritePosition = new Vector3(float.Parse(pos[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(pos[1], System.Globalization.CultureInfo.InvariantCulture), pos.Length > 2 ? float.Parse(pos[2], System.Globalization.CultureInfo.InvariantCulture) : 0f);
                city.mAttackCost = tabFile.GetInteger(i, "AttackCost");
                AddIds(city.mAttackCityIDs, tabFile.GetString(i, "AttackCityIDs", ""));
                AddIds(city.mDefendCityIDs, tabFile.GetString(i, "DefendCityIDs", ""));
                // The indexer, unlike Add, lets a duplicate Id overwrite without an exception.
                mBattleMapDatas[city.mID] = city;
            }
        }

        /// <summary>
        /// Appends each non-blank comma-separated id. For example, "3, 5,,7" adds 3, 5 and 7, and
        /// an empty string adds nothing; int.Parse accepts the surrounding spaces.
        /// </summary>
        static void AddIds(List<int> ids, string text)
        {
            foreach (string id in text.Split(','))
            {
                if (id.Trim().Length > 0) ids.Add(int.Parse(id));
            }
        }

        public FamilyBattleMapData GetFamilyBattleDataByID(int id)
        {
            FamilyBattleMapData city;
            // TryGetValue leaves city null for an unknown id, so callers get null.
            mBattleMapDatas.TryGetValue(id, out city);
            return city;
        }
    }
}
