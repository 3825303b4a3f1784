/// <summary>
/// Client indexes of the activities under DCMainType.MINOR_TYPE_ACTIVITY. The funds are 8, 9 and
/// 10, as GrandceremonySettings.GetClientIndex and the fund tabs (SetTabName, UIInvestFund) number
/// them.
/// </summary>
public enum ActId
{
    NewJJFund = 8,
    NewZYFund = 9,
    NewZCFund = 10,
    DayRecharge = 11,
}
