/*
 * Shows the interaction button menu for a teammate picked by position and sends the clicked
 * button's action to InteractBtnManager. Open resolves the teammate and lays out the buttons and
 * arrow. OnClickEvent builds the argument for the chosen action, and Close hides the menu and
 * forgets the teammate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIMainTeamInteract : UIInteractBase
{
    public GameObject mArrowObj;

    Teammate mCurTeammate;

    public void Open(int index)
    {
        //判断位置
        int offsetIdx = 0; ;
        // The index counts teammates other than the local player, starting at 1. With a team of
        // [me, A, B], index 1 picks A and index 2 picks B.
        if (index >= 0 && index < TeamMgr.Instance.Teammates.Count)
        {
            for (int i = 0; i < TeamMgr.Instance.Teammates.Count; i++)
            {
                Teammate cur = TeamMgr.Instance.Teammates[i];
                if (cur.mPlayerId != Player.me.nId)
                {
                    offsetIdx++;
                }
                if (offsetIdx == index)
                {
                    mCurTeammate = cur;
                    break;
                }
            }
        }
        List<eInteractBtnType> teamBtns = InteractBtnManager.Instance.GetTeamBtnList(mCurTeammate.mPlayerName);
        // The menu is shown only when the manager offers at least one button for this teammate.
        this.gameObject.SetActive(teamBtns.Count > 0);
        if (teamBtns.Count > 0)
        {
            SetBtns(teamBtns);
            // The arrow's y cancels the menu's own offset and then steps down one grid cell per
            // position. Position 1 sits at -localY, and position 3 sits two cells lower.
            mArrowObj.transform.localPosition = Vector3.up * (-this.transform.localPosition.y - (offsetIdx - 1) * mBtnGrid.cellHeight);
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        if (mCurTeammate != null)
        {
            // Button names take the form prefix_TypeName, and the part after the first underscore
            // is parsed as an eInteractBtnType.
            string[] strTypes = obj.name.Split('_');
            eInteractBtnType type = (eInteractBtnType)Enum.Parse(typeof(eInteractBtnType), strTypes[1]);

            object temparg = null;

            // Team-apply actions get the teammate itself. Add-friend gets a contact built from the
            // teammate's fields and marked online. Every other action gets only the player name.
            if (type == eInteractBtnType.ETeamApply2Owner
                || type == eInteractBtnType.ETeamApply2Free)
            {
                temparg = mCurTeammate;
            }
            else if (type == eInteractBtnType.EAddFriend)
            {
                var contact = new RelationContactData();
                contact.abLevel = mCurTeammate.mHonorLevel;
                contact.faction = mCurTeammate.mFaction;
                contact.level = mCurTeammate.mLevel;
                contact.name = mCurTeammate.mPlayerName;
                contact.online = 1;
                temparg = contact;
            }
            else
            {
                temparg = mCurTeammate.mPlayerName;
            }

            InteractBtnManager.Instance.DoBtnEvent(type, temparg);
            // Close clears mCurTeammate, so the argument has to be built before this call; the
            // audio plays after the menu has closed.
            Close();
            PlayAudio(type);
        }
    }

    public virtual void Close()
    {
        this.gameObject.SetActive(false);
        mCurTeammate = null;
    }
}
