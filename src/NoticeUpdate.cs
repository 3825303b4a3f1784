/// <summary>
/// Tags which block of player data changed; zero means unknown.
/// </summary>
public enum NoticeUpdate
{
    NU_UNKnown = 0,
    NU_Bag = 1,
    NU_RoleInfo = 2,
    NU_RoleEquipInfo = 3,
    NU_RoleDetailInfo = 4,
    NU_PlayerInfo = 5,
    NU_Money = 6,
    NU_Gold = 7,
    NU_Vigor = 8,
}
