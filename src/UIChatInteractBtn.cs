/*
 * Shows the fixed quick-action menu for a player named in chat and runs the chosen action. Open
 * stores the name and builds the buttons from GetChatBtnList. A click maps the button's object
 * name back to its type, passes only the name to DoBtnEvent, then closes the menu and clears the
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIChatInteractBtn : UIInteractBase
{
    private string mTargetName;

    #region Open/Close    

    public void Open(string targetName)
    {
        mTargetName = targetName;
        List<eInteractBtnType> btns = InteractBtnManager.Instance.GetChatBtnList(targetName);
        gameObject.SetActive(btns.Count > 0);
        if (btns.Count > 0)
        {
            SetBtns(btns);
        }
    }

    #endregion

    #region Events

    //按鈕事件
    public void OnClickEvent(GameObject obj)
    {
        if (!string.IsNullOrEmpty(mTargetName))
        {
            // Object names follow the btn_{type} pattern set by SetBtns, so btn_Chat gives Chat.
            string[] names = obj.name.Split('_');
            eInteractBtnType btnType = (eInteractBtnType)Enum.Parse(typeof(eInteractBtnType), names[1]);
            InteractBtnManager.Instance.DoBtnEvent(btnType, mTargetName);
            Close();
        }
    }

    #endregion

    #region 

    public override void Close()
    {
        base.Close();
        gameObject.SetActive(false);
        mTargetName = string.Empty;
    }

    #endregion
}
