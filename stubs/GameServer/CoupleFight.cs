// Stands in for the game server's couples' dungeon (its server side is a script, its fights are not rebuilt).
// The script call CoupleFightCmd, which UICoupleFight and UISettlement's couple fight panel send:
// ApplyEnter (dungeon id) takes a married role and its partner, both online, at the dungeon's level and with an
// attempt left today (2 a day: the task value 2113/32 counts the attempts used, synced at the entry too), into the
// dungeon (map 1102, agreed). With no fight here, the dungeon is cleared ClearSeconds later: each of the two gets the
// dungeon's award and uses an attempt, and UISettlement opens on its couple fight panel (OpenUITextProto2 {nType 3,
// nRewardLevel: 1 when the pair's power, 100 a level, reaches the dungeon's RecommendBp, else 2, tbRewards
// {{6 (an item), genre, detail, particular, level, count}}}). ApplyLeave (UISettlement closing) takes the role back to
// where it entered from. ApplySweep (dungeon id) clears the dungeon for the role alone, from the dungeon's sweep level:
// an attempt for its award. The dungeons are the stand-in's copy of couplefight.txt and couplefightlaward.txt.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

partial class Role
{
    public DateTime CoupleFightDay;
    public int CoupleFightsUsed;
    /// <summary>The map, x and y the role entered the couples' dungeon from; null outside it.</summary>
    public int[] CoupleFightFrom;
}

partial class Game
{
    const uint CoupleFightTask = (2113u << 16) | 32;
    const int CoupleFightsADay = 2, CoupleFightMap = 1102, ClearSeconds = 3, SettlementCoupleFight = 3, RewardItem = 6;
    // id, NeedLevel, RecommendBp, SweepNeedLevel, then the award: genre, detail, particular, level, count.
    static readonly int[][] CoupleFights = { new[] { 1, 0, 200, 1, 17, 1, 1, 1, 2 }, new[] { 2, 20, 4000, 30, 17, 1, 2, 1, 1 } };

    static int CoupleFightsToday(Role role)
    {
        return role.CoupleFightDay == DateTime.Today ? role.CoupleFightsUsed : 0;
    }

    void SyncCoupleFight() { Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(CoupleFightTask).Int(CoupleFightsToday(mRole))); }

    [Script("CoupleFightCmd")]
    void CoupleFightCmd(object[] args)
    {
        string what = args[0] as string;
        if (what != "ApplyEnter" && what != "ApplySweep" && what != "ApplyLeave")
        {
            Console.WriteLine("[game] CoupleFightCmd {0} from '{1}' not handled", what, mRole.Name);
            return;
        }
        lock (mWorld.Lock)
        {
            int[] fight = args.Length > 1 ? Array.Find(CoupleFights, f => f[0] == Convert.ToInt32(args[1])) : null;
            Role partner = mRole.RelationList(Couple).Count > 0 ? mRole.RelationList(Couple)[0] : null;
            Game other = partner != null ? mWorld.FindOnline(partner.Name) : null;
            string refused = what == "ApplyLeave" ? null : fight == null ? "沒有這個副本"
                : what == "ApplySweep" ? (CoupleFightsToday(mRole) >= CoupleFightsADay ? "今日剩餘次數不足" : mRole.Level < fight[3] ? "等級不足" : null)
                : mRole.CoupleState != Married || other == null ? "需與線上的伴侶一同進入"
                : Math.Max(CoupleFightsToday(mRole), CoupleFightsToday(partner)) >= CoupleFightsADay ? "今日剩餘次數不足"
                : Math.Min(mRole.Level, partner.Level) < fight[1] ? "等級不足" : mRole.CoupleFightFrom != null ? "已在副本中" : null;
            Console.WriteLine("[game] CoupleFightCmd {0}{1} of '{2}': {3}", what, fight != null ? " " + fight[0] : "", mRole.Name, refused ?? "done");
            if (refused != null)
                SendScript("UIManager.Instance.PushScreenTip", refused);
            else if (what == "ApplySweep")
                ClearCoupleFight(fight, 1);
            else if (what == "ApplyEnter")
            {
                Game[] pair = { this, other };
                int rating = 100 * (mRole.Level + partner.Level) >= fight[2] ? 1 : 2;
                foreach (Game g in pair)
                {
                    g.mRole.CoupleFightFrom = new[] { g.mRole.MapId, g.mRole.X, g.mRole.Y };
                    g.ChangeWorld(CoupleFightMap, Role.BornX, Role.BornY);
                }
                Task.Delay(ClearSeconds * 1000).ContinueWith(_ =>
                {
                    lock (mWorld.Lock)
                        foreach (Game g in pair)
                            if (g.mRole.CoupleFightFrom != null && mWorld.FindOnline(g.mRole.Name) == g)
                                g.ClearCoupleFight(fight, rating);
                });
            }
            else if (what == "ApplyLeave" && mRole.CoupleFightFrom != null)
            {
                int[] from = mRole.CoupleFightFrom;
                mRole.CoupleFightFrom = null;
                ChangeWorld((ushort)from[0], from[1], from[2]);
            }
        }
    }

    /// <summary>The dungeon cleared: its award, an attempt used, and (in the dungeon) the settlement window.</summary>
    void ClearCoupleFight(int[] fight, int rating)
    {
        mRole.CoupleFightsUsed = CoupleFightsToday(mRole) + 1;
        mRole.CoupleFightDay = DateTime.Today;
        GiveItem((byte)fight[4], (ushort)fight[5], (ushort)fight[6], (byte)fight[7], fight[8]);
        SyncCoupleFight();
        Console.WriteLine("[game] '{0}' clears the couples' dungeon {1}: {2} attempts used today", mRole.Name, fight[0], mRole.CoupleFightsUsed);
        if (mRole.CoupleFightFrom != null)
            SendScript("UIManager.Instance.OpenUITextProto2", "UISettlement", new Dictionary<string, object> { { "nType", SettlementCoupleFight },
                { "nRewardLevel", rating }, { "tbRewards", new List<object> { new List<object> { RewardItem, fight[4], fight[5], fight[6], fight[7], fight[8] } } } });
    }
}
