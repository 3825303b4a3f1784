/*
 * The family positions page. OpenPage fills fixed slots for the captain, two vice captains and
 * four squad leaders from SelfFamily, and shows dismiss buttons by the viewer's rights. Clicks are
 * routed by splitting the button name on '_'. viceCaptain and groupLeader open a member picker for
 * that post; dismiss asks for confirmation. Pending targets sit in fields until the message box
 * answers on its FamilyMsg_MsgBox_ channel, when the request is sent and the fields reset.
 * Choosing a picker row sends the appointment for _mAppointPosistion and closes the picker.
 */
using FendeDex;
using System.Collections.Generic;
using UnityEngine;


public class UIFamilyPosition : UIFamilyPageInfo
{
    private List<FamilyMember> _mCanAppointMemberList = new List<FamilyMember>();
    /// <summary>
    /// NONE means no appointment is in progress; set by OnClickEvent and reset by CloseMemberPage.
    /// </summary>
    private FamilyPosition _mAppointPosistion = FamilyPosition.NONE;
    /// <summary>
    /// One-based squad number passed to AppointGroupLeader.
    /// </summary>
    private int _mAppointGroupIndex = -1;
    /// <summary>
    /// -1 means no dismissal is waiting for confirmation; both dismiss handlers reset their fields
    /// to -1 whatever the answer.
    /// </summary>
    private int _mDissmissGroupLeaderId = -1;
    private int _mDissmissGroupIndex = -1;
    private int _mDissmissViceCaptainId = -1;

    /// <summary>
    /// Slot order used by OpenPage: 0 captain, 1 and 2 vice captains, 3 to 6 squad leaders.
    /// </summary>
    public PositionInfo[] mAllPositionInfos;
    public GameObject mMemberListPage;

    public override void OpenPage()
    {
        var family = FamilyManager.Instance.SelfFamily;
        if (family!=null)
        {
            var index = 0;
            UpdatePositionInfo(mAllPositionInfos[index++], 
                family.GetMember(family.Captain));

            bool dismissRight = FamilyHelper.CheckSelfMemberRight(FamilyRight.VICECAPTAIN_SET);
            // Arguments are evaluated left to right, so index++ runs before index - 2. Slot 1
            // reads ViceCaptain[0] and slot 2 reads ViceCaptain[1].
            UpdatePositionInfo(mAllPositionInfos[index++], 
                family.GetMember(family.ViceCaptain[index - 2]), dismissRight);
            UpdatePositionInfo(mAllPositionInfos[index++], 
                family.GetMember(family.ViceCaptain[index - 2]), dismissRight);

            dismissRight = FamilyHelper.CheckSelfMemberRight(FamilyRight.LEADER_FIRE);
            var tmpInfo = mAllPositionInfos[index++];
            // Same pattern for squad leaders: slot 3 reads GroupLeaders[0], up to slot 6 with
            // GroupLeaders[3].
            UpdatePositionInfo(tmpInfo,
                family.GetMember(family.GroupLeaders[index - 4]), dismissRight);
            // The suffix is added after UpdatePositionInfo renamed the button. With a member, the
            // name becomes "dismiss_<position>_<id>_1", and OnClickDismissBtn reads the last part
            // as the squad index.
            tmpInfo.dismissBtn.name = string.Format("{0}_{1}", tmpInfo.dismissBtn.name, 1);

            tmpInfo = mAllPositionInfos[index++];
            UpdatePositionInfo(tmpInfo,
                family.GetMember(family.GroupLeaders[index - 4]), dismissRight);
            tmpInfo.dismissBtn.name = string.Format("{0}_{1}", tmpInfo.dismissBtn.name, 2);

            tmpInfo = mAllPositionInfos[index++];
            UpdatePositionInfo(tmpInfo,
               family.GetMember(family.GroupLeaders[index - 4]), dismissRight);
            tmpInfo.dismissBtn.name = string.Format("{0}_{1}", tmpInfo.dismissBtn.name, 3);

            tmpInfo = mAllPositionInfos[index++];
            UpdatePositionInfo(tmpInfo,
               family.GetMember(family.GroupLeaders[index - 4]), dismissRight);
            tmpInfo.dismissBtn.name = string.Format("{0}_{1}", tmpInfo.dismissBtn.name, 4);
        }
    }

    /// <summary>
    /// A null member shows the empty-slot object and hides the dismiss button; member labels keep
    /// their previous text.
    /// </summary>
    private void UpdatePositionInfo(PositionInfo info, FamilyMember member, bool dismissRight =false)
    {
        if (member != null)
        {
            info.factionSpr.spriteName = UIHelper.GetJobSmallIcon(member.Faction);
            UIHelper.SetJobHeadSprite(info.headSpr, member.Faction);
            info.levelLab.text = member.Level.ToString();
            info.nameLab.text = member.Name;
        }

        //是否有成员
        if (info.infoObj != null)
        {
            info.infoObj.SetActive(member != null);
        }
        if(info.nonObj!=null)
        {
            info.nonObj.SetActive(member == null);
        }

        //解雇按钮
        if (info.dismissBtn != null)
        {
            if (member != null)
            {
                // OnClickDismissBtn acts only when the position text is "ViceCaptain" or
                // "GroupLeader". For example, vice captain id 57 becomes "dismiss_ViceCaptain_57".
                info.dismissBtn.name = string.Format("dismiss_{0}_{1}", info.position, member.Id);
                info.dismissBtn.SetActive(dismissRight);
            }
            else
            {
                info.dismissBtn.SetActive(false);
            }
        }
    }

