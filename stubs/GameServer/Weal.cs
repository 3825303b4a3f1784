// Stands in for the game server's welfare (not rebuilt): the client's script call WealCmd
// ("ApplyWealList"; "ApplyReward", weal id) is answered with WealManager.OnWealData, the weals as
// rows {weal id, type, client index, name, begin time, award id, end time, flag} (flag 1 while the
// award waits), at the entry too. The daily sign-in weal (1) gives 2 Small Potions once a day; weal 2
// is the golden egg's (type 8, client index 1: GoldenEggMgr's), whose eggs GoldenEgg.cs answers; 3 the
// maze treasure hunt's (type 7, index 1: ActMiGongXunBaoMgr's; ActMiGong.cs); 4 and 5 the recharge weals
// (WealRecharge.cs); 35 the gold and silver tower's (type 3, index 7, award id 1: GoldAndSilverTowerMgr's;
// GoldSilverTower.cs); 6 the treasure hunt's (type 6, index 1: the activity window's treasure tab;
// ActTreasure.cs).
using System;
using System.Collections.Generic;

partial class Role
{
    public DateTime WealSignDay;
}

partial class Game
{
    const int SignInWeal = 1;

    [Script("WealCmd")]
    void WealCmd(object[] args)
    {
        if (args.Length == 2 && "ApplyReward".Equals(args[0]) && Convert.ToInt32(args[1]) == SignInWeal)
        {
            lock (mWorld.Lock)
            {
                if (mRole.WealSignDay == DateTime.Today)
                    Console.WriteLine("[game] '{0}' has had its sign-in weal today", mRole.Name);
                else if (GiveItem(17, 1, 1, 1, 2))
                {
                    mRole.WealSignDay = DateTime.Today;
                    TreasureDone(1, 1);
                }
            }
        }
        else if (WealRecharge(args) && !"ApplyWealList".Equals(args[0]))
            return;
        else if (!"ApplyWealList".Equals(args[0]))
        {
            Console.WriteLine("[game] WealCmd {0} from '{1}' not handled", string.Join(", ", args), mRole.Name);
            return;
        }
        SendWeals();
    }

    void SendWeals()
    {
        double day = (DateTime.Today - DateTime.UnixEpoch).TotalSeconds;
        var signIn = new List<object> { (double)SignInWeal, 1.0, 1.0, "每日簽到", day, 1.0, day + 86400, mRole.WealSignDay == DateTime.Today ? 0.0 : 1.0 };
        var goldenEgg = new List<object> { 2.0, 8.0, 1.0, "砸金蛋", day, 0.0, day + 7 * 86400, 0.0 };
        var maze = new List<object> { 3.0, 7.0, 1.0, "迷宮尋寶", day, 0.0, day + 7 * 86400, 0.0 };
        var goldSilverTower = new List<object> { 35.0, 3.0, 7.0, "聚寶閣", day, 1.0, day + 7 * 86400, 0.0 };
        var weals = new List<object> { signIn, goldenEgg, maze };
        weals.AddRange(RechargeWeals(day));
        weals.Add(goldSilverTower);
        weals.Add(new List<object> { 6.0, 6.0, 1.0, "大宋秘寶", day, 0.0, day + 7 * 86400, 0.0 });
        SendScript("WealManager.OnWealData", weals);
    }
}
