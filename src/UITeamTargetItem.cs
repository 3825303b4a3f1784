using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The group of one activity in the team target list: its header, and under it one entry for each
/// of the activity's targets (TeamSetting), made from mChildTemp in mChildGrid. Selecting the group
/// opens it, deselecting closes it.
/// </summary>
public class UITeamTargetItem : UITeamTargetItemBase
{
    public UIGrid mChildGrid;
    public UITeamTargetItemBase mChildTemp;

    readonly List<UITeamTargetItemBase> mChildren = new List<UITeamTargetItemBase>();

    public void Init(int actId)
    {
        mChildren.Clear();
        List<TeamTargetInfo> infos = Singleton<TeamSetting>.Instance.GetTeamTargetInfos(actId);
        int count = infos == null ? 0 : infos.Count;
        if (mNameLabel != null && count > 0)
        {
            mNameLabel.text = infos[0].mActDes;
        }
        UIHelper.InitItem<UITeamTargetItemBase>(mChildGrid.transform, mChildTemp, count, delegate (UITeamTargetItemBase child, int index)
        {
            child.SetTarget(infos[index], this);
            mChildren.Add(child);
        });
        Select(false);
    }

    /// <summary>The entries of the activity's targets.</summary>
    public List<UITeamTargetItemBase> GetActTargetItem()
    {
        return mChildren;
    }

    public override void Select(bool select)
    {
        base.Select(select);
        mChildGrid.gameObject.SetActive(select);
        mChildGrid.Reposition();
        UITable table = NGUITools.FindInParents<UITable>(transform.parent);
        if (table != null)
        {
            table.repositionNow = true;
        }
    }
}
