// Stands in for the game server's change of job (not rebuilt): the change's three stages are task
// values 3501/2..4 (1 when done; the client's changejob table names the group and ids), the change
// itself is 3501/1 (UIChangeJob's ChangeJobTaskId in that group) and the role's job level is task value
// 7/1, each sent with PLAYER_TASKVALUE_SYNC 164 at log-in and when it changes. The script ChangeJobCmd
// "ApplyOneKeyComplete", which UIChangeJob sends, completes the current stage for ChangeJobStageCost
// money (refused without it); "ApplyChange" changes the job once all three stages are done (refused
// before).
using System;

partial class Role
{
    public int ChangeJobLevel, ChangeJobStagesDone;
}

partial class Game
{
    const int ChangeJobGroup = 7, ChangeJobStageGroup = 3501, ChangeJobStages = 3, ChangeJobStageCost = 10;

    [Script("ChangeJobCmd")]
    void ChangeJobCmd(object[] args)
    {
        string call = args[0] as string;
        bool done = false;
        lock (mWorld.Lock)
        {
            if (call == "ApplyOneKeyComplete")
                done = mRole.ChangeJobStagesDone < ChangeJobStages && ChangeMoney(-ChangeJobStageCost) && ++mRole.ChangeJobStagesDone > 0;
            else if (call == "ApplyChange")
                done = mRole.ChangeJobStagesDone == ChangeJobStages && ++mRole.ChangeJobLevel > 0;
            else
            {
                Console.WriteLine("[game] script ChangeJobCmd {0} from '{1}' not handled", call, mRole.Name);
                return;
            }
        }
        Console.WriteLine("[game] ChangeJobCmd {0} of '{1}': {2}", call, mRole.Name, done ? "done" : "refused");
        if (done)
            SyncChangeJob();
    }

    /// <summary>The stages done and the job level, at log-in and when they change.</summary>
    void SyncChangeJob()
    {
        for (int stage = 1; stage <= mRole.ChangeJobStagesDone; stage++)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(((uint)ChangeJobStageGroup << 16) | (uint)(stage + 1)).Int(1));
        if (mRole.ChangeJobLevel > 0)
        {
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(((uint)ChangeJobGroup << 16) | 1).Int(mRole.ChangeJobLevel));
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(((uint)ChangeJobStageGroup << 16) | 1).Int(1));
        }
    }
}
