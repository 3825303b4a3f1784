using FendeDex;

/// <summary>
/// Family rights as the interaction menu (InteractBtnManager) names them, checked through
/// FamilyHelper like the family windows' own FamilyRights and FamilyRight.
/// </summary>
public static class FamilyFuns
{
    // hand the captaincy on (the right to appoint positions)
    public const int IM_DEMISE = (int)FamilyRights.Appoint;
    // may be handed the captaincy
    public const int IM_BECOMECHEIF_1 = FamilyRight.CAPTAIN_TRANSFER;
    // expel a member from the family
    public const int IM_DISBAND_KIN = (int)FamilyRights.DisMissGemberFrmClan;
}
