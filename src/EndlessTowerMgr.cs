/// <summary>
/// Each static method sends one command name to the server script "SkyTowerCmd". GetReward first
/// reads the player's task value at TaskGroupId, index 2, and requests the daily award only when
/// that value is above zero; otherwise it pushes a screen tip.
/// </summary>
public class EndlessTowerMgr
{
    public static int TaskGroupId = 4436;

    public static void Challenge()
    {
        Networking.RemoteProcedureCall.CallServerScript("SkyTowerCmd", "Challenge");
    }

    public static void ContinueChallenge()
    {
        Networking.RemoteProcedureCall.CallServerScript("SkyTowerCmd", "ContinueChallenge");
    }

    public static void Exit()
    {
        Networking.RemoteProcedureCall.CallServerScript("SkyTowerCmd", "Exit");
    }

    public static void GetReward()
    {
        int remainStar = Player.me.GetTaskValue(TaskGroupId, 2);
        if (remainStar > 0)
        {
            Networking.RemoteProcedureCall.CallServerScript("SkyTowerCmd", "GetDailyAward");
        }
        else
        {
            UIManager.Instance.PushScreenTip("還未挑戰過當前層級！");
        }
    }
}
