/*
 * The family's squad page. Squad data is built lazily from SelfFamily into _mGroupDatas and pushed
 * into the matching UIFamilyGroupInfo slots. FamilyMsg_FamilyDataChange empties that cache, and
 * FamilyMsg_RefreshMainPage redraws from it. Clicks are routed by object name to expel all, quit,
 * or rename. An invite sub-page lists members who are in no squad, are not squad leaders and have
 * the invite right.
 */
using FendeDex;
using System.Collections.Generic;
using UnityEngine;


public class UIFamilyGroupList : UIFamilyPageInfo
{
    /// <summary>
    /// Cache with one entry per squad; entry i is squad i + 1. Empty means it must be rebuilt.
    /// </summary>
    private List<FamilyGroupData> _mGroupDatas = new List<FamilyGroupData>();

    [SerializeField]
    private UIFamilyGroupInfo[] groupInfos;
    [SerializeField]
    private UIInput mGroupNameInput;
    [SerializeField]
    private GameObject mInviteMemberPage;

    /// <summary>
    /// Rebuilt each time the invite page opens; scroll item idx indexes it directly.
    /// </summary>
    private List<FamilyMember> _mCanInviteMemberList = new List<FamilyMember>();

    public override void OpenPage()
    {
        // Clearing first forces RefreshPage to rebuild from current family data on every open.
        MemberDataChange();
        RefreshPage();
    }

    public override void OnClickEvent(GameObject argObj)
    {
        var name = argObj.name;
        // Click names other than these three do nothing.
        switch (name)
        {
            case "fireAll":
                ExpelGroupMembers();
                break;
            case "quit":
                QuitGroup();
                break;
            case "changeName":
                ChangeGroupName();
                break;
        }
    }

    void OnEnable()
    {
        RegMsg();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegMsg();
        // Hides the invite sub-page so it is closed when the page is next enabled.
        CloseInvitePage();
    }

    #region 邀请

    /// <summary>
    /// 打开邀请界面
    /// </summary>
    public void OpenInvitePage()
    {
        CachedMemberData();
        InitScrollContent(_mCanInviteMemberList.Count);
        mInviteMemberPage.SetActive(true);
    }

    /// <summary>
    /// 查找可邀请人员
    /// </summary>
    private void CachedMemberData()
    {
        // Squads are numbered from 1 in CachedGroupMemberData, so GroupIdx 0 marks a member
        // outside every squad.
        _mCanInviteMemberList.Clear();
        var family = FamilyManager.Instance.SelfFamily;
        var memberIds = family.GetMemberIdLst();
        for (int i = 0, iMax = memberIds.Count; i < iMax; i++)
        {
            var member = family.GetMember(memberIds[i]);
            if (member != null && member.GroupIdx == 0
                && member.Position != FamilyPosition.GROUP_LEADER
                && FamilyHelper.CheckMemberRight(member, FamilyRight.INVITE))
            {
                _mCanInviteMemberList.Add(member);
            }
        }
    }

    /// <summary>
    /// 更新待招人员信息
    /// </summary>
    /// <param name="arg"></param>
    /// <param name="idx"></param>
    protected override void OnUpdateItem(GameObject arg, int idx)
    {
        if (arg != null)
        {
            var info = arg.GetComponent<UIFamilyGroupInviteInfo>();
            if (info != null)
            {
                var member = _mCanInviteMemberList[idx];
                info.Init(member);
            }
        }
    }

    /// <summary>
    /// 关闭邀请界面
    /// </summary>
    public void CloseInvitePage()
    {
        mInviteMemberPage.SetActive(false);
    }
    #endregion

