/*
 * Shows one family group: its name, its leader, and its members in a scroll list with an online
 * count, plus an edit mode for expelling members. UpdateShow rebuilds the member list with the
 * leader first. The scroll's onUpdateItem callback, hooked in OnEnable, fills each row from that
 * list together with the edit flag. Expelling takes two steps: ExpelGroupMember remembers the id
 * and opens a confirmation box, and the answer comes back through
 * FamilyMsg_MsgBox_DissmissGroupMember to OnExpelGroupMember. Edit mode is switched by renaming
 * the button's parent, so OnClickEvent routes the next click to the opposite action.
 */
using FendeDex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UIFamilyGroupInfo : MonoBehaviour
{
    /// <summary>
    /// Leader first, when there is one, then the group's members; UpdateMemberItems reads rows from
    /// this list by index.
    /// </summary>
    private List<FamilyMember> groupMemberList = new List<FamilyMember>();
    public UILabel groupName;
    public UILabel leaderName;
    public UILabel memberListLabel;
    public GameObject haveMemberObj;
    public GameObject nonMemberObj;
    public GameObject notOpenObj;
    public ScrollViewExtension mScrollViewEx;
    public UILabel mOpenLevelLabel;
    public GameObject inviteGroupMemberBtn;
    public UILabel editGroupMemberBtnLb;
    private bool isInEdition;
    /// <summary>
    /// -1 means no expel is pending; it is set from the clicked row and cleared after any answer.
    /// </summary>
    private int _expelMemberId = -1;

    /// <summary>
    /// Broadcasts the flag so member rows can change their look, swaps the label, and renames the
    /// parent so its next click reaches ExitEdition.
    /// </summary>
    public void EditGroupMember()
    {
        this.isInEdition = true;
        Messenger<bool>.Broadcast("FamilyMsg_EditGroupMember", this.isInEdition);
        this.editGroupMemberBtnLb.text = StringsMgr.GetString("UIFamily_GroupEditBtnLb2");
        this.editGroupMemberBtnLb.transform.parent.name = "ExitEdition";
    }

    public void ExitEdition()
    {
        this.isInEdition = false;
        Messenger<bool>.Broadcast("FamilyMsg_EditGroupMember", this.isInEdition);
        this.editGroupMemberBtnLb.text = StringsMgr.GetString("UIFamily_GroupEditBtnLb1");
        this.editGroupMemberBtnLb.transform.parent.name = "EditGroupMember";
    }

    public void ExpelGroupMember(string arg)
    {
        // arg is the text after "expel_" in the clicked name, and int.Parse throws if it is not a
        // number. If no member has that id, the id stays stored but no box opens.
        this._expelMemberId = int.Parse(arg);
        FamilyMember member = FamilyManager.Instance.SelfFamily.GetMember(this._expelMemberId);
        if (member != null)
        {
            UIManager.Instance.ShowMessageBox(string.Format(StringsMgr.GetString("UIFamily_ExpelGroupMemberTip"), member.Name), "FamilyMsg_MsgBox_DissmissGroupMember", eBtnType.Both, "確定", "取消", StringsMgr.GetString("C_STR_CLAN_FIRETITLE"), null);
        }
    }

    public void OnClickEvent(GameObject argObj)
    {
        string[] strArray = argObj.name.Split(new char[] { '_' });
        if (strArray[0] == "expel")
        {
            this.ExpelGroupMember(strArray[1]);
        }
        else if (strArray[0] == "EditGroupMember")
        {
            this.EditGroupMember();
        }
        else if (strArray[0] == "ExitEdition")
        {
            this.ExitEdition();
        }
    }

    private void OnExpelGroupMember(bool state)
    {
        // Cleared whether or not the player confirmed, so a later answer cannot expel the same
        // member again.
        if (this._expelMemberId != -1)
        {
            if (state)
            {
                FamilyManager.Instance.ExpelGroupMember(this._expelMemberId);
            }
            this._expelMemberId = -1;
        }
    }

    protected void OnEnable()
    {
        ScrollViewExtension mScrollViewEx = this.mScrollViewEx;
        mScrollViewEx.onUpdateItem = (UnityAction<GameObject, int>)Delegate.Combine(mScrollViewEx.onUpdateItem, new UnityAction<GameObject, int>(this.UpdateMemberItems));
        // Each enable starts out of edit mode, which also broadcasts false to the rows.
        this.ExitEdition();
        Messenger<bool>.AddListener("FamilyMsg_MsgBox_DissmissGroupMember", new Callback<bool>(this.OnExpelGroupMember));
    }

    protected void OnDisable()
    {
        ScrollViewExtension mScrollViewEx = this.mScrollViewEx;
        mScrollViewEx.onUpdateItem = (UnityAction<GameObject, int>)Delegate.Remove(mScrollViewEx.onUpdateItem, new UnityAction<GameObject, int>(this.UpdateMemberItems));
        Messenger<bool>.RemoveListener("FamilyMsg_MsgBox_DissmissGroupMember", new Callback<bool>(this.OnExpelGroupMember));
    }

    private void UpdateMemberItems(GameObject arg, int index)
    {
        if (arg != null)
        {
            UIFamilyGroupMemberInfo memberInfo = arg.GetComponent<UIFamilyGroupMemberInfo>();
            if (memberInfo != null)
            {
                memberInfo.UpdateShow(this.groupMemberList[index], this.isInEdition);
            }
        }
    }

    public void UpdateShow(FamilyGroupData groupData)
    {
        // Released first so rows from a previously shown group are not left behind when this group
        // is closed or empty.
        this.mScrollViewEx.Release();
        // The group is open once the family level reaches openLevel; for example, openLevel 5 is
        // open at family level 5 but not at level 4.
        bool isOpen = groupData.openLevel <= FamilyManager.Instance.SelfFamily.Level;
        if (isOpen)
        {
            // A group with only a leader still counts as having members.
            bool show = (groupData.members.Count != 0) || (groupData.leader != null);
            if (show)
            {
                // When show is false, the previous list and labels are left untouched, but their
                // container is hidden below.
                this.groupMemberList.Clear();
                this.groupName.text = groupData.groupName;
                if (groupData.leader != null)
                {
                    this.leaderName.text = groupData.leader.Name;
                    this.groupMemberList.Add(groupData.leader);
                }
                else
                {
                    this.leaderName.text = "";
                }
                this.groupMemberList.AddRange(groupData.members);
                // Called after the list is filled because row updates index into groupMemberList.
                this.mScrollViewEx.Init(this.groupMemberList.Count, true);
                int onlineCount = 0;
                for (int i = 0; i < this.groupMemberList.Count; i++)
                {
                    FamilyMember member = this.groupMemberList[i];
                    if ((member != null) && (member.Online == 1))
                    {
                        onlineCount++;
                    }
                }
                // Only Online == 1 counts as online; with 3 of 5 online, the label reads "3/5".
                this.memberListLabel.text = string.Format("{0}/{1}", onlineCount, this.groupMemberList.Count);
            }
            this.haveMemberObj.SetActive(show);
            this.nonMemberObj.SetActive(!show);
            // The invite button appears only for the viewer's own group and with the invite right;
            // the edit button below likewise needs the viewer's own group and the dismiss right.
            show = FamilyHelper.CheckSelfMemberRight((int)FamilyRights.InviteMember) && (FamilyManager.Instance.SelfMember.GroupIdx == groupData.groupIndex);
            this.inviteGroupMemberBtn.SetActive(show);
            show = (FamilyManager.Instance.SelfMember.GroupIdx == groupData.groupIndex) && FamilyHelper.CheckSelfMemberRight((int)FamilyRights.DisMissGemberFrmClan);
            this.editGroupMemberBtnLb.transform.parent.gameObject.SetActive(show);
        }
        else
        {
            this.haveMemberObj.SetActive(false);
            this.nonMemberObj.SetActive(false);
            this.mOpenLevelLabel.text = string.Format(StringsMgr.GetString("UIFamily_GroupOpenLevel"), groupData.openLevel);
        }
        this.notOpenObj.SetActive(!isOpen);
    }
}
