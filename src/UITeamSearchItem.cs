/*
 * One team row in the search results, showing the team name, target and member count out of 5,
 * with a join button.
 */
using UnityEngine;

public class UITeamSearchItem : UITeamItemBase
{
    public UILabel mTeamInfoLabel;

    public UILabel mTeammateNumLabel;

    public TeamInfo CurTeamInfo
    {
        get;
        private set;
    }

    public void Init(TeamInfo info)
    {
        this.CurTeamInfo = info;
        this.InitBaseInfo(info.mFaction, info.mLevel);
        // An empty target description is shown as fixed placeholder text.
        this.mTeamInfoLabel.text = string.Format("[404040]隊伍: [-][29356D]{0}[-]\n[404040]目標: [-][29356D]{1}[-]", info.mName, (!string.IsNullOrEmpty(info.mTargetDes)) ? info.mTargetDes : "無");
        this.mTeammateNumLabel.text = string.Format("[404040]{0}{1}/5[-]", "隊伍人數:", info.mMemberCount);
        this.mBtnLabel.text = "申請加入";
        this.mBtn.duration = 0.2f;
        this.mBtn.isEnabled = true;
    }

    /// <summary>
    /// Disables and relabels the button at once, then sends the join request by team name. The
    /// button stays disabled until Init runs again for this row.
    /// </summary>
    public void OnBtnClick()
    {
        this.mBtn.duration = 0f;
        this.mBtn.isEnabled = false;
        this.mBtnLabel.text = "已申請";
        ProtocolFuns.JoinTeam(this.CurTeamInfo.mName, 2);
        this.mBtn.audioResName = "4072";
    }
}
