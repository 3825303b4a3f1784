/*
 * Keeps the client's view of the local player's team: the member list, the team target, join
 * applications, pending votes and cached team-search results. Server packets come in through
 * ParseProtoData, UpdateTeammateInfo and AddApply, change this shared state, and then broadcast
 * Messenger events so the UI can refresh. The C2S methods wrap protobuf builders in a
 * TeamProtoBuff and send it through KgNetAgent. Member order matters throughout: index 0 of the
 * member list is treated as the captain by GetCaptain, IsCaptain, ChangeCaptain and the captain
 * chat messages. Clear resets all team state and runs whenever the player creates, rebuilds or
 * leaves a team.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Networking;
using Engine;
using Google.ProtocolBuffers;
using TeamClient;

/// <summary>
/// 队伍.
/// </summary>
public class TeamMgr
{
    /// <summary>
    /// The single instance is built when the class is first used, so its constructor, which
    /// registers with UIManager, runs at that point. UIManager.Instance must therefore be usable
    /// before anything first touches TeamMgr.
    /// </summary>
    private static TeamMgr mInstance = new TeamMgr();

    /// <summary>
    /// This key ties the leave-team confirmation box opened by LeaveTeam to LeaveTeamCallBack,
    /// which the constructor registers under the same key.
    /// </summary>
    private const string MsgCallBack = "TeamMgr";

    /// <summary>
    /// Selects which text or screen tip AddSystemMsg produces.
    /// </summary>
    public enum eChatMsgType
    {
        Add,
        Leave,
        Drop,
        CaptainDrop,
        Captain,
        InviteTeam,
        ApplyTeam,
        CaptainCall
    }

    //队伍ID
    public uint TeamID
    {
        get;
        private set;
    }

    //队伍状态（目前没有定义，所以没有作用）
    public uint TeamState
    {
        get;
        private set;
    }

    //本队伍信息
    List<Teammate> mTeammateInfo = new List<Teammate>();

    //每个玩法找队友的信息
    Dictionary<int, List<TeamInfo>> mCurrSearchTeam = new Dictionary<int, List<TeamInfo>>();
    /// <summary>
    /// Holds the realtimeSinceStartup of the last query sent for each target id, keyed like
    /// mCurrSearchTeam. GetSearchTeam uses it to send at most one query per target every 60
    /// seconds.
    /// </summary>
    Dictionary<int, float> mCurSearchTeamTime = new Dictionary<int, float>();

    /// <summary>
    /// Pending join applications. An entry whose mType is 1 is a join application; RemoveApply and
    /// ValidApplyInfo filter on that value.
    /// </summary>
    List<TeammateApplyInfo> mTotalApplyInfo = new List<TeammateApplyInfo>();

    List<TeamInfo> mSearchPlayers = new List<TeamInfo>();

    //队伍设置的目标
    TeamTargetInfo mCurTeamTargetInfo = null;

    /// <summary>
    /// 队伍目标等级范围内的阵营需求
    /// </summary>
    List<int> mCurTeamTargetFactionNeed = new List<int>();

    //弹出的组队信息
    List<TeamVoteInfo> mTotalVoteInfo = new List<TeamVoteInfo>();
    /// <summary>
    /// A counter that only grows. AddTeamVoteInfo gives each vote the next value as mIndex, so
    /// RemoveVoteInfo and IsValidVoteInfo can find a vote even after earlier entries have been
    /// removed and list positions have shifted.
    /// </summary>
    int mVoteValidation = 0;

    //是否自动战斗，放到TeamFollowBattle中创建
    public bool mAutoFight = false;

    //跟随战斗目的地
    public MapPos mAutoFightMapPos = new MapPos();

    public static TeamMgr Instance
    {
        get
        {
            return mInstance;
        }
    }

    //自动加组队, 扩展为根据区服分配
    public bool AutoAcceptApply
    {
        get
        {
            //从本地读，默认自动加组
            ServerInfo serverInfo = ServerLstMgr.Instance.mCurServerInfo;
            // Falls back to server id 1 when no server is selected, so the setting still has a
            // stable key.
            int serverId = 1;
            if (serverInfo != null)
                serverId = serverInfo.nSvrId;

            // The key joins server id and player name, so each character on each server keeps its
            // own flag. For example, server 3 and name Ann give the key "3_Ann".
            string key = string.Format("{0}_{1}", serverId, Player.me.GetPlayerName());
            // With no stored key the flag defaults to true, so auto-accept is on until the player
            // turns it off.
            bool bRet = true;
            if (PlayerPrefs.HasKey(key))
                bRet = PlayerPrefs.GetInt(key) > 0;

            return bRet;
        }
        set
        {
            ServerInfo serverInfo = ServerLstMgr.Instance.mCurServerInfo;
            int serverId = 1;
            if (serverInfo != null)
                serverId = serverInfo.nSvrId;

            // Builds the same key as the getter so a value written here is read back there; the
            // bool is stored as 1 or 0.
            string key = string.Format("{0}_{1}", serverId, Player.me.GetPlayerName());
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }

    /// <summary>
    /// Private so the static mInstance is the only instance. ClearTeamTarget runs here so
    /// mCurTeamTargetInfo exists before any packet or AddApply reads it.
    /// </summary>
    TeamMgr()
    {
        //清空组队设置
        UIManager.Instance.AddMessageBoxListener(MsgCallBack, LeaveTeamCallBack);
        ClearTeamTarget();
    }

    #region proto
    /// <summary>
    /// 创建队伍成功
    /// </summary>
    /// <param name="teamid">Teamid.</param>
    public void CreateTeamSucc(uint teamid)
    {
        // Clear runs first so no member, application or vote from an earlier team survives. It
        // also sets TeamID to 0, which is why TeamID is assigned after it.
        Clear();
        TeamID = teamid;
        Teammate newPlayer = new Teammate();

        Npc pm = GameClient.Instance.mainPlayerNpc;
        newPlayer.mPlayerId = (uint)Player.me.nId;
        newPlayer.mPlayerName = pm.name;
        newPlayer.mFaction = (byte)pm.factionId;
        newPlayer.mLevel = (ushort)pm.level;
        newPlayer.mKinId = pm.FamilyId;
        newPlayer.mTongId = pm.TongId;
        newPlayer.mHonorLevel = pm.honorLevel;
        newPlayer.mMapId = LevelManager.currentMapId;

        // The creator is added first, so index 0 holds the local player and IsCaptain becomes true
        // right away.
        mTeammateInfo.Add(newPlayer);

        ProtocolFuns.TeamJoinSearch();

        //队伍状态信息
        Messenger<eTeamState>.Broadcast("OnTeamStateChange", eTeamState.Team);

        // Joins the chat room with the new TeamID. RemoveTeammate leaves the same room when the
        // local player leaves.
        IMManager.Instance.JoinChatRoom(ChannelType.Team, (int)TeamID);
    }

    /// <summary>
    /// 创建队伍失败
    /// </summary>
    /// <param name="errorCode">Error code.</param>
    public void CreateTeamFailed(byte errorCode)
    {
        // Error codes outside the three cases leave err empty, and the message box is still shown.
        string err = "";
        switch (errorCode)
        {
            case ((byte)Networking.S2C_CODE.enumTEAM_CREATE_ERR_SAMENAME):
                err = "同名";
                break;
            case ((byte)Networking.S2C_CODE.enumTEAM_CREATE_ERR_ALREADYHAS):
                err = "玩家本身已經屬於某一支隊伍";
                break;
            case ((byte)Networking.S2C_CODE.enumTEAM_CREATE_ERR_BADTEAMSTATE):
                err = "當前處於不能組隊狀態";
                break;
        }
        UIManager.Instance.ShowMessageBox(err, "", eBtnType.Single, "確定", "取消", "提 示", null);
    }

    /// <summary>
    /// 队伍相关协议接收数据解析
    /// </summary>
    /// <param name="packet">Packet.</param>
    /// <param name="startIndex">Start index.</param>
    public void ParseProtoData(byte[] packet, int startIndex)
    {
        // The wrapper carries a message id and a protobuf payload in data; the id picks which
        // TeamClient message type data is parsed as.
        TeamProtoBuff tpb = Protocol.Parse<TeamProtoBuff>(packet, startIndex);
        Networking.S2CTeamMsgId msgId = (Networking.S2CTeamMsgId)tpb.btMsgID;

        switch (msgId)
        {
            //队伍目标同步
            case S2CTeamMsgId.enumTEAM_SYNC_TEAM_TARGET:
                {
                    var syncInfo = TeamClient.TeamTargetInfo.ParseFrom(tpb.data);
                    int targetId = syncInfo.PredefinedTargetId;
                    var curTargetInfo = Singleton<TeamSetting>.Instance.GetTeamTargetInfo(targetId);
                    // Unknown target ids are ignored, leaving the current target as it was.
                    if (curTargetInfo != null)
                    {
                        // Fields are written into the existing mCurTeamTargetInfo object instead
                        // of replacing it, so any caller holding the CurTargetInfo reference sees
                        // the update.
                        mCurTeamTargetInfo.mActId = curTargetInfo.mActId;
                        mCurTeamTargetInfo.mTargetId = curTargetInfo.mTargetId;
                        mCurTeamTargetInfo.mLevelRange.nMax = syncInfo.LevelCeiling;
                        mCurTeamTargetInfo.mLevelRange.nMin = syncInfo.LevelFloor;              

                        if (curTargetInfo.mActId > 0)
                        {
                            // When the activity has more than one target, the activity name and
                            // sub-target are joined with a dash so the choice is clear. A lone
                            // target shows only its sub description. Targets with mActId 0 use the
                            // free text sent by the server.
                            if (Singleton<TeamSetting>.Instance.GetTeamTargetInfos(curTargetInfo.mActId).Count > 1)
                                mCurTeamTargetInfo.mSubActDes = string.Format("{0}-{1}", curTargetInfo.mActDes, curTargetInfo.mSubActDes);
                            else
                                mCurTeamTargetInfo.mSubActDes = curTargetInfo.mSubActDes;
                        }
                        else
                        {
                            mCurTeamTargetInfo.mSubActDes = syncInfo.TargetDescription;
                        }
                        
                        // Replaced with a new list copy, so a list obtained earlier from
                        // CurTargetFactionNeed keeps the old values.
                        mCurTeamTargetFactionNeed = new List<int>(syncInfo.FactionNeedsList);
                        //notify
                        Messenger.Broadcast("Key_UpdateTeamTargetInfo");
                    }
                }
                break;
            //查询队伍协议返回
            case S2CTeamMsgId.enumTEAM_SYNC_TEAM_QUERY_RESULT:
                {
                    var syncInfo = TeamClient.QueryTeamsResult.ParseFrom(tpb.data);

                    int targetId = syncInfo.PredefinedTargetId;
                    // Results for a query by explicit team ids are stored under -1, the same key
                    // GetSearchTeam uses for nearby captains.
                    if (syncInfo.QueryTeamsType == TeamClient.QueryTeamsType.SpecifyTeamIds)
                    {
                        targetId = -1;
                    }

                    // 在之前没有查询过的时候，new list到dic里
                    List<TeamInfo> combatTeam;
                    if (!mCurrSearchTeam.TryGetValue(targetId, out combatTeam))
                    {
                        combatTeam = new List<TeamInfo>();
                        mCurrSearchTeam[targetId] = combatTeam;
                    }
                    else
                    {
                        // An existing list is cleared and refilled in place, so a list returned
                        // earlier by GetSearchTeam for this target shows the new results without
                        // another call.
                        combatTeam.Clear();
                    }

                    for (int i = 0; i < syncInfo.TeamInfoesList.Count; i++)
                    {
                        var info = syncInfo.TeamInfoesList[i];
                        var teamInfo = Singleton<TeamSetting>.Instance.GetTeamTargetInfo(info.TargetId);
                        TeamInfo singleInfo = new TeamInfo();
                        singleInfo.mName = info.CaptainName;
                        singleInfo.mLevel = (ushort)info.CaptainLevel;
                        singleInfo.mFaction = (byte)info.CaptainFaction;
                        singleInfo.mTeamId = info.TeamId;
                        singleInfo.mMemberCount = (byte)info.MemberCount;

                        // If the target id is not in TeamSetting, mTargetDes stays unset. Target
                        // id 0 shows the server description. Otherwise the activity and sub-target
                        // text are concatenated with no separator when the activity has several
                        // targets.
                        if (teamInfo != null)
                        {
                            if (teamInfo.mTargetId == 0)
                            {
                                singleInfo.mTargetDes = info.TargetDescription;
                            }
                            else
                            {
                                if (Singleton<TeamSetting>.Instance.GetTeamTargetInfos(teamInfo.mActId).Count > 1)
                                    singleInfo.mTargetDes = string.Format("{0}{1}", teamInfo.mActDes, teamInfo.mSubActDes);
                                else
                                    singleInfo.mTargetDes = teamInfo.mSubActDes;
                            }                                                      
                        }

                        combatTeam.Add(singleInfo);
                    }

                    Messenger.Broadcast("UpdateTeamSearch");
                }
                break;
            //队长变更申请通知
            case S2CTeamMsgId.enumTEAM_SYNC_NOTIFY_APPLY_CAPTAIN:
                {
                    var syncInfo = TeamClient.NotifyApplyCaptain.ParseFrom(tpb.data);

                    // A captain application only becomes a vote when the local player is in a team
                    // and the applicant is a known member. Other applications are dropped.
                    if (IsInTheTeam())
                    {
                        //应该先找到当前队伍的相应Teammate
                        var mate = GetTeammate((uint)syncInfo.ApplicantId);
                        if (mate != null)
                        {
                            //新增teamVote
                            TeamVoteInfo voteInfo = new TeamVoteInfo();
                            voteInfo.mOpType = eTeamOptionType.ChangeCaptain;
                            voteInfo.mPlayerId = mate.mPlayerId;
                            voteInfo.mPlayerName = mate.mPlayerName;
                            voteInfo.mStartTime = Time.realtimeSinceStartup;

                            AddTeamVoteInfo(voteInfo);
                        }
                    }
                }
                break;
            case S2CTeamMsgId.enumTEAM_SYNC_NOTIFY_APPLY_CHANGE_CAPTAIN:
                {
                    var syncInfo = TeamClient.NotifyApplyChangeCaptain.ParseFrom(tpb.data);
                    
                    // Only the message id is used here; OnMoveCaptain builds the vote from local
                    // member data.
                    OnMoveCaptain();
                }
                break;
            //队长变更请求回复
            case S2CTeamMsgId.enumTEAM_SYNC_NOTIFY_CAPTAIN_APPLICATION_RESULT:
                {
                    var syncInfo = NotifyCaptainApplicationResult.ParseFrom(tpb.data);

                    switch (syncInfo.Result)
                    {
                        // Agree and disagree both clear every pending vote, whatever its type.
                        // Succeed and VoteDown change nothing here.
                        case TeamClient.NotifyCaptainApplicationResult.Types.CaptainApplicationResult.CaptainAgree:
                        case TeamClient.NotifyCaptainApplicationResult.Types.CaptainApplicationResult.CaptainDisagree:
                            RemoveAllVoteInfo();
                            break;
                        case TeamClient.NotifyCaptainApplicationResult.Types.CaptainApplicationResult.Succeed:
                            break;
                        case TeamClient.NotifyCaptainApplicationResult.Types.CaptainApplicationResult.VoteDown:
                            break;
                    }
                }
                break;
            case S2CTeamMsgId.enumTEAM_SYNC_NOTIFY_FOLLOWSTATE:
                {
                    var syncInfo = TeamClient.FollowBattleState.ParseFrom(tpb.data);
                    // Arguments go in the order map id, X, Z, Y, and the auto-fight flag is passed
                    // as 1 or 0.
                    TeamFollowBattle.Instance.DoFollowEvent((eFBState)syncInfo.State, syncInfo.Playername, syncInfo.MapId, syncInfo.MapX,  syncInfo.MapZ,  syncInfo.MapY, syncInfo.AutoFight ? 1 : 0);
                }
                break;
        }
    }
    #endregion

    #region server_method

    /// <summary>
    /// C2S 设置队伍目标.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="targetId">Target identifier.</param>
    /// <param name="lvlRange">Lvl range.</param>
    /// <param name="factionSel">Faction sel.</param>
    /// <param name="des">Des.</param>
    public void C2SSetTeamTarget(TeamClient.TeamTargetType type, int targetId, ItemSetting.BPT_RANGE lvlRange, int[] factionSel, string des)
    {
        TeamProtoBuff tpb = new TeamProtoBuff();
        tpb.btMsgID = (byte)Networking.TeamMsgId.SetTeamTarget;
        var builder = TeamClient.SetTeamTarget.CreateBuilder();

        // Every field is sent together, so the server always gets the full target, level range,
        // faction list and description.
        builder.SetTeamTargetType(type);
        builder.SetPredefinedTargetId(targetId);
        builder.SetLevelFloor(lvlRange.nMin);//队伍目标需求最低等级
        builder.SetLevelCeiling(lvlRange.nMax);//队伍目标需求最高等级
        builder.AddRangeFactionNeeds(factionSel);
        builder.SetTargetDescription(des);

        var info = builder.Build().ToByteArray();
        tpb.data = info;

        KgNetAgent.Instance.Send(tpb);
    }

    public void C2SSetQuickMatchState()
    {
        // The local flag is flipped before building the message, so the server gets the new state
        // rather than the old one.
        AutoMatchState = !AutoMatchState;

        TeamProtoBuff tpb = new TeamProtoBuff();
        tpb.btMsgID = (byte)Networking.TeamMsgId.SetQuickMatchState;
        var builder = TeamClient.SetQuickMatchState.CreateBuilder();

        builder.SetIsOpen(AutoMatchState);
        
        var info = builder.Build().ToByteArray();
        tpb.data = info;

        KgNetAgent.Instance.Send(tpb);      
    }
    /// <summary>
    /// 查询队伍
    /// </summary>
    /// <param name="targetId"></param>
    /// <param name="teamIds"></param>
    public void C2SQueryTeams(int targetId, int[] teamIds)
    {
        TeamProtoBuff tpb = new TeamProtoBuff();
        tpb.btMsgID = (byte)Networking.TeamMsgId.QueryTeams;
        var builder = TeamClient.QueryTeams.CreateBuilder();

        builder.SetPredefinedTargetId(targetId);
        builder.AddRangeTeams(teamIds);
        // A target id of -1 switches the query to explicit team ids. ParseProtoData then stores
        // the reply under -1.
        builder.QueryTeamsType = targetId == -1 ? QueryTeamsType.SpecifyTeamIds : QueryTeamsType.SpecifyTargetId;

        var info = builder.Build().ToByteArray();
        tpb.data = info;

        KgNetAgent.Instance.Send(tpb);
    }
    public void C2SQuickMatch(int targetId)
    {
        TeamProtoBuff tpb = new TeamProtoBuff();
        tpb.btMsgID = (byte)Networking.TeamMsgId.QuickMatch;
        var builder = QuickMatch.CreateBuilder();
        builder.SetPredefinedTargetId(targetId);

        var info = builder.Build().ToByteArray();
        tpb.data = info;

        KgNetAgent.Instance.Send(tpb);
    }
    
    /// <summary>
    /// 队长群投.
    /// </summary>
    public void C2SApplyCaptain()
    {
        TeamProtoBuff tpb = new TeamProtoBuff();
        tpb.btMsgID = (byte)Networking.TeamMsgId.ApplyCaptain;
        // The message has no fields; only its id tells the server what is asked.
        var builder = ApplyCaptain.CreateBuilder();
        
        var info = builder.Build().ToByteArray();
        tpb.data = info;

        KgNetAgent.Instance.Send(tpb);
    }

    /// <summary>
    /// 投票队长
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="agree"></param>
    public void C2SReplyCaptainApplication(int playerId, bool agree)
    {
        TeamProtoBuff tpb = new TeamProtoBuff();
        tpb.btMsgID = (byte)Networking.TeamMsgId.ReplyCaptainApplication;
        var builder = ReplyCaptainApplication.CreateBuilder();

        // Answers one captain application, naming the applicant so the server can match the vote.
        builder.SetApplicantId(playerId);
        builder.SetIsAgree(agree);

        var info = builder.Build().ToByteArray();
        tpb.data = info;

        KgNetAgent.Instance.Send(tpb);
    }

    /// <summary>
    /// 改为队长申请
    /// </summary>
    /// <param name="playerId"></param>
    public void C2SApplyChangeCaptain(int playerId)
    {
        TeamProtoBuff tpb = new TeamProtoBuff();
        tpb.btMsgID = (byte)Networking.TeamMsgId.ApplyChangeCaptain;
        var builder = ApplyChangeCaptain.CreateBuilder();

        // Names the member who should become captain. MoveCaptain only calls this when the local
        // player is captain and the target is a member.
        builder.SetTargetMemberPlayerId(playerId);

        var info = builder.Build().ToByteArray();
        tpb.data = info;

        KgNetAgent.Instance.Send(tpb);
    }

    /// <summary>
    /// 回复队长移交
    /// </summary>
    /// <param name="accept"></param>
    public void C2SReplyChangeCaptainApplication(bool accept)
    {
        TeamProtoBuff tpb = new TeamProtoBuff();
        tpb.btMsgID = (byte)Networking.TeamMsgId.ReplyChangeCaptainApplication;
        var builder = ReplyChangeCaptainApplication.CreateBuilder();
        
        // Replies to the move-captain vote that OnMoveCaptain queued.
        builder.SetIsAccept(accept);

        var info = builder.Build().ToByteArray();
        tpb.data = info;

        KgNetAgent.Instance.Send(tpb);
    }
    #endregion

    /// <summary>
    /// 玩法对应的当前目标
    /// </summary>
    public TeamTargetInfo CurTargetInfo
    {
        get { return mCurTeamTargetInfo; }
    }

    /// <summary>
    /// 队伍目标等级范围内的阵营需求
    /// </summary>
    public List<int> CurTargetFactionNeed
    {
        get { return mCurTeamTargetFactionNeed; }
    }

    //队伍自动匹配状态
    public bool AutoMatchState
    {
        get;
        private set;
    }

    /// <summary>
    /// 队伍共享标记
    /// </summary>
    public uint TeamSharedFlag
    {
        get;
        private set;
    }

    #region internal method
    /// <summary>
    /// 通过玩家Id获取队伍人员
    /// </summary>
    /// <param name="playerId">Player identifier.</param>
    /// <returns>The teammate.</returns>
    public Teammate GetTeammate(uint playerId)
    {
        // A linear search is enough because the team holds at most five members (see IsTeamFull).
        // Returns null when no member matches.
        for (int i = 0; i < mTeammateInfo.Count; ++i)
        {
            if (mTeammateInfo[i].mPlayerId == playerId)
                return mTeammateInfo[i];
        }
        return null;
    }

    /// <summary>
    /// 通过玩家姓名获取队伍人员
    /// </summary>
    /// <param name="playerName"></param>
    /// <returns></returns>
    public Teammate GetTeammate(string playerName)
    {
        for (int i = 0; i < mTeammateInfo.Count; ++i)
        {
            if (mTeammateInfo[i].mPlayerName.Equals(playerName))
                return mTeammateInfo[i];
        }
        return null;
    }

    /// <summary>
    /// 通过索引Index获取队伍玩家信息
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Teammate GetTeammateByIndex(int index)
    {
        // Out-of-range indexes return null instead of throwing, so UI slots beyond the team size
        // can ask safely.
        if (index < 0 || index >= mTeammateInfo.Count)
        {
            return null;
        }
        return mTeammateInfo[index];
    }

    /// <summary>
    /// 当前执行玩法对应的所有需要进行search的队伍
    /// </summary>
    /// <returns></returns>
    public List<TeamInfo> GetSearchTeam(int targetId, bool imme)
    {
        bool sendSearchTeamState = true;
        // The cached result is served without a new query only if imme is false and a query for
        // this target was sent under 60 seconds ago. For example, with the last send at 100 s, a
        // call at 130 s only reads the cache, while a call at 161 s sends again.
        if (!imme && mCurSearchTeamTime.ContainsKey(targetId) && Time.realtimeSinceStartup - mCurSearchTeamTime[targetId] < 60)
        {
            sendSearchTeamState = false;
        }

        if (sendSearchTeamState)
        {
            // The time is recorded before the reply arrives, so calls made while a query is in
            // flight do not send duplicates.
            mCurSearchTeamTime[targetId] = Time.realtimeSinceStartup;
            List<int> searchTeamIds = new List<int>();

            //把附近的队长的ID集合下来，服务端返回此ID对应的队长的TyepID
            if (targetId == -1)
            {
                var enu = NpcSet.instance.Npcs.GetEnumerator();
                while (enu.MoveNext())
                {
                    if (enu.Current.Value.teamState == enumPLAYER_TEAM_STATE.emPLAYER_TEAM_STATE_CAPTAIN)
                        searchTeamIds.Add(enu.Current.Value.teamId);
                }              
            }

            this.C2SQueryTeams(targetId, searchTeamIds.ToArray());
        }

        // Until a reply has arrived for this target an empty new list is returned. That list is
        // not stored, so later replies do not fill it.
        if (mCurrSearchTeam.ContainsKey(targetId))
        {
            return mCurrSearchTeam[targetId];
        }

        return new List<TeamInfo>();
    }

    /// <summary>
    /// 通过名字判断是否为队友
    /// </summary>
    /// <param name="playerName"></param>
    /// <returns></returns>
    public bool IsTeammate(string playerName)
    {
        return null != GetTeammate(playerName);
    }

    /// <summary>
    /// 通过id判断是否为队友
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public bool IsTeammate(uint playerId)
    {
        return null != GetTeammate(playerId);
    }

    /// <summary>
    /// 删除队员-根据队员名
    /// </summary>
    /// <param name="playerName">Player name.</param>
    public void RemoveTeammate(string playerName)
    {
        for (int i = 0; i < mTeammateInfo.Count; ++i)
        {
            if (mTeammateInfo[i].mPlayerName.Equals(playerName))
            {
                // The leave message is added before removal so the member's name is still
                // available.
                AddSystemMsg(TeamMgr.eChatMsgType.Leave, mTeammateInfo[i]);

                if (mTeammateInfo[i].mPlayerName.Equals(GameClient.Instance.mainPlayerNpc.name))
                {
                    // TeamID is saved first because Clear sets it to 0, and the chat room must be
                    // left with the real id.
                    uint teamId = TeamID;
                    //自己离队
                    Clear();
                    //队伍状态信息
                    Messenger<eTeamState>.Broadcast("OnTeamStateChange", eTeamState.TeamSearch);

                    IMManager.Instance.LeaveChatRoom(ChannelType.Team, (int)teamId);
                }
                else
                {
                    mTeammateInfo.RemoveAt(i);
                }

                Messenger.Broadcast("UpdateTeammateInfo");
                // Stops after the first match; names are assumed unique within a team.
                break;
            }
        }
    }

    /// <summary>
    /// 删除队员-根据队员ID
    /// </summary>
    /// <param name="playerId">Player identifier.</param>
    public void RemoveTeammate(uint playerId)
    {
        for (int i = 0; i < mTeammateInfo.Count; ++i)
        {
            if (mTeammateInfo[i].mPlayerId == playerId)
            {
                AddSystemMsg(TeamMgr.eChatMsgType.Leave, mTeammateInfo[i]);

                // When the local player is the one leaving, the whole team state is cleared
                // instead of removing one entry.
                if (playerId == Player.me.nId)
                {
                    uint teamId = TeamID;
                    //自己离队
                    Clear();
                    //队伍状态信息
                    Messenger<eTeamState>.Broadcast("OnTeamStateChange", eTeamState.TeamSearch);

                    IMManager.Instance.LeaveChatRoom(ChannelType.Team, (int)teamId);
                }
                else
                {
                    mTeammateInfo.RemoveAt(i);
                }

                Messenger.Broadcast("UpdateTeammateInfo");
                break;
            }
        }
    }

    /// <summary>
    /// 获取队长
    /// </summary>
    /// <returns></returns>
    public Teammate GetCaptain()
    {
        // Depends on the rule that index 0 is the captain; returns null outside a team.
        if (IsInTheTeam())
            return mTeammateInfo[0];

        return null;
    }

    /// <summary>
    /// 队满
    /// </summary>
    /// <returns></returns>
    public bool IsTeamFull()
    {
        // The team size limit is five; UpdateTeammateInfo uses the same number to turn off quick
        // matching.
        return mTeammateInfo.Count == 5;
    }

    /// <summary>
    /// 更新队伍成员集合
    /// </summary>
    /// <param name="selfInfo"></param>
    public void UpdateTeammateInfo(S2C_TEAM_SELF_INFO selfInfo)
    {
        //清除当前队伍信息
        Clear();
        // Clear runs first, so this is a full rebuild from the server snapshot, not a merge. Entry
        // order in aMember decides who sits at index 0 and so who is treated as captain.
        TeamState = selfInfo.btState;
        TeamID = selfInfo.dwTeamID;
        TeamSharedFlag = selfInfo.dwSharedFlag;
        AutoMatchState = selfInfo.bQuickMatchState > 0;

        for (int i = 0; i < selfInfo.aMember.Length; ++i)
        {
            // Members are added with noticeUpdate false, so no per-member join or drop messages
            // appear during a full sync. One UpdateTeammateInfo broadcast follows the loop.
            UpdateTeammateInfo(selfInfo.aMember[i]);
        }

        //通知更新UI
        Messenger.Broadcast("UpdateTeammateInfo");

        //自己是队长通知服务器，自己进入了查询队伍的界面。
        if (IsCaptain())
        {
            ProtocolFuns.TeamJoinSearch();
        }

        IMManager.Instance.JoinChatRoom(ChannelType.Team, (int)TeamID);
    }

    /// <summary>
    /// 更新队伍成员信息
    /// </summary>
    /// <param name="member"></param>
    void UpdateTeammateInfo(S2C_TEAM_SELF_INFO.TEAM_MEMBER member)
    {
        if (null != member)
        {
            UpdateTeammateInfo(member.dwPlayerID, member.btLevel, member.btSex, member.btFaction, member.byTitle, member.btOnline, member.wRoleNo, member.byServerId, member.dwMapId, member.szNpcName, false);
        }
    }

    /// <summary>
    /// 更新队员信息
    /// </summary>
    /// <param name="dwPlayerID"></param>
    /// <param name="btLevel"></param>
    /// <param name="btSex"></param>
    /// <param name="btFaction"></param>
    /// <param name="abTitle"></param>
    /// <param name="btOnline"></param>
    /// <param name="wRoleNo"></param>
    /// <param name="btServerId"></param>
    /// <param name="dwMapId"></param>
    /// <param name="szNpcName"></param>
    /// <param name="noticeUpdate"></param>
    public void UpdateTeammateInfo(uint dwPlayerID, ushort btLevel, byte btSex, byte btFaction, byte abTitle, byte btOnline, ushort wRoleNo, byte btServerId, uint dwMapId, string szNpcName, bool noticeUpdate = true)
    {
        // Player id 0 means an empty member slot and is skipped.
        if (dwPlayerID == 0)
            return;

        Teammate teammate = GetTeammate(dwPlayerID);
        if (null == teammate)
        {
            teammate = new Teammate();
            mTeammateInfo.Add(teammate);

            //加自动匹配队伍这种模式后，5人时关闭自动匹配队伍
            if (mTeammateInfo.Count == 5 && AutoMatchState)
            {
                C2SSetQuickMatchState();
            }
        }

        // Health starts at full (1) and is refined below only if the player's Npc is currently
        // loaded nearby.
        teammate.mCurLifeP = 1;
        teammate.mPlayerId = dwPlayerID;
        teammate.mLevel = btLevel;
        teammate.mSex = btSex;
        teammate.mFaction = btFaction;
        teammate.mHonorLevel = abTitle;
        teammate.mOnline = btOnline > 0 ? true : false;
        teammate.mRoleHeadPicId = wRoleNo;
        teammate.mMapId = (int)dwMapId;
        teammate.mPlayerName = szNpcName;
        teammate.mServerId = btServerId;

        int index = PlayerManager.Instance.SearchInPlayerID((int)dwPlayerID);
        Npc player = NpcSet.instance.GetNpc((uint)index);
        if (null != player)
        {
            UpdateTeamateInfo(player);
        }

        // With noticeUpdate true, an offline member produces a Drop message and an online one an
        // Add message. This runs on every update, not only for new members.
        if (noticeUpdate)
        {
            //通知更新UI
            Messenger.Broadcast("UpdateTeammateInfo");

            //添加声音和聊天提示 
            if (!teammate.mOnline)
            {
                AddSystemMsg(TeamMgr.eChatMsgType.Drop, teammate);
            }
            else
            {
                AddSystemMsg(TeamMgr.eChatMsgType.Add, teammate);
            }
        }
    }

    /// <summary>
    /// 同名队友需要在 UpdateTeammateInfo(dwPlayerID, btLevel, btSex, btFaction, abTitle, btOnline, wRoleNo, btServerId, dwMapId, szNpcName, noticeUpdate)之后设置
    /// </summary>
    public void UpdateTeammateInfo(uint dwPlayerID, byte btOnline, ushort btLevel, byte btServerId, uint dwMapId)
    {
        // Only refreshes a member that already exists; unknown ids are ignored, so the full
        // overload must have added the member first.
        Teammate teammate = GetTeammate(dwPlayerID);
        if (null == teammate)
        {
            return;
        }
        teammate.mOnline = btOnline > 0 ? true : false;
        teammate.mLevel = btLevel;
        teammate.mServerId = btServerId;
        teammate.mMapId = (int)dwMapId;
        Messenger<uint>.Broadcast("UpdateTeammateMiniInfo", dwPlayerID);
    }

    /// <summary>
    /// 更新队员血量
    /// </summary>
    /// <param name="npc"></param>
    public void UpdateTeamateInfo(Npc npc)
    {
        // Non-player Npcs and players outside the team are ignored.
        if (npc.kind != NpcKind.Player)
        {
            return;
        }

        Teammate teammate = GetTeammate((uint)npc.ownerId);
        if (teammate == null)
        {
            return;
        }

        long currentLifeMax = npc.currentLifeMax;
        // A max of 0 is treated as 1 to avoid dividing by zero. For example, life 300 of max 1200
        // gives 0.25, and life 0 with max 0 gives 0.
        if (currentLifeMax == 0)
        {
            currentLifeMax = 1;
        }
        teammate.mCurLifeP = (float)((double)npc.currentLife / currentLifeMax);
        // The local player's own Npc does not trigger the teammate mini-info event.
        if (!npc.IsMainPlayer())
        {
            Messenger<uint>.Broadcast("UpdateTeammateMiniInfo", teammate.mPlayerId);
        }
    }

    /// <summary>
    /// 更新队伍搜索信息
    /// </summary>
    /// <param name="info"></param>
    public void UpdateSearchTeamInfo(TpmKgS2CTeamSearchResult info)
    {
    }

    /// <summary>
    /// 更新搜索到的玩家
    /// </summary>
    /// <param name="info"></param>
    public void UpdateSearchPlayer(TpmKgS2CPlayerSearchResult info)
    {
    }

    /// <summary>
    /// 申请组队
    /// </summary>
    /// <param name="info"></param>
    public void AddApply(S2C_TEAM_APPLY_ADD info)
    {
        bool tAutoAccept = false;

        //1.如果是队长自动接受组队申请
        if (IsCaptain() && !IsTeamFull() && AutoAcceptApply)
        {
            // With no target description any applicant is accepted. Otherwise the faction must be
            // in the target's faction list and the level inside the inclusive range; for example,
            // with a range of 20–40, level 40 passes and level 41 does not.
            if(string.IsNullOrEmpty(CurTargetInfo.mSubActDes))
            {
                tAutoAccept = true;
            }
            else if (CurTargetFactionNeed.Contains(info.byFaction) && info.byLevel >= CurTargetInfo.mLevelRange.nMin && info.byLevel <= CurTargetInfo.mLevelRange.nMax)
            {
                tAutoAccept = true;
            }

            if (tAutoAccept)
            {
                ProtocolFuns.AcceptMember(info.dwTarPlayerID, true);
            }
        }

        //2.申请界面
        //如果当前自己在申请队伍界面，则按照要求过滤掉不符合要求的
        TeammateApplyInfo tTempInfo = null;
        // Looks for an earlier application from the same player. An auto-accepted applicant's old
        // entry is removed; otherwise the old entry is reused, so one player has at most one
        // pending application.
        for (int i = 0; i < mTotalApplyInfo.Count; ++i)
        {
            if (mTotalApplyInfo[i].mTarPlayerID == info.dwTarPlayerID)
            {
                if (tAutoAccept)
                {
                    mTotalApplyInfo.RemoveAt(i);
                    //通知UI显示未处理的组队邀请
                    Messenger.Broadcast("NewTeammateApplyInfo");
                    break;
                }
                else
                {
                    tTempInfo = mTotalApplyInfo[i];
                    break;
                }
            }
        }

        if(!tAutoAccept)
        {
            if (null == tTempInfo)
            {
                tTempInfo = new TeammateApplyInfo();
                mTotalApplyInfo.Add(tTempInfo);
            }
            
            // New or reused, the entry is overwritten with the latest data and its timer restarts
            // from Time.time, which ValidApplyInfo compares against.
            tTempInfo.mTarPlayerID = info.dwTarPlayerID;
            tTempInfo.mFaction = info.byFaction;
            tTempInfo.mLevel = info.byLevel;
            tTempInfo.mName = info.szName;
            tTempInfo.mIsSameKin = info.bySameKin > 0 ? true : false;
            tTempInfo.mIsSameTong = info.bySameTong > 0 ? true : false;
            tTempInfo.mIsFriend = info.byFriend > 0 ? true : false;
            // Type 1 marks a join application, the kind RemoveApply with apply true and
            // ValidApplyInfo look for.
            tTempInfo.mType = 1;
            tTempInfo.mStartTime = Time.time;

            Messenger<ChannelType, bool>.Broadcast("Key_QuickChatMsgHandle", ChannelType.Team, true);
            //通知UI显示未处理的组队邀请
            Messenger.Broadcast("NewTeammateApplyInfo");
        }
    }

    /// <summary>
    /// 邀请组队
    /// </summary>
    /// <param name="info"></param>
    public void AddApply(S2C_TEAM_INVITE_ADD info)
    {
        TeamVoteInfo tempInfo = null;
        int index;
        // Looks for an earlier invitation vote from the same inviter.
        for (index = 0; index < mTotalVoteInfo.Count; index++)
        {
            if (mTotalVoteInfo[index].mOpType == eTeamOptionType.Invitation
                && (int)mTotalVoteInfo[index].mPlayerId == info.nIdx)
            {
                tempInfo = mTotalVoteInfo[index];
                break;
            }
        }

        // A repeat invitation from the same player only has its name and start time refreshed.
        // Only a first invitation is queued through AddTeamVoteInfo and plays the sound.
        bool needSound = tempInfo == null;
        if (tempInfo == null)
        {
            tempInfo = new TeamVoteInfo();
        }

        tempInfo.mPlayerId = (uint)info.nIdx;
        tempInfo.mPlayerName = info.szName;
        tempInfo.mStartTime = Time.realtimeSinceStartup;

        if (needSound)
        {
            AddTeamVoteInfo(tempInfo);

            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4092);
        }
    }

    /// <summary>
    /// 清除组队申请
    /// </summary>
    /// <param name="playerId"></param>
    public void RemoveApply(uint playerId, bool apply = true)
    {
        for (int i = 0; i < mTotalApplyInfo.Count; ++i)
        {
            // An entry matches only if both the id and the kind match: apply true matches mType 1
            // and apply false matches any other type.
            if (mTotalApplyInfo[i].mTarPlayerID == playerId && apply == (mTotalApplyInfo[i].mType == 1 ? true : false))
            {
                mTotalApplyInfo.RemoveAt(i);
                //通知UI删除该组队申请
                Messenger.Broadcast("NewTeammateApplyInfo");
                break;
            }
        }
    }

    /// <summary>
    /// 删除全部申请
    /// </summary>
    public void RemoveAllApply()
    {
        mTotalApplyInfo.Clear();
        // Also turns off the team quick-chat notice that AddApply turns on.
        Messenger<ChannelType, bool>.Broadcast("Key_QuickChatMsgHandle", ChannelType.Team, false);
        Messenger.Broadcast("NewTeammateApplyInfo");
    }

    /// <summary>
    /// 队伍成员信息
    /// </summary>
    public List<Teammate> Teammates
    {
        get
        {
            // Returns the live list, so callers see later changes and could modify team state
            // directly.
            return mTeammateInfo;
        }
    }

    /// <summary>
    /// 组队申请信息
    /// </summary>
    public List<TeammateApplyInfo> ApplyInfo
    {
        get
        {
            return mTotalApplyInfo;
        }
    }

    /// <summary>
    /// 获取未超时的申请
    /// </summary>
    public List<TeammateApplyInfo> ValidApplyInfo
    {
        get
        {
            List<TeammateApplyInfo> tTempList = new List<TeammateApplyInfo>();
            for (int i = 0; i < mTotalApplyInfo.Count; ++i)
            {
                var tTempInfo = mTotalApplyInfo[i];
                // Only join applications (type 1) younger than 600 seconds (60 × 10) of Time.time
                // are returned. Older ones stay in mTotalApplyInfo but are hidden here.
                if (1 == tTempInfo.mType 
                    && (Time.time - tTempInfo.mStartTime) < 60 * 10)
                {
                    tTempList.Add(tTempInfo);
                }
            }
            return tTempList;
        }
    }

    public List<TeamInfo> SearchPlayers
    {
        get
        {
            return mSearchPlayers;
        }
    }

    /// <summary>
    /// 删除全部
    /// </summary>
    private void RemoveAllVoteInfo()
    {
        mTotalVoteInfo.Clear();
        // Refreshes the invite popup so it no longer shows removed votes.
        UIManager.Instance.ShowTeamInviteMsg();
    }

    /// <summary>
    /// 移除投票消息
    /// </summary>
    /// <param name="index"></param>
    public void RemoveVoteInfo(int index)
    {
        for (int i = 0; i < mTotalVoteInfo.Count; ++i)
        {
            // Matches on mIndex, the id from AddTeamVoteInfo, not on list position.
            if (mTotalVoteInfo[i].mIndex == index)
            {
                mTotalVoteInfo.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// 是否为有效的组队选项
    /// </summary>
    public TeamVoteInfo NextValidVoteInfo()
    {
        for (int i = 0; i < mTotalVoteInfo.Count; ++i)
        {
            var curVoteInfo = mTotalVoteInfo[i];
            // Returns the first vote still inside its window: 30 seconds for ChangeCaptain and 10
            // seconds for the others. For example, a vote started at 50 s checked at 75 s is still
            // valid as a captain vote but expired as an invitation. Expired votes are skipped but
            // stay in the list.
            if (curVoteInfo.mOpType == eTeamOptionType.ChangeCaptain)
            {
                if (Time.realtimeSinceStartup - curVoteInfo.mStartTime < 30)
                {
                    return curVoteInfo;
                }
            }
            else
            {
                if (Time.realtimeSinceStartup - curVoteInfo.mStartTime < 10)
                {
                    return curVoteInfo;
                } 
            }
        }
        return null;
    }

    public bool IsValidVoteInfo(int index)
    {
        for (int i = 0; i < mTotalVoteInfo.Count; ++i)
        {
            if (mTotalVoteInfo[i].mIndex == index)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// 是否在队伍中
    /// </summary>
    /// <returns>The in the team.</returns>
    public bool IsInTheTeam()
    {
        // An empty member list is the only "not in a team" test; CreateTeamSucc and
        // UpdateTeammateInfo fill it and Clear empties it.
        return mTeammateInfo.Count > 0;
    }

    /// <summary>
    /// 队员数量
    /// </summary>
    /// <returns></returns>
    public int GetTeamCount()
    {
        return mTeammateInfo.Count;
    }

    /// <summary>
    /// 是否在队伍中
    /// </summary>
    /// <param name="target">目标目标.</param>
    public bool IsInTheTeam(string target)
    {
        if (IsInTheTeam())
        {
            for (int i = 0; i < mTeammateInfo.Count; ++i)
            {
                if (mTeammateInfo[i].mPlayerName.Equals(target))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 转换队长
    /// </summary>
    /// <param name="captainid"></param>
    public void ChangeCaptain(uint captainid)
    {
        // Captured before the reorder, so it means "was captain before this change".
        bool isCaptain = IsCaptain();
        for (int i = 0; i < mTeammateInfo.Count; ++i)
        {
            if (mTeammateInfo[i].mPlayerId == captainid)
            {
                //队员和队长容器交换
                Teammate tTempInfo = mTeammateInfo[i];
                // Moving the new captain to index 0 keeps the rule that the first entry is the
                // captain.
                mTeammateInfo.RemoveAt(i);
                mTeammateInfo.Insert(0, tTempInfo);

                Messenger.Broadcast("UpdateTeammateInfo");

                TeamFollowBattle.Instance.CancelFollowingBattle();
                // If the local player was the old captain, a null mate makes AddSystemMsg show a
                // screen tip as well, and that player's pending join applications are dropped
                // because only a captain handles them.
                AddSystemMsg(TeamMgr.eChatMsgType.Captain, isCaptain ? null : tTempInfo);

                if (isCaptain)
                    RemoveAllApply();
                return;
            }
        }

        UnityEngine.Debug.LogFormat("the new captain id {0} is not find", captainid);
    }

    public void MoveCaptain(uint playerId)
    {
        if(IsCaptain() && null != GetTeammate(playerId))
        {
            C2SApplyChangeCaptain((int)playerId);
        }
    }

    private void OnMoveCaptain()
    {
        // Only non-captain members get the move-captain vote, which names the current captain at
        // index 0.
        if (IsInTheTeam() && !IsCaptain())
        {
            //新增投票界面
            TeamVoteInfo voteInfo = new TeamVoteInfo();
            voteInfo.mPlayerId = mTeammateInfo[0].mPlayerId;
            voteInfo.mOpType = eTeamOptionType.MoveCaptain;
            voteInfo.mPlayerName = mTeammateInfo[0].mPlayerName;
            AddTeamVoteInfo(voteInfo);
        }     
    }

    /// <summary>
    /// 是否是队长
    /// </summary>
    /// <returns></returns>
    public bool IsCaptain()
    {
        // True only when the member at index 0 is the local player.
        return IsInTheTeam() && mTeammateInfo[0].mPlayerId == Player.me.nId;
    }

    /// <summary>
    /// 添加投票信息
    /// </summary>
    /// <param name="info"></param>
    private void AddTeamVoteInfo(TeamVoteInfo info)
    {
        info.mIndex = mVoteValidation++;
        // Any start time set by the caller is overwritten here, so every vote's timeout counts
        // from when it was queued.
        info.mStartTime = Time.realtimeSinceStartup;
        mTotalVoteInfo.Add(info);
        UIManager.Instance.ShowTeamInviteMsg();
    }

    /// <summary>
    /// 清空队伍成员信息
    /// </summary>
    public void Clear()
    {
        // Resets members, applications, votes, ids, quick-match state and target, and cancels
        // follow battle. Callers such as CreateTeamSucc and UpdateTeammateInfo rely on this full
        // reset before rebuilding.
        mTeammateInfo.Clear();
        RemoveAllApply();
        RemoveAllVoteInfo();
        TeamID = 0;
        TeamState = 0;
        TeamSharedFlag = 0;
        AutoMatchState = false;
        ClearTeamTarget();
        TeamFollowBattle.Instance.CancelFollowingBattle();
        //设置Npc的TeamState
        if (Player.me.GetNpc() != null)
        {
            Player.me.GetNpc().teamState = enumPLAYER_TEAM_STATE.emPLAYER_TEAM_STATE_NONE;
        }
    }

    //清空队伍设置
    void ClearTeamTarget()
    {
        // The target object is created once and then reset in place, so CurTargetInfo never
        // returns null after construction.
        if (mCurTeamTargetInfo == null)
        {
            mCurTeamTargetInfo = new TeamTargetInfo();
        }

        mCurTeamTargetInfo.mActId = 0;
        mCurTeamTargetInfo.mTargetId = 0;
        mCurTeamTargetInfo.mActDes = "";
        mCurTeamTargetInfo.mSubActDes = "";
        mCurTeamTargetInfo.mLevelRange.nMax = 0;
        mCurTeamTargetInfo.mLevelRange.nMin = 0;
    }

    /// <summary>
    /// 离队
    /// </summary>
    public void LeaveTeam()
    {
        // The box is tagged with MsgCallBack so the answer is sent to LeaveTeamCallBack.
        UIManager.Instance.ShowMessageBox(StringsMgr.GetString("TeamMgr_0"), MsgCallBack, eBtnType.Both, "確定", "取消", "提 示", null);
    }

    private void LeaveTeamCallBack(bool isOk)
    {
        if (isOk == true)
        {
            //离队之前取消自动组队
            TeamFollowBattle.Instance.SetFollowingState(false);
            ProtocolFuns.LeaveTeam();
        }
    }

    /// <summary>
    /// 提示，队伍添加人员
    /// </summary>
    /// <param name="mate"></param>
    public void AddSystemMsg(eChatMsgType msgType, Teammate mate = null)
    {
        SCHAT_CHANNELCHAT_SYNC msg = new SCHAT_CHANNELCHAT_SYNC();
        string tempMessage = "";
        // The message is about the local player when no mate is given or the mate's id is the
        // local id.
        bool isMainPlayer = mate == null || Player.me.nId == (int)mate.mPlayerId ? true : false;

        switch (msgType)
        {
            case eChatMsgType.Add:
                tempMessage = string.Format(StringsMgr.GetString("TeamMgr_1"), mate.mPlayerName);
                break;
            case eChatMsgType.Leave:
                if (isMainPlayer)
                {
                    tempMessage = string.Format(StringsMgr.GetString("TeamMgr_2"));
                }
                else
                {
                    tempMessage = string.Format(StringsMgr.GetString("TeamMgr_3"), mate.mPlayerName);
                }
                break;
            case eChatMsgType.Drop:
                tempMessage = string.Format(StringsMgr.GetString("TeamMgr_4"), mate.mPlayerName);
                break;
            case eChatMsgType.Captain:
                // A null mate comes from ChangeCaptain when the local player was captain, and adds
                // a screen tip.
                if (mate == null)
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("TeamMgr_5"));
                }

                // Runs after ChangeCaptain has reordered the list, so this checks who leads now.
                if (IsCaptain())
                {
                    tempMessage = StringsMgr.GetString("TeamMgr_6");
                }
                else
                {
                    tempMessage = string.Format(StringsMgr.GetString("TeamMgr_7"), mTeammateInfo[0].mPlayerName);
                }
                break;
            case eChatMsgType.InviteTeam:
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("TeamMgr_8"));
                break;
            case eChatMsgType.ApplyTeam:
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("TeamMgr_9"));
                break;
            case eChatMsgType.CaptainCall:
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("TeamMgr_10"));
                break;
        }

        // The InviteTeam, ApplyTeam and CaptainCall cases only push screen tips and leave the text
        // empty, so nothing is written to chat for them.
        if (!string.IsNullOrEmpty(tempMessage))
        {
            msg.msg = tempMessage;
            msg.someone = "";
            ChatManager.instance.AddChat(msg, 0);
        }
    }
}
