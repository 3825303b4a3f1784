// Stands in for the game server's treasure hunting (its server side is a script): the script
// call RequestrandawardCmd ("ApplyAward", type) draws from its own copy of the client's
// randawardname.txt (kinds 1-4, any job and level) and answers TreasureHuntingProxy.ApplyAward_S2c
// (0 and the kinds drawn; -1 when the gold is short). The types are the Lua RandAward's: type 1 one
// draw, free once a day (its next free time at task value 4426/11), else 10 gold; type 2 ten draws
// for 90, type 3 fifty for 400. Each draw gives its kind's item and an Iron Ore (RandAward.GetFreeItem);
// the draws counted go to tasks 1 (luck) and 2.
using System;

partial class Game
{
    const int RandAwardGroup = 4426;
    // Kind: genre, detail, particular, level, count.
    static readonly int[][] RandAwardKinds = { new[] { 17, 1, 1, 1, 2 }, new[] { 22, 1, 1, 1, 5 }, new[] { 26, 1, 1, 1, 1 }, new[] { 17, 1, 2, 1, 1 } };
    // Type: draws, cost.
    static readonly int[][] RandAwardTypes = { new[] { 1, 10 }, new[] { 10, 90 }, new[] { 50, 400 } };
    static readonly Random sRandAward = new Random();

    [Script("RequestrandawardCmd")]
    void RequestrandawardCmd(object[] args)
    {
        int type = args.Length == 2 && "ApplyAward".Equals(args[0]) ? Convert.ToInt32(args[1]) : 0;
        if (type < 1 || type > RandAwardTypes.Length)
            return;
        var kinds = new System.Collections.Generic.List<object>();
        lock (mWorld.Lock)
        {
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            bool free = type == 1 && mRole.RandAwardNextFree <= now;
            if (!free && !ChangeMoney(-RandAwardTypes[type - 1][1], true))
            {
                SendScript("TreasureHuntingProxy.ApplyAward_S2c", -1, new System.Collections.Generic.List<object>());
                return;
            }
            if (free)
                SendTaskValue(RandAwardGroup, 11, mRole.RandAwardNextFree = now + 86400);
            for (int n = 0; n < RandAwardTypes[type - 1][0]; n++)
            {
                int kind = sRandAward.Next(RandAwardKinds.Length);
                int[] k = RandAwardKinds[kind];
                GiveItem((byte)k[0], (ushort)k[1], (ushort)k[2], (byte)k[3], k[4]);
                RecordDraw(true, (byte)k[0], (ushort)k[1], (ushort)k[2], (byte)k[3], k[4]);
                GiveItem(22, 1, 1, 1, 1);
                kinds.Add((double)(kind + 1));
            }
            mRole.RandAwardDraws += kinds.Count;
            SendTaskValue(RandAwardGroup, 1, mRole.RandAwardDraws);
            SendTaskValue(RandAwardGroup, 2, mRole.RandAwardDraws);
        }
        Console.WriteLine("[game] '{0}' draws {1} treasure", mRole.Name, kinds.Count);
        SendScript("TreasureHuntingProxy.ApplyAward_S2c", 0, kinds);
    }
}

partial class Role
{
    public int RandAwardNextFree, RandAwardDraws;
}
