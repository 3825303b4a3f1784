//灵兽坐骑总界面

using UnityEngine;
using UnityEngine.UI;

public class UIGodeRideSystem : UIBase
{
    public UIBaseWindow BaseWindow;
    public UIWingExBase MaskWardrobe;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        // The UI data is removed when the window closes.
        mIsRemoveUIData = true;

        BaseWindow.RefreshEvent = RefreshEvent;

        // Track data saved when this window was closed for another one takes precedence over the
        // passed UI data, and its first element is the tab to reopen.
        object[] objs = UIManager.Instance.PopUITrackCustomData(UIDefine.UIGodRideSystem);
        if (objs != null)
        {
            info.mUIData = new UIGodRideSystemData((eFunctionType)objs[0]);
        }
        UIGodRideSystemData data = info.mUIData as UIGodRideSystemData;
        if (data != null)
        {
            BaseWindow.Init(data.WhichOpen, false);
        }
        else
        {
            // Without data the window opens on the WingBase tab.
            BaseWindow.Init(eFunctionType.WingBase, false);
        }
        // These listeners are removed in CloseWindow; the two must stay paired so a closed window
        // gets no notifications.
        Messenger.AddListener("Key_GodRideNoticeTips", OnNoticeRedTips);
        Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        // Sets the tab red dots once on open; later updates come from the Key_GodRideNoticeTips
        // broadcast.
        OnNoticeRedTips();
    }

    private void RefreshEvent(eFunctionType type)
    {
        if(type == eFunctionType.WingBase)
        {
            MaskWardrobe.Init(eFunctionType.WingBase);
        }

    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger.RemoveListener("Key_GodRideNoticeTips", OnNoticeRedTips);
        Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
    }

    private void OnNoticeRedTips()
    {
        BaseWindow.SetFuncTipsState(eFunctionType.WingBase, WardrobeSetting.canActiveAndStarUp(KE_WardrobeType.emWARDROBE_HORSE) || UIWingExBase.ShowGhostBtnState(eFunctionType.WingBase));
        // Reads GodRideManager's cached upgrade flag, while the equipment tab's state is computed
        // on each call.
        BaseWindow.SetFuncTipsState(eFunctionType.WingGodUpgrade, GodRideManager.Instance.CanUpgrade);
        BaseWindow.SetFuncTipsState(eFunctionType.WingGodEquipGod, GodRideManager.Instance.RideEquipHasTips());
    }

    #region Track
    /// <summary>
    /// Track
    /// </summary>
    /// <param name="openUIName"></param>

    private void OnNotifyUIClosedByTrack(string openUIName)
    {
        if (!string.IsNullOrEmpty(openUIName))
        {
            // Saves the current tab under this window's name so OpenWindow can restore it through
            // PopUITrackCustomData.
            UIManager.Instance.PushUITrackData(UIDefine.UIGodRideSystem, openUIName, BaseWindow.curOpen);
        }
    }

    #endregion
}

public class UIGodRideSystemData : UIData
{
    public eFunctionType WhichOpen { get; private set; }
    /// <summary>
    /// Defaults to the WingBase tab when no function is given.
    /// </summary>
    public UIGodRideSystemData(eFunctionType openFunc = eFunctionType.WingBase)
    {
        this.WhichOpen = openFunc;
    }
}
