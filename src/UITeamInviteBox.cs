/*
 * Shows pending team votes one at a time: invitations, captain applications and captain handovers
 * taken from TeamMgr's queue. Open takes the next valid vote, or replaces the current one if
 * TeamMgr no longer holds it as valid. DoEvent sends the reply, removes the vote and calls Open,
 * so replying moves through the queue until it is empty. FixedUpdate refuses a vote on its own
 * once its time runs out.
 */
using UnityEngine;

public class UITeamInviteBox : MonoBehaviour {

    public UILabel mTeamInfoLabel;    

    private TeamVoteInfo mCurVoteInfo;

    public void Open()
    {
        // A vote still in progress is kept, so a repeated Open does not replace it while it is
        // valid.
        if (mCurVoteInfo == null)
        {
            mCurVoteInfo = TeamMgr.Instance.NextValidVoteInfo();            
            if (mCurVoteInfo != null)
            {
                gameObject.SetActive(true);
                switch (mCurVoteInfo.mOpType)
                {
                    case eTeamOptionType.Invitation:
                        mTeamInfoLabel.text = string.Format("[00ffff]{0}[-]{1}", mCurVoteInfo.mPlayerName, "邀請你加入隊伍");
                        break;
                    case eTeamOptionType.ChangeCaptain:
                        mTeamInfoLabel.text = string.Format("[00ffff]{0}[-]申請成為隊長", mCurVoteInfo.mPlayerName);                      
                        break;
                    case eTeamOptionType.MoveCaptain:
                        mTeamInfoLabel.text = string.Format("[00ffff]{0}[-]移交隊長給你",mCurVoteInfo.mPlayerName);
                        break;
                }
            }
            else
            {
                // Closing with an empty queue hides the box; there is no current vote to remove.
                Close();
            }
        }
        else
        {
            if (!TeamMgr.Instance.IsValidVoteInfo(mCurVoteInfo.mIndex))
            {                
                // The reopen cannot loop, because mCurVoteInfo is null on the next call and the
                // first branch runs.
                mCurVoteInfo = null;
                Open();
            }               
        }        
    }

    public void AgreeClick()
    {
        DoEvent(true);
    }

    public void RefuseClick()
    {
        DoEvent(false);
    }

    void DoEvent(bool isOk)
    {
        if (mCurVoteInfo != null)
        {
            if (mCurVoteInfo.mOpType == eTeamOptionType.Invitation)
            {
                ProtocolFuns.ReplyInvite(mCurVoteInfo.mPlayerId, isOk);                      
            }
            else if (mCurVoteInfo.mOpType == eTeamOptionType.ChangeCaptain)
            {
                TeamMgr.Instance.C2SReplyCaptainApplication((int)mCurVoteInfo.mPlayerId, isOk);
            }
            else if (mCurVoteInfo.mOpType == eTeamOptionType.MoveCaptain)
            {
                TeamMgr.Instance.C2SReplyChangeCaptainApplication(isOk);
            }           
        }
        // The vote is removed from TeamMgr before Open, so the same vote is not picked again.
        Clear();
        Open();
    }

    void Clear()
    {
        if (mCurVoteInfo != null)
        {
            TeamMgr.Instance.RemoveVoteInfo(mCurVoteInfo.mIndex);    
            mCurVoteInfo = null;
        }
    }

    void FixedUpdate()
    {
        if (mCurVoteInfo != null)
        {
            // Invitations time out after 30 seconds, other votes after 10. An invitation started
            // at realtime 100 is refused automatically at 130.
            float time = mCurVoteInfo.mOpType == eTeamOptionType.Invitation ? 30 : 10;
            // realtimeSinceStartup ignores Time.timeScale, so the timeout runs even when game time
            // is slowed or paused.
            if (Time.realtimeSinceStartup - mCurVoteInfo.mStartTime >= time)
            {
                DoEvent(false);
            }
        }
    }
    
    public void Close()
    {
        // Closing removes the current vote from TeamMgr without sending any reply.
        Clear();
        gameObject.SetActive(false);
    }
}
