/// <summary>
/// Holds the shared constants of the missile system. Movement kinds select the branch in
/// Missile.ProcessFly, and life states mark a missile as waiting, flying, colliding or vanishing.
/// MAX_MISSILESTYLE bounds template ids and sets the size of MissileSetting's row lookup.
/// </summary>
public class MissileDefine
{
    public enum eMissileMoveKind : int
    {
        MISSILE_MMK_Stand = 00,   // 停留在原处
        MISSILE_MMK_Line = 01,    // 直线
        MISSILE_MMK_Random = 02,  // 随机运动（弹球）
        MISSILE_MMK_Circle = 03,  // 绕圈
        MISSILE_MMK_Helix = 04,   // 螺旋运动
        MISSILE_MMK_Follow = 05,  // 跟随
        MISSILE_MMK_Motion = 06,  // 自定义运动
        MISSILE_MMK_Parabola = 07,//抛物线
        MISSILE_MMK_SingleLine = 08, //目标直线
        MISSILE_MMK_RollBack = 100, //回滚
        MISSILE_MMK_Toss = 101,
    };

    public enum eMissileStatus : int
    {
        MS_DoWait = 00,		//飞行时间未到，在等待中
        MS_DoFly = 01,      //飞行状态
        MS_DoVanish = 02,		//消亡状态
        MS_DoCollision = 03,//碰撞状态
    };

    public const int MAX_MISSILE_STATUS = 1;
    public const int MAX_MISSILESTYLE = 3000;
    public const int FOLLOWMISSILE_GUIDETIME_PRETIME = 8;
}
