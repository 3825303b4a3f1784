/// <summary>
/// What an item's timeOut means (Item.timeOutType): an absolute moment it runs out at, a cooldown,
/// or a total time (seconds) it lasts from now.
/// </summary>
public enum item_timeout_type
{
    Time_Absolute = 0,
    Time_CD = 1,
    Time_Total = 2,
}
