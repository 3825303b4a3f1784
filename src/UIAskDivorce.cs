/*
 * Shows an incoming divorce request from the player named in UIAskDivorceData and answers it. OK
 * sends ApplyAcceptDivorce and Cancel sends ApplyRefuseDivorce, each with that name, and then the
 * window closes.
 */
using UnityEngine;

public class UIAskDivorce : UIBase
{
    public UIMainGeneralItem desc;
    private string mTargetName;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        var data = info.mUIData as UIAskDivorceData;
        // Without that data, the name and the text are left unchanged.
        if (data == null)
            return;
        mTargetName = data.szTargetName;

        desc.mDes.text = string.Format("{0}向你提出了離婚申請", mTargetName);
    }

    public override void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "Cancel":
                OnCancel();
                Close();
                break;
            case "OK":
                OnOk();
                Close();
                break;
        }
    }

    private void OnCancel()
    {
        Networking.RemoteProcedureCall.CallServerScript("RelationCoupleCmd", new object[]{"ApplyRefuseDivorce",mTargetName});
    }

    private void OnOk()
    {
        Networking.RemoteProcedureCall.CallServerScript("RelationCoupleCmd", new object[]{"ApplyAcceptDivorce",mTargetName});
    }
}
