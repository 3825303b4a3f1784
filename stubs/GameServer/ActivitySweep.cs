// Stands in for the game server's counted activities, their sweep and the activeness awards (not
// rebuilt): its own copy of the client's activity.txt row 12 (試煉副本: two times a day, counted
// as times left at task value (3157, 1); a sweep costs a Small Potion a time, else 50 money; 10
// activeness once done) and of activityawards.txt (award 1 at 10 activeness: a Great Potion; award 2
// at 20: an Iron Ore). An award's state goes to the client as task value (3158, award id): 1 to take,
// 2 taken. The script calls ActivityManagerCmd (actId, "SweepGame", times) and ("ApplySpicyAward",
// award id) are answered here; a sweep gives the dungeon's 2 Iron Ores a time and counts for the
// treasure hunt (ActTreasure.cs). Anything else is refused with a system notice.
using System;

partial class Role
{
    public DateTime SweepDay;
    public int TrialTimesLeft;
    public readonly System.Collections.Generic.HashSet<int> ValueAwardsTaken = new System.Collections.Generic.HashSet<int>();
}

partial class Game
{
    const int TrialActivity = 12, TrialGroup = 3157, TrialTimes = 2, TrialActiveValue = 10, SweepMoney = 50, ValueAwardGroup = 3158;
    // Award: id, activeness needed, genre, detail, particular, level.
    static readonly int[][] ValueAwards = { new[] { 1, 10, 17, 1, 2, 1 }, new[] { 2, 20, 22, 1, 1, 1 } };

    /// <summary>A new day gives the trial its times back and the awards again.</summary>
    void SyncActivityTimes()
    {
        if (mRole.SweepDay != DateTime.Today)
        {
            mRole.SweepDay = DateTime.Today;
            mRole.TrialTimesLeft = TrialTimes;
            mRole.ValueAwardsTaken.Clear();
        }
        SendTaskValue(TrialGroup, 1, mRole.TrialTimesLeft);
        foreach (int[] a in ValueAwards)
            SendTaskValue(ValueAwardGroup, a[0], mRole.ValueAwardsTaken.Contains(a[0]) ? 2 : Activeness() >= a[1] ? 1 : 0);
    }

    /// <summary>The activeness of the day: the trial's once its times are done.</summary>
    int Activeness()
    {
        return mRole.TrialTimesLeft == 0 ? TrialActiveValue : 0;
    }

    /// <summary>The sweep and the activeness award; false when the call is neither.</summary>
    bool ActivitySweep(object[] args)
    {
        if (args.Length == 3 && "SweepGame".Equals(args[1]))
        {
            lock (mWorld.Lock)
            {
                SyncActivityTimes();
                int times = Convert.ToInt32(args[2]);
                if (Convert.ToInt32(args[0]) != TrialActivity || times <= 0 || times > mRole.TrialTimesLeft)
                {
                    SystemNotice("沒有可掃蕩的次數");
                    return true;
                }
                BagItem potion = mRole.Items.Find(i => i.Room == RoomBag && i.Kind == FindKind(17, 1, 1, 1));
                int byItem = Math.Min(times, potion == null ? 0 : potion.Count);
                if (!ChangeMoney(-(times - byItem) * SweepMoney))
                {
                    SystemNotice("銀兩不足");
                    return true;
                }
                if (byItem > 0)
                    TakeItem(potion.Id, byItem);
                mRole.TrialTimesLeft -= times;
                GiveItem(22, 1, 1, 1, 2 * times);
                TreasureDone(2, times);
                SyncActivityTimes();
            }
            return true;
        }
        if (args.Length == 2 && "ApplySpicyAward".Equals(args[0]))
        {
            lock (mWorld.Lock)
            {
                SyncActivityTimes();
                int[] a = Array.Find(ValueAwards, v => v[0] == Convert.ToInt32(args[1]));
                if (a == null || mRole.ValueAwardsTaken.Contains(a[0]) || Activeness() < a[1] || !GiveItem((byte)a[2], (ushort)a[3], (ushort)a[4], (byte)a[5], 1))
                    SystemNotice("該獎勵不可領取");
                else
                {
                    mRole.ValueAwardsTaken.Add(a[0]);
                    SyncActivityTimes();
                }
            }
            return true;
        }
        return false;
    }
}
