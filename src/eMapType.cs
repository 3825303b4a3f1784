
/// <summary>
/// Map kinds numbered from zero upward, with map_none set apart at 255 (0xFF).
/// </summary>
public enum eMapType
{
    map_create_role = 0,
    map_world,
    map_dungeon,
    map_real_create_role, // 真实的创建界面
    map_battle_game,      // Battle游戏界面
    map_wild,             // 野外
    map_worldBoss,

    map_none = 0xFF,
}
