// Stands in for the game server's maze treasure hunt (UIMiGongXunBao; its server side is a
// script): the script call ActMiGongCmd ("ApplyInfo", version; "ApplyContents", type; "ApplyXunBao";
// "ApplyXunBaoReward") is answered through ActivityMgr.Instance's OnActMiGongDataInfo (a free roll
// every 5 rolls of the server, 3 a day at most; the cost {currency 0, 10}: gold; the 10 tiles' items;
// the items shown), OnXunBaContents (the rolls of the server, the records), OnActMiGongXunBaoStep
// (0, or 1 when refused) and OnActMiGongXunBaoReward. A role has one free roll, then pays 10 gold; a
// roll (1-6, task value 4458/5) walks on from the tile reached (4458/2) when the client asks for the
// reward: the tile's item lands in the bag and its mark (4458/10 + tile) is set; past the last tile
// the walk starts again.
using System;
using System.Collections.Generic;

partial class World
{
    public readonly List<string> MiGongRecords = new List<string>();
}

partial class Role
{
    public int MiGongFree = 1, MiGongStep, MiGongRoll;
}

partial class Game
{
    const int MiGongGroup = 4458, MiGongTiles = 10, MiGongCost = 10;
    static readonly Random sMiGongRandom = new Random();

    static List<object> MiGongItem(int tile) { return new List<object> { 17.0, 1.0, tile % 3 == 2 ? 2.0 : 1.0, 1.0, (double)(tile % 3 == 2 ? 1 : 2) }; }

    [Script("ActMiGongCmd")]
    void ActMiGongCmd(object[] args)
    {
        switch (args[0] as string)
        {
            case "ApplyInfo":
                var tiles = new List<object>();
                for (int t = 1; t <= MiGongTiles; t++)
                    tiles.Add(MiGongItem(t));
                lock (mWorld.Lock)
                {
                    SendTaskValue(MiGongGroup, 3, mRole.MiGongFree);
                    SendTaskValue(MiGongGroup, 2, mRole.MiGongStep);
                    SendTaskValue(MiGongGroup, 5, mRole.MiGongRoll);
                }
                SendScript("ActivityMgr.Instance.OnActMiGongDataInfo", 5, 3, new List<object> { 0.0, (double)MiGongCost }, tiles,
                    new List<object> { MiGongItem(1), MiGongItem(2) });
                break;
            case "ApplyContents":
                lock (mWorld.Lock)
                    SendScript("ActivityMgr.Instance.OnXunBaContents", mWorld.MiGongRecords.Count, Convert.ToInt32(args[1]), new List<object>(mWorld.MiGongRecords));
                break;
            case "ApplyXunBao":
                bool rolled = false;
                lock (mWorld.Lock)
                    if (mRole.MiGongRoll == 0 && (mRole.MiGongFree > 0 || ChangeMoney(-MiGongCost, true)))
                    {
                        if (mRole.MiGongFree > 0)
                            SendTaskValue(MiGongGroup, 3, --mRole.MiGongFree);
                        SendTaskValue(MiGongGroup, 5, mRole.MiGongRoll = sMiGongRandom.Next(1, 7));
                        rolled = true;
                    }
                SendScript("ActivityMgr.Instance.OnActMiGongXunBaoStep", rolled ? 0 : 1);
                break;
            case "ApplyXunBaoReward":
                lock (mWorld.Lock)
                {
                    if (mRole.MiGongRoll == 0)
                        return;
                    int step = mRole.MiGongStep + mRole.MiGongRoll;
                    if (step > MiGongTiles)
                        step -= MiGongTiles;
                    List<object> item = MiGongItem(step);
                    GiveItem(17, 1, (ushort)(double)item[2], 1, (int)(double)item[4]);
                    mWorld.MiGongRecords.Add(string.Format("{0} 走到第{1}格", mRole.Name, step));
                    SendTaskValue(MiGongGroup, 10 + step, 1);
                    SendTaskValue(MiGongGroup, 2, mRole.MiGongStep = step);
                    SendTaskValue(MiGongGroup, 5, mRole.MiGongRoll = 0);
                }
                SendScript("ActivityMgr.Instance.OnActMiGongXunBaoReward");
                break;
        }
    }
}
