/// <summary>
/// Explicit from 1 to 7.
/// </summary>
public enum emSYNC_PLAYER_VALUE
{
	SPV_MLJH_MONEY				=	1,	// 魔龙绝户坑活动-金币
	SPV_ACH_GLORY				=	2,	// 成就-荣誉
    SPV_VIP_TIME                =   3,  // VIP剩余时间(在剩余时间间隔点同步)
    SPV_CHARM_VALUE             =   4,  // 魅力值
    SPV_CHARM_LEVEL             =   5,  // 魅力等级
    SPV_VIP_LEVEL               =   6,  // vip等级
    SPV_VIP_EXP                 =   7,  // vip经验
};
