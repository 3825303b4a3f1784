// Stands in for the game server's personal boss and small world bosses (the boss fights are not rebuilt: the wolf
// of Combat.cs stands in). The stand-in keeps its own copies of the client's singleworldboss.txt (1: level 1, COST 10 of
// currency 3, 金幣) and smallworldboss.txt rows (1: level 1, back 300 s after its death; 2: level 90, 600 s), all on map
// 1102 (agreed), and per small boss who killed it last. A monster killed on a living small boss's map by a role of its
// level or above kills that boss.
// - SingleWorldBossCmd "ApplyIn" index: a role of the boss's level with entries left today (task value 3193/100 counts
//   them; 2 a day below VIP 8, as WorldBossSetting.PERSONALBOSS_MAXCOUNT) pays the cost and goes to the boss's map.
// - WorldBossCmd "GetSmallBossState": WorldBossProxy.s2cGetSmallBossState {index: {szKillerName, bLive, nReviveTime
//   (the time it is back)}}; "ApplyInSmallBoss" index: a role of the boss's level with entries left today (3 a day,
//   task value 3119/12 counts them, as WorldBossSmallItem) goes to the boss's map.
// Entries are synced at the entry to the world; a refusal is a line on the system channel.
using System;
using System.Collections.Generic;

partial class World
{
    public readonly string[] SmallBossKiller = new string[3];
    public readonly DateTime[] SmallBossBack = new DateTime[3];
}

partial class Role
{
    public int PersonalBossEntries, SmallBossEntries;
}

partial class Game
{
    const int PersonalBossGroup = 3193, PersonalBossEnter = 100, PersonalBossMax = 2, SmallBossGroup = 3119, SmallBossCount = 12, SmallBossMax = 3;
    // Index, level, map, revive seconds of the client's smallworldboss.txt.
    static readonly (int Index, int Level, int Map, int Revive)[] SmallBosses = { (1, 1, 1102, 300), (2, 90, 1102, 600) };
    // Index, level, map, cost in money of the client's singleworldboss.txt.
    static readonly (int Index, int Level, int Map, int Cost)[] PersonalBosses = { (1, 1, 1102, 10) };

    bool SmallBossLives(int index)
    {
        return mWorld.SmallBossKiller[index] == null || DateTime.Now >= mWorld.SmallBossBack[index];
    }

    /// <summary>A monster the role killed (in the world's lock): a living small boss of its map and level falls.</summary>
    void SmallBossKilled()
    {
        foreach (var b in SmallBosses)
            if (b.Map == mRole.MapId && mRole.Level >= b.Level && SmallBossLives(b.Index))
            {
                mWorld.SmallBossKiller[b.Index] = mRole.Name;
                mWorld.SmallBossBack[b.Index] = DateTime.Now.AddSeconds(b.Revive);
            }
    }

    /// <summary>WorldBossCmd's small boss verbs (in the world's lock); false for the others.</summary>
    bool SmallBossCmd(object[] args)
    {
        if (args[0] as string == "GetSmallBossState")
        {
            var states = new Dictionary<double, object>();
            foreach (var b in SmallBosses)
                states[b.Index] = new Dictionary<string, object> { { "szKillerName", mWorld.SmallBossKiller[b.Index] ?? "" }, { "bLive", SmallBossLives(b.Index) },
                    { "nReviveTime", SmallBossLives(b.Index) ? 0.0 : new DateTimeOffset(mWorld.SmallBossBack[b.Index]).ToUnixTimeSeconds() } };
            SendScript("WorldBossProxy.s2cGetSmallBossState", states);
            return true;
        }
        if (args[0] as string != "ApplyInSmallBoss")
            return false;
        var boss = Array.Find(SmallBosses, b => b.Index == Convert.ToInt32(args[1]));
        string refusal = boss.Index == 0 ? "沒有此首領" : mRole.Level < boss.Level ? "等級不足，無法進入" : mRole.SmallBossEntries >= SmallBossMax ? "今日挑戰次數已用完" : null;
        if (refusal != null)
        {
            SystemNotice(refusal);
            return true;
        }
        SendTaskValue(SmallBossGroup, SmallBossCount, ++mRole.SmallBossEntries);
        ChangeWorld((ushort)boss.Map, Role.BornX, Role.BornY);
        Console.WriteLine("[game] '{0}' enters small boss {1}", mRole.Name, boss.Index);
        return true;
    }

    [Script("SingleWorldBossCmd")]
    void SingleWorldBossCmd(object[] args)
    {
        lock (mWorld.Lock)
        {
            var boss = Array.Find(PersonalBosses, b => b.Index == Convert.ToInt32(args.Length > 1 ? args[1] : 0));
            string refusal = args[0] as string != "ApplyIn" || boss.Index == 0 ? "沒有此首領" : mRole.Level < boss.Level ? "等級不足，無法進入"
                : mRole.PersonalBossEntries >= PersonalBossMax ? "今日挑戰次數已用完" : !ChangeMoney(-boss.Cost) ? "金幣不足" : null;
            if (refusal != null)
            {
                SystemNotice(refusal);
                return;
            }
            SendTaskValue(PersonalBossGroup, PersonalBossEnter, ++mRole.PersonalBossEntries);
            ChangeWorld((ushort)boss.Map, Role.BornX, Role.BornY);
            Console.WriteLine("[game] '{0}' enters personal boss {1}", mRole.Name, boss.Index);
        }
    }

    /// <summary>At the entry: the role's entries of the personal and the small bosses today.</summary>
    void SyncSmallBoss()
    {
        SendTaskValue(PersonalBossGroup, PersonalBossEnter, mRole.PersonalBossEntries);
        SendTaskValue(SmallBossGroup, SmallBossCount, mRole.SmallBossEntries);
    }
}
