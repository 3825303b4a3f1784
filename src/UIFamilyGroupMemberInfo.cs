/*
 * Shows one squad member's name and level, plus an expel button in edit mode. While enabled, it
 * listens for FamilyMsg_EditGroupMember so rows already on screen switch edit mode without a new
 * UpdateShow.
 */
using UnityEngine;
using FendeDex;

public class UIFamilyGroupMemberInfo : ScrollerViewItem
{
    public UILabel nameLabel;
    public UILabel levelLabel;
    public GameObject expelBtn;

    FamilyMember _mMemberData;

    protected override void OnEnable()
    {
        base.OnEnable();
        Messenger<bool>.AddListener("FamilyMsg_EditGroupMember", ShowExpelBtn);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        Messenger<bool>.RemoveListener("FamilyMsg_EditGroupMember", ShowExpelBtn);
    }

    /// <summary>
    /// 更新小队成员信息
    /// </summary>
    /// <param name="memberData"></param>
    /// <param name="isInEdition"></param>
    public void UpdateShow(FamilyMember memberData, bool isInEdition)
    {
        _mMemberData = memberData;
        nameLabel.text = memberData.Name;
        levelLabel.text = memberData.Level.ToString();

        if (expelBtn != null)
        {
            // The member id goes into the button's name. For example, id 1024 gives "expel_1024".
            this.expelBtn.name = string.Format("expel_{0}", memberData.Id);
            ShowExpelBtn(isInEdition);
        }
    }

    /// <summary>
    /// 控制开除按钮的状态
    /// </summary>
    /// <param name="state"></param>
    private void ShowExpelBtn(bool state)
    {
        // A message arriving before the first UpdateShow is ignored.
        if (_mMemberData != null && expelBtn != null)
        {
            // Expel shows only in edit mode, for a member who is not the squad leader and is in
            // the viewer's own squad.
            expelBtn.SetActive(state
                && _mMemberData.Position != FamilyPosition.GROUP_LEADER
                && _mMemberData.GroupIdx == FamilyManager.Instance.SelfMember.GroupIdx);
        }
    }
}