    #region 点击事件

    public override void OnClickEvent(GameObject argObj)
    {
        // For example, "groupLeader_2" checks squad state at index 2 and sets _mAppointGroupIndex
        // to 3.
        var nameArgs = argObj.name.Split('_');
        switch (nameArgs[0])
        {
            case "viceCaptain":
                _mAppointPosistion = FamilyPosition.VICE_CAPTAIN;
                ShowMemberPage();
                break;
            case "groupLeader":
                if (CheckGroupState(int.Parse(nameArgs[1])))
                {
                    _mAppointPosistion = FamilyPosition.GROUP_LEADER;
                    _mAppointGroupIndex = int.Parse(nameArgs[1]) + 1;
                    ShowMemberPage();
                }
                else
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIFamily_GroupState"));
                }
                break;
            case "dismiss":
                OnClickDismissBtn(nameArgs);
                break;
        }
    }

    private void OnClickDismissBtn(string[] args)
    {
        FamilyMember member = null;
        // Name layout is dismiss_<position>_<id>, plus _<squad> for squad leaders.
        if (args[1].Equals("ViceCaptain"))
        {
            _mDissmissViceCaptainId = int.Parse(args[2]);
            member = FamilyManager.Instance.SelfFamily.GetMember(_mDissmissViceCaptainId);
            // Only the question is shown here. The answer comes back through the named message,
            // and OnDismissViceCaptain then sends the request using the stored id.
            UIManager.Instance.ShowMessageBox(string.Format(StringsMgr.GetString("C_STR_CLAN_DISMISSALDESC"), member.Name),
                "FamilyMsg_MsgBox_DissmissViceCaptain", eBtnType.Both, "確定", "取消", StringsMgr.GetString("G_UIGAME_34"), null);
        }
        else if (args[1].Equals("GroupLeader"))
        {
            _mDissmissGroupIndex = int.Parse(args[3]);
            _mDissmissGroupLeaderId = int.Parse(args[2]);
            member = FamilyManager.Instance.SelfFamily.GetMember(_mDissmissGroupLeaderId);
            UIManager.Instance.ShowMessageBox(string.Format(StringsMgr.GetString("C_STR_CLAN_DISMISSGroupLeader"), member.Name),
                "FamilyMsg_MsgBox_DissmissGroupLeader", eBtnType.Both, "確定", "取消", StringsMgr.GetString("G_UIGAME_34"), null);
        }
    }

    #endregion


   /// <summary>
   /// 更新任命人员信息
   /// </summary>
   /// <param name="arg"></param>
   /// <param name="idx"></param>
    protected override void OnUpdateItem(GameObject arg, int idx)
    {
        var info = arg.GetComponent<UIFPMInfo>();
        if (info != null)
        {
            var mInfo = _mCanAppointMemberList[idx];
            if (mInfo != null)
            {
                info.mMemberLv.text = mInfo.Level.ToString();
                info.mMemberContr.text = mInfo.WeeklyContribution.ToString();
                info.mMmebrName.text = mInfo.Name;
            }
        }
    }
   
    /// <summary>
    /// Forwards unchanged to the base.
    /// </summary>
    protected override void InitScrollContent(int itemMax, int rCurIndex = 0)
    {
        base.InitScrollContent(itemMax, rCurIndex);
    }

    #region 消息
    void OnEnable()
    {
        RegMsg();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegMsg();
        CloseMemberPage();
    }

    private void RegMsg()
    {
        // A picker row click reaches OnClickItem, and a main-page refresh redraws every slot
        // through OpenPage.
        scrollExtension.onClickItem += OnClickItem;
        Messenger.AddListener("FamilyMsg_RefreshMainPage", OpenPage);
        Messenger<bool>.AddListener("FamilyMsg_MsgBox_DissmissGroupLeader", OnDismissGroupLeader);
        Messenger<bool>.AddListener("FamilyMsg_MsgBox_DissmissViceCaptain", OnDismissViceCaptain);
    }
    private void UnRegMsg()
    {
        scrollExtension.onClickItem -= OnClickItem;
        Messenger.RemoveListener("FamilyMsg_RefreshMainPage", OpenPage);
        Messenger<bool>.RemoveListener("FamilyMsg_MsgBox_DissmissGroupLeader", OnDismissGroupLeader);
        Messenger<bool>.RemoveListener("FamilyMsg_MsgBox_DissmissViceCaptain", OnDismissViceCaptain);
    }

    /// <summary>
    /// 解雇小队长
    /// </summary>
    /// <param name="state"></param>
    private void OnDismissGroupLeader(bool state)
    {
        // false means the box was cancelled; no request is sent.
        if(state)
        {
            FamilyManager.Instance.DismissGroupLeader(_mDissmissGroupLeaderId, _mDissmissGroupIndex);
        }
        _mDissmissGroupLeaderId = -1;
        _mDissmissGroupIndex = -1;
    }
    /// <summary>
    /// 解雇副族长
    /// </summary>
    /// <param name="state"></param>
    private void OnDismissViceCaptain(bool state)
    {
        if(state)
        {
            FamilyManager.Instance.DismissViceCaptain(_mDissmissViceCaptainId);
        }
        _mDissmissViceCaptainId = -1;
    }


    //判断小队开放状态
    private bool CheckGroupState(int groupIndex)
    {
        var hallSetting = Singleton<FamilySettingMgr>.Instance.GetBaseBuildingSetting((int)BaseBuildingType.BASE_BUILDING_BIG_HALL)
                                    as FamilyHallSettingData;
        var detailInfo = hallSetting.GetHallData(this.family.Level);
        // groupState is indexed by the suffix number from the button. Missing hall data counts as
        // closed.
        return detailInfo != null && detailInfo.groupState[groupIndex];
    }

    #endregion

    #region 选择人员界面
    private void ShowMemberPage()
    {
        // Rights are checked before the list is built. A vice-captain post needs VCAP_APPOINT; a
        // squad-leader post needs LEADER_APPOINT.
        if (CheckRights(_mAppointPosistion))
        {
            CachedCanAppointMemberData(_mAppointPosistion);
            InitScrollContent(_mCanAppointMemberList.Count);
            mMemberListPage.SetActive(true);
        }
        else
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("MSG_TONG_NO_OPRIGHT"));
        }
    }

    private bool CheckRights(FamilyPosition appointPos)
    {
        switch (appointPos)
        {
            case FamilyPosition.VICE_CAPTAIN:
                return FamilyHelper.CheckSelfMemberRight(FamilyRight.VCAP_APPOINT);
            case FamilyPosition.GROUP_LEADER:
                return FamilyHelper.CheckSelfMemberRight(FamilyRight.LEADER_APPOINT);
        }
        // Any other position passes without a check.
        return true;
    }

    public void CloseMemberPage()
    {
        // After the reset, a stray item click only closes the page.
        _mAppointPosistion = FamilyPosition.NONE;
        mMemberListPage.SetActive(false);
    }

    private void OnClickItem(int index)
    {
        if (_mAppointPosistion == FamilyPosition.NONE)
        {
            CloseMemberPage();
            return;
        }

        // index comes from the scroll view built over this list, so it refers to the candidates
        // cached for the current post.
        var info = _mCanAppointMemberList[index];

        switch (_mAppointPosistion)
        {
            case FamilyPosition.CAPTAIN:
                FamilyManager.Instance.AssignCaptain(info.Id);
                break;          
            case FamilyPosition.GROUP_LEADER:
                FamilyManager.Instance.AppointGroupLeader(info.Id, _mAppointGroupIndex);
                break;
            case FamilyPosition.VICE_CAPTAIN:
                FamilyManager.Instance.AppointViceCaptain(info.Id);
                break;
        }
        CloseMemberPage();
    }

    /// <summary>
    /// 查找可任命人员
    /// </summary>
    /// <param name="appointPosition"></param>
    private void CachedCanAppointMemberData(FamilyPosition appointPosition)
    {
        // Candidates are filtered by the right matching the post. Any other position, including
        // NONE, leaves the list empty.
        _mCanAppointMemberList.Clear();
        var family = FamilyManager.Instance.SelfFamily;
        if (family != null)
        {
            var memberIdLst = family.GetMemberIdLst();
            for (int i = 0, iMax = memberIdLst.Count; i < iMax; i++)
            {
                var member = family.GetMember(memberIdLst[i]);
                if (member != null)
                {
                    if (appointPosition == FamilyPosition.CAPTAIN)
                    {
                        if (FamilyHelper.CheckMemberRight(member, FamilyRight.CAPTAIN_TRANSFER))
                        {
                            _mCanAppointMemberList.Add(member);
                        }
                    }
                    else if (appointPosition == FamilyPosition.VICE_CAPTAIN)
                    {
                        if (FamilyHelper.CheckMemberRight(member, FamilyRight.VCAP_NOMINATE))
                        {
                            _mCanAppointMemberList.Add(member);
                        }
                    }
                    else if (appointPosition == FamilyPosition.GROUP_LEADER)
                    {
                        if (FamilyHelper.CheckMemberRight(member, FamilyRight.LEADER_NOMINATE))
                        {
                            _mCanAppointMemberList.Add(member);
                        }
                    }
                }
            }
        }
    }
    #endregion

}
