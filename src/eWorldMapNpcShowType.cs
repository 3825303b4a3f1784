
/// <summary>
/// noshow is 0.
/// </summary>
public enum eWorldMapNpcShowType
{
    noshow = 0,
    npc = 1,     //nPC
    monster = 2,     //怪物
    boss = 3,     //boss
    teleporter = 4,     //传送点
    target = 5,     //目标点
    targetpath = 6,     //连接目标路径的点
    self = 7,     //自己
    teammate = 8,     //队友
}
