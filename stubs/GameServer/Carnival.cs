// Stands in for the game server's seven-day carnival (its server side is a script): its own
// copy of the client's carnivaltask.txt and carnivalreward.txt. The role's creation time goes to the
// client as task value (group 2, task 2), each task's progress (the role's level, the tasks being of
// type 1, level) as (4419, task), a taken task award as (4419, task + 400) and the taken step boxes
// as the bits of (4419, 301), at the entry and after each award. The script call
// RequestCarnivalCmd ("ApplyGetAward", task; "ApplyGetBoxAward", step) gives a finished task's award
// or a step's box once the stars of the taken tasks reach it; anything else is refused.
using System;
using System.Collections.Generic;

partial class Role
{
    public DateTime Created = DateTime.Now;
    public readonly HashSet<int> CarnivalTasksTaken = new HashSet<int>();
    public int CarnivalSteps;
}

partial class Game
{
    const int CarnivalGroup = 4419, CarnivalTaken = 400, CarnivalStepTask = 301;
    // Task: id, level reached, stars, award genre, detail, particular, level, count.
    static readonly int[][] CarnivalTasks = { new[] { 1, 1, 1, 17, 1, 1, 1, 2 }, new[] { 2, 10, 2, 22, 1, 1, 1, 5 }, new[] { 3, 20, 1, 26, 1, 1, 1, 2 } };
    // Step: stars, award genre, detail, particular, level, count.
    static readonly int[][] CarnivalStepAwards = { new[] { 1, 17, 1, 2, 1, 1 }, new[] { 3, 26, 1, 1, 1, 2 } };

    void SyncCarnival()
    {
        SendTaskValue(2, 2, (int)new DateTimeOffset(mRole.Created).ToUnixTimeSeconds());
        foreach (int[] t in CarnivalTasks)
        {
            SendTaskValue(CarnivalGroup, t[0], mRole.Level);
            SendTaskValue(CarnivalGroup, t[0] + CarnivalTaken, mRole.CarnivalTasksTaken.Contains(t[0]) ? 1 : 0);
        }
        SendTaskValue(CarnivalGroup, CarnivalStepTask, mRole.CarnivalSteps);
    }

    [Script("RequestCarnivalCmd")]
    void RequestCarnivalCmd(object[] args)
    {
        int id = args.Length == 2 ? Convert.ToInt32(args[1]) : 0;
        bool done = false;
        lock (mWorld.Lock)
        {
            int[] t = Array.Find(CarnivalTasks, x => x[0] == id);
            if ("ApplyGetAward".Equals(args[0]) && t != null && mRole.Level >= t[1] && !mRole.CarnivalTasksTaken.Contains(id))
                done = GiveItem((byte)t[3], (ushort)t[4], (ushort)t[5], (byte)t[6], t[7]) && mRole.CarnivalTasksTaken.Add(id);
            int stars = 0;
            foreach (int[] x in CarnivalTasks)
                stars += mRole.CarnivalTasksTaken.Contains(x[0]) ? x[2] : 0;
            if ("ApplyGetBoxAward".Equals(args[0]) && id >= 1 && id <= CarnivalStepAwards.Length && stars >= CarnivalStepAwards[id - 1][0] && (mRole.CarnivalSteps & 1 << id) == 0)
            {
                int[] s = CarnivalStepAwards[id - 1];
                if (done = GiveItem((byte)s[1], (ushort)s[2], (ushort)s[3], (byte)s[4], s[5]))
                    mRole.CarnivalSteps |= 1 << id;
            }
        }
        Console.WriteLine("[game] '{0}' {1} carnival award {2} {3}", mRole.Name, done ? "takes" : "is refused", args[0], id);
        if (done)
            SyncCarnival();
    }
}
