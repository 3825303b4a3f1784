/*
 * Shows the family member list with sorting, selection, and actions that change a member's post or
 * the viewer's membership. OpenPage rebuilds the cached member list from the family, starts a sort
 * by type 1, refreshes the selection, and relabels the exit button as quit or dissolve depending
 * on rights. Clicks arrive through OnClickEvent, which routes on the name prefix; most actions use
 * _curSelectMemberIdx to pick a member from the cached list and send a request to FamilyManager.
 * Sorting runs as a coroutine guarded by _mSortFlag. Quit and dissolve confirmations come back
 * through message-box keys registered while the page is enabled.
 */
namespace FendeDex
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class UIFamilyMemberListPage : UIFamilyPageInfo
    {
        /// <summary>
        /// Cached copy of the family's members in display order; rows, selection and every member
        /// action index into this list.
        /// </summary>
        private List<FamilyMember> _mAllMemberDatas = new List<FamilyMember>();
        /// <summary>
        /// -1 means nothing is selected; each action that uses the selected member checks this
        /// before indexing _mAllMemberDatas.
        /// </summary>
        private int _curSelectMemberIdx = -1;
        /// <summary>
        /// Sort type last applied, and SortMemberData skips a request for the same type. OpenPage
        /// sets it to 0 and OnDisable sets it to -1, so the next sort after either one always runs.
        /// </summary>
        private int _mCurrentSortOrder;
        /// <summary>
        /// True while a sort coroutine is running, so a second sort request in that time is dropped
        /// rather than queued.
        /// </summary>
        private bool _mSortFlag;
        [SerializeField]
        private UIButton _mEmailBtn;
        [SerializeField]
        private UIFamilyPageInfo _mEmailObj;
        [SerializeField]
        private UIMainGeneralItem _mExitBtnItem;
        [SerializeField]
        private UIButton _mSendMsgBtn;
        /// <summary>
        /// One sprite per sort type in order; SetSortBtnType lights entry sortType minus 1.
        /// </summary>
        [SerializeField]
        private UISprite[] _mSortSprites;

        /// <summary>
        /// Walks the family's member ids in order and skips any member the list already Contains,
        /// so repeated ids add one entry.
        /// </summary>
        private void CachedAllMemberData()
        {
            this._mAllMemberDatas.Clear();
            List<int> memberIdLst = base.family.GetMemberIdLst();
            int index = 0;
            int count = memberIdLst.Count;
            while (index < count)
            {
                FamilyMember member = base.family.GetMember(memberIdLst[index]);
                if (!this._mAllMemberDatas.Contains(member))
                {
                    this._mAllMemberDatas.Add(member);
                }
                index++;
            }
            // Sorts by type 1, the figure comparer. Because OpenPage has just set the order to 0,
            // this is only skipped if another sort is still running.
            base.StartCoroutine(this.SortMemberData(1));
        }

        /// <summary>
        /// Matches by name against the local player's Npc. An index outside the list, or a missing
        /// Npc, counts as not self.
        /// </summary>
        private bool IsSelf(int memberIdx)
        {
            if ((this._mAllMemberDatas.Count > memberIdx) && (memberIdx > -1))
            {
                FamilyMember member = this._mAllMemberDatas[memberIdx];
                Npc npc = Player.me.GetNpc();
                if (npc != null)
                {
                    return member.Name.Equals(npc.name);
                }
            }
            return false;
        }

        /// <summary>
        /// Reached through FamilyMsg_MsgBox_DissloveFamily when the confirmation box answers; only
        /// a true answer sends the request.
        /// </summary>
        private void MsgDissolveFamily(bool sure)
        {
            if (sure)
            {
                FamilyManager.Instance.DissolveFamily();
            }
        }

        /// <summary>
        /// Reached through FamilyMsg_MsgBox_QuitFamily when the confirmation box answers; only a
        /// true answer sends the quit request.
        /// </summary>
        private void MsgQuitFamily(bool sure)
        {
            if (sure)
            {
                FamilyManager.Instance.QuitFamily();
            }
        }

        /// <summary>
        /// Only registers messages; the list itself is filled when OpenPage runs.
        /// </summary>
        protected void OnEnable()
        {
            this.RegisterMsg();
        }

        private void OnClickCaptainBtn()
        {
            if (this._curSelectMemberIdx != -1)
            {
                FamilyManager.Instance.AssignCaptain(this._mAllMemberDatas[this._curSelectMemberIdx].Id);
            }
        }

        private void OnClickEmailBtn()
        {
            this._mEmailObj.gameObject.SetActive(true);
            this._mEmailObj.OpenPage();
        }

        private void OnClickFireBtn()
        {
            if (this._curSelectMemberIdx != -1)
            {
                FamilyManager.Instance.DismissViceCaptain(this._mAllMemberDatas[this._curSelectMemberIdx].Id);
            }
        }

        /// <summary>
        /// Clicking the viewer's own row changes nothing, not even the selection. Any other index
        /// is broadcast on TongMemberListAll and stored; -1 passes the self check and clears the
        /// selection. With rClick true, the interaction menu opens for the chosen member's name.
        /// </summary>
        private void OnClickMember(int memberIdx, bool rClick)
        {
            if (!this.IsSelf(memberIdx))
            {
                Messenger<int>.Broadcast("TongMemberListAll", memberIdx);
                this._curSelectMemberIdx = memberIdx;
                this.RefreshAllRightBtns();
                if (memberIdx != -1)
                {
                    if (rClick)
                    {
                        FamilyMember member = this._mAllMemberDatas[memberIdx];
                        UIManager.Instance.OpenPlayerInteractUI(member.Name, eInteractCallUI.IUC_FAMILY);
                    }
                }
            }
        }

        private void OnDismissGroupLeader()
        {
            if (this._curSelectMemberIdx != -1)
            {
                FamilyMember member = this._mAllMemberDatas[this._curSelectMemberIdx];
                FamilyManager.Instance.DismissGroupLeader(member.Id, member.GroupIdx);
            }
        }

        private void OnDissolveFamily()
        {
            if (FamilyHelper.CheckSelfMemberRight((int) FamilyRights.ConfirmDissolveFamily))
            {
                // The click only opens the confirmation box. The real request is sent in
                // MsgDissolveFamily, which is registered under the same message key, and only when
                // the player confirms.
                UIManager.Instance.ShowMessageBox(StringsMgr.GetString("C_STR_CLAN_DISSLOVECLANTITLEDESC"), "FamilyMsg_MsgBox_DissloveFamily", eBtnType.Both, "確定", "取消", StringsMgr.GetString("C_STR_CLAN_DISSLOVECLANTITLE"), null);
            }
            else
            {
                UIManager.Instance.PushScreenTip(FamilyHelper.GetInvalidRightDesc(FamilyRights.QuitFamily));
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Stops a sort that is part way through. The flag is reset here because a stopped
            // coroutine never reaches its own reset, and without this every later sort would be
            // dropped.
            base.StopAllCoroutines();
            this._mCurrentSortOrder = -1;
            this._mSortFlag = false;
            this.UnRegisterMsg();
        }

        private void OnExpelGroupMember()
        {
            // Expelling also requires the viewer to hold the CaptionGeneral position, on top of
            // having a selection.
            if ((this._curSelectMemberIdx != -1) && FamilyHelper.CheckSelfPosition(FamilyPosition.CaptionGeneral))
            {
                FamilyMember member = this._mAllMemberDatas[this._curSelectMemberIdx];
                FamilyManager.Instance.ExpelGroupMember(member.Id);
            }
        }

        private void OnInviteGroupMember()
        {
            // Inviting uses the same selection and position check as expelling, but sends the
            // member's name rather than the id.
            if ((this._curSelectMemberIdx != -1) && FamilyHelper.CheckSelfPosition(FamilyPosition.CaptionGeneral))
            {
                FamilyMember member = this._mAllMemberDatas[this._curSelectMemberIdx];
                FamilyManager.Instance.InviteGroupMember(member.Name);
            }
        }

        private void OnQuitFamily()
        {
            if (FamilyHelper.CheckSelfMemberRight((int) FamilyRights.QuitFamily))
            {
                // Like dissolving, this only opens a confirmation box; MsgQuitFamily sends the
                // request on a true answer.
                UIManager.Instance.ShowMessageBox(StringsMgr.GetString("C_STR_CLAN_QUITCLANDESC"), "FamilyMsg_MsgBox_QuitFamily", eBtnType.Both, "確定", "取消", StringsMgr.GetString("C_STR_CLAN_QUITCLANTITLE"), null);
            }
            else
            {
                UIManager.Instance.PushScreenTip(FamilyHelper.GetInvalidRightDesc(FamilyRights.QuitFamily));
            }
        }

        private void OnSendRecruitMsg()
        {
            ChannelType family = ChannelType.Family;
            float coolDownEnd = ChatManager.instance.GetChatCoolDownTime(family);
            // Time left is the family channel's cooldown end minus Time.time; for example, an end
            // of 12.3 at time 10 leaves 2.3 seconds, which the tip shows rounded up as 3.
            float secondsLeft = coolDownEnd - Time.time;
            if (secondsLeft > 0f)
            {
                UIManager.Instance.PushScreenTip(string.Format("需要{0}秒之後才可再次招募", Mathf.CeilToInt(secondsLeft)));
            }
            else
            {
                ChatManager.instance.SendFamilyInfo(family);
            }
        }

        private void OnSetGroupLeader()
        {
            if (this._curSelectMemberIdx != -1)
            {
                FamilyManager.Instance.AppointGroupLeader(this._mAllMemberDatas[this._curSelectMemberIdx].Id, 2);
                MonoBehaviour.print(this._mAllMemberDatas[this._curSelectMemberIdx].GroupIdx);
            }
        }

        protected override void OnUpdateItem(GameObject arg, int idx)
        {
            UIFamilyMemberInfo component = arg.GetComponent<UIFamilyMemberInfo>();
            if (component != null)
            {
                component.UpdateShow(this._mAllMemberDatas[idx]);
            }
        }

        public override void OnClickEvent(GameObject argObj)
        {
            // The name prefix before the first underscore picks the action. For "Item_5" the
            // second part is parsed as the row index and handled as a right-click, and for
            // "sort_3" it is the sort type; int.Parse throws on a part that is not a number.
            string[] strArray = argObj.name.Split(new char[] { '_' });
            if (strArray[0] == "Item")
            {
                this.OnClickMember(int.Parse(strArray[1]), true);
            }
            else if (strArray[0] == "set")
            {
                this.OnClickSetAssBtn();
            }
            else if (strArray[0] == "fire")
            {
                this.OnClickFireBtn();
            }
            else if (strArray[0] == "captain")
            {
                this.OnClickCaptainBtn();
            }
            else if (strArray[0] == "email")
            {
                this.OnClickEmailBtn();
            }
            else if (strArray[0] == "sort")
            {
                base.StartCoroutine(this.SortMemberData(int.Parse(strArray[1])));
            }
            else if (strArray[0] == "setGroupLeader")
            {
                this.OnSetGroupLeader();
            }
            else if (strArray[0] == "dismissGroupLeader")
            {
                this.OnDismissGroupLeader();
            }
            else if (strArray[0] == "inviteGroupMember")
            {
                this.OnInviteGroupMember();
            }
            else if (strArray[0] == "expelGroupMember")
            {
                this.OnExpelGroupMember();
            }
            else if (strArray[0] == "quit")
            {
                this.OnQuitFamily();
            }
            else if (strArray[0] == "dissolve")
            {
                this.OnDissolveFamily();
            }
            else if (strArray[0] == "sendMsg")
            {
                this.OnSendRecruitMsg();
            }
            else
            {
                // Any unrecognised prefix shows a not-yet-available tip instead of doing anything.
                UIManager.Instance.PushScreenTip("暫未開放，敬請期待！");
            }
        }

        private void OnClickSetAssBtn()
        {
            if (this._curSelectMemberIdx != -1)
            {
                FamilyManager.Instance.AppointViceCaptain(this._mAllMemberDatas[this._curSelectMemberIdx].Id);
            }
        }

        public override void OpenPage()
        {
            // Reset to 0 so the sort started by CachedAllMemberData is not skipped as a repeat of
            // the last type.
            this._mCurrentSortOrder = 0;
            this.CachedAllMemberData();
            this._mEmailBtn.isEnabled = FamilyHelper.CheckSelfMemberRight((int) FamilyRights.SendEmail);
            // The old selection index is restored as it was.
            this.OnClickMember(this._curSelectMemberIdx, false);
            if (FamilyHelper.CheckSelfMemberRight((int) FamilyRights.DissolveFamily))
            {
                this._mExitBtnItem.mDes.text = StringsMgr.GetString("C_STR_CLAN_DISSLOVECLANTITLE");
                // Renaming the object changes the prefix OnClickEvent sees, so the same button
                // routes to OnDissolveFamily or OnQuitFamily.
                this._mExitBtnItem.name = "dissolve";
            }
            else
            {
                this._mExitBtnItem.mDes.text = StringsMgr.GetString("C_STR_CLAN_QUITCLANTITLE");
                this._mExitBtnItem.name = "quit";
            }
        }

        private void RefreshAllRightBtns()
        {
            // Only the send-message button is refreshed here; it depends on the viewer's rights,
            // not on the selection.
            this._mSendMsgBtn.isEnabled = FamilyHelper.CheckSelfMemberRight((int) FamilyRights.CallForHelp);
        }

        /// <summary>
        /// Enables btn only when a member is selected, the viewer holds selfRight, and the selected
        /// member holds targetRight; with no selection the button is disabled.
        /// </summary>
        private void RefreshFigureBtn(FamilyRights selfRight, FamilyRights targetRight, UIButton btn)
        {
            bool hasRights = false;
            if (this._curSelectMemberIdx != -1)
            {
                hasRights = FamilyHelper.CheckSelfMemberRight((int) selfRight);
                hasRights = hasRights && FamilyHelper.CheckMemberRight(this._mAllMemberDatas[this._curSelectMemberIdx], (int) targetRight);
            }
            btn.isEnabled = hasRights;
        }

        private void RegisterMsg()
        {
            // OpenPage is also reached by FamilyMsg_RefreshMainPage while enabled, so a refresh
            // rebuilds and re-sorts the whole list.
            Messenger.AddListener("FamilyMsg_RefreshMainPage", new Callback(this.OpenPage));
            Messenger<bool>.AddListener("FamilyMsg_MsgBox_QuitFamily", new Callback<bool>(this.MsgQuitFamily));
            Messenger<bool>.AddListener("FamilyMsg_MsgBox_DissloveFamily", new Callback<bool>(this.MsgDissolveFamily));
        }

        private void SetSortBtnType(int sortType)
        {
            // Sort types start at 1 and sprite indexes at 0, so type 3 lights sprite 2 and greys
            // the rest; a type with no sprite greys them all.
            sortType--;
            for (int i = 0; i < this._mSortSprites.Length; i++)
            {
                if (sortType == i)
                {
                    this._mSortSprites[i].color = Color.white;
                }
                else
                {
                    this._mSortSprites[i].color = Color.gray;
                }
            }
        }

        /// <summary>
        /// Types 1 to 4 pick a comparer; any other type logs an error and sorts with the null
        /// comparer. The first yield delays the sort by one frame after claiming the flag, and the
        /// second waits for a fixed update before the scroll is rebuilt.
        /// </summary>
        private IEnumerator SortMemberData(int sortType)
        {
            if ((this._mCurrentSortOrder != sortType) && !this._mSortFlag)
            {
                IComparer<FamilyMember> comparer;
                this._mCurrentSortOrder = sortType;
                this._mSortFlag = true;
                yield return null;
                switch (sortType)
                {
                    case 1:
                        comparer = new FamilyMemberSortByFigure();
                        break;

                    case 2:
                        comparer = new FamilyMemberSortByLevel();
                        break;

                    case 3:
                        comparer = new FamilyMemberSortByOnline();
                        break;

                    case 4:
                        comparer = new FamilyMemberSortvitality();
                        break;

                    default:
                        Debug.LogError(new ArgumentOutOfRangeException("sortType"));
                        comparer = new FamilyMemberSortByNull();
                        break;
                }
                this._mAllMemberDatas.Sort(comparer);
                yield return new WaitForFixedUpdate();
                // The scroll position is set one row above the selection index. The selection
                // index itself is not remapped after sorting, so it may
                // now point at a different member.
                base.InitScrollContent(this._mAllMemberDatas.Count, this._curSelectMemberIdx - 1);
                this.SetSortBtnType(sortType);
                this.RefreshAllRightBtns();
                // Cleared only when the coroutine finishes normally; OnDisable clears it when the
                // coroutine is stopped.
                this._mSortFlag = false;
            }
        }

        private void UnRegisterMsg()
        {
            // These new delegates equal the ones added in RegisterMsg, because delegates with the
            // same target and method compare equal.
            Messenger.RemoveListener("FamilyMsg_RefreshMainPage", new Callback(this.OpenPage));
            Messenger<bool>.RemoveListener("FamilyMsg_MsgBox_QuitFamily", new Callback<bool>(this.MsgQuitFamily));
            Messenger<bool>.RemoveListener("FamilyMsg_MsgBox_DissloveFamily", new Callback<bool>(this.MsgDissolveFamily));
        }
    }
}
