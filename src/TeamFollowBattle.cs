/*
 * Keeps a non-captain team member following the captain into fights, and tells teammates about
 * follow state over the network. A stored task value records whether following is on. FixedUpdate
 * polls it each tick and does one of three things: joins the captain's auto-fight when close,
 * paths toward the captain on the same map, or asks to be moved to the captain's map using the
 * map-and-mission table from LoadFile. Outgoing state goes out through SendData, and teammates'
 * state comes in through DoFollowEvent. A captain call shows a countdown box, and its answer comes
 * back through FollowBattleCallBack, which the constructor registers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Networking;
using TeamClient;

public class TeamFollowBattle
{
    /// <summary>
    /// One row of the loaded table: a mission name, and the link handed to NpcPosExLink when the
    /// team is in that mission on the captain's map.
    /// </summary>
    private struct MissionFollowData
    {
        public string missionName;
        public string npcPosLink;
    }
    /// <summary>
    /// Built when the type is first touched, so the constructor's listener registration needs
    /// UIManager.Instance to exist by then.
    /// </summary>
    private static TeamFollowBattle mInstance = new TeamFollowBattle();
    public static TeamFollowBattle Instance
    {
        get { return mInstance; }
    }

    private const string MsgFollowBattle = "FollowBattle";
    /// <summary>
    /// Seconds between captain calls; also the length of the countdown box that members see.
    /// </summary>
    public const float CaptainCallTimeCD = 10f;

    public float CaptainLastCallTime { get; private set; }
    /// <summary>
    /// Time.time after which FixedUpdate restarts following; 0 means no restart is pending.
    /// </summary>
    private float mCancelFollowBattleTime = 0f;
    /// <summary>
    /// Mission name last synced for the team; cleared once the member reaches the captain's map.
    /// </summary>
    private string mTeamInMissionName = null;
    /// <summary>
    /// Time.time before which DoFollowing skips cross-map requests; 0 lets the next request go
    /// through at once.
    /// </summary>
    private float mLastApplyFollowTime = 0f;

    /// <summary>
    /// Maps a map id to its missions; several rows with the same map id collect in one list.
    /// </summary>
    private Dictionary<int, List<MissionFollowData>> mDicMission2NpcPos = new Dictionary<int, List<MissionFollowData>>();
    private TeamFollowBattle()
    {
        // Routes the OK or Refuse answer of any message box with callback key MsgFollowBattle to
        // FollowBattleCallBack.
        UIManager.Instance.AddMessageBoxListener(MsgFollowBattle, FollowBattleCallBack);
    }

    public void LoadFile(byte[] tbData)
    {
        mDicMission2NpcPos.Clear();

        TabFileEx tb = new TabFileEx(tbData);
        // Reads rows 2 through GetHeight() inclusive and skips row 1; with a height of 5, rows 2,
        // 3, 4 and 5 are added.
        for (int rowIndex = tb.GetHeight(), rowMax = rowIndex + 1, row = 2; row < rowMax; row++)
        {
            int mapId = tb.GetInteger(row, "MissionMapId");
            string missionName = tb.GetString(row, "MissionName");
            string npcPosLink = tb.GetString(row, "NpcPosLink");

            if (!mDicMission2NpcPos.ContainsKey(mapId))
            {
                mDicMission2NpcPos[mapId] = new List<MissionFollowData>();
            }

            mDicMission2NpcPos[mapId].Add(new MissionFollowData() { missionName = missionName, npcPosLink = npcPosLink });
        }
    }

    /// <summary>
    /// Clearing only stops any active follow, which also sends the cancel to teammates.
    /// </summary>
    public void Clear()
    {
        CancelFollowingBattle();
    }

    /// <summary>
    /// Following counts only while in a team and while task value (4412, 21) is positive;
    /// SetFollowingState writes that value as 1 or 0.
    /// </summary>
    public bool IsFollowBattle()
    {
        if (!TeamMgr.Instance.IsInTheTeam())
            return false;

        return Player.me.GetTaskValue(4412, 21) > 0;
    }

    /// <summary>
    /// Gives the same answer as IsFollowBattle, but also pushes a screen tip when the answer is
    /// true.
    /// </summary>
    public bool IsFollowBattleWithMsg()
    {
        if (IsFollowBattle())
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("TeamFollowBattle_one"));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resetting the throttle lets the next DoFollowing use the new mission name without waiting.
    /// </summary>
    public void OnSyncMissionName(string missionName)
    {
        mTeamInMissionName = missionName;
        mLastApplyFollowTime = 0f;
    }

    public void SetFollowingState(bool state)
    {
        Player.me.SetTaskValue(4412, 21, state ? 1 : 0);
    }

    public void FixedUpdate()
    {
        if (!IsFollowBattle())
        {
            // A pending restart fires once its time has passed; the timer is zeroed even if
            // TryFollowingBattle declines to start.
            if (mCancelFollowBattleTime > 0f && mCancelFollowBattleTime < Time.time)
            {
                TryFollowingBattle();
                mCancelFollowBattleTime = 0f;
            }
            return;
        }

        // A team of one has no one to follow.
        if (TeamMgr.Instance.GetTeamCount() <= 1 || !IsFollowBattle())
            return;

        Npc mainNpc = Player.me.GetNpc();
        if (mainNpc != null)
        {
            if (mainNpc.IsDead())
                return;

            Teammate captain = TeamMgr.Instance.GetCaptain();
            if (captain.mServerId == LevelManager.currentServerId && captain.mMapId == LevelManager.currentMapId)
            {
                uint npcId = (uint)PlayerManager.Instance.SearchInPlayerID((int)captain.mPlayerId);
                Npc captainNpc = NpcSet.instance.GetNpc(npcId);
                if (captainNpc == null)
                    return;
                // Distance is measured on the ground plane only (x and z); offsets of 3 and 4 give
                // 5, whatever the height difference.
                Vector2 pos = new Vector2(captainNpc.GetPosition().x - mainNpc.GetPosition().x
                    , captainNpc.GetPosition().z - mainNpc.GetPosition().z);

                // Joining the fight needs the captain fighting and within mFollowBattleDistance;
                // the fight position is refreshed every tick so auto-fight stays on the captain.
                if (captainNpc.fightState == NpcFightState.eNFS_FIGHT && pos.magnitude <= ConstDefineMgr.Instance.mFollowBattleDistance)
                {
                    if (AutoFight.instance.autoFight == false)
                    {
                        AutoFight.instance.StartFight();
                        UIManager.Instance.mUIMain.SwitchFight(true);
                    }

                    AutoFight.instance.SetFightPos(captainNpc.GetPosition(), captain.mMapId);
                    return;
                }
                else
                {
                    // When out of range or the captain is not fighting, any running auto-fight is
                    // stopped before moving.
                    if (AutoFight.instance.autoFight)
                    {
                        AutoFight.instance.StopFight();
                        UIManager.Instance.mUIMain.SwitchFight(false);
                    }
                }

                // Within range with an idle captain, the member stays put. Beyond range it paths
                // again unless already auto-pathing or riding, which keeps a path from restarting
                // every tick.
                if (pos.magnitude > ConstDefineMgr.Instance.mFollowBattleDistance)
                {
                    if (AutoPath.isAutoPath || AutoPath.isRiding)
                        return;

                    if (!CheckCanFollowBattle())
                        return;
                    DoFollowing(true);
                }
            }
            else
            {
                // On another server or map, fighting stops and DoFollowing handles the cross-map
                // move, throttled to one request per 5 seconds.
                if (AutoFight.instance.autoFight)
                {
                    AutoFight.instance.StopFight();
                    UIManager.Instance.mUIMain.SwitchFight(false);
                }

                if (!CheckCanFollowBattle())
                    return;
                DoFollowing(true);
            }
        }
    }

    /// <summary>
    /// Re-issues the follow when the given npc id resolves to the captain; does nothing for the
    /// local player or when not following.
    /// </summary>
    public void CheckFollowingState(uint npcId)
    {
        Teammate captain = TeamMgr.Instance.GetCaptain();
        if (captain == null)
            return;

        int searchedPlayerId = PlayerManager.Instance.SearchInNpcId((int)npcId);
        if (searchedPlayerId == Player.me.nId)
            return;

        if (searchedPlayerId == captain.mPlayerId && IsFollowBattle())
        {
            DoFollowing(true);
        }
    }

    /// <summary>
    /// A captain's map counts as a mission map when it has any row in the loaded table.
    /// </summary>
    private bool CheckCanFollowInMission(int mapId)
    {
        if (!mDicMission2NpcPos.ContainsKey(mapId))
            return false;

        return true;
    }

    /// <summary>
    /// Returns the link of the first row matching both map id and mission name, or an empty string
    /// when none matches.
    /// </summary>
    private string GetFollowInMissionPos(int mapId, string missionName)
    {
        if (!mDicMission2NpcPos.ContainsKey(mapId))
            return string.Empty;

        for (int i = 0; i < mDicMission2NpcPos[mapId].Count; ++i)
        {
            if (mDicMission2NpcPos[mapId][i].missionName == missionName)
            {
                return mDicMission2NpcPos[mapId][i].npcPosLink;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Picks a random spot near the captain, scattered according to the member's position in the
    /// team list.
    /// </summary>
    private Vector3 GetFollowingPos()
    {
        int teamCount = TeamMgr.Instance.GetTeamCount();
        int pickPosRadius = -1;
        int curMemberIndex;
        Teammate curMember;

        for (curMemberIndex = 0; curMemberIndex < teamCount; curMemberIndex++)
        {
            curMember = TeamMgr.Instance.GetTeammateByIndex(curMemberIndex);
            if (curMember != null && curMember.mPlayerId == Player.me.nId)
            {
                // The member's team index becomes the scatter range. Index 2 gives integer offsets
                // from -2 to 1 on x and z, since integer Random.Range excludes its upper bound;
                // index 0 lands on the captain's position.
                pickPosRadius = curMemberIndex;
                break;
            }
        }

        Teammate captain = TeamMgr.Instance.GetCaptain();
        // Returns Vector3.zero when the captain or the captain's npc cannot be found.
        if (captain == null)
            return Vector3.zero;

        uint npcId = (uint)PlayerManager.Instance.SearchInPlayerID((int)captain.mPlayerId);
        Npc captainNpc = NpcSet.instance.GetNpc(npcId);
        if (captainNpc == null)
            return Vector3.zero;

        Vector3 leaderPos = captainNpc.GetPosition();
        Vector3 followPos = leaderPos + new Vector3(UnityEngine.Random.Range(-pickPosRadius,pickPosRadius),0,UnityEngine.Random.Range(-pickPosRadius,pickPosRadius));

        return followPos;
    }

    /// <summary>
    /// Records the local follow flag on the player's own teammate entry, then moves toward the
    /// captain, or stops pathing when follow is false.
    /// </summary>
    public void DoFollowing(bool follow)
    {
        Teammate teammate = TeamMgr.Instance.GetTeammate((uint)Player.me.nId);
        Teammate captain = TeamMgr.Instance.GetCaptain();
        if (captain != null && teammate != null)
        {
            teammate.mFollowingBattleState = follow;
            if (follow)
            {
                if (LevelManager.currentServerId != captain.mServerId || LevelManager.currentMapId != captain.mMapId)
                {
                    // Cross-map requests are throttled: a call at Time.time 12 blocks further
                    // requests until 17.
                    if (mLastApplyFollowTime < Time.time)
                    {
                        mLastApplyFollowTime = Time.time + 5f;

                        // Mission maps are entered through the stored mission's npc link. This
                        // path returns early, so no UpdateTeammateMiniInfo broadcast is sent for
                        // it.
                        if (CheckCanFollowInMission(captain.mMapId) && !string.IsNullOrEmpty(mTeamInMissionName))
                        {
                            string npcPosLink = GetFollowInMissionPos(captain.mMapId, mTeamInMissionName);
                            NpcPosExLink.OnClick(npcPosLink);

                            return;
                        }

                        // For other maps, asks the server script to move the member to the
                        // captain.
                        RemoteProcedureCall.CallServerScript("TeamFollowBattleCmd", "ApplySelectCaptainPos", captain.mPlayerId);
                    }
                }
                else
                {
                    // Reaching the captain's map ends any mission-based entry, so the synced name
                    // is dropped.
                    mTeamInMissionName = null;
                    Vector3 pos = GetFollowingPos();
                    MapPos tarPos = new MapPos();
                    tarPos.mapId = captain.mMapId;
                    tarPos.posX = pos.x;
                    // The ground z coordinate goes into posY of the map position.
                    tarPos.posY = pos.z;

                    AutoPath.GotoPos(tarPos, null);
                }

            }
            else
            {
                Player.me.StopAutoPath("User");
            }
            Messenger<uint>.Broadcast("UpdateTeammateMiniInfo", (uint)Player.me.nId);
        }
    }

    /// <summary>
    /// Checks run in order and the first decisive one wins. Same map or a mission map passes at
    /// once. Otherwise the captain's map must accept call-in, the current map must allow call-out,
    /// and the player's level must reach the captain map's level. Missing map settings fail without
    /// a tip.
    /// </summary>
    public bool CheckCanFollowBattle(bool showMsg = false)
    {
        Teammate teammate = TeamMgr.Instance.GetTeammate((uint)Player.me.nId);
        Teammate captain = TeamMgr.Instance.GetCaptain();
        if (teammate == null || captain == null)
            return false;

        if (LevelManager.currentServerId == captain.mServerId && LevelManager.currentMapId == captain.mMapId)
            return true;

        if (CheckCanFollowInMission(captain.mMapId))
        {
            return true;
        }

        MapSettingInfo mapInfo = MapManager.Instance.GetMapSettingInfo(captain.mMapId);
        if (mapInfo == null)
            return false;

        if (!MapManager.Instance.CheckCanCallIn(mapInfo.mapType))
        {
            if (showMsg)
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("TeamFollowBattle_two"));
            return false;
        }

        MapSettingInfo mainMapInfo = MapManager.Instance.GetMapSettingInfo(LevelManager.currentMapId);
        if (mainMapInfo == null)
            return false;

        if (!MapManager.Instance.CheckCanCallOut(mainMapInfo.mapType))
        {
            if (showMsg)
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("TeamFollowBattle_three"));
            return false;
        }

        // Unlike the other failures, a low level shows its tip even when showMsg is false, and
        // also cancels following, so FixedUpdate stops retrying.
        if (Player.me.GetLevel() < mapInfo.mMapLevel)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("TeamFollowBattle_four"));
            CancelFollowingBattle();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only non-captain members can start following. AI and auto-path are stopped before the check,
    /// so they stay stopped even when the check fails.
    /// </summary>
    public void TryFollowingBattle()
    {
        if (TeamMgr.Instance.IsInTheTeam() && !TeamMgr.Instance.IsCaptain())
        {
            Messenger<bool>.Broadcast("StopMainPlayerAI", true);
            Messenger.Broadcast("StopAutoPath");

            if (!CheckCanFollowBattle(true))
                return;

            SetFollowingState(true);
            SendData(eFBState.followingBattle);
            DoFollowing(true);

            // DoFollowing may have just set the 5-second throttle; zeroing it lets the next
            // cross-map request go out at once.
            mLastApplyFollowTime = 0f;
        }
    }

    /// <summary>
    /// Marks another member as following when they announce it; the local player's own echo is
    /// ignored.
    /// </summary>
    void OnFollowingBattle(string playerName)
    {
        Teammate teammate = TeamMgr.Instance.GetTeammate(playerName);

        if (teammate != null && teammate.mPlayerId != Player.me.nId)
        {
            teammate.mFollowingBattleState = true;

            Messenger<uint>.Broadcast("UpdateTeammateMiniInfo", teammate.mPlayerId);
        }
    }

    void OnAutoFight(string playerName, int mapId, int x, int y)
    {
    }

    void OnCancelAutoFight(string playerName)
    {
    }

    /// <summary>
    /// Order matters here: the flag is cleared before SendData and DoFollowing, and the pending
    /// restart is zeroed so FixedUpdate does not undo the cancel.
    /// </summary>
    public void CancelFollowingBattle()
    {
        if (IsFollowBattle())
        {
            SetFollowingState(false);
            SendData(eFBState.cancelFollowingBatle);
            DoFollowing(false);

            mCancelFollowBattleTime = 0f;

            AutoFight.instance.StopFight();
            Player.me.StopAutoPath("User");
            UIManager.Instance.mUIMain.SwitchFight(false);
        }
    }

    /// <summary>
    /// CancelFollowingBattle zeroes the restart timer, so it must run before the new time is set.
    /// With the default 3 seconds at Time.time 20, following restarts on the first tick after 23.
    /// </summary>
    public void CancelFollowingBattleForSeconds(float fSecond = 3f)
    {
        if (IsFollowBattle())
        {
            CancelFollowingBattle();
            mCancelFollowBattleTime = Time.time + fSecond;
        }
    }

    /// <summary>
    /// Mirror of OnFollowingBattle, for a teammate who stopped following.
    /// </summary>
    void OnCancelFollowingBattle(string playerName)
    {
        Teammate teammate = TeamMgr.Instance.GetTeammate(playerName);
        if (teammate != null && teammate.mPlayerId != Player.me.nId)
        {
            teammate.mFollowingBattleState = false;

            Messenger<uint>.Broadcast("UpdateTeammateMiniInfo", teammate.mPlayerId);
        }
    }

    /// <summary>
    /// Only the captain can call, at most once per CaptainCallTimeCD. Since CaptainLastCallTime
    /// starts at 0, a call at Time.time 4 is refused and one at 10 succeeds.
    /// </summary>
    public bool CaptainCall()
    {
        if (TeamMgr.Instance.IsCaptain() && Time.time - CaptainLastCallTime >= CaptainCallTimeCD)
        {
            CaptainLastCallTime = Time.time;
            SendData(eFBState.captainCall);
            TeamMgr.Instance.AddSystemMsg(TeamMgr.eChatMsgType.CaptainCall);

            return true;
        }
        return false;
    }

    /// <summary>
    /// Acts only on a call sent by the captain and received by a non-captain. A member already
    /// following re-follows at once; others get a countdown box whose answer returns through
    /// FollowBattleCallBack.
    /// </summary>
    void OnCaptainCall(string playerName)
    {
        Teammate teammate = TeamMgr.Instance.GetTeammate(playerName);
        Teammate captain = TeamMgr.Instance.GetCaptain();

        if (teammate == null || captain == null)
            return;

        if (TeamMgr.Instance.IsCaptain() == false && teammate.mPlayerId == captain.mPlayerId)
        {
            if (IsFollowBattle())
            {
                FollowBattleCallBack(true);
            }
            else
            {
                UIMsgBox.MsgBoxInfo m_msgbox = new UIMsgBox.MsgBoxInfo();
                m_msgbox.callback = MsgFollowBattle;
                m_msgbox.content = "";
                m_msgbox.msgType = eMessageType.CountDown;
                m_msgbox.totalCountDownTime = CaptainCallTimeCD;
                m_msgbox.intervarTime = 1.0f;
                m_msgbox.contentCallback = new UIMsgBox.MsgBoxInfo.CententCallback(CaptainCallCallBackStr);
                m_msgbox.titleStr = StringsMgr.GetString("TeamFollowBattle_0");
                m_msgbox.okBtnStr = StringsMgr.GetString("TeamFollowBattle_1");
                m_msgbox.cancelBtnStr = StringsMgr.GetString("G_REFUSE_WORD");

                UIManager.Instance.ShowMessageBox(m_msgbox);
            }
        }
    }

    /// <summary>
    /// Only the captain shows the tip naming the member who refused.
    /// </summary>
    void OnRefuseCaptainCall(string playerName)
    {
        if (TeamMgr.Instance.IsCaptain())
        {
            UIManager.Instance.PushScreenTip(string.Format(StringsMgr.GetString("TeamFollowBattle_2"), playerName));
        }
    }

    /// <summary>
    /// Fills the countdown text with whole seconds left; 7.6 shows as 7.
    /// </summary>
    void CaptainCallCallBackStr(float time, ref string content, ref string strOk, ref string strCancel)
    {
        content = string.Format(StringsMgr.GetString("TeamFollowBattle_3"), (int)time);
    }

    /// <summary>
    /// Captain-only announcement that auto-fight has started; OnCancelAutoFightCall sends the
    /// matching stop.
    /// </summary>
    public void OnAutoFightCall()
    {
        if (TeamMgr.Instance.IsCaptain())
        {
            SendData(eFBState.OnAutoFight);
        }
    }

    public void OnCancelAutoFightCall()
    {
        if (TeamMgr.Instance.IsCaptain())
        {
            SendData(eFBState.OnCancelAutoFight);
        }
    }

    /// <summary>
    /// Packs the local state, map id, truncated position and auto-fight flag into the message sent
    /// to the team. eFBState is cast straight to the protocol's FollowState, so their numeric
    /// values have to match.
    /// </summary>
    void SendData(eFBState type)
    {
        TeamProtoBuff teamFollowState = new TeamProtoBuff();
        teamFollowState.btMsgID = 34;
        FollowBattleState.Builder builder = FollowBattleState.CreateBuilder();

        Vector3 pos = Player.me.GetNpc().GetPosition();
        builder.SetState((FollowBattleState.Types.FollowState)type);
        builder.SetPlayername(Player.me.GetNpc().name);
        builder.SetMapId(LevelManager.currentMapId);
        builder.SetMapX((int)pos.x);
        builder.SetMapY((int)pos.y);
        builder.SetMapZ((int)pos.z);
        builder.SetAutoFight(AutoFight.instance.autoFight);

        teamFollowState.data = builder.Build().ToByteArray();

        KgNetAgent.Instance.Send(teamFollowState);
    }

    /// <summary>
    /// Routes a received follow message to its handler by state; syncPos and unknown states are
    /// ignored.
    /// </summary>
    public void DoFollowEvent(eFBState state, string playerName, int mapId, int x, int y, int z, int nIsAutoFight)
    {
        switch (state)
        {
            case eFBState.followingBattle:
                {
                    OnFollowingBattle(playerName);
                    break;
                }
            case eFBState.cancelFollowingBatle:
                {
                    OnCancelFollowingBattle(playerName);
                    break;
                }
            case eFBState.OnAutoFight:
                {
                    OnAutoFight(playerName, mapId, x, y);
                    break;
                }
            case eFBState.OnCancelAutoFight:
                {
                    OnCancelAutoFight(playerName);
                    break;
                }
            case eFBState.captainCall:
                {
                    OnCaptainCall(playerName);
                    break;
                }
            case eFBState.refuseCaptainCall:
                {
                    OnRefuseCaptainCall(playerName);
                    break;
                }
            case eFBState.syncPos:
            default:
                break;
        }
    }

    /// <summary>
    /// OK re-follows when already following, or starts following otherwise; refusing sends
    /// refuseCaptainCall so the captain's OnRefuseCaptainCall shows a tip.
    /// </summary>
    void FollowBattleCallBack(bool isOk)
    {
        if (isOk)
        {
            if (IsFollowBattle())
            {
                DoFollowing(true);
            }
            else
            {
                TryFollowingBattle();
            }
        }
        else
        {
            SendData(eFBState.refuseCaptainCall);
        }
    }
}
