// Stands in for the game server's treasure hunt of the activity window's treasure tab (not
// rebuilt): its weal is weal 6 (type 6, client index 1; Weal.cs), and its own copy of the client's
// dasongtask.txt: kind 1, the daily sign-in (once, 5 keys), kind 2, a sweep of the trial (twice, 5
// keys a time; ActivitySweep.cs); reward 1 at 5 keys (2 Small Potions), reward 2 at 15 (5 Iron Ores).
// The keys collected go to the client as task value (4456, 10), the times a kind was done as (4456,
// kind), a taken reward as (4456, 10 + reward id). The script call ActTreasureCmd ("ApplyData", 6, 1;
// "ApplyReward", reward id) is answered with ActivityMgr.Instance.OnActTreasureDataArrive (the keys,
// kind id → times left, reward id → 1 taken); a reward not reached or taken already is refused.
using System.Collections.Generic;

partial class Role
{
    public int TreasureKeys;
    public readonly Dictionary<int, int> TreasureKindsDone = new Dictionary<int, int>();
    public readonly HashSet<int> TreasureRewardsTaken = new HashSet<int>();
}

partial class Game
{
    const int TreasureGroup = 4456, TreasureKeysTask = 10;
    // Kind: id, times, keys a time.
    static readonly int[][] TreasureKinds = { new[] { 1, 1, 5 }, new[] { 2, 2, 5 } };
    // Reward: id, keys needed, genre, detail, particular, level, count.
    static readonly int[][] TreasureRewards = { new[] { 1, 5, 17, 1, 1, 1, 2 }, new[] { 2, 15, 22, 1, 1, 1, 5 } };

    /// <summary>A kind of the hunt done times more: its keys, up to its times.</summary>
    void TreasureDone(int kind, int times)
    {
        int[] k = System.Array.Find(TreasureKinds, t => t[0] == kind);
        mRole.TreasureKindsDone.TryGetValue(kind, out int done);
        times = System.Math.Min(times, k[1] - done);
        if (times <= 0)
            return;
        mRole.TreasureKindsDone[kind] = done + times;
        mRole.TreasureKeys += times * k[2];
        SendActTreasure();
    }

    void SendActTreasure()
    {
        var left = new Dictionary<int, int>();
        foreach (int[] k in TreasureKinds)
        {
            mRole.TreasureKindsDone.TryGetValue(k[0], out int done);
            left[k[0]] = k[1] - done;
            SendTaskValue(TreasureGroup, k[0], done);
        }
        var taken = new Dictionary<int, int>();
        foreach (int[] r in TreasureRewards)
        {
            taken[r[0]] = mRole.TreasureRewardsTaken.Contains(r[0]) ? 1 : 0;
            SendTaskValue(TreasureGroup, TreasureKeysTask + r[0], taken[r[0]]);
        }
        SendTaskValue(TreasureGroup, TreasureKeysTask, mRole.TreasureKeys);
        SendScript("ActivityMgr.Instance.OnActTreasureDataArrive", mRole.TreasureKeys, left, taken);
    }

    [Script("ActTreasureCmd")]
    void ActTreasureCmd(object[] args)
    {
        lock (mWorld.Lock)
        {
            if (args.Length == 2 && "ApplyReward".Equals(args[0]))
            {
                int[] r = System.Array.Find(TreasureRewards, t => t[0] == System.Convert.ToInt32(args[1]));
                if (r == null || mRole.TreasureRewardsTaken.Contains(r[0]) || mRole.TreasureKeys < r[1] || !GiveItem((byte)r[2], (ushort)r[3], (ushort)r[4], (byte)r[5], r[6]))
                    SystemNotice("該獎勵不可領取");
                else
                    mRole.TreasureRewardsTaken.Add(r[0]);
            }
            else if (!(args.Length == 3 && "ApplyData".Equals(args[0])))
            {
                System.Console.WriteLine("[game] ActTreasureCmd {0} from '{1}' not handled", string.Join(", ", args), mRole.Name);
                return;
            }
            SendActTreasure();
        }
    }
}
