// Stands in for the game server's gold and silver tower (its server side is a script). The tower is weal 35
// (type 3, client index 7, award id 1: Weal.cs sends it), whose prizes are the stand-in's own copy of the client's
// goldsilvertower.txt (award 1, day 1; floors 1-3 of three prizes, the third rare) and goldsilvertowercost.txt (one draw:
// free once a day, its next free time at task value 4426/16, else 10 of currency 3, 金幣: the role's money; ten draws:
// 90). The script call GoldSilverTowerCmd "ApplyRoll", count draws prizes of the role's floor: one is answered with
// GoldSilverTower.OnRoll {prize id} (sc/lua/GoldSilverTower.lua) and given on "ApplyAward"; ten are given at once and
// answered with GoldAndSilverTowerMgr.Instance.OnGotPrizeList {prize ids}. A rare prize takes the role a floor up (at
// most 3), sent as task value 4426/15, which UIGoldAndSilverTower reads; at the entry too.
using System;
using System.Collections.Generic;

partial class Role
{
    public int GoldFloor = 1, GoldPrize;
    public long GoldFreeTime;
}

partial class Game
{
    const int GoldGroup = 4426, GoldFloorTask = 15, GoldFreeTask = 16, GoldFloors = 3;

    // Prize id: floor, item (genre, detail, particular, level), count, rare.
    static readonly (int Id, int Floor, byte G, ushort D, ushort P, byte L, int Count, bool Rare)[] GoldPrizes =
    {
        (1, 1, 17, 1, 1, 1, 1, false), (2, 1, 22, 1, 1, 1, 2, false), (3, 1, 17, 1, 1, 1, 3, true),
        (4, 2, 17, 1, 1, 1, 2, false), (5, 2, 22, 1, 1, 1, 3, false), (6, 2, 17, 1, 2, 1, 1, true),
        (7, 3, 17, 1, 1, 1, 3, false), (8, 3, 22, 1, 1, 1, 4, false), (9, 3, 17, 1, 2, 1, 2, true),
    };

    void SyncGoldSilverTower()
    {
        SendTaskValue(GoldGroup, GoldFloorTask, mRole.GoldFloor);
        SendTaskValue(GoldGroup, GoldFreeTask, (int)mRole.GoldFreeTime);
    }

    [Script("GoldSilverTowerCmd")]
    void GoldSilverTowerCmd(object[] args)
    {
        var prizes = new List<object>();
        lock (mWorld.Lock)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            int count = args.Length > 1 ? Convert.ToInt32(args[1]) : 0;
            if ("ApplyRoll".Equals(args[0]) && count == 1 && mRole.GoldPrize == 0 && (mRole.GoldFreeTime < now || ChangeMoney(-10)))
            {
                if (mRole.GoldFreeTime < now)
                    mRole.GoldFreeTime = new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeSeconds();
                mRole.GoldPrize = DrawGoldPrize();
                prizes.Add((double)mRole.GoldPrize);
            }
            else if ("ApplyRoll".Equals(args[0]) && count == 10 && ChangeMoney(-90))
                for (int i = 0; i < count; i++)
                {
                    int id = DrawGoldPrize();
                    GiveGoldPrize(id);
                    prizes.Add((double)id);
                }
            else if ("ApplyAward".Equals(args[0]) && mRole.GoldPrize > 0)
            {
                GiveGoldPrize(mRole.GoldPrize);
                mRole.GoldPrize = 0;
            }
            else
            {
                Console.WriteLine("[game] '{0}' is refused the gold and silver tower ({1})", mRole.Name, string.Join(", ", args));
                return;
            }
        }
        Console.WriteLine("[game] '{0}' is answered in the gold and silver tower ({1}): floor {2}", mRole.Name, string.Join(", ", args), mRole.GoldFloor);
        SyncGoldSilverTower();
        if (prizes.Count == 1)
            SendScript("GoldSilverTower.OnRoll", prizes);
        else if (prizes.Count > 1)
            SendScript("GoldAndSilverTowerMgr.Instance.OnGotPrizeList", prizes);
    }

    int DrawGoldPrize()
    {
        var floor = Array.FindAll(GoldPrizes, p => p.Floor == mRole.GoldFloor);
        return floor[Random.Shared.Next(floor.Length)].Id;
    }

    void GiveGoldPrize(int id)
    {
        var p = Array.Find(GoldPrizes, x => x.Id == id);
        GiveItem(p.G, p.D, p.P, p.L, p.Count);
        RecordDraw(false, p.G, p.D, p.P, p.L, p.Count);
        if (p.Rare && mRole.GoldFloor < GoldFloors)
            mRole.GoldFloor++;
    }
}
