
/// <summary>
/// eCount is 2; it counts the activities and must stay after the last one.
/// </summary>
public enum eActivityID
{
	unknown = -1,							// 未知（错误）

	eActivity_1 = 0,
	eActTongParty	= 1,					//帮派舍利塔

	eCount,									// 总活动数目
}
