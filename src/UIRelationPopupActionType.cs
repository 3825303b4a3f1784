/// <summary>
/// Actions offered on a relation popup, numbered implicitly from SendGift at zero.
/// </summary>
public enum UIRelationPopupActionType
{
    SendGift,
    ViewDetail,
    ClanInvite,
    TeamInvite,
    DeleteFriend,
    AddToBlackList,
    PrivateChat,
    AddToFriend,
}
