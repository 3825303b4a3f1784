/*
 * Shows one request to join the team in the shared teammate row layout and lets a captain accept
 * it.
 */
using UnityEngine;

public class UITeamApplyItem : UITeammateItemBase
{
    public TeammateApplyInfo CurApplyInfo
    {
        get;
        private set;
    }

    public void Init(TeammateApplyInfo applyInfo)
    {
        this.CurApplyInfo = applyInfo;
        base.gameObject.SetActive(true);
        this.SetTitle(this.CurApplyInfo.mName, this.CurApplyInfo.mLevel);
        this.SetABTitleAndJob(this.CurApplyInfo.mHonorLevel, this.CurApplyInfo.mFaction);
        this.SetMapPos((int)this.CurApplyInfo.mMapId);
        // Relations come from CalculateRelation below, which reads CurApplyInfo, so the info must
        // be set before this call.
        base.SetRelation();
    }

    public void Close()
    {
        this.CurApplyInfo = null;
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing for a non-captain or after Close. Otherwise it sends the acceptance and removes
    /// the application from TeamMgr's list.
    /// </summary>
    public void AgreeBtn()
    {
        if (TeamMgr.Instance.IsCaptain() && this.CurApplyInfo != null)
        {
            ProtocolFuns.AcceptMember(this.CurApplyInfo.mTarPlayerID, true);
            TeamMgr.Instance.RemoveApply(this.CurApplyInfo.mTarPlayerID, true);
        }
    }

    /// <summary>
    /// Icons follow a fixed order: friend, kin, tong. An applicant who is a friend in the same tong
    /// gets two icons, friend first and then tong.
    /// </summary>
    protected override void CalculateRelation()
    {
        this.mRelationList.Clear();
        if (this.CurApplyInfo.mIsFriend)
        {
            this.mRelationList.Add(eTeammateRelation.friend);
        }
        if (this.CurApplyInfo.mIsSameKin)
        {
            this.mRelationList.Add(eTeammateRelation.kin);
        }
        if (this.CurApplyInfo.mIsSameTong)
        {
            this.mRelationList.Add(eTeammateRelation.tong);
        }
    }
}
