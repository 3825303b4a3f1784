/*
 * Weapon variant of the wing system window: when a tracked tip closes it, it saves the open tab so
 * the base OpenWindow can restore it, and while open it redraws red points on each weapon
 * red-point message.
 */
using UnityEngine;

public class UIGodWeaponSystem : UIWingSystemBase
{
    protected override void OnNotifyUIClosedByTrack(string arg1)
    {

        UIManager.Instance.PushUITrackData(typeof(UIGodWeaponSystem).ToString(),
            arg1,
            new object[] { (this.baseWindow.curOpen) });
    }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        Messenger.AddListener("Key_WeaponRedPoint", OnUpdateWingRedPoint);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger.RemoveListener("Key_WeaponRedPoint", OnUpdateWingRedPoint);     
    }

    void OnUpdateWingRedPoint()
    {
        ShowRed();
    }
}