    /// <summary>
    /// 一键解雇小队成员
    /// </summary>
    private void ExpelGroupMembers()
    {
        // Without the fire-all right, no request is sent and no tip is shown.
        if (FamilyHelper.CheckSelfMemberRight(FamilyRight.GROUP_FIREALL))
        {
            // Takes the members of the caller's own squad and sends one expel request per member other than the caller.
            var members = FamilyManager.Instance.SelfFamily.GetGroupMembers(FamilyManager.Instance.SelfMember.GroupIdx);
            for (int i = 0, iMax = members.Count; i < iMax; i++)
            {
                if (members[i] != null && members[i].Id == FamilyManager.Instance.SelfMember.Id)
                {
                    continue;
                }
                ExpelGroupMember(members[i]);
            }
        }
    }
    /// <summary>
    /// 开除小队成员
    /// </summary>
    /// <param name="member"></param>
    private void ExpelGroupMember(FamilyMember member)
    {
        if (member != null)
        {
            FamilyManager.Instance.ExpelGroupMember(member.Id);
        }
    }

    /// <summary>
    /// 退出小队
    /// </summary>
    private void QuitGroup()
    {
        FamilyManager.Instance.QuitGroup();
    }

    /// <summary>
    /// 修改小队名
    /// </summary>
    private void ChangeGroupName()
    {
        // Only a null or empty name is skipped; a name of spaces is still sent.
        if (string.IsNullOrEmpty(mGroupNameInput.value))
        {
            return;
        }

        FamilyManager.Instance.ChangeGroupName(mGroupNameInput.value);
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegMsg()
    {
        Messenger.AddListener("FamilyMsg_RefreshMainPage", RefreshPage);
        Messenger.AddListener("FamilyMsg_FamilyDataChange", MemberDataChange);
    }
    /// <summary>
    /// 反注册消息
    /// </summary>
    private void UnRegMsg()
    {
        Messenger.RemoveListener("FamilyMsg_RefreshMainPage", RefreshPage);
        Messenger.RemoveListener("FamilyMsg_FamilyDataChange", MemberDataChange);
    }


    /// <summary>
    /// 刷新小队Page信息
    /// </summary>
    private void RefreshPage()
    {
        CachedGroupMemberData();
        // Requires one cached entry per groupInfos slot, in the same order CachedGroupMemberData
        // adds them.
        for (int i = 0; i < groupInfos.Length; i++)
        {
            groupInfos[i].UpdateShow(_mGroupDatas[i]);
        }
    }

    /// <summary>
    /// 缓存小队信息
    /// </summary>
    private void CachedGroupMemberData()
    {
        // Only rebuilt when empty, so it keeps old data until MemberDataChange clears it.
        if (_mGroupDatas.Count == 0)
        {
            var family = FamilyManager.Instance.SelfFamily;
            for (var groupIdx = 1; groupIdx <= groupInfos.Length; groupIdx++)
            {
                var groupMembers = family.GetGroupMembers(groupIdx);
                FamilyGroupData groupData = new FamilyGroupData();
                groupData.members = new List<FamilyMember>();
                // Titles are zero-based while squads are one-based: squad 1 reads GroupTitles[0].
                groupData.groupName = family.GroupTitles[groupIdx - 1];

                for (int i = 0, iMax = groupMembers.Count; i < iMax; i++)
                {
                    var member = groupMembers[i];
                    // Squad leaders go to leader, and the last one found wins; a squad with none
                    // leaves leader unset.
                    if (member.Position == FamilyPosition.GROUP_LEADER)
                    {
                        groupData.leader = member;
                    }
                    else
                    {
                        groupData.members.Add(member);
                    }
                }
                // Only the non-leader members are sorted, using FamilyMemberSortByLevel.
                groupData.members.Sort(new FamilyMemberSortByLevel());

                var hallSetting = Singleton<FamilySettingMgr>.Instance.GetBaseBuildingSetting((int)BaseBuildingType.BASE_BUILDING_BIG_HALL)
                    as FamilyHallSettingData;
                // The hall setting is also zero-based: squad 3 asks for open level index 2.
                groupData.openLevel = hallSetting.GetGroupMinOpenLevel(groupIdx - 1);
                groupData.groupIndex = groupIdx;
                _mGroupDatas.Add(groupData);
            }
        }
    }

    /// <summary>
    /// 家族成员变化，清空家族数据
    /// </summary>
    private void MemberDataChange()
    {
        _mGroupDatas.Clear();
    }
}
