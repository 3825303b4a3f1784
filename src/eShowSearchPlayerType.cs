
/// <summary>
/// Player search lists after None: friends, nearby, kin and tong.
/// </summary>
public enum eShowSearchPlayerType
{
    None,
    Friend,
    Around,
    Kin,
    Tong,
}
