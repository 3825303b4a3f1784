/*
 * Shared game enums: NPC equipment parts, action states, relation bit flags, attribute kinds,
 * strike kinds, status effects with range markers, and newbie guide UI operations. Several of them
 * end with a count member whose value equals the number of members before it.
 */
using Engine;
using UnityEngine;

public enum NPCRES_PART
{
	emNPCRES_PART_HELM = 0,
	emNPCRES_PART_ARMOR,
	emNPCRES_PART_WEAPON,
	emNPCRES_PART_HORSE,
	emNPCRES_PART_FOOT,
	emNPCRES_PART_BELT,
	emNPCRES_PART_BACK,
	emNPCRES_PART_MASK,
    emNPCRES_PART_COAT,
    emNPCRES_PART_PANTS,
    emNPCRES_PART_HEADDRESS,
	/// <summary>
	/// Helm is 0 and headdress is 10, so the count is 11.
	/// </summary>
	emNPCRES_PART_COUNT,
}
public enum NPC_DOING
{//NPC当前工作的状态
	do_none,
	do_stand,
	do_walk,
	do_run,
	do_jump,
	do_skill,
	do_magic,
	do_attack,
	do_sit,
	do_hurt,
	do_death,
	do_idle,
	do_special,//特殊状态的动画
	do_special1,
	do_special2,
	do_special3,
	do_special4,
	do_runattack,//冲刺攻击
    do_manyattack, //连续攻击
    do_jumpattack, //跳跃攻击
    do_revive, //复活
    do_stall, //僵直
    do_movepos, //移动位置
    do_knockback, //击退
    do_drag, // 拉拽
    do_rushattack,// 冲刺攻击
    do_relationskill, //配合技能
    do_runattackmany, //毒刃之舞
    do_anim, //触发动画
    do_jumpback, //跳走
    do_flyanim,     //飞行动画
    do_moveattack,  //滑行攻击
    do_flyup,       //拔刀
    do_flydown,

    do_dodge,      //闪避
    do_lie,        // lying down
	/// <summary>
	/// do_none is 0, so do_num equals the number of actions listed before it.
	/// </summary>
	do_num,
};

public enum NPC_RELATION
{//NPC相互之间的关系
    relation_none	= 1<<0,//未知
	relation_self	= 1<<1,//自己
	relation_ally	= 1<<2,//友善,不可攻击
	relation_enemy	= 1<<3,//敌对,可以攻击
	relation_dialog	= 1<<4,//可以对话的
	relation_nonpc   = 1<<5,//非NPC
	relation_hide    = 1<<6,//隐身了
	relation_dead    = 1<<7,//死亡
	/// <summary>
	/// This takes the next value after relation_dead (128), so it is 129 and not a flag.
	/// </summary>
	relation_num,
	/// <summary>
	/// The five bits are distinct, so adding them equals OR-ing them: 1+2+4+8+16 = 31. Non-NPC,
	/// hidden and dead are left out.
	/// </summary>
	relation_all	= NPC_RELATION.relation_none
					+NPC_RELATION.relation_self
					+NPC_RELATION.relation_ally
					+NPC_RELATION.relation_enemy
					+NPC_RELATION.relation_dialog,
};

public enum NPC_ATTRIB 
{
    mana,
    stamina,
    life,
    maxmana,
    maxstamina,
    maxlife,
    energy,
};


// 不要增删或者调整顺序
public enum NPC_DEADLYSTRIKETYPE
{
	emDEADLYSTRIKE,
	emHEARTSTRIKE,
	emANGRYSTRIKE,
	emEXCELLENTSTRIKE,
	emFEARLESSSTRIKE,
	emSTRIKECOUNT,
};

public enum NPC_STATE
{//NPC技能之后所附加的各种状态
	emSTATE_INVALID		= -1,
	emSTATE_BEGIN		=  0,

	emSTATE_HURT =  NPC_STATE.emSTATE_BEGIN,
	emSTATE_WEAK,
	emSTATE_SLOWALL,
	emSTATE_BURN,
	emSTATE_STUN,

	/// <summary>
	/// These aliases share values with real members, so the series range covers hurt (0) to stun
	/// (4).
	/// </summary>
	emSTATE_SERISE_BEGIN = NPC_STATE.emSTATE_HURT,
	emSTATE_SERISE_END = NPC_STATE.emSTATE_STUN,

	/// <summary>
	/// Special states run from 5 (fixed) to 14 (float).
	/// </summary>
	emSTATE_SPECIAL_BEGIN = NPC_STATE.emSTATE_STUN + 1,
	emSTATE_FIXED = NPC_STATE.emSTATE_SPECIAL_BEGIN, //定身
    emSTATE_PALSY, //麻痹
    emSTATE_SLOWRUN, //减速跑步
    emSTATE_FREEZE, //冰冻
    emSTATE_CONFUSE, //混乱
    emSTATE_KNOCK, //镖击
    emSTATE_DRAG, //拉拽
    emSTATE_SILENCE, // 沉默
    emSTATE_ZHICAN, //致残
    emSTATE_FLOAT, // 漂浮
	emSTATE_SPECIAL_END = NPC_STATE.emSTATE_FLOAT,

	emSTATE_NUM		=  emSTATE_SPECIAL_END+1,//15 State manage, VERY IMPORTANT!

    /// <summary>
    /// The states from poison onward (15 to 19) lie past emSTATE_NUM, and emSTATE_ALLNUM is 20.
    /// </summary>
    emSTATE_POISON = emSTATE_NUM, //中毒
    emSTATE_HIDE,//隐身
    emSTATE_SHIELD,//护盾

    emSTATE_SUDDENDEATH, //秒杀
    emSTATE_IGNORETRAP, // 发出的伤害无视陷阱防护
    emSTATE_ALLNUM,
};

public enum NewbieGuideOperate
{
    none            = 0,
    closeAllUI      = 1,
    stopAuto        = 2,
    mainBattleUI    = 4,
    mainFunctionUI  = 8,
    topRightFunctionUI = 16,
    /// <summary>
    /// 0xFF sets all eight low bits, including three that have no named member.
    /// </summary>
    all = 0xFF,
}
