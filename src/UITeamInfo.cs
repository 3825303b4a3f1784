/*
 * Drives the team panel's two pages: the member list with its captain-only controls, and the list
 * of pending join applications. Init does anything only when the local player is in a team; it
 * closes popups by role and then calls SwitchFun, which shows the page matching
 * mTeam.mBaseWindow.curOpen and has Refresh fill it from TeamMgr. Clicks arrive in OnClickEvent
 * and are routed by the clicked object's name prefix. Update keeps the follow button's countdown
 * label ticking for a short window after the captain's last call.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 组队界面
/// 队伍成员信息界面
/// </summary>
public class UITeamInfo : MonoBehaviour
{
    #region 组队信息界面
    /// <summary>
    /// Owning window; its mBaseWindow.curOpen decides which page is shown, refreshed and ticked in
    /// Update.
    /// </summary>
    public UITeam mTeam;
    /// <summary>
    /// Fixed slots filled in team order by Refresh; slot 0 gets the captain flag and slots past the
    /// team size become empty invite slots.
    /// </summary>
    public UITeammateItem[] mTeammates;
    public UITeamInfoInteract mTeammateInteractBtns;
    public UITeamChatInteract mChatInteractBtns;
    public UILabel mTeamTargetDes;
    public UILabel mTeamTargetLvl;
    /// <summary>
    /// Index 1 must be the auto-match button, because SetAutoMatchStateLabel writes to its first
    /// child's label.
    /// </summary>
    public UIButton[] mTopBtns;//top:subTeam,autoMatch
    /// <summary>
    /// Only index 0 is toggled by role in Refresh; any other bottom buttons stay as they are.
    /// </summary>
    public UIButton[] mBottomBtns;//bottom:Exit
    public UIGrid mBottomBtnGrid;
    public GameObject mTeamInfoObj;

    public UIToggle mAutoAcceptApplyToggle;
    /// <summary>
    /// 跟随队长按钮标签
    /// </summary>
    public UILabel mFollowBtnLabel;
    #endregion

    #region 队伍申请界面
    public GameObject mApplyInfoObj;
    public UIScrollView mApplyScrollview;
    public UIGrid mApplyGrid;
    public UITeamApplyItem mApplyItemTmp;
    public GameObject mNoApplyObj;
    #endregion

    public UITeamInvitation mInviteObj;
    public UITeamTarget mTeamTarget;

    /// <summary>
    /// Non-null only while Refresh builds the application rows, so ApplyInfoItemCallBack can read
    /// entries by index.
    /// </summary>
    private List<TeammateApplyInfo> mApplyList;
    /// <summary>
    /// The member popup is closed for everyone, but the chat and invite popups only for
    /// non-captains. If the player is not in a team, the panel's active state is left unchanged.
    /// </summary>
    public void Init()
    {
        if (TeamMgr.Instance.IsInTheTeam())
        {
            bool isCaptain = TeamMgr.Instance.IsCaptain();
            mTeammateInteractBtns.Close();

            if (!isCaptain)
            {
                mChatInteractBtns.Close();
                mInviteObj.Close();
            }
                
            gameObject.SetActive(true);
            SwitchFun();
        }
    }
    /// <summary>
    /// Rows are rebuilt only while the application page is open, but the tab's tip marker is
    /// updated either way and is lit whenever TeamMgr holds at least one valid application.
    /// </summary>
    public void RefreshApplyInfo()
    {
        if (mTeam.mBaseWindow.curOpen == eFunctionType.TeamApply)
        {
            Refresh();
        }
        mTeam.mBaseWindow.SetFuncTipsState(eFunctionType.TeamApply, TeamMgr.Instance.ValidApplyInfo.Count>0);
    }
    /// <summary>
    /// Re-initialises the first slot showing this player with its current teammate and captain
    /// flag; if no slot shows the player, nothing changes.
    /// </summary>
    public void RefreshTeammateInfo(uint playerId)
    {
        for (int i = 0; i < mTeammates.Length; i++)
        {
            UITeammateItem item = mTeammates[i];
            if (item.CurTeammate != null && item.CurTeammate.mPlayerId == playerId)
            {
                item.Init(item.CurTeammate, item.IsCaptain);
                break;
            }
        }
    }
    public void RefreshTeamTarget()
    {
        // The target picker is refreshed only while it is visible, so a hidden picker is not
        // rebuilt.
        if (mTeamTarget.gameObject.activeSelf)
        {
            mTeamTarget.Refresh();
        }
    }
    public void RefrshSelfTeamTargetInfo()
    {
        TeamTargetInfo tz = TeamMgr.Instance.CurTargetInfo;
        // With no target description, a placeholder is shown and the level line is cleared;
        // otherwise the level line reads, for example, "等級：20—40" for a range of 20 to 40.
        if (string.IsNullOrEmpty(tz.mSubActDes))
        {
            mTeamTargetDes.text = "無";
            mTeamTargetLvl.text = "";                
        }
        else
        {
            mTeamTargetDes.text = tz.mSubActDes;
            mTeamTargetLvl.text = string.Format("[2d2d2d]{0}：[-]{1}—{2}", "等級", tz.mLevelRange.nMin, tz.mLevelRange.nMax);
        }
    }

    void Refresh()
    {
        bool isCaptain = TeamMgr.Instance.IsCaptain();
        if (mTeam.mBaseWindow.curOpen == eFunctionType.TeamApply)
        {            
            // The list is kept only for the duration of InitItem, which builds one row per entry
            // through ApplyInfoItemCallBack; it is cleared again right after.
            mApplyList = TeamMgr.Instance.ValidApplyInfo;
            mNoApplyObj.SetActive(mApplyList.Count == 0);
            UIHelper.InitItem<UITeamApplyItem>(mApplyGrid.transform, mApplyItemTmp, mApplyList.Count, ApplyInfoItemCallBack);
            mApplyList = null;
            mApplyGrid.Reposition();
            mApplyScrollview.ResetPosition();
        }
        else if (mTeam.mBaseWindow.curOpen == eFunctionType.TeamInfo)
        {
            List<Teammate> teammates = TeamMgr.Instance.Teammates;
            int count = teammates.Count;
            // Slots are filled in TeamMgr.Teammates order, so the captain badge is correct only if
            // the captain comes first in that list.
            for (int i = 0; i < mTeammates.Length; i++)
            {
                if (i < count)
                {
                    mTeammates[i].Init(teammates[i], i == 0);
                }
                else
                {
                    mTeammates[i].Init(null, false);
                }
            }
            RefrshSelfTeamTargetInfo();

            for (int i = 0; i < mTopBtns.Length; i++)
            {
                mTopBtns[i].gameObject.SetActive(isCaptain);
            }

            if (isCaptain)
            {
                SetAutoMatchStateLabel();
                //设置队长刷新信息
                UITeamData data = UIManager.Instance.GetUIData("UITeam") as UITeamData;
                if (data != null && data.OpenTarget)
                {
                    mTeamTarget.Open();
                }
            }

            mBottomBtns[0].gameObject.SetActive(isCaptain);
            mBottomBtnGrid.Reposition();

            mAutoAcceptApplyToggle.gameObject.SetActive(isCaptain);
            if (isCaptain)
            {
                mAutoAcceptApplyToggle.value = TeamMgr.Instance.AutoAcceptApply;
            }

            // The follow label is refreshed here on every member-page refresh, not just on clicks
            // and in Update.
            SetFollowBtn();
        }
    }
    void SwitchFun()
    {
        // Exactly one of the two page roots stays active, unless curOpen is neither page, in which
        // case both are hidden and Refresh does nothing.
        mTeamInfoObj.SetActive(mTeam.mBaseWindow.curOpen == eFunctionType.TeamInfo);
        mApplyInfoObj.SetActive(mTeam.mBaseWindow.curOpen == eFunctionType.TeamApply);
        Refresh();
    }


    void ApplyInfoItemCallBack(UITeamApplyItem item, int index)
    {
        // Guards against indices outside the application list, and against calls made when no list
        // is being built.
        if (mApplyList != null && index >= 0 && index < mApplyList.Count)
        {
            item.Init(mApplyList[index]);
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // Routes on the text before the first underscore, so an object named "teammate_2" is
        // handled as "teammate".
        string[] names = obj.name.Split('_');
        switch (names[0])
        {
            case "teammate":
                UITeammateItem item = obj.GetComponent<UITeammateItem>();
                if (!item)
                    break;
                if (item.CurTeammate != null)
                {
                    // Clicking the local player's own slot opens nothing.
                    if (item.CurTeammate.mPlayerId == Player.me.nId)
                        break;

                    mTeammateInteractBtns.Open(item);
                }
                else
                {
                    // An empty slot opens the invite panel, but only for the captain.
                    if (TeamMgr.Instance.IsCaptain())
                        mInviteObj.Open();
                }
                break;
            case "exitTeamBtn":
                TeamMgr.Instance.LeaveTeam();
                break;
            case "fastSpeakerBtn":
                mChatInteractBtns.Open();
                break;
            case "teamTargetBtn":
                if (TeamMgr.Instance.IsCaptain())
                    mTeamTarget.Open();
                break;
            case "autoMatchBtn":
                AutoMatch();
                break;
            case "ignoreAllBtn":
                TeamMgr.Instance.RemoveAllApply();
                break;
            case "autoAcceptToggle":
                TeamMgr.Instance.AutoAcceptApply = mAutoAcceptApplyToggle.value;
                break;
           
            case "startBtn":
                TeamTargetInfo tz = TeamMgr.Instance.CurTargetInfo;
                // A target with a positive id is sent to the activity's click handler; otherwise
                // the tip tells apart "no target chosen" from "target chosen but no route".
                if (tz.mTargetId > 0)
                {
                    ActivityInfo info = ActivityMgr.Instance.GetActivityInfo(tz.mActId);
                    if(info !=null)
                        ActivityMgr.ParseClickEvent(info.mSignType, info.mSignInfo, "UITeam", info);
                    else
                        UIManager.Instance.PushScreenTip("當前目標無法尋路，請手動前往");
                }
                else
                {
                    if (string.IsNullOrEmpty(tz.mSubActDes))
                    {
                        UIManager.Instance.PushScreenTip("請先選擇隊伍目標");
                    }
                    else
                    {
                        UIManager.Instance.PushScreenTip("當前目標無法尋路，請手動前往");
                    }
                }
                break;
            case "followBtn":
                // The captain sends a call, while a member toggles following; the label is updated
                // at once afterwards.
                if (!TeamMgr.Instance.IsInTheTeam())
                    break;
                if (TeamMgr.Instance.IsCaptain())
                {
                    TeamFollowBattle.Instance.CaptainCall();
                }
                else
                {
                    if (TeamFollowBattle.Instance.IsFollowBattle())
                    {
                        TeamFollowBattle.Instance.CancelFollowingBattle();
                    }
                    else
                    {
                        TeamFollowBattle.Instance.TryFollowingBattle();
                    }
                }
                SetFollowBtn();
                break;
        }
    }

    void SetFollowBtn()
    {
        if (mFollowBtnLabel)
        {
            bool isCaptain = TeamMgr.Instance.IsCaptain();
            if (isCaptain)
            {
                // The captain's label counts down for 10 seconds after a call. If the last call
                // was at t=100 and now t=103.4, it shows (int)(100+10+1−103.4)=7, so "7秒". At
                // t=109.5 it shows "1秒", and from t=110 it is back to "召集隊友".
                if (Time.time - TeamFollowBattle.Instance.CaptainLastCallTime >= 10.0f)
                {
                    mFollowBtnLabel.text = "召集隊友";
                }
                else
                {
                    mFollowBtnLabel.text = string.Format("{0}秒",(int)(TeamFollowBattle.Instance.CaptainLastCallTime + 10.0f+1.0f - Time.time));
                }
            }
            else
            {
                if (TeamFollowBattle.Instance.IsFollowBattle())
                {
                    mFollowBtnLabel.text = "取消跟隨";
                }
                else
                {
                    mFollowBtnLabel.text = "跟隨隊長";
                }
            }
        }

    }
    void AutoMatch()
    {
        TeamMgr.Instance.C2SSetQuickMatchState();
        // The label is set from whatever AutoMatchState holds right after the request call
        // returns.
        SetAutoMatchStateLabel();
    }
    void SetAutoMatchStateLabel()
    {
        mTopBtns[1].transform.GetChild(0).GetComponent<UILabel>().text = TeamMgr.Instance.AutoMatchState ? "取消匹配" : "自動匹配";
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (mTeam.mBaseWindow.curOpen == eFunctionType.TeamInfo)
        {
            // The 11-second window outlasts the 10-second countdown, so the label is also switched
            // back to "召集隊友" before the updates stop.
            bool update = Time.time - TeamFollowBattle.Instance.CaptainLastCallTime < 11.0f;
            if (update)
            {
                if (TeamMgr.Instance.IsInTheTeam())
                {
                    SetFollowBtn();
                }
            }
        }
    }
    #region 内部类型
    public enum eTeamInfoFun
    {
        non,
        teamInfo,
        applyInfo,
    }
    #endregion
}
