/// <summary>
/// Error codes of the HongMeng (amulet) dungeon that the server answers; code N is shown as
/// the string HongMengErrorMsgN.
/// </summary>
public enum HongMengErrorType
{
    MaxLevel = 1,
    ExtinctionItem,
    ItemQuantityNotEnough,
    SingleMaximum,
    MultiplayerLimit,
    LowLevel,
    LevelRestrictions,
    NotTeam,
    NotCaptain,
    MemberAdsent,
    MemberSingle,
    TeamRestrictions,
}
