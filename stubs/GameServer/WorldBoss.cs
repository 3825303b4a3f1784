// Stands in for the game server's world bosses (the boss fights are not rebuilt: the wolf of Combat.cs stands in).
// The stand-in keeps its own copy of the client's WorldBoss.txt rows (1: level 1, 2: level 90; both on map 1101, agreed)
// and, per boss, who killed it last; a killed boss is back at its next refresh time (TIME: 12:00 and 20:00 for boss 1,
// 12:00 for boss 2). A monster killed on a living boss's map by a role of the boss's level or above kills that boss.
// The script call WorldBossCmd "GetBossState" is answered with WorldBossProxy.s2cGetBossState {index: {szKillerName,
// bLive}}, "GetRedTipsState" with WorldBossProxy.s2cGetRedTipsState {1 while a boss of the role's level lives, else 0}.
using System;
using System.Collections.Generic;

partial class World
{
    public readonly string[] BossKiller = new string[3];
    public readonly DateTime[] BossBack = new DateTime[3];
}

partial class Game
{
    // Index, level, map, refresh hours of the client's WorldBoss.txt.
    static readonly (int Index, int Level, int Map, int[] Hours)[] WorldBosses = { (1, 1, 1101, new[] { 12, 20 }), (2, 90, 1101, new[] { 12 }) };

    bool BossLives(int index)
    {
        return mWorld.BossKiller[index] == null || DateTime.Now >= mWorld.BossBack[index];
    }

    /// <summary>A monster the role killed: counted (WuHuiGu's score), a HongMeng monster of its map goes, and a living boss of its map and level falls.</summary>
    void MonsterKilled()
    {
        lock (mWorld.Lock)
        {
            mRole.MonsterKills++;
            HongMengKilled();
            HomeBossKilled();
            SmallBossKilled();
            foreach (var b in WorldBosses)
                if (b.Map == mRole.MapId && mRole.Level >= b.Level && BossLives(b.Index))
                {
                    DateTime back = DateTime.Today.AddDays(1).AddHours(b.Hours[0]);
                    foreach (int h in b.Hours)
                        if (DateTime.Today.AddHours(h) > DateTime.Now && DateTime.Today.AddHours(h) < back)
                            back = DateTime.Today.AddHours(h);
                    mWorld.BossKiller[b.Index] = mRole.Name;
                    mWorld.BossBack[b.Index] = back;
                    Console.WriteLine("[game] '{0}' kills world boss {1}; back at {2}", mRole.Name, b.Index, back);
                }
        }
    }

    [Script("WorldBossCmd")]
    void WorldBossCmd(object[] args)
    {
        string cmd = args[0] as string;
        lock (mWorld.Lock)
        {
            if (cmd == "GetBossState")
            {
                var states = new Dictionary<double, object>();
                foreach (var b in WorldBosses)
                    states[b.Index] = new Dictionary<string, object> { { "szKillerName", BossLives(b.Index) ? "" : mWorld.BossKiller[b.Index] }, { "bLive", BossLives(b.Index) } };
                SendScript("WorldBossProxy.s2cGetBossState", states);
            }
            else if (cmd == "GetRedTipsState")
                SendScript("WorldBossProxy.s2cGetRedTipsState", new List<object> { Array.Exists(WorldBosses, b => mRole.Level >= b.Level && BossLives(b.Index)) ? 1.0 : 0.0 });
            else if (cmd.Contains("HomeBoss"))
                HomeBossCmd(args);
            else if (!SmallBossCmd(args))
                Console.WriteLine("[game] WorldBossCmd {0} from '{1}' not handled", string.Join(", ", args), mRole.Name);
        }
    }
}
