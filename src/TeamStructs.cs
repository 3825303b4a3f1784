/*
 * Plain data holders for team members, team listings, join applications and votes, filled by other
 * code; none of them has behavior.
 */
using TeamClient;

public class Teammate
{
    public uint mPlayerId;
    public int mLevel;
    public int mSex;
    public int mFaction;
    public float mCurLifeP;
    public bool mOnline;
    public int mRoleHeadPicId;
    public string mPlayerName;
    public int mHonorLevel;

    public uint mKinId;
    public uint mTongId;
    /// <summary>
    /// Set by TeamFollowBattle for the local player, and for teammates whose follow messages
    /// arrive.
    /// </summary>
    public bool mFollowingBattleState;
    /// <summary>
    /// Compared, together with mServerId, against the current level to tell whether a follower
    /// shares the captain's map.
    /// </summary>
    public int mMapId;
    public int mServerId;
}

public class TeamInfo
{
    public int mTeamId;
    public string mName;
    public int mMemberCount;
    public int mLevel;
    public int mFaction;
    public uint mTime;
    public string mTargetDes;
};

public class TeammateApplyInfo
{
    public uint mTarPlayerID;
    public string mName;
    public int mFaction;
    public int mLevel;
    public bool mIsFriend;
    public bool mIsSameKin;
    public bool mIsSameTong;
    public uint mMapId;
    public int mHonorLevel;
    public int mType;
    public float mStartTime;
};

public class TeamVoteInfo
{
    public int mIndex;
    public uint mPlayerId;
    public string mPlayerName;
    public eTeamOptionType mOpType;
    public float mStartTime;
}
