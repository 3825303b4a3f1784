// Stands in for the game server's wings (not rebuilt): the script WingCmd ("UpGradeLevel", autoBuy),
// which the client's script WAndGW.WingUpGradeLevel sends, raises the role's wing level by one for
// WingLevelCost money a level (level n costs n times it; the stand-in knows WingMaxLevel levels),
// syncs it as the task value 2113/1 (PLAYER_TASKVALUE_SYNC 164) and answers with the server script
// call WingManager.Instance.UpGradeResult (result, level, exp). Without the money it is refused.
using System;

partial class Role
{
    public int WingLevel;
}

partial class Game
{
    const uint WingLevelTask = (2113u << 16) | 1;
    const int WingLevelCost = 400, WingMaxLevel = 10;

    [Script("WingCmd")]
    void WingCmd(object[] args)
    {
        if (args[0] as string != "UpGradeLevel")
        {
            Console.WriteLine("[game] script WingCmd {0} from '{1}' not handled", args[0], mRole.Name);
            return;
        }
        bool raised;
        int level;
        lock (mWorld.Lock)
        {
            level = mRole.WingLevel;
            raised = level < WingMaxLevel && ChangeMoney(-(level + 1) * WingLevelCost);
            if (raised)
                level = ++mRole.WingLevel;
        }
        Console.WriteLine("[game] WingCmd UpGradeLevel of '{0}': {1}, level {2}", mRole.Name, raised ? "raised" : "refused", level);
        if (raised)
            SyncWing();
        SendScript("WingManager.Instance.UpGradeResult", raised, level, 0);
    }

    /// <summary>The role's wing level (task value 2113/1), at log-in and when it changes.</summary>
    void SyncWing()
    {
        if (mRole.WingLevel > 0)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(WingLevelTask).Int(mRole.WingLevel));
    }
}
