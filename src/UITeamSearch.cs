/*
 * Runs the team-search panel: a target list inherited from UITeamTargetSelBase, plus the teams
 * listed for the selected target. Selecting a target shows the teams TeamMgr holds for it. The
 * refresh and quick-match buttons make requests through TeamMgr. Each request is limited per
 * target by a cooldown kept in static dictionaries. Update redraws both buttons every frame and
 * shows a countdown while a cooldown runs. OnClickEvent receives button clicks and routes them by
 * object name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITeamSearch : UITeamTargetSelBase
{
    public UIScrollView mCategoryView;

    public UIScrollView mTeamView;

    public UIGrid mTeamGrid;

    public UITeamSearchItem mTeamObjTmp;

    public UIButton[] mBtns;

    /// <summary>
    /// The list behind the team grid. It is set before the grid is built, because
    /// InitSearchTeamInfo indexes into it.
    /// </summary>
    private List<TeamInfo> mCurDisplayTeamInfos;

    /// <summary>
    /// Time of the last search request for each target id, in Time.realtimeSinceStartup seconds.
    /// Being static, it is shared by every instance and kept when the window is reopened.
    /// </summary>
    private static Dictionary<int, float> RefreshTime = new Dictionary<int, float>();

    /// <summary>
    /// Same as RefreshTime, but for quick-match requests.
    /// </summary>
    private static Dictionary<int, float> QuickMatchRefreshTime = new Dictionary<int, float>();

    /// <summary>
    /// Cooldown in seconds, used for both actions.
    /// </summary>
    private static float RefreshTimeCD = 5f;

    public void Init()
    {
        base.gameObject.SetActive(true);
        this.Refresh();
    }

    public void Close()
    {
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts -1 first instead of the base class's 0, so -1 becomes this panel's default target. The
    /// server activities follow.
    /// </summary>
    public override List<int> GetTargetList()
    {
        List<int> list = new List<int>();
        list.Add(-1);
        list.AddRange(ActivityMgr.Instance.ServerActList);
        return list;
    }

    /// <summary>
    /// Lets an id passed in UITeamData preselect a target, but only once the server activity list
    /// is non-empty. Reading TargetId consumes the id, and int.MaxValue means no id was passed.
    /// </summary>
    protected override void SetSelTargetId()
    {
        base.SetSelTargetId();
        UITeamData uITeamData = UIManager.Instance.GetUIData("UITeam") as UITeamData;
        if (uITeamData != null && ActivityMgr.Instance.ServerActList.Count > 0)
        {
            int targetId = uITeamData.TargetId;
            if (targetId != 2147483647)
            {
                this.mSelTargetId = targetId;
            }
        }
    }

    /// <summary>
    /// After the base selection, shows the teams TeamMgr holds for the new target. A null selection
    /// leaves the team list unchanged.
    /// </summary>
    protected override void SetSel(UITeamTargetItemBase sel)
    {
        base.SetSel(sel);
        if (this.mCurSel)
        {
            this.RefreshSearchTeamInfo(this.mCurSel.CurTeamTargetInfo.mTargetId);
        }
    }

    private void RefreshSearchTeamInfo(int targetId)
    {
        this.RefreshSearchTeamInfo(TeamMgr.Instance.GetSearchTeam(targetId, false));
    }

    /// <summary>
    /// Rebuilds the team grid with one item per entry, repositions it and resets the scroll view's
    /// position.
    /// </summary>
    private void RefreshSearchTeamInfo(List<TeamInfo> info)
    {
        this.mCurDisplayTeamInfos = info;
        UIHelper.InitItem<UITeamSearchItem>(this.mTeamGrid.transform, this.mTeamObjTmp, info.Count, new Callback<UITeamSearchItem, int>(this.InitSearchTeamInfo));
        this.mTeamGrid.Reposition();
        this.mTeamView.ResetPosition();
    }

    private void InitSearchTeamInfo(UITeamSearchItem item, int index)
    {
        TeamInfo info = this.mCurDisplayTeamInfos[index];
        item.Init(info);
    }

    private void SearchTeam()
    {
        if (this.mCurSel && this.mCurSel.CurTeamTargetInfo != null)
        {
            int targetId = this.mCurSel.CurTeamTargetInfo.mTargetId;
            // A request is allowed on the first use for a target, or once more than RefreshTimeCD
            // seconds have passed. For example, a request at 100.0 blocks that target until after
            // 105.0. Other targets keep their own timestamps.
            if (!UITeamSearch.RefreshTime.ContainsKey(targetId) || Time.realtimeSinceStartup - UITeamSearch.RefreshTime[targetId] > UITeamSearch.RefreshTimeCD)
            {
                TeamMgr.Instance.GetSearchTeam(targetId, true);
                UITeamSearch.RefreshTime[targetId] = Time.realtimeSinceStartup;
            }
        }
    }

    private void QuickMatch()
    {
        // Quick match needs a positive target id, which excludes the -1 default entry.
        if (this.mCurSel && this.mCurSel.CurTeamTargetInfo != null && this.mCurSel.CurTeamTargetInfo.mTargetId > 0)
        {
            int targetId = this.mCurSel.CurTeamTargetInfo.mTargetId;
            if (!UITeamSearch.QuickMatchRefreshTime.ContainsKey(targetId) || Time.realtimeSinceStartup - UITeamSearch.QuickMatchRefreshTime[targetId] > UITeamSearch.RefreshTimeCD)
            {
                TeamMgr.Instance.C2SQuickMatch(targetId);
                UITeamSearch.QuickMatchRefreshTime[targetId] = Time.realtimeSinceStartup;
            }
        }
    }

    /// <summary>
    /// Runs every frame while a target with info is selected. Quick match lists -1 in hideTargets,
    /// so its button stays disabled for that target.
    /// </summary>
    private void Update()
    {
        if (this.mCurSel && this.mCurSel.CurTeamTargetInfo != null)
        {
            this.RefeshBtnLabel(UITeamSearch.RefreshTime, this.mBtns[0], "刷 新", null);
            this.RefeshBtnLabel(UITeamSearch.QuickMatchRefreshTime, this.mBtns[1], "快速匹配", new int[]
            {
                -1
            });
        }
    }

    /// <summary>
    /// Finds the cooldown stamp for the current target. While time remains, the label shows the
    /// seconds rounded up (2.3 left shows 3, exactly 2.0 shows 2) and the button is disabled.
    /// Otherwise the default label returns and the button is enabled, unless the target is listed
    /// in hideTargets. If the button's first child has no label, nothing is changed.
    /// </summary>
    private void RefeshBtnLabel(Dictionary<int, float> cd, UIButton btn, string defaultLabel, int[] hideTargets = null)
    {
        Dictionary<int, float>.Enumerator enumerator = cd.GetEnumerator();
        bool keepDisabled = false;
        UILabel label = btn.transform.GetChild(0).GetComponent<UILabel>();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Key == this.mCurSel.CurTeamTargetInfo.mTargetId)
            {
                float secondsLeft = enumerator.Current.Value + UITeamSearch.RefreshTimeCD - Time.realtimeSinceStartup;
                if (!label || secondsLeft <= 0f)
                {
                    break;
                }
                label.text = string.Format("{0}秒", (int)((secondsLeft - (int)secondsLeft <= 0f) ? ((int)secondsLeft) : ((int)secondsLeft + 1f)));
                keepDisabled = true;
                if (!btn.isEnabled)
                {
                    break;
                }
                // The duration is set to 0 around the state change so it applies at once, then set
                // back to 0.2.
                btn.duration = 0f;
                btn.isEnabled = false;
                btn.duration = 0.2f;
                break;
            }
        }
        if (!keepDisabled && label)
        {
            label.text = defaultLabel;
            if (hideTargets != null)
            {
                for (int i = 0; i < hideTargets.Length; i++)
                {
                    if (hideTargets[i] == this.mCurSel.CurTeamTargetInfo.mTargetId)
                    {
                        keepDisabled = true;
                        break;
                    }
                }
            }
            if (keepDisabled)
            {
                if (btn.isEnabled)
                {
                    btn.duration = 0f;
                    btn.isEnabled = false;
                    btn.duration = 0.2f;
                }
            }
            else if (!btn.isEnabled)
            {
                btn.duration = 0f;
                btn.isEnabled = true;
                btn.duration = 0.2f;
            }
        }
    }

    private void CreatTeam()
    {
        ProtocolFuns.CreateTeam();
    }

    /// <summary>
    /// Routes a click by the part of the object's name before the first underscore. refreshBtn
    /// searches, createBtn creates a team, act or target items change the selection, and
    /// fastMatchBtn quick-matches. Any other name does nothing.
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        string[] nameParts = obj.transform.name.Split(new char[]
        {
            '_'
        });
        string btnName;
        if ((btnName = nameParts[0]) != null)
        {
            if (!(btnName == "refreshBtn"))
            {
                if (!(btnName == "createBtn"))
                {
                    if (!(btnName == "act") && !(btnName == "target"))
                    {
                        if (!(btnName == "fastMatchBtn"))
                        {
                            return;
                        }
                        this.QuickMatch();
                    }
                    else
                    {
                        UITeamTargetItemBase component = obj.GetComponent<UITeamTargetItemBase>();
                        // Clicking the current selection does nothing. Another item with target
                        // info becomes the selection; an item without info gets its parameterless
                        // Select call instead.
                        if (component != this.mCurSel)
                        {
                            if (component.CurTeamTargetInfo != null)
                            {
                                this.SetSel(component);
                            }
                            else
                            {
                                component.Select();
                            }
                        }
                    }
                }
                else
                {
                    this.CreatTeam();
                }
            }
            else
            {
                this.SearchTeam();
            }
        }
    }
}
