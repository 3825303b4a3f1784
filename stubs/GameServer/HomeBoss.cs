// Stands in for the game server's home bosses, the boss lair's floors (the bosses' fights are not rebuilt: the
// wolf of Combat.cs that stands near the role stands in). The stand-in keeps its own copy of the client's
// homeworldboss.txt rows (1: level 1, floor 1; 2: level 90, floor 2; both on map 1101's neighbour 1102, agreed) and, per
// boss, who killed it last; a killed boss is back after its TIME seconds (300, 600). A monster killed on a living home
// boss's map by a role of the boss's level or above kills that boss. WorldBossCmd "GetHomeBossState" [floor] is answered
// with WorldBossProxy.s2cGetHomeBossState {index: {szKillerName, bLive, nReviveTime (the time it is back)}} for the
// floor's bosses (all without one). The role's passes of the floors are task values 3122/floor (the time each ends), synced at the entry too.
// "ApplyInHomeBoss" index lets a role of the boss's level in: free at VIP 3 (FREECOST) or while its floor's pass runs,
// else for the COSTITEM ticket (agreed: Iron Ore, 1 on floor 1, 2 on floor 2) or, with too few, COST (10 or 20 of
// currency 3, 金幣: the role's money), which buys a pass of PassSeconds; the role goes to the boss's map (its born place:
// the client's boss panel walks it to the boss) and, with a pass, the server opens UIHomeWBTips on its countdown (UIHomeWBTipsData {nShowType 1, nVal: the pass's end}). When the
// pass ends the role still on the boss's map is put out at the starting town's born place.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

partial class World
{
    public readonly string[] HomeBossKiller = new string[3];
    public readonly DateTime[] HomeBossBack = new DateTime[3];
}

partial class Role
{
    /// <summary>The end of the role's pass of each floor (unix seconds).</summary>
    public readonly long[] HomeBossPass = new long[3];
    /// <summary>The floor the role last entered.</summary>
    public int HomeBossFloor;
}

partial class Game
{
    const int HomeBossGroup = 3122, HomeBossFreeVip = 3, PassSeconds = 1800;
    // Index, level, map, place, revive seconds, floor, tickets and money of the client's homeworldboss.txt.
    static readonly (int Index, int Level, int Map, int X, int Y, int Revive, int Floor, int Tickets, int Cost)[] HomeBosses =
        { (1, 1, 1102, 32, 32, 300, 1, 1, 10), (2, 90, 1102, 40, 40, 600, 2, 2, 20) };

    bool HomeBossLives(int index)
    {
        return mWorld.HomeBossKiller[index] == null || DateTime.Now >= mWorld.HomeBossBack[index];
    }

    /// <summary>A monster the role killed (in the world's lock): a living home boss of its map and level falls.</summary>
    void HomeBossKilled()
    {
        foreach (var b in HomeBosses)
            if (b.Map == mRole.MapId && mRole.Level >= b.Level && HomeBossLives(b.Index))
            {
                mWorld.HomeBossKiller[b.Index] = mRole.Name;
                mWorld.HomeBossBack[b.Index] = DateTime.Now.AddSeconds(b.Revive);
                Console.WriteLine("[game] '{0}' kills home boss {1}; back at {2}", mRole.Name, b.Index, mWorld.HomeBossBack[b.Index]);
            }
    }

    /// <summary>WorldBossCmd's home boss verbs (in the world's lock).</summary>
    void HomeBossCmd(object[] args)
    {
        string cmd = args[0] as string;
        int arg = args.Length > 1 ? Convert.ToInt32(args[1]) : 0;
        if (cmd == "GetHomeBossState")
        {
            var states = new Dictionary<double, object>();
            foreach (var b in HomeBosses)
                if (arg == 0 || arg == b.Floor)
                    states[b.Index] = new Dictionary<string, object> { { "szKillerName", mWorld.HomeBossKiller[b.Index] ?? "" }, { "bLive", HomeBossLives(b.Index) },
                        { "nReviveTime", HomeBossLives(b.Index) ? 0.0 : new DateTimeOffset(mWorld.HomeBossBack[b.Index]).ToUnixTimeSeconds() } };
            SendScript("WorldBossProxy.s2cGetHomeBossState", states);
        }
        else if (cmd == "ApplyInHomeBoss" && Array.Exists(HomeBosses, b => b.Index == arg))
            EnterHomeBoss(Array.Find(HomeBosses, b => b.Index == arg));
        else
            Console.WriteLine("[game] WorldBossCmd {0} from '{1}' not handled", string.Join(", ", args), mRole.Name);
    }

    void EnterHomeBoss((int Index, int Level, int Map, int X, int Y, int Revive, int Floor, int Tickets, int Cost) b)
    {
        ItemKind ticket = Kinds.Find(k => k.Name == "Iron Ore");
        bool free = mRole.VipLevel >= HomeBossFreeVip || mRole.HomeBossPass[b.Floor] > Now;
        bool tickets = CountInBag(ticket) >= b.Tickets;
        bool paid = !free && mRole.Level >= b.Level && (tickets || ChangeMoney(-b.Cost));
        if (mRole.Level < b.Level || !(free || paid))
        {
            Console.WriteLine("[game] '{0}' is refused home boss {1}", mRole.Name, b.Index);
            return;
        }
        if (paid && tickets)
            TakeFromBag(ticket, b.Tickets);
        if (paid)
            mRole.HomeBossPass[b.Floor] = Now + PassSeconds;
        long pass = mRole.HomeBossPass[b.Floor];
        mRole.HomeBossFloor = b.Floor;
        SendTaskValue(HomeBossGroup, b.Floor, (int)pass);
        ChangeWorld((ushort)b.Map, Role.BornX, Role.BornY);
        if (mRole.VipLevel >= HomeBossFreeVip)
            return;
        SendScript("UIManager.Instance.OpenUITextProto2", "UIHomeWBTips", new Dictionary<string, object> { { "nShowType", 1.0 }, { "nVal", (double)pass } });
        PutOutAtPassEnd();
    }

    /// <summary>At the entry: the role's passes, and its put-out at the end of the pass of the floor it is on.</summary>
    void SyncHomeBoss()
    {
        foreach (var b in HomeBosses)
            SendTaskValue(HomeBossGroup, b.Floor, (int)mRole.HomeBossPass[b.Floor]);
        if (mRole.HomeBossFloor > 0 && mRole.VipLevel < HomeBossFreeVip)
            PutOutAtPassEnd();
    }

    void PutOutAtPassEnd()
    {
        Role role = mRole;
        int floor = role.HomeBossFloor, map = Array.Find(HomeBosses, b => b.Floor == floor).Map;
        Task.Delay((int)Math.Max(0, role.HomeBossPass[floor] - Now) * 1000).ContinueWith(_ =>
        {
            lock (mWorld.Lock)
                if (mWorld.FindOnline(role.Name) == this && role.MapId == map && role.HomeBossFloor == floor && role.HomeBossPass[floor] <= Now)
                    ChangeWorld(1101, Role.BornX, Role.BornY);
        });
    }
}
