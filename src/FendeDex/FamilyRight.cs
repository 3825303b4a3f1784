namespace FendeDex
{
    /// <summary>
    /// Rights tied to the family's positions, checked like FamilyRights through the Lua table
    /// "Family" (FamilyHelper.CheckMemberRight); they are numbered on after FamilyRights.
    /// </summary>
    public static class FamilyRight
    {
        public const int INVITE = (int)FamilyRights.InviteMember;
        public const int VICECAPTAIN_SET = 16;      // dismiss a vice captain
        public const int LEADER_FIRE = 17;          // dismiss a squad leader
        public const int VCAP_APPOINT = 18;         // appoint a vice captain
        public const int LEADER_APPOINT = 19;       // appoint a squad leader
        public const int CAPTAIN_TRANSFER = 20;     // may be handed the captaincy
        public const int VCAP_NOMINATE = 21;        // may be appointed vice captain
        public const int LEADER_NOMINATE = 22;      // may be appointed squad leader
        public const int GROUP_FIREALL = 23;        // expel all of one's squad
    }
}
