/// <summary>
/// Task ids of the recharge activities that the server keeps: the daily recharge's group (the
/// recharge activities' group 4421), today's recharged amount and the state of each of today's
/// eleven tiers in it, and, in each fund's own task group, the fund bought and its last day
/// reached. The numbers are the client's and the server stand-in's agreement (README).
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
