/*
 * Drives the main-screen side panel that switches between the quest tracker, a dungeon-task panel
 * and a team roster, and handles that panel's buttons. Callers and message handlers only request a
 * view through SetShowType; Update sees the pending mNextShowType and RefreshUI applies it,
 * toggling the sub-panels and the tab buttons. Team messages registered in Start feed RefreshTeam
 * and RefreshTeammateMiniInfo, which fill the UITeamItem slots, size the background and relabel
 * the follow button. Dungeon messages set titles, content and a countdown, and can fire a click on
 * the dungeon task background to start automatic dungeon tasks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LuaInterface;

public class UIMainTaskTeam : MonoBehaviour
{
    /// <summary>
    /// String table keys. DngTaskTimer is also the key of the countdown listener registered with
    /// TimeListener.
    /// </summary>
    public const string DngTaskComplete = "C_STR_DNGTASK_COMPELETE";
    public const string DngTaskTimer = "C_STR_DNGTASK_TIMER";

    public static int MAX_TASK_ITEM = 2;

    public enum ShowType : int
    {
        None,
        Task,
        DngTask,
        Team,
    }

    public GameObject mTask;
    public GameObject mTeam;
    public UIButton mTaskBtnSpr;
    public UIButton mTeamBtnSpr;
    public List<UITeamItem> mTeamates;
    public UIMainTeamInteract mTeamOption;

    public GameObject mNoTeamObj;
    public GameObject mTeamMateInfoObj;
    public GameObject mTeamBtns;
    public GameObject mCaptainSpr;
    public UISprite mTeamBg;
    public UILabel mFollowBtnLabel;

    int mCurrTaskCountShow = 0;
    /// <summary>
    /// Slot index of the teammate whose option menu was opened; -1 means none, and every team
    /// refresh resets it.
    /// </summary>
    int mCurrSelectTeammate = -1;

    /// <summary>
    /// The view on screen and the requested one; they differ only until the next Update calls
    /// RefreshUI.
    /// </summary>
    ShowType mCurrShowType = ShowType.Task;
    ShowType mNextShowType = ShowType.Task;

    //==================
    // 迷宫
    public UIDngTaskItemList mDngTaskList;
    public UISprite mDngTaskBg;
    public UILabel mDngTaskTimeLabel;
    public UILabel mDngTaskTitle;
    public UILabel mDngTaskContent;

    /// <summary>
    /// Set at the end of Start, so OnDestroy removes the message listeners only if they were added.
    /// </summary>
    bool mInit = false;
    public UIMainDngCustom mDngCustom;

    public UILabel mUItianbofu;
    public UILabel mUIfbTitle;
    public UILabel mUIfbTime;
    public UILabel mUIfbTxt;

    /// <summary>
    /// Set when the player clicks the task or team tab, and cleared on each scene load.
    /// </summary>
    public bool mPlayerClicked = false;

    void Start()
    {
        // Falls back to the label on the first child of "followBtn" under mTeamBtns when none was
        // assigned; SetFollowBtn does nothing without a label.
        if(mFollowBtnLabel == null)
        {
            var followBtn = mTeamBtns.transform.Find("followBtn");
            if (followBtn != null && followBtn.childCount > 0)
            {
                mFollowBtnLabel = followBtn.GetChild(0).GetComponent<UILabel>();
            }
        }
        Messenger.AddListener("UpdateTeammateInfo", RefreshTeam);
        Messenger<uint>.AddListener("UpdateTeammateMiniInfo", RefreshTeammateMiniInfo);
        Messenger<eTeamState>.AddListener("OnTeamStateChange", changeTeamState);
        Messenger.AddListener("Key_OnSceneLoaded", OnSceneChanged);
        mInit = true;
    }

    void Update()
    {
        if (mCurrShowType != mNextShowType)
        {
            RefreshUI();
        }
        // While the captain's last call is under 11 seconds old, the label is redrawn every frame.
        // The 10-second countdown ticks down and then switches back to the call text.
        if (mCurrShowType == ShowType.Team && Time.time - TeamFollowBattle.Instance.CaptainLastCallTime < 11f && TeamMgr.Instance.IsInTheTeam())
        {
            SetFollowBtn();
        }
    }
    void OnDestroy()
    {
        if (mInit)
        {
            Messenger.RemoveListener("UpdateTeammateInfo", RefreshTeam);
            Messenger<uint>.RemoveListener("UpdateTeammateMiniInfo", RefreshTeammateMiniInfo);
            Messenger<eTeamState>.RemoveListener("OnTeamStateChange", changeTeamState);
            Messenger.RemoveListener("Key_OnSceneLoaded", OnSceneChanged);
        }
        // The dungeon countdown listener is removed whether or not Start ran.
        Singleton<TimeListener>.Instance.RemoveListener(DngTaskTimer);
    }
    void OnSceneChanged()
    {
        // After a scene load, each member's slot is redrawn. In a task view, the choice between
        // the dungeon and normal task view follows whether the new map is a dungeon map.
        if (mCurrShowType == ShowType.Team)
        {
            List<Teammate> team = TeamMgr.Instance.Teammates;
            for (int i = 0; i < team.Count; ++i)
            {
                RefreshTeammateMiniInfo(team[i].mPlayerId);
            }
        }
        if (mCurrShowType == ShowType.Task || mCurrShowType == ShowType.DngTask)
        {
            if (MapManager.Instance.IsDngMap(LevelManager.currentMapId))
            {
                SetShowType(ShowType.DngTask);
            }
            else
            {
                SetShowType(ShowType.Task);
            }
        }
        mPlayerClicked = false;
    }
    void HideBossDag()
    {
        // Hides the boss damage ranking and resets its toggle button sprite; every tab switch
        // calls this.
        UIManager.Instance.mUIMain.mBossDamageRankObj.gameObject.SetActive(false);
        //关闭按钮
        UISprite disBtn = UIManager.Instance.mUIMain.mBossDamageBtn.GetComponentInChildren<UISprite>(true);
        if (disBtn != null)
        {
            disBtn.spriteName = "ball2";
        }
    }
    //=================
    public void OnClickEvent(GameObject obj)
    {
        // Clicks are ignored while the player is in flight. The object name is split on '_' and
        // its first part picks the action. For example, "teammate_1" opens slot 1, and "dngTask_x"
        // passes both parts to AutoTask.
        if(GameData.Instance.playerInFlyState)
        {
            return;
        }
        string[] strs = obj.name.Split('_');

        if(strs[0].Equals("taskBtn"))
        {
            // On a dungeon map the task tab always shows the dungeon view. Elsewhere, the first
            // click switches to the task view and a second click on the already shown view opens
            // the full task list.
            if (MapManager.Instance.IsDngMap(LevelManager.currentMapId))
            {
                SetShowType(ShowType.DngTask);
            }
            else
            {
                if (mCurrShowType != ShowType.Task)
                {
                    SetShowType(ShowType.Task);
                }
                else
                {
                    UIManager.Instance.OpenUI("UITaskList");
                }
            }
            mPlayerClicked = true;
            HideBossDag();
        }
        else if(strs[0].Equals("teamBtn"))
        {
            if (mCurrShowType != ShowType.Team)
            {
                SetShowType(ShowType.Team);
            }
            else
            {
                UIManager.Instance.OpenUI("UITeam");
            }
            mPlayerClicked = true;
            HideBossDag();
        }
        else if (strs[0].Equals("dngTask"))
        {
            AutoTask.StartDngTask(strs);
        }
        else if(strs[0].Equals("teammate"))
        {
            int i = 0;
            // Example with three members including the player: the other members fill slots 0 and
            // 1, so "teammate_2" meets 2 >= 3 - 1.
            if (int.TryParse(strs[1], out i))
            {
                // An index past the other members' count is an empty slot; only the captain can open
                // the team window from it.
                if (i >= TeamMgr.Instance.Teammates.Count - 1)
                {
                    if (TeamMgr.Instance.IsCaptain())
                    {
                        UIManager.Instance.OpenUI("UITeam");
                    }
                    return;
                }
                mCurrSelectTeammate = i;
                mTeamOption.Open(mCurrSelectTeammate + 1);
            }
        }
        else if(strs[0].Equals("createTeam"))
        {
            ProtocolFuns.CreateTeam();
        }
        else if(strs[0].Equals("leaveTeamBtn"))
        {
            TeamMgr.Instance.LeaveTeam();
        }
        else if(strs[0].Equals("applyTeamBtn"))
        {
            UIManager.Instance.OpenUI("UITeam");
        }
        else if (strs[0].Equals("followBtn") && TeamMgr.Instance.IsInTheTeam())
        {
            // A captain's press starts a call; a member's press toggles following. Either way, the
            // label is updated at once.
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
        }
    }

    public void SetShowType(ShowType type)
    {
        // Only records the request; Update applies it on the next frame through RefreshUI, so
        // several calls within one frame leave only the last.
        mNextShowType = type;
    }

    public void UnSelAll()
    {
        mTask.gameObject.SetActive(false);
        mTeam.gameObject.SetActive(false);
        mDngTaskList.gameObject.SetActive(false);
        mDngCustom.CloseAll();
        
        mTaskBtnSpr.transform.Find("taskBtn").gameObject.SetActive(false);
        mTeamBtnSpr.transform.Find("teamBtn").gameObject.SetActive(false);

        // With None pending, the next RefreshUI shows no sub-panel and leaves both tab buttons
        // hidden.
        mNextShowType = ShowType.None;
    }

    public void RefreshUI()
    {
        mCurrShowType = mNextShowType;

        // Task and DngTask both count as task views for the tab button shown at the end; only Team
        // shows the team tab.
        bool isTask = false;

        if (mCurrShowType == ShowType.Task)
        {
            isTask = true;

            mTask.gameObject.SetActive(true);
            mTeam.gameObject.SetActive(false);
            mDngTaskList.gameObject.SetActive(false);
            mDngCustom.CloseAll();
            HideBossDag();
        }
        else if (mCurrShowType == ShowType.Team)
        {
            RefreshTeam();
            mTask.gameObject.SetActive(false);
            mTeam.gameObject.SetActive(true);
            mDngTaskList.gameObject.SetActive(false);
            mDngCustom.CloseAll();
            HideBossDag();
        }
        else if (mCurrShowType == ShowType.DngTask)
        {
            isTask = true;
            MapSettingInfo mapInfo = MapManager.Instance.GetMapSettingInfo(LevelManager.currentMapId);
            // Map types that have a custom panel in mDngCustom use it in place of the generic
            // dungeon task list.
            if(mDngCustom.ContainsCustom(mapInfo.eMapType))
            {
                mDngCustom.OpenCustom(mapInfo.eMapType);
                mTask.gameObject.SetActive(false);
                mDngTaskList.gameObject.SetActive(false);
                mTeam.gameObject.SetActive(false);
            }
            else
            {
                mDngCustom.CloseAll();
                mTask.gameObject.SetActive(false);
                mDngTaskList.gameObject.SetActive(true);
                mTeam.gameObject.SetActive(false);
            }
            HideBossDag();
        }
        // None skips this block, so the tab buttons keep the state UnSelAll gave them.
        if (mCurrShowType != ShowType.None)
        {
            if (isTask)
            {

                mTaskBtnSpr.transform.Find("taskBtn").gameObject.SetActive(true);
                mTeamBtnSpr.transform.Find("teamBtn").gameObject.SetActive(false);
            }
            else
            {
                mTaskBtnSpr.transform.Find("taskBtn").gameObject.SetActive(false);

                mTeamBtnSpr.transform.Find("teamBtn").gameObject.SetActive(true);
            }
        }
    }

    void RefreshTeam()
    {
        // Does nothing unless the team view is showing. RefreshUI sets the current view before
        // calling this, so entering the team view still fills the roster.
        if (mCurrShowType != ShowType.Team)
        {
            return;
        }
        if(TeamMgr.Instance.IsInTheTeam())
        {
            mCaptainSpr.SetActive(TeamMgr.Instance.IsCaptain());
            mNoTeamObj.SetActive(false);
            mTeamMateInfoObj.SetActive(true);

            mCurrSelectTeammate = -1;

            List<Teammate> teamMates = TeamMgr.Instance.Teammates;

            int idx = 0;
            // The player is skipped, so the slots hold only the other members, in list order. The
            // member at list index 0 is marked captain, and the loop stops when the slots run out.
            for (int i = 0; i < teamMates.Count; i++)
            {
                if(mTeamates.Count <= idx)
                {
                    break;
                }
                UITeamItem teamItem = mTeamates[idx];
                
                // 遍历出自己    
                if (teamMates[i].mPlayerId == (uint)Player.me.nId)
                {
                    continue;
                }
                bool isCaptain = i == 0;
                teamItem.SetTeammateItem(teamMates[i], isCaptain);
                idx++;
            }

            // The remaining slots are cleared; only the first empty one gets true.
            for (int i = idx; i < mTeamates.Count; ++i)
            {
                UITeamItem teamItem = mTeamates[i];
                teamItem.Clear(i == idx);
            }
            // The background height comes from the number of filled slots, capped at 3: 0 gives
            // 65, 1 gives 150, 2 gives 225, and 3 gives 300 plus 5, so 305. The button row sits 10
            // units above the bottom edge, for example at y = -215 for two members.
            idx = idx > 3 ? 3 : idx;
            int bgHeight = 0;
            if (idx == 0)
            {
                bgHeight = 65;
            }
            else
            {
                bgHeight = (idx + 1) * 75;
            }

            if (idx == 3)
            {
                bgHeight += 5;
            }

            mTeamBtns.transform.localPosition = Vector3.down * (bgHeight - 10);
            mTeamBg.height = bgHeight;

            SetFollowBtn();
        }
        else
        {

            mNoTeamObj.SetActive(true);
            mTeamMateInfoObj.SetActive(false);
            mCaptainSpr.SetActive(false);
        }

        // Any open teammate option menu is closed on every refresh.
        this.mTeamOption.gameObject.SetActive(false);
    }

    public void RefreshTeammateMiniInfo(uint playerId)
    {
        mCurrSelectTeammate = -1;

        for (int i = 0; i < mTeamates.Count; ++i)
        {
            // Finds the slot by player id and redraws it from its stored teammate. Captain status
            // comes from comparing that object with TeamMgr's captain.
            if(mTeamates[i].CurTeammate != null
                && mTeamates[i].CurTeammate.mPlayerId == playerId)
            {
                mTeamates[i].SetTeammateItem(mTeamates[i].CurTeammate, TeamMgr.Instance.GetCaptain() == mTeamates[i].CurTeammate);
            }
        }

        // A change to the player's own info refreshes the follow button, since the player has no
        // slot.
        if ((int)playerId == Player.me.nId)
        {
            SetFollowBtn();
        }
    }

    void changeTeamState(eTeamState state)
    {
        // Joining a team while another view shows switches to the team view; otherwise the roster
        // is refreshed in place.
        if(mCurrShowType != ShowType.Team && TeamMgr.Instance.IsInTheTeam())
        {
            SetShowType(ShowType.Team);
        }
        else
        {
            RefreshTeam();
        }
    }

    void SetFollowBtn()
    {
        if (mFollowBtnLabel)
        {
            // 队长
            if (TeamMgr.Instance.IsCaptain())
            {
                // 是否可以召唤
                if (Time.time - TeamFollowBattle.Instance.CaptainLastCallTime >= 10f)
                {
                    mFollowBtnLabel.text = "召 集";
                }
                else
                {
                    // 冷却中，显示倒计时
                    int secLeft = (int)(TeamFollowBattle.Instance.CaptainLastCallTime + 10f + 1f - Time.time);
                    mFollowBtnLabel.text = string.Format("{0}秒", secLeft);
                }
                return;
            }

            // 队员
            if (TeamFollowBattle.Instance.IsFollowBattle())
            {
                mFollowBtnLabel.text = "取消跟隨";
            }
            else
            {
                mFollowBtnLabel.text = "跟 隨";
            }
        }
    }

    //====================
    public void OnResetDngTask()
    {
        // Puts the dungeon panel in its finished state: infinite time, the completion title on
        // both title labels, and blank content.
        mDngTaskTimeLabel.text = string.Format(StringsMgr.GetString(DngTaskTimer), "∞");
        mDngTaskTitle.text = StringsMgr.GetString(DngTaskComplete);

        mUIfbTitle.text = StringsMgr.GetString(DngTaskComplete);
        mDngTaskContent.text = " ";
    }

    public void OnSetBattleTimer(string title, int szLeftTime)
    {
        mUIfbTitle.text = title;
        mDngTaskTitle.text = title;
        // A positive time starts a TimeListener countdown under the DngTaskTimer key that calls
        // OnUpdateTimer. Zero or less removes it and shows infinite time.
        if (szLeftTime > 0)
        {
            mDngTaskTimeLabel.text = string.Format(StringsMgr.GetString(DngTaskTimer), UIHelper.ChangeTimeSencond(szLeftTime));

            Singleton<TimeListener>.Instance.AddTimeListener(DngTaskTimer, OnTimerEnd, szLeftTime, OnUpdateTimer);
        }
        else
        {
            Singleton<TimeListener>.Instance.RemoveListener(DngTaskTimer);
            mDngTaskTimeLabel.text = string.Format(StringsMgr.GetString(DngTaskTimer), "∞");
        }        
    }

    void OnUpdateTimer(float f)
    {
        // The remaining time is truncated to whole seconds and written to the dungeon timer label
        // and both other time labels.
        string time = string.Format(UIHelper.ChangeTimeSencond((long)f));

        mDngTaskTimeLabel.text = string.Format(StringsMgr.GetString(DngTaskTimer), time);

        mUItianbofu.text = time;
        mUIfbTime.text = time;
    }

    void OnTimerEnd()
    {
    }

    public void OnShowBattleMsg(string szShow)
    {
        // "1" shows the dungeon view reset to its finished state; any other number shows the task
        // view, and a non-numeric string makes int.Parse throw. The old countdown is removed first
        // in both cases.
        bool show = int.Parse(szShow) == 1;
        Singleton<TimeListener>.Instance.RemoveListener(DngTaskTimer);

        if (show)
        {            
            SetShowType(ShowType.DngTask);
            OnResetDngTask();
        }
        else
        {
            SetShowType(ShowType.Task);
        }
    }

    public void OnSetBattleMsgEx(LuaTable param)
    {
        mDngTaskList.SetBattleMsg(param);
    }

    public void OnSetBattleMsg(string content, string szLink)
    {
        mUIfbTxt.text = content;

        mDngTaskContent.text = content;
        // The link is stored in the background's name, for example "dngTask_abc". A click on it,
        // or the simulated click below when automatic dungeon tasks are on, then reaches
        // AutoTask.StartDngTask through OnClickEvent.
        mDngTaskBg.name = string.Format("dngTask_{0}", szLink);

        if (!string.IsNullOrEmpty(szLink) && AutoTask.dngAutoTask)
        {
            OnClickEvent(mDngTaskBg.gameObject);
        }        
    }

    public void OnSetAutoFight(int nFight)
    {
        // A positive value starts automatic dungeon tasks and replays the stored task link at
        // once; zero or less stops them.
        if (nFight > 0)
        {
            AutoTask.StartDngTask(null);

            OnClickEvent(mDngTaskBg.gameObject);
        }
        else
        {
            AutoTask.StopDngTask(true);
        }
    }
}
