/*
 * Shows a task reward dialog next to an NPC and sends the player's accept or ignore choice to the
 * server. OpenWindow reads the parameters into task mode or general mode, hides the main dialog,
 * fills the label and grid, and shows the NPC. Each button handler sends its request through
 * TaskManager and closes the window, and CloseWindow restores the main dialog.
 */
using UnityEngine;
using System;
using Engine;

[Obsolete]
public class UITaskAward : UITalkBase
{
    public UIGrid mTaskAwardGrid;
    // 任务奖励描述
    public UILabel mTaskDescLabel;
    // 任务id
    protected int mTaskId;
    // 提交的NPC TempID
    protected int mReferId;
    protected string mMsg;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        UITaskAwardData data = info.mUIData as UITaskAwardData;

        // 奖励
        if ((int)data.arrParams[0] == 0)
        {
            // A zero first parameter selects general mode, where the second parameter is read as a
            // string; any other value makes both parameters the task id and the refer id.
            mTaskId = 0;
            mReferId = 0;
            mMsg = (string)data.arrParams[1];
        }
        else
        {
            mTaskId = (int)data.arrParams[0];
            mReferId = (int)data.arrParams[1];
        }
        npcTempId = data.npcTempId;

        // 隐藏Main界面
        if (UIManager.Instance.mUIMain != null)
        {
            UIManager.Instance.mUIMain.DialogHide(true);
        }

        // 更新信息
        UpdateInfo();

        // 显示Npc
        ShowNpc();
        // Raised here and lowered in CloseWindow, so open and close must stay paired.
        ++Player.me.communication;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        // 显示Main界面
        if (UIManager.Instance.mUIMain != null)
        {
            UIManager.Instance.mUIMain.DialogHide(false);
        }
        --Player.me.communication;
    }

    /// <summary>
    /// 更新界面信息
    /// </summary>
    private void UpdateInfo()
    {
        // Only task mode fills the description and the award grid; in general mode UpdateInfo
        // leaves both untouched.
        if (mReferId != 0)
        {
            string strManName = TaskManager.Instance.GetManSubName(mReferId);
            mTaskDescLabel.text = string.Format("領取[ff00ff]{0}[-]任務的獎勵：", strManName);

            // 加载固定物品奖励
            TaskManager.Instance.GetTaskFixAward(mReferId);
            // Reposition re-lays the grid's children after the fixed award call.
            mTaskAwardGrid.Reposition();
        }
    }

    /// <summary>
    /// 響應接受事件
    /// </summary>
    private void OnAccept()
    {
        if (mTaskId != 0)
        {
            // Task mode sends reply 0 for accept; general mode sends its own request, also with 0.
            TaskManager.SendAward(mTaskId, mReferId, 0);
        }
        else
        {
            TaskManager.SendGeneralAward(0);
        }

        UIManager.Instance.CloseUI("UITaskAward", true);
    }

    /// <summary>
    /// 響應忽略事件
    /// </summary>
    private void OnIgnore()
    {
        if (mTaskId != 0)
        {
            // Ignore sends -1 only in task mode; in general mode it just closes the window.
            TaskManager.SendAward(mTaskId, mReferId, -1);
        }

        UIManager.Instance.CloseUI("UITaskAward", true);
    }

    public override void OnClickEvent(GameObject objChild)
    {
        switch (objChild.name)
        {
            case "btnAccept":
                {
                    this.OnAccept();
                }
                break;
            case "btnIgnore":
                {
                    this.OnIgnore();
                }
                break;
        }
    }
}
