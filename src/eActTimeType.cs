
#region 活动时间类型

/// <summary>
/// unknow is 0 and is the default.
/// </summary>
public enum eActTimeType
{
	unknow,			// 未知

	timePeriod,		// 时间段			--> (当天/1天)		活动只开放单次，例：10:00——10:30，活动只开放这段时间，不再具有间隔功能

	timeInterval,	// 时间间隔			--> (当天/1天)		活动时间以时间间隔开放，例：10:00开，10:30开，10:00——10:30活动可参与，不会结束

	allways,		// 一直开放			--> (全天候)			活动永远开放，不间断

}

#endregion
