/*
 * Hosts the team window and switches one tab-driven window between a team-search panel and a
 * current-team panel. Opening registers message listeners that route team and activity updates to
 * the two panels, and it asks ActivityMgr for the activity list. Closing unregisters the same
 * listeners. OnChangeTeamState rebuilds the window's tab list for a state and re-initialises the
 * window. Tab changes reach Refresh through the window's RefreshEvent, and Refresh is the only
 * caller of ChangeTeamState, which shows one panel and hides the other. mCurrTeamState records
 * which panel is live, so activity-list updates refresh only that panel.
 */
using System;
using UnityEngine;

public class UITeam : UIBase
{
    public UIBaseWindow mBaseWindow;
    public UITeamSearch mSearchObj;
    public UITeamInfo mTeamObj;
    /// <summary>
    /// Records the panel currently shown. Only ChangeTeamState sets it, and OnActLstUpdate reads it
    /// to pick the panel to refresh.
    /// </summary>
    private eTeamState mCurrTeamState;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        UIManager.Instance.AddMessageBoxListener(base.name, this.msgCallback);
        Messenger.AddListener("UpdateTeamSearch", this.mSearchObj.Refresh);
        Messenger.AddListener("UpdateTeammateInfo", new Callback(this.InitTeamInfo));
        Messenger.AddListener("NewTeammateApplyInfo", this.mTeamObj.RefreshApplyInfo);
        Messenger<uint>.AddListener("UpdateTeammateMiniInfo", new Callback<uint>(this.mTeamObj.RefreshTeammateInfo));
        Messenger<eTeamState>.AddListener("OnTeamStateChange", new Callback<eTeamState>(this.OnChangeTeamState));
        Messenger.AddListener("Key_ActListUpdate", new Callback(this.OnActLstUpdate));
        Messenger.AddListener("Key_UpdateTeamTargetInfo", this.mTeamObj.RefrshSelfTeamTargetInfo);
        ActivityMgr.Instance.GetActListFromServer();
        // Assigned before the window is re-initialised on the next line, so Refresh is in place by
        // then.
        this.mBaseWindow.RefreshEvent = new Action<eFunctionType>(this.Refresh);
        // The first layout follows membership: a player who is not in a team gets the search
        // layout, and a member gets the team layout.
        this.OnChangeTeamState((!TeamMgr.Instance.IsInTheTeam()) ? eTeamState.TeamSearch : eTeamState.Team);
    }

    private bool CanOpen(eFunctionType type)
    {
        return true;
    }

    /// <summary>
    /// Maps a tab of the shared window onto a panel. The info tab shows the team or search panel
    /// according to membership. The apply tab always uses the team panel, because both team tabs
    /// point at mTeamObj.
    /// </summary>
    private void Refresh(eFunctionType type)
    {
        if (type == eFunctionType.TeamInfo)
        {
            if (TeamMgr.Instance.IsInTheTeam())
            {
                this.ChangeTeamState(eTeamState.Team);
            }
            else
            {
                this.ChangeTeamState(eTeamState.TeamSearch);
            }
        }
        else if (type == eFunctionType.TeamApply)
        {
            this.ChangeTeamState(eTeamState.Team);
            Messenger<ChannelType, bool>.Broadcast("Key_QuickChatMsgHandle", ChannelType.Team, false);
        }
    }

    /// <summary>
    /// Runs on the activity-list update message. It refreshes the team target if the team panel is
    /// live, or rebuilds the target list if the search panel is live.
    /// </summary>
    private void OnActLstUpdate()
    {
        if (this.mCurrTeamState == eTeamState.Team)
        {
            this.mTeamObj.RefreshTeamTarget();
        }
        else if (this.mCurrTeamState == eTeamState.TeamSearch)
        {
            this.mSearchObj.Refresh();
        }
    }

    /// <summary>
    /// Each removal builds a delegate from the same target and method as its registration in
    /// OpenWindow, so it compares equal to the delegate that was added.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();
        UIManager.Instance.RemoveMessageBoxListener(base.name, this.msgCallback);
        Messenger.RemoveListener("UpdateTeamSearch", this.mSearchObj.Refresh);
        Messenger.RemoveListener("UpdateTeammateInfo", new Callback(this.InitTeamInfo));
        Messenger.RemoveListener("NewTeammateApplyInfo", this.mTeamObj.RefreshApplyInfo);
        Messenger<uint>.RemoveListener("UpdateTeammateMiniInfo", new Callback<uint>(this.mTeamObj.RefreshTeammateInfo));
        Messenger<eTeamState>.RemoveListener("OnTeamStateChange", new Callback<eTeamState>(this.OnChangeTeamState));
        Messenger.RemoveListener("Key_ActListUpdate", new Callback(this.OnActLstUpdate));
        Messenger.RemoveListener("Key_UpdateTeamTargetInfo", this.mTeamObj.RefrshSelfTeamTargetInfo);
    }

    private void msgCallback(bool isOk)
    {
        Debug.Log(isOk);
    }

    /// <summary>
    /// Records the state, initialises the panel for it and closes the other panel. A state other
    /// than Team or TeamSearch changes only the record.
    /// </summary>
    private void ChangeTeamState(eTeamState state)
    {
        this.mCurrTeamState = state;
        if (this.mCurrTeamState == eTeamState.Team)
        {
            this.mTeamObj.Init();
            this.mSearchObj.Close();
        }
        else if (this.mCurrTeamState == eTeamState.TeamSearch)
        {
            this.mTeamObj.Close();
            this.mSearchObj.Init();
        }
    }

    /// <summary>
    /// Runs on teammate-info updates. The tab count shows whether the current layout has the apply
    /// tab. A captain with at most one tab, or a non-captain with more than one, has a stale
    /// layout, so the tabs are rebuilt for the team state. For example, a member who becomes
    /// captain has one tab and is rebuilt to two. The team panel is re-initialised in every case.
    /// </summary>
    private void InitTeamInfo()
    {
        if (TeamMgr.Instance.IsCaptain())
        {
            if (this.mBaseWindow.mTypeInfos.Count <= 1)
            {
                this.OnChangeTeamState(eTeamState.Team);
            }
        }
        else if (this.mBaseWindow.mTypeInfos.Count > 1)
        {
            this.OnChangeTeamState(eTeamState.Team);
        }
        this.mTeamObj.Init();
    }

    /// <summary>
    /// Rebuilds the tab list from scratch for the given state, then re-initialises the window on
    /// curType, which defaults to the info tab.
    /// </summary>
    private void OnChangeTeamState(eTeamState state)
    {
        eFunctionType curType = eFunctionType.TeamInfo;
        this.mBaseWindow.mTypeInfos.Clear();
        if (state == eTeamState.TeamSearch)
        {
            this.mBaseWindow.mTypeInfos.Add(new UIBaseWindowInfo
            {
                mType = eFunctionType.TeamInfo,
                mTargetUI = this.mSearchObj.gameObject
            });
        }
        else
        {
            this.mBaseWindow.mTypeInfos.Add(new UIBaseWindowInfo
            {
                mType = eFunctionType.TeamInfo,
                mTargetUI = this.mTeamObj.gameObject
            });
            // Only a captain gets the apply tab, and it targets the same team panel as the info
            // tab.
            if (TeamMgr.Instance.IsCaptain())
            {
                this.mBaseWindow.mTypeInfos.Add(new UIBaseWindowInfo
                {
                    mType = eFunctionType.TeamApply,
                    mTargetUI = this.mTeamObj.gameObject
                });
            }
            bool isCaptain = TeamMgr.Instance.IsCaptain();
            if (isCaptain)
            {
                UITeamData uITeamData = UIManager.Instance.GetUIData("UITeam") as UITeamData;
                if (uITeamData != null)
                {
                    // A pending page request in the UI data is honoured once. applyInfo opens the
                    // window on the apply tab, and resetting the request to non makes later
                    // rebuilds start on the info tab.
                    if (uITeamData.mTablePage != UITeamInfo.eTeamInfoFun.non)
                    {
                        if (uITeamData.mTablePage == UITeamInfo.eTeamInfoFun.applyInfo)
                        {
                            curType = eFunctionType.TeamApply;
                        }
                        uITeamData.mTablePage = UITeamInfo.eTeamInfoFun.non;
                    }
                }
            }
        }
        this.mBaseWindow.SetTypeBtns(true);
        this.mBaseWindow.Init(curType, true);
        if (state == eTeamState.Team)
        {
            // Turns the apply tab's tip state on exactly when the list of valid applications is
            // non-empty.
            this.mBaseWindow.SetFuncTipsState(eFunctionType.TeamApply, TeamMgr.Instance.ValidApplyInfo.Count != 0);
        }
    }
}
