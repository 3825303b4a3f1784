using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The captain's panel of the team window that sets the team's target: it opens on the current
/// target and sends the one chosen (with its level range and the current faction needs).
/// </summary>
public class UITeamTarget : UITeamTargetSelBase
{
    public void Open()
    {
        gameObject.SetActive(true);
        Refresh();
    }

    protected override void SetSelTargetId()
    {
        TeamTargetInfo cur = TeamMgr.Instance.CurTargetInfo;
        if (cur != null)
        {
            mSelTargetId = cur.mTargetId;
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "sureBtn":
                if (mCurSel != null && mCurSel.CurTeamTargetInfo != null)
                {
                    TeamTargetInfo info = mCurSel.CurTeamTargetInfo;
                    List<int> factions = TeamMgr.Instance.CurTargetFactionNeed;
                    TeamMgr.Instance.C2SSetTeamTarget(TeamClient.TeamTargetType.Predefined, info.mTargetId, info.mLevelRange,
                        factions == null ? new int[0] : factions.ToArray(), info.mSubActDes ?? info.mActDes);
                }
                gameObject.SetActive(false);
                break;
            case "closeBtn":
                gameObject.SetActive(false);
                break;
            default:
                UITeamTargetItemBase item = obj.GetComponent<UITeamTargetItemBase>();
                if (item != null && item != mCurSel)
                {
                    if (item.CurTeamTargetInfo != null)
                    {
                        SetSel(item);
                    }
                    else
                    {
                        item.Select();
                    }
                }
                break;
        }
    }
}
