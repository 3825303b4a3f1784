
#region 活动日期类型

/// <summary>
/// Starts at 1, so a default 0 matches no date type.
/// </summary>
public enum eActDateType
{
	none = 1,	// 按时间段、时间间隔类型
	week = 2,	// 按周期类型
	dateTimePeriod = 3,	// 按日期时间段类型
    openServerLater = 4,//开服Day 以后才开放
}

#endregion
