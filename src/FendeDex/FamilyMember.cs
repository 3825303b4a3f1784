namespace FendeDex
{
    /// <summary>
    /// One member of the player's family, kept by Family under its member id.
    /// </summary>
    public class FamilyMember
    {
        public FamilyMember(int id)
        {
            Id = id;
            Name = "";
        }

        //成员Id
        public int Id { get; private set; }

        //角色Id
        public int PlayerId;

        public string Name;

        public int Level;

        //门派
        public int Faction;

        //职位
        public FamilyPosition Position;

        //所在堂 (0 为未分堂)
        public int GroupIdx;

        //是否在线
        public int Online;

        //最后下线时间
        public long LastLogoutTime;

        //周贡献
        public int WeeklyContribution;

        public int WeeklyContributionSum;

        //称号等级
        public int ABTitleLevel;

        //求助信息
        public int seekInfo;

        //可领取的帮会分红
        public int BankBouns;
    }
}
