// Stands in for the game server's recharge weals (its server side is a script): weal 4,
// the daily recharge (type 2, client index 11: UIDayRecharge), and weal 5, the mount fund (type 2, index
// 8: UIInvestFund), both shown in UIWeal. The day's tiers are task values of group 4421: today's
// recharged amount at 500 (0: no recharge is ever paid) and tier n's state at 500 + n (0 not reached,
// 1 reached, 2 taken); WealCmd ("ApplyGetTodayRewards", weal, tier) gives a reached tier's items. The
// fund: WealCmd ("Invest", 8, fund) (8, the fund's client index, is what UIInvestFund sends as its weal
// id) takes its cost in 銀幣 (bound money) and keeps the fund in group 4440 (the fund at 1, the days since the buy
// at 2, the buy day counting 1); each profit whose day is reached waits at
// its id in group 4441 (1) until WealCmd ("GetProfit", 8, day) gives it (0); the answers go to
// GrandceremonySettings.Instance's Invest_C2 and GetProfit_C2 (0 done, 1 refused).
using System;

partial class Role
{
    public DateTime DayRechargeDay, FundDay;
    public readonly int[] DayRechargeTaken = new int[DayRechargeTiers.Length];
    public int Fund;
    public readonly bool[] ProfitTaken = new bool[FundProfits.Length];

    // The stand-in's copies of dayrecharge.txt's day 1 (money; item) and profit_ride.txt (id, day; item).
    public static readonly int[][] DayRechargeTiers = { new[] { 0, 17, 1, 1, 1, 2 }, new[] { 60, 17, 1, 2, 1, 1 }, new[] { 300, 17, 1, 2, 1, 3 } };
    public static readonly int[][] FundProfits = { new[] { 1, 1, 17, 1, 1, 1, 2 }, new[] { 2, 2, 17, 1, 2, 1, 1 } };
}

partial class Game
{
    const int DayRechargeWeal = 4, FundWeal = 5, FundIndex = 8, DayRechargeGroup = 4421, FundGroup = 4440, ProfitGroup = 4441, FundCost = 100;

    // The rows of the recharge weals, for WealManager.OnWealData.
    object[] RechargeWeals(double day)
    {
        return new object[]
        {
            new System.Collections.Generic.List<object> { (double)DayRechargeWeal, 2.0, 11.0, "每日儲值", day, 0.0, day + 86400, 0.0 },
            new System.Collections.Generic.List<object> { (double)FundWeal, 2.0, 8.0, "坐騎基金", day, 0.0, day + 7 * 86400, 0.0 },
        };
    }

    /// <summary>Syncs today's recharge tiers and the fund's days; false when the call is none of theirs.</summary>
    bool WealRecharge(object[] args)
    {
        lock (mWorld.Lock)
        {
            if (mRole.DayRechargeDay != DateTime.Today)
            {
                mRole.DayRechargeDay = DateTime.Today;
                Array.Clear(mRole.DayRechargeTaken, 0, mRole.DayRechargeTaken.Length);
            }
            int weal = args.Length > 1 ? Convert.ToInt32(args[1]) : 0, n = args.Length > 2 ? Convert.ToInt32(args[2]) : 0;
            switch (args[0] as string)
            {
                case "ApplyGetTodayRewards":
                    if (weal != DayRechargeWeal || n < 1 || n > Role.DayRechargeTiers.Length || TierState(n - 1) != 1)
                        Console.WriteLine("[game] '{0}' cannot take daily recharge tier {1}", mRole.Name, n);
                    else if (GiveRewardItem(Role.DayRechargeTiers[n - 1]))
                        mRole.DayRechargeTaken[n - 1] = 1;
                    break;
                case "Invest":
                    bool bought = weal == FundIndex && n == 1 && mRole.Fund == 0 && ChangeMoney(-FundCost, Currency.BindMoney);
                    if (bought)
                    {
                        mRole.Fund = n;
                        mRole.FundDay = DateTime.Today;
                    }
                    SyncRecharge();
                    SendScript("GrandceremonySettings.Instance.Invest_C2", bought ? 0 : 1);
                    return true;
                case "GetProfit":
                    int i = Array.FindIndex(Role.FundProfits, p => p[1] == n);
                    bool got = weal == FundIndex && i >= 0 && ProfitState(i) == 1 && GiveRewardItem(Role.FundProfits[i], 2);
                    if (got)
                        mRole.ProfitTaken[i] = true;
                    SyncRecharge();
                    SendScript("GrandceremonySettings.Instance.GetProfit_C2", got ? 0 : 1);
                    return true;
                case "ApplyWealList":
                    break;
                default:
                    return false;
            }
            SyncRecharge();
            return true;
        }
    }

    int FundDays() { return mRole.Fund == 0 ? 0 : (DateTime.Today - mRole.FundDay).Days + 1; }

    // Today's recharge is 0: only a tier of no money is reached.
    int TierState(int tier) { return mRole.DayRechargeTaken[tier] == 1 ? 2 : Role.DayRechargeTiers[tier][0] <= 0 ? 1 : 0; }

    int ProfitState(int i) { return mRole.ProfitTaken[i] ? 2 : FundDays() >= Role.FundProfits[i][1] ? 1 : 0; }

    bool GiveRewardItem(int[] row, int from = 1)
    {
        return GiveItem((byte)row[from], (ushort)row[from + 1], (ushort)row[from + 2], (byte)row[from + 3], row[from + 4]);
    }

    void SyncRecharge()
    {
        SendTaskValue(DayRechargeGroup, 500, 0);
        for (int t = 0; t < Role.DayRechargeTiers.Length; t++)
            SendTaskValue(DayRechargeGroup, 501 + t, TierState(t));
        SendTaskValue(FundGroup, 1, mRole.Fund);
        SendTaskValue(FundGroup, 2, FundDays());
        for (int i = 0; i < Role.FundProfits.Length; i++)
            SendTaskValue(ProfitGroup, Role.FundProfits[i][0], ProfitState(i) == 1 ? 1 : 0);
    }
}
