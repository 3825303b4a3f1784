/*
 * Hosts the role advance window through a UIBaseWindow component on the same object. OpenWindow
 * registers Init as its refresh callback and IsOpen as its check, which accepts every function
 * type, then starts it with the type taken from UIRoleAdvanceData. Only the talent layout type
 * refreshes the attribute panel.
 */
using UnityEngine;

public class UIRoleAdvance : UIBase
{
    public UIRoleAtt mRoleAtt;

    private UIRoleAdvanceData mUIData;
    private UIBaseWindow mBaseWindow;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        mUIData = info.mUIData as UIRoleAdvanceData;

        mBaseWindow = GetComponent<UIBaseWindow>();
        mBaseWindow.RefreshEvent = Init;
        mBaseWindow.CheckEvent = IsOpen;
        mBaseWindow.ShowModel(this, false);

        mBaseWindow.Init(mUIData.mWhichOpen);
    }

    private void Init(eFunctionType open) {
        if (open == eFunctionType.TalentLayout)
        {
            mRoleAtt.Refresh();
        }
    }

    private bool IsOpen(eFunctionType open) {
        return true;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        mBaseWindow.ResetModle();
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Buttons are matched on the part of the name before the first underscore, so closeBtn_x
        // also closes the window.
        string[] type = obj.name.Split('_');

        if (type[0].Equals("closeBtn"))
        {
            Close();
        }
    }
}

public class UIRoleAdvanceData : UIData
{
    public eFunctionType mWhichOpen;

    public UIRoleAdvanceData(eFunctionType open = eFunctionType.TalentLayout)
    {
        mWhichOpen = open;
    }
}
