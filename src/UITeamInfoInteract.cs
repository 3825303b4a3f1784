/*
 * Popup of actions for one teammate. Open asks InteractBtnManager for the buttons allowed for that
 * player, places the popup beside the slot and plays its scale tween. OnClickEvent turns the
 * clicked button's name into an action, sends it with a parameter chosen by action type, closes
 * the popup and plays that action's sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITeamInfoInteract :UIInteractBase{

    private Teammate mCurTeammate;
    public void Open(UITeammateItem item)
    {
        if (item.CurTeammate != null)    
        {
            mCurTeammate = item.CurTeammate;        
            List<eInteractBtnType> list = InteractBtnManager.Instance.GetTeamBtnList(mCurTeammate.mPlayerName);
            // The popup stays hidden when no actions are allowed, and in that case its buttons and
            // position are not updated.
            gameObject.SetActive(list.Count>0);
            if (gameObject.activeSelf)
            {
                SetBtns(list);
                // Converts the slot's world position into the parent's local space, then offsets
                // it by (58, 24, -10) so the popup sits beside the slot.
                transform.localPosition = transform.parent.worldToLocalMatrix.MultiplyPoint3x4(item.transform.position)+new Vector3(58,24,-10);
                TweenScale ts = GetComponent<TweenScale>();
                ts.ResetToBeginning();
                ts.enabled = true;
            }
        }     
    }

    public void OnClickEvent(GameObject obj)
    {
        if (mCurTeammate != null)
        {
            string[] names = obj.name.Split('_');
            // The text after the first underscore must be an exact eInteractBtnType member name,
            // or Enum.Parse throws.
            eInteractBtnType btnType = (eInteractBtnType)System.Enum.Parse(typeof(eInteractBtnType), names[1]);
            object param=null;
            // Removing a member or handing over captaincy needs the Teammate object. Viewing
            // details gets a contact record marked online and closes the team window first. Every
            // other action gets just the player name.
            if (btnType == eInteractBtnType.TeamRemoveMem || btnType == eInteractBtnType.TeamMoveCaptain)
            {
                param = mCurTeammate;
            }
            else if (btnType == eInteractBtnType.Eib_Find)//查看面板
            {
                param = new RelationContactData
                {
                    abLevel = mCurTeammate.mHonorLevel,
                    faction = mCurTeammate.mFaction,
                    level = mCurTeammate.mLevel,
                    name = mCurTeammate.mPlayerName,
                    online = 1,
                };
                UIManager.Instance.CloseUI("UITeam", true);
            }
            else
            {
                param = mCurTeammate.mPlayerName;
            }
            InteractBtnManager.Instance.DoBtnEvent(btnType, param);
            Close();
            PlayAudio(btnType);
        }
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
        // Clearing the teammate makes later clicks do nothing until Open is called again.
        mCurTeammate = null;
    }
}
