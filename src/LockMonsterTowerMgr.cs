/*
 * Forwards tower actions to the server; each method makes one RepressionTowerCmd call whose first
 * argument names the subcommand.
 */
using Networking;


public class LockMonsterTowerMgr
{
   

    /// <summary>
    /// Task-value groups the UIs read: this one under task ids 1 and 2, TaskGroupId2 under each
    /// daily reward id.
    /// </summary>
    public static int TaskGroupId = 4438;
    public static int TaskGroupId2 = 4439;
    public static void Challenge()
    {
        RemoteProcedureCall.CallServerScript("RepressionTowerCmd", new object[] { "Challenge" });
    }

    public static void Exit()
    {
        RemoteProcedureCall.CallServerScript("RepressionTowerCmd", new object[] { "Exit" });
    }

    public static void GetReward(int nId)             //取
    {
        RemoteProcedureCall.CallServerScript("RepressionTowerCmd", new object[] { "GetLevelAward", nId });
    }

    //扫荡
    public static void DoSweep()
    {
        RemoteProcedureCall.CallServerScript("RepressionTowerCmd", new object[] { "Sweep" });
    }
}
