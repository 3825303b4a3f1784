/// <summary>
/// Task ids of the daily recharge (its group, today's amount, each tier's state) and of a fund's
/// own group (bought, last day reached).
/// </summary>
public enum RechargeTask
{
    alreadyChoose = 1,
    lastday = 2,
    TodayCharge = 500,
    TodayCharge1 = 501,
    TodayCharge2 = 502,
    TodayCharge3 = 503,
    TodayCharge4 = 504,
    TodayCharge5 = 505,
    TodayCharge6 = 506,
    TodayCharge7 = 507,
    TodayCharge8 = 508,
    TodayCharge9 = 509,
    TodayCharge10 = 510,
    TodayCharge11 = 511,
    TaskGroup = 4421,
}
