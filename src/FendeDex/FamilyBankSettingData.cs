/*
 * Reads per-bank-level bonus options from a tab file into a dictionary keyed by BankLevel and
 * returns them by level. LoadBonus must run before GetBonusData returns anything. Rows are read
 * from row 2, and a later row with the same level replaces an earlier one.
 */
using System.Collections.Generic;

namespace FendeDex
{
    /// <summary>
    /// The family bank: besides its levels, per bank level the bonus shares members may pick,
    /// the contribution each share needs and the money icons (BankBonus table).
    /// </summary>
    public class FamilyBankSettingData : FamilyBuildingSettingData
    {
        public class BonusData
        {
            public int[] bonusPercents = new int[0];
            public int[] contributionNeeds = new int[0];
            public string mBounMoneyIcon;
            public string mGetMoneyIcon;
        }

        private Dictionary<int, BonusData> mBonus = new Dictionary<int, BonusData>();

        /// <summary>Rows: BankLevel, BonusPercents and ContributionNeeds (comma separated), BounMoneyIcon, GetMoneyIcon.</summary>
        public void LoadBonus(byte[] data)
        {
            // Clearing first means a reload drops levels the new table no longer lists.
            mBonus.Clear();
            TabFileEx tabFile = new TabFileEx(data);
            for (int i = 2; i <= tabFile.GetHeight(); i++)
            {
                BonusData bonus = new BonusData();
                bonus.bonusPercents = ToInts(tabFile.GetString(i, "BonusPercents", ""));
                bonus.contributionNeeds = ToInts(tabFile.GetString(i, "ContributionNeeds", ""));
                bonus.mBounMoneyIcon = tabFile.GetString(i, "BounMoneyIcon");
                bonus.mGetMoneyIcon = tabFile.GetString(i, "GetMoneyIcon");
                mBonus[tabFile.GetInteger(i, "BankLevel")] = bonus;
            }
        }

        static int[] ToInts(string text)
        {
            if (string.IsNullOrEmpty(text)) return new int[0];
            // For example, "5,10,20" becomes {5, 10, 20}.
            string[] parts = text.Split(',');
            int[] values = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                // int.Parse throws on a blank or non-numeric entry such as "5,,10", which stops
                // the load part-way.
                values[i] = int.Parse(parts[i]);
            }
            return values;
        }

        public BonusData GetBonusData(int bankLevel)
        {
            BonusData bonus;
            // For a level that was not loaded, TryGetValue leaves bonus null, so callers get null
            // rather than an empty BonusData.
            mBonus.TryGetValue(bankLevel, out bonus);
            return bonus;
        }
    }
}
