namespace FendeDex
{
    /// <summary>
    /// One invitation the player received to join a family.
    /// </summary>
    public class FamilyInvitedData
    {
        public uint familyId;
        public string szFamilyName;
        public string szInviterName;
        public string leaderName;
        public int captainABLv;
        public int curMemberCnt;
        public int familyLevel;
    }
}
