// Stands in for the game server's activities and weal (not rebuilt): the client's script calls
// ActivityManagerCmd ("ApplyServerActList"; actId, "EnterMap", map; actId, "Experience", task
// group) and WelfareItem ("randaward" / "getaward", the welfare item's id). The answers go back
// through the client's scripts: ActivityMgr.Instance.OnGetServerActList with the running
// activities' ids, the task value that marks an activity as seen, and
// ClientProxy.S2cWelfareItemNotify ("openui" when a welfare item is used, "randaward" with the
// award drawn). A role takes one weal award a day; a second draw the same day gets award 0 (none).
using System;
using System.Collections.Generic;

partial class Role
{
    public DateTime WealAwardDay;
    public readonly Dictionary<uint, int> WealDrawn = new Dictionary<uint, int>();
}

partial class Game
{
    // The activities of the client's activity.txt that run all day.
    static readonly int[] RunningActivities = { 1, 2, 3, 4, 5, 6, 7, 8, 9, XuanWuTaiActivity };
    // The welfare item (items.txt genre 17, detail 5) and its award pool's awards (welfareItem.txt).
    public static bool IsWelfareItem(ItemKind kind) { return kind.Genre == 17 && kind.Detail == 5; }
    // Award id: genre, detail, particular, level, count (the pool's rows of welfareItem.txt).
    static readonly int[][] WealAwards = { new[] { 1, 17, 1, 1, 1, 2 }, new[] { 2, 22, 1, 1, 1, 5 }, new[] { 3, 17, 1, 2, 1, 1 }, new[] { 4, 22, 1, 1, 1, 10 } };
    static readonly Random sWealRandom = new Random();

    [Script("ActivityManagerCmd")]
    void ActivityManagerCmd(object[] args)
    {
        if (ActivitySweep(args))
            return;
        if (args.Length == 1 && "ApplyServerActList".Equals(args[0]))
            SendScript("ActivityMgr.Instance.OnGetServerActList", string.Join(",", RunningActivities));
        else if (args.Length == 3 && "EnterMap".Equals(args[1]) && Convert.ToInt32(args[0]) == XuanWuTaiActivity)
            XuanWuTaiStart();
        else if (args.Length == 3 && "EnterMap".Equals(args[1]))
            ChangeWorld((ushort)Convert.ToInt32(args[2]), Role.BornX, Role.BornY);
        else if (args.Length == 3 && "Experience".Equals(args[1]))
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt((uint)Convert.ToInt32(args[0]) | (uint)Convert.ToInt32(args[2]) << 16).Int(1));
        else
            Console.WriteLine("[game] ActivityManagerCmd {0} from '{1}' not handled", string.Join(", ", args), mRole.Name);
    }

    /// <summary>The welfare item in the bag was used: the client opens its draw window.</summary>
    void UseWelfareItem(BagItem item)
    {
        int drawn;
        mRole.WealDrawn.TryGetValue(item.Id, out drawn);
        SendScript("ClientProxy.S2cWelfareItemNotify", new Dictionary<string, object> { { "msgtype", "openui" }, { "nId", (double)item.Id }, { "nGenId", (double)drawn } });
    }

    [Script("WelfareItem")]
    void WelfareItem(object[] args)
    {
        uint id = (uint)Convert.ToInt64(args[1]);
        lock (mWorld.Lock)
        {
            BagItem item = mRole.Items.Find(i => i.Id == id);
            if (item == null || !IsWelfareItem(item.Kind))
                return;
            if (mRole.WealAwardDay == DateTime.Today)
            {
                Console.WriteLine("[game] '{0}' has had its weal award today", mRole.Name);
                SendScript("ClientProxy.S2cWelfareItemNotify", new Dictionary<string, object> { { "msgtype", "randaward" }, { "nAwardId", 0.0 } });
                return;
            }
            if ("randaward".Equals(args[0]))
            {
                int award;
                if (!mRole.WealDrawn.TryGetValue(id, out award))
                    mRole.WealDrawn[id] = award = WealAwards[sWealRandom.Next(WealAwards.Length)][0];
                SendScript("ClientProxy.S2cWelfareItemNotify", new Dictionary<string, object> { { "msgtype", "randaward" }, { "nAwardId", (double)award } });
            }
            else if ("getaward".Equals(args[0]) && mRole.WealDrawn.TryGetValue(id, out int got))
            {
                mRole.WealAwardDay = DateTime.Today;
                mRole.WealDrawn.Remove(id);
                TakeItem(id, 1);
                int[] a = Array.Find(WealAwards, w => w[0] == got);
                GiveItem((byte)a[1], (ushort)a[2], (ushort)a[3], (byte)a[4], a[5]);
                Console.WriteLine("[game] '{0}' takes weal award {1}", mRole.Name, got);
            }
        }
    }
}
