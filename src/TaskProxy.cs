/*
 * Static entry points for task actions: a countdown confirm box for accepting the daily task,
 * forwarding a treasure map result, playing task audio by id, and stopping auto tasks.
 */
using UnityEngine;
using Networking;
public class TaskProxy
{
    /// <summary>
    /// pc上进入副本提示询问对话框
    /// </summary>
    public static void MsgBoxAcceptDailyTask(string title, string content, string ok, string cancel)
    {
        UIMsgBox.MsgBoxInfo info = new UIMsgBox.MsgBoxInfo();
        // This key matches the listener that DailyTaskMgr.ReadTaskData registers, which sends the
        // accept request on OK.
        info.callback = "Key_AccpetDailyTask";
        info.msgType = eMessageType.CountDown;
        info.totalCountDownTime = 9;
        info.intervarTime = 1;
        info.contentCallback = CaptainCallCallBackStr;
        info.titleStr = title;
        info.content = content;
        info.okBtnStr = ok;
        info.cancelBtnStr = cancel;
        info.figerDefault = false;
        UIManager.Instance.ShowMessageBox(info);
    }
    /// <summary>
    /// Appends the remaining whole seconds to the cancel text; for example, "Cancel" at 8.7 becomes
    /// "Cancel(8)".
    /// </summary>
    private static void CaptainCallCallBackStr(float time, ref string content, ref string strOk, ref string strCancel)
    {
        strCancel = string.Format("{0}({1})", strCancel, (int)time);
    }
    #region 百宝囊提交宝藏图
    public static void TreasureMapResult(int itemId, int type)
    {
        UITreasureMap.TreasureMapResult(itemId, type);
    }
    #endregion

    #region 任务音频
    public static void PlayTaskAudio(int nId)
    {
        // Ids come from the table loaded by TaskPlotManager.LoadPlotAudio; an unknown id is only
        // logged.
        TaskPlotAudio plot = TaskPlotManager.Instance.GetPlotAudio(nId);
        if (plot == null)
        {
            Debug.Log( "not found plot audio " + nId );
            return;
        }

        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayDialogAudio(plot.mAssetBundle, plot.mClipName, SoundEffectMgr.eDialogAduioType.Task);
    }

    #endregion
    public static void StopAutoTask()
    {
        AutoTask.StopTask(true);
    }
}
