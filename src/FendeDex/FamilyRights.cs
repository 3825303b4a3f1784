namespace FendeDex
{
    /// <summary>
    /// The family rights; the Lua table "Family" tells from a member's position which he holds.
    /// </summary>
    public enum FamilyRights
    {
        InviteMember = 1,
        ApproveApplication,
        DisMissGemberFrmClan,
        Appoint,
        UpgradeFamily,
        UpgradeBuilding,
        PublishFamilyAnnoounce,
        ModifyFamilyAnnoounce,
        SendEmail,
        SendFamilyMail,
        CallForHelp,
        ModifyExplo,
        QuitFamily,
        DissolveFamily,
        ConfirmDissolveFamily,
    }
}
