
/// <summary>
/// Starts at 1, so 0 matches no map type.
/// </summary>
public enum eMapMainType
{
	MT_World_Map		= 1,	// 世界大地图
	MT_Dng				= 2,	// 副本
	MT_Act_Boss			= 3,	// 跨服boss活动
	MT_Act_Bronze		= 4,	// 铜雀台活动
	MT_Act_Climb		= 5,	// 攀登活动
	MT_PVP				= 6,	// PVP
	MT_PVP_Mul			= 7,	// 多人PVP
}
