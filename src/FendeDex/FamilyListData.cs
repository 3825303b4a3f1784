namespace FendeDex
{
    /// <summary>
    /// One family of the family list page.
    /// </summary>
    public struct FamilyListData
    {
        public uint id;
        public string familyName;
        public string captainName;
        public int captainABLv;
        public int currentLevel;
        public int currentMemberCnt;
        public int maxMemberCnt;
        public string notice;
        public int familyMoney;
        public bool canApply;
    }
}
