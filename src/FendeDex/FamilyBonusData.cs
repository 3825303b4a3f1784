namespace FendeDex
{
    /// <summary>
    /// The family bank's bonus state the server sends (FamilyProxy.ShowBankBonusInfo): the bank's
    /// level and money, the share set for members and the contribution it needs, and this and
    /// last week's bonus, members sharing it and each one's part.
    /// </summary>
    public class FamilyBonusData
    {
        public int bankLevel;
        public int money;
        public int maxBonusPercent;
        public int bonusPercent;
        public int bonusWeeklyContributionNeed;
        public int bonus;
        public int bonusMemberCount;
        public int bonusPerMember;
        public int lastWeekBonus;
        public int lastWeekMoney;
        public int lastWeekBonusMemberCount;
        public int lastWeekBonusPerMember;
    }
}
