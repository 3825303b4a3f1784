/// <summary>
/// Small enumerations for scene actor kinds, camera position groups, level types and floating text
/// kinds; EFlyCharType has no modifier and is internal.
/// </summary>
public enum eSceneActorType
{
    myplayer = 0,
    player = 1,
    npc = 2,
    pet = 3,
}

namespace GameDataDef
{
    public enum E3DPosGroup
    {
        beginCameraPos = 0,
        beginCameraLookAt = 1,
    }

    public enum ELevelType
    {
        Login,
        Battle,
        MainCity,
        PlayerShow,
		Teach
    };

    enum EFlyCharType
    {
        FLY_CHAR_DAMAGE = 0,    //伤害数字
        FLY_CHAR_CRITICAL_DAMAGE,    //暴击
        FLY_CHAR_HEAL,          //治疗
        FLY_CHAR_MISS,
    };
}
