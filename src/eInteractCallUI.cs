/// <summary>
/// Which window opened the player interaction menu (InteractBtnManager keeps a button list for each).
/// </summary>
public enum eInteractCallUI
{
    UITeam,
    UIMain,
    eInteractNPC,
    eInteractCallUI_Default,
    eCUIT_6,
    eCUIT_3,
    Invest,
    IUC_FAMILY,
    eFriend,
    TTT,
    eInteractCallUI_RealMan,
    UIRank,
    UIFamily,
    UIRelations,
    ECUComm,
}
