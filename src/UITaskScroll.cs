/*
 * Shows a confirmation panel whose visible text is chosen by talk type, and sends the player's
 * answer to the server script CheckMySelect.
 */
using System;
using UnityEngine;

public class UITaskScroll : UIBase
{
    public GameObject mNameList;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        var data = info.mUIData as UITaskScrollData;
        var tt = data.szTalkType;
        // Only the child of mNameList whose name equals szTalkType stays active; if none matches,
        // all of them are hidden.
        for (int i = 0; i < mNameList.transform.childCount; i++)
        {
            var go = mNameList.transform.GetChild(i).gameObject;
            if (go.name == tt)
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    public override void OnClickEvent(GameObject go)
    {
        var bb = go.name.Split('_');
        switch (bb[0])
        {
            case "Close":
                Close();
                break;
            case "btn":
                // Button names are btn_ok and btn_cl. Ok sends 1, while cl stops auto tasking
                // first and then sends 2.
                switch (bb[1])
                {
                    case "ok":
                        Networking.RemoteProcedureCall.CallServerScript("CheckMySelect", 1);
                        Close();
                        break;

                    case "cl":
                        AutoTask.StopTask(false);
                        Networking.RemoteProcedureCall.CallServerScript("CheckMySelect", 2);
                        Close();
                        break;
                }
                break;
        }
    }


}
