using UnityEngine;

/// <summary>
/// An entry of the team target list: a target (CurTeamTargetInfo) under its activity's group
/// (mTargetParent), or a group header, which has no target. Selected entries show mSelObj.
/// </summary>
public class UITeamTargetItemBase : MonoBehaviour
{
    public UILabel mNameLabel;
    public GameObject mSelObj;
    public UITeamTargetItemBase mTargetParent;

    protected bool mSelected;

    /// <summary>The target of this entry; null for a group header.</summary>
    public TeamTargetInfo CurTeamTargetInfo { get; protected set; }

    public virtual void Select(bool select)
    {
        mSelected = select;
        if (mSelObj != null)
        {
            mSelObj.SetActive(select);
        }
    }

    /// <summary>Turns the selection over.</summary>
    public void Select()
    {
        Select(!mSelected);
    }

    public void SetTarget(TeamTargetInfo info, UITeamTargetItemBase parent)
    {
        CurTeamTargetInfo = info;
        mTargetParent = parent;
        if (mNameLabel != null)
        {
            mNameLabel.text = info.mSubActDes;
        }
        Select(false);
    }
}
