using UnityEngine;
using Networking;

/// <summary>
/// Family power transmitting (传功) and family practice for the Lua scripts: the requests go to the
/// family server script "FamilyCmd" (the first argument names the request), the server's answers
/// come back through the scripts into the callbacks here. While a session runs the player can
/// neither click NPCs nor move with the joystick.
/// </summary>
public class FamilyTransmitPower
{
    private static FamilyTransmitPower mInstance;
    public static FamilyTransmitPower Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new FamilyTransmitPower();
            }
            return mInstance;
        }
    }

    private const string ServerScript = "FamilyCmd";
    // Message box key of the "someone transmits power to me" question.
    private const string MsgKeyTransmitPowToMe = "FamilyMsg_TransmitPowToMe";

    // Who asked to transmit power to the player, kept until the player answers.
    private int mTargetType;
    private string mTargetName = "";
    private bool mRegistered;
    // What runs now ("傳功中" or "修煉中"); "" when nothing does.
    private string mSessionName = "";

    public void RegisterEvent()
    {
        if (mRegistered)
            return;
        mRegistered = true;
        UIManager.Instance.AddMessageBoxListener(MsgKeyTransmitPowToMe, OnAnswerTransmitPowToMe);
    }

    /// <summary>
    /// Asks the player, in a box counting down time_length seconds, whether target_name may
    /// transmit power to him; the answer goes back to the server with the target.
    /// </summary>
    public void TagetTransmitPowToMe(int target_type, string target_name, int time_length)
    {
        mTargetType = target_type;
        mTargetName = target_name;
        UIMsgBox.MsgBoxInfo info = new UIMsgBox.MsgBoxInfo();
        info.callback = MsgKeyTransmitPowToMe;
        info.msgType = eMessageType.CountDown;
        info.totalCountDownTime = time_length;
        info.intervarTime = 1;
        info.content = string.Format("{0}向你傳功，是否接受？", target_name);
        info.figerDefault = false;
        UIManager.Instance.ShowMessageBox(info);
    }

    private void OnAnswerTransmitPowToMe(bool agree)
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "ReplyTransmitPower", mTargetType, mTargetName, agree ? 1 : 0);
    }

    /// <summary>
    /// Clicks the main screen's switch button, as a tap on the ground does, so that the main
    /// screen leaves the fight buttons.
    /// </summary>
    public void SetUIMainClick()
    {
        UIMain uiMain = UIManager.Instance.mUIMain;
        if (uiMain != null && uiMain.mFunctionSwitchBtn != null)
        {
            uiMain.OnClickEvent(uiMain.mFunctionSwitchBtn);
        }
    }

    public void ImmediatelyFinshiTransmitPower()
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "ImmediatelyFinishTransmitPower");
    }

    public void BeginTransmitPower(float duration_sec)
    {
        BeginSession("傳功中", duration_sec);
    }

    public void AskTargetInfo(int x, int y)
    {
        RemoteProcedureCall.CallServerScript(ServerScript, "AskTargetInfo", x, y);
    }

    /// <summary>
    /// The server's end of a transmit: the session ends and data is shown, as a screen tip when
    /// format is 0, else in a message box.
    /// </summary>
    public void FinishTransmitPowerCallBack(int format, string data)
    {
        EndSession();
        if (string.IsNullOrEmpty(data))
            return;
        if (format == 0)
            UIManager.Instance.PushScreenTip(data);
        else
            UIManager.Instance.ShowMessageBox(data, "", eBtnType.Single);
    }

    public void ForbidPlayerClickAndMove(bool bForbid)
    {
        ClickNpcHandler.OpenHandler = !bForbid;
        UIJoystick.gStopJoystick = bForbid;
    }

    public void ShowErrorInfo(string str)
    {
        UIManager.Instance.PushScreenTip(str);
    }

    /// <summary>
    /// Sets the running session's time left to the server's.
    /// </summary>
    public void SyncTime(float time)
    {
        if (mSessionName.Length == 0)
            return;
        ShowSessionTime(mSessionName, time);
    }

    public void FamilyrPracticeBegin(float time)
    {
        BeginSession("修煉中", time);
    }

    public void FamilyPracticeFinish()
    {
        EndSession();
    }

    private void BeginSession(string name, float seconds)
    {
        ForbidPlayerClickAndMove(true);
        Npc npc = Player.me.GetNpc();
        Actor actor = npc != null ? npc.GetActor() : null;
        if (actor != null)
        {
            actor.Practice();
        }
        ShowSessionTime(name, seconds);
    }

    private void ShowSessionTime(string name, float seconds)
    {
        mSessionName = name;
        if (UIManager.Instance.mUIMain != null)
        {
            UIManager.Instance.mUIMain.StartAutoTweenLabel(string.Format("{0} {1}秒", name, Mathf.CeilToInt(seconds)));
        }
    }

    private void EndSession()
    {
        ForbidPlayerClickAndMove(false);
        mSessionName = "";
        if (UIManager.Instance.mUIMain != null)
        {
            UIManager.Instance.mUIMain.StopAutoTweenLabel(true);
        }
        Npc npc = Player.me.GetNpc();
        if (npc != null)
        {
            npc.DoStand();
        }
    }
}
