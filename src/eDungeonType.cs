
#region 副本类型

/// <summary>
/// DT_Max is the count of types and must stay last.
/// </summary>
public enum eDungeonType
{
	DT_Common = 0,		//普通副本
	DT_Elite,			//精英副本

	DT_Boss,			//boss副本
	DT_Act_Boss,        // 跨服boss
	DT_Act_Bronze,		//活动铜雀台
	DT_Act_Convoy,      //活动仗钢护梭
	DT_PVP_Arena,		//PVP竞技场
	DT_PVE_ProtectHoard,// 采集战场 保卫宝藏
	DT_PVP_Mul,			//多人PVP竞技场
	DT_PVE_Mul,			//多人PVE竞技场
	DT_PVE_Faction,		//main战场
	DT_PVE_MoneyDungeon,//发财副本
	DT_PVP_Faction,		//PVP main战场
	DT_PVP_RealTime,	//随机战场
	DT_PVP_Wild,		//野外副本
    DT_PVP_WorldBoss,   //世界BOSS

	DT_Max,//副本个数
}

#endregion
