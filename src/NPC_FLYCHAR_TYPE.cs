/// <summary>
/// Kinds of floating combat text. EMPTY is 0. Hit and hurt results follow the strike order of
/// NPC_DEADLYSTRIKETYPE (normal, deadly, heart, angry, excellent, fearless), then miss. Next come
/// resource gains and losses as INC/DEC pairs, resist, steal and restore values, then state, death,
/// task, level and fight markers, and the same hit and hurt set for pets. NUM equals the number of
/// values before it.
/// </summary>
internal enum NPC_FLYCHAR_TYPE
{
    EMPTY = 0,
    HIT_NORMAL,
    HIT_DEADLY,
    HIT_HEART,
    HIT_ANGRY,
    HIT_EXCELLENT,
    HIT_FEARLESS,
    HIT_MISS,
	HURT_NORMAL,
	HURT_DEADLY,
	HURT_HEART,
	HURT_ANGRY,
	HURT_EXCELLENT,
	HURT_FEARLESS,
	HURT_MISS,
	EXP_INC,
	EXP_DEC,
	GATHERP_INC,
	GATHERP_DEC,
	MAKEP_INC,
	MAKEP_DEC,
	MONEY_INC,
	MONEY_DEC,
	BINDMONEY_INC,
	BINDMONEY_DEC,
	BINDGOLD_INC,
	BINDGOLD_DEC,
	MACHINERY_INC,
	MACHINERY_DEC,
    HIT_CLEAR,
    HURT_CLEAR,
    HIT_RESIST,				//电抗
    HURT_RESIST,				// 电抗
    MAKEEXP_INC,				//制作熟练度
    MAKEEXP_DEC,

    ENERGY_INC,				//精元
    ENERGY_DEC,				//精元
    STEAL_LIFE,
    STEAL_MANA,
    STEAL_STAMINA,

    RESTORE_LIFE,
    RESTORE_MANA,

	STATE_EFFECT,			// 状态，没有攻击或受击的
	STATE_EFFECT_HIT,		// 和攻击配合的状态
	STATE_EFFECT_HURT,		// 受击的状态

	DEATH,					// 玩家/NPC/魔灵死亡
	DEATH_HURT,

	MISSILE_GAME,			// 小游戏里的飞行物是用冒字来做的

	TASK_FINISH,			// 完成任务

	PLAYER_LEVELUP,			// 升级

	INTO_FIGHT,				// 进入战斗状态
	LEAVE_FIGHT,			// 脱离战斗状态

    PET_HIT_NORMAL,
    PET_HIT_DEADLY,
    PET_HIT_HEART,
    PET_HIT_ANGRY,
    PET_HIT_EXCELLENT,
    PET_HIT_FEARLESS,
    PET_HURT_NORMAL,
    PET_HURT_DEADLY,
    PET_HURT_HEART,
    PET_HURT_ANGRY,
    PET_HURT_EXCELLENT,
    PET_HURT_FEARLESS,

    NUM,
};
