/// <summary>
/// The tabs and buttons of the chat's operation panel (UIChatOperation); a button named
/// "OperateBtn_{name}" chooses one by name.
/// </summary>
public enum eChatOperateType
{
    None,
    Expression,
    Bag,
    History,
    Pos,
    RoleInfo,
    Wardrobe,
    Stall,
    RedPacket,
    PetDetail,
}
