/*
 * Marks entry into play by closing the connection tip and saving the last login info. On exit it
 * sets the frame rate to 30, stops the main UI's tweened label and shows the loading screen at
 * full progress.
 */
using UnityEngine;

public class InGameState : GameState
{
    private UICamera.MouseOrTouch mLastTouch;

    private int mLastFrame;

    public override void OnEnter()
    {
        UIManager.Instance.CloseConnectTips();
        ServerLstMgr.Instance.WriteLastLoginInfo();
    }

    public override void OnExit()
    {
        Application.targetFrameRate = 30;
        UIManager.Instance.mUIMain.StopAutoTweenLabel(true);
        if (SceneLoading.Instance)
        {
            SceneLoading.Instance.EnableLoading();
            SceneLoading.Instance.SetFakeProgress(1f);
        }
    }
}
