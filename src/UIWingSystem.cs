/*
 * Wing system window that keeps its red point current while it is open. It subscribes to the
 * red-point message when opened and unsubscribes when closed.
 */
using UnityEngine;

public class UIWingSystem : UIWingSystemBase
{
    protected override void OnNotifyUIClosedByTrack(string arg1)
    {
        // Stores this window's name together with the current baseWindow.curOpen value as UI track
        // data.
        UIManager.Instance.PushUITrackData("UIWingSystem", arg1, new object[] { baseWindow.curOpen });
    }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        Messenger.AddListener("Key_WingRedPoint", OnUpdateWingRedPoint);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Pairs with the subscription made in OpenWindow, so a closed window stops reacting to
        // red-point broadcasts.
        Messenger.RemoveListener("Key_WingRedPoint", OnUpdateWingRedPoint);
    }

    private void OnUpdateWingRedPoint()
    {
        ShowRed();
    }
}
