/*
 * One row in a group invite list. Init shows a member's level, name and position, and disables the
 * invite button if the id is already in InviterMember.mIndexs, which the rows share.
 * OnClickInviteItem adds the id to that collection, sends the invite by name and disables the
 * button, so the row stays disabled when it is initialised again.
 */
using FendeDex;
using System;
using UnityEngine;

public class UIFamilyGroupInviteInfo : UIFamilyMemberBaseInfo
{
    public UILabel mMemberNameLabel;
    public UILabel mMemberLvLabel;
    public UILabel mMemberPositionLabel;
    public UIFamilyInviteMember InviterMember;
    private FamilyMember mMember;

    public void Init(FamilyMember rMember)
    {
        this.mMember = rMember;
        this.mMemberLvLabel.text = rMember.Level.ToString();
        this.mMemberNameLabel.text = rMember.Name;
        this.mMemberPositionLabel.text = FamilyHelper.GetFamilyPostionDesc(rMember.Position);
        if (this.InviterMember.mIndexs.Contains(rMember.Id))
        {
            // The disabled component and black tint mark a member who has already been invited.
            this.mMemberInviteBtn.enabled = false;
            this.mMemberInviteBtn.GetComponentInChildren<UISprite>().color = Color.black;
        }
        else
        {
            this.mMemberInviteBtn.enabled = true;
            this.mMemberInviteBtn.GetComponentInChildren<UISprite>().color = Color.white;
        }
    }

    public void OnClickInviteItem()
    {
        this.InviterMember.mIndexs.Add(this.mMember.Id);
        FamilyManager.Instance.InviteGroupMember(this.mMember.Name);
        this.mMemberInviteBtn.enabled = false;
        this.mMemberInviteBtn.GetComponentInChildren<UISprite>().color = Color.black;
    }
}
