using UnityEngine;
using Networking;

/// <summary>
/// The lucky wheel (运营转盘活动) for the Lua scripts. The scripts set the weal id and the task
/// groups of the activity; draws, tickets and awards are asked of the welfare server script
/// "WealCmd" with the weal id first, as the funds are, and the server's answers come back through
/// the callbacks, which tell the wheel's window under the Key_TurnTable* keys.
/// </summary>
public class TurnTableProxy
{
    /// <summary>Task group of the tickets' tasks (their progress).</summary>
    public static int BaseLuckyGroupId;
    public static int GetRewardCountGroupId;
    public static int HasRewardCountGroupId;
    public static int RandItemGetedGroupId;
    public static int LuckyWealId;

    private const string ServerScript = "WealCmd";

    public static int GetTicketTaskProcess(int taskId)
    {
        return Player.me.GetTaskValue(BaseLuckyGroupId, taskId);
    }

    /// <summary>
    /// Goes where the ticket's task is done: the link of its row in "luckylotteryconditions".
    /// </summary>
    public static void OnGotoTask(int taskId)
    {
        string link = Singleton<TurnTableSetting>.Instance.GetConditionLink(taskId);
        if (string.IsNullOrEmpty(link))
        {
            Debug.LogWarning("TurnTableProxy: no link for task " + taskId);
            return;
        }
        OpenFuncLink.OnClick(link);
    }

    public static void DrawALottery()
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "DrawALottery", LuckyWealId);
    }

    public static void DoGetAward(int pos, int award)
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "GetAward", LuckyWealId, pos, award);
    }

    public static void DoGetTicket(int taskId, int param, int posID)
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "GetTicket", LuckyWealId, taskId, param, posID);
    }

    /// <summary>
    /// done 0 is success: the wheel stops at posID on the award iRef.
    /// </summary>
    public static void DrawALotteryCallBack(int done, int iRef, int posID)
    {
        if (done == 0)
        {
            Messenger<int, int>.Broadcast(Messenger.Key_TurnTableDrawCallBack, iRef, posID, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            UIManager.Instance.PushScreenTip("抽獎失敗");
        }
    }

    public static void GetTicketCallBack(int done)
    {
        if (done == 0)
        {
            UIManager.Instance.PushScreenTip("領取成功");
            Messenger.Broadcast(Messenger.Key_TurnTableGetTicketCallBack, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            UIManager.Instance.PushScreenTip("領取失敗");
        }
    }

    public static void GetAwardCallBack(int done)
    {
        if (done == 0)
        {
            UIManager.Instance.PushScreenTip("領取成功");
            Messenger.Broadcast(Messenger.Key_TurnTableGetAwardCallBack, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            UIManager.Instance.PushScreenTip("領取失敗");
        }
    }
}
