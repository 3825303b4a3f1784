/*
 * Applies server NPC packets to the client's NPC objects. Each public handler parses its packet
 * with Protocol.Parse and looks the NPC up in NpcSet by id. It then changes that NPC's state,
 * position, life or looks, and calls Protocol.EndParse in a finally block, so the parsed object is
 * released on an early return or an exception as well. Most handlers stamp npc.syncSignal with
 * Time.time after a change. An NPC unknown to the client is requested from the server once by
 * _SyncNpcNormalMin and marked in NpcSet's request list; the mark is cleared when OnSyncNpc
 * creates the NPC or OnRequestNpcFail reports a failure.
 */
using Networking;
using UnityEngine;

//Server2 -> Client
public class NpcProtocol
{
    /// <summary>
    /// Handles the short sync packet: only the shared position, direction, camp and doing sync in
    /// _SyncNpcNormalMin is applied, with no life or speed update.
    /// </summary>
    public static void OnSyncNpcNormalMin(byte[] packet, int startIndex)
    {
        NPC_NORMAL_SYNC_MINI info = Protocol.Parse<NPC_NORMAL_SYNC_MINI>(packet, startIndex);
        try
        {
            _SyncNpcNormalMin(info);
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }

    /// <summary>
    /// Handles the full sync packet: runs the same shared sync as OnSyncNpcNormalMin, then, if the
    /// NPC is known, also updates maximum life, current life and move speed.
    /// </summary>
    public static void OnSyncNpcNormal(byte[] packet, int startIndex)
    {
        NPC_NORMAL_SYNC info = Protocol.Parse<NPC_NORMAL_SYNC>(packet, startIndex);
        try
        {
            Npc npc = _SyncNpcNormalMin(info);
            if (null != npc)
            {
                // The old life is kept so that the team info is refreshed only when the value
                // actually changes.
                long oldLife = npc.currentLife;
                npc.currentLifeMax = info.nCurrentMaxLife;
                // dwCurrentLifePerCent is a fraction in millionths: with max life 5000 and a value
                // of 500000, 5000 * 500000 / 1,000,000 gives 2500. The cast to long drops any
                // fractional part.
                long currentLife = (long)(npc.currentLifeMax * info.dwCurrentLifePerCent / (1000.0f * 1000.0f));
                npc.currentLife = currentLife;
                //血量变化更新队伍
                if (oldLife != npc.currentLife)
                {
                    TeamMgr.Instance.UpdateTeamateInfo(npc);
                }

                // Speed is taken only when bySyncLevel is above zero, and is left as it is while
                // the NPC is rush-attacking, run-attacking or dodging.
                if (info.bySyncLevel > 0 &&
                    npc.doing != NPC_DOING.do_rushattack &&
                    npc.doing != NPC_DOING.do_runattack &&
                    npc.doing != NPC_DOING.do_dodge)
                {
                    npc.SetMoveSpeed(info.btCurrentRunSpeed);
                }

                npc.syncSignal = Time.time;
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }

    //-------------------------------------------------------------------------

    #region "NPC_NORMAL_SYNC"

    /// <summary>
    /// 强制Npc运动到指定位置
    ///		Npc   npc  - 待强制运动的npc
    ///		Vector3 pos - pos位置
    /// </summary>
    private static void ForceRuntoPos(Npc npc, Vector3 pos)
    {
        // 当强制运动指定位置时，是否会穿墙运动
        Vector3 srcPos = npc.GetPosition();

        // When a grid map exists and no map load is in progress, TestDodgeMovePos picks between an
        // animated forced run to pos (true) and an instant placement with SetPosition (false). Its
        // out grid indices are not used here.
        GridMapMgr gridMapMgr = ResourceManager<TextAsset, GridMapMgr>.GetInstance();

        GridMap map = gridMapMgr.GetCurrGridMap();

        if (map != null && !LevelManager.isLoadingMap)
        {
            int newGridIndex;
            int oldGridIndex;
            bool bDodge = map.TestDodgeMovePos(srcPos , pos , out newGridIndex ,out oldGridIndex);

            if (bDodge)
            {
                npc.ForceRunPos(true, pos);
            }
            else
            {
                npc.SetPosition(pos);
            }
        }
        else
        {
            // With no grid map, or during a map load, the test is skipped and the NPC is always
            // force-run to pos.
            npc.ForceRunPos(true, pos);
        }
    }

    /// <summary>
    /// Shared core of both normal sync packets: returns the updated NPC, or null after asking the
    /// server for an unknown id.
    /// </summary>
    private static Npc _SyncNpcNormalMin(NPC_NORMAL_SYNC_MINI info)
    {
        Npc npc = NpcSet.instance.GetNpc(info.dwId);
        // An unknown id is requested only once. Its entry stays in the request list until
        // OnSyncNpc adds the NPC or OnRequestNpcFail drops it, so repeated sync packets for the
        // same id do not resend the request.
        if (npc == null)
        {
            //客户端主动去服务器请求怪物
            if (!NpcSet.instance.IsNpcRequestExist(info.dwId))
            {

                ProtocolFuns.RequestNpcData(info.dwId);

                NpcSet.instance.InsertNpcRequest(info.dwId);
            }
            return null;
        }

        Vector3 serverPos = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, info.MapX, info.MapY);
        // SetServerPos returns the position to use, and that returned value, not the converted
        // one, is what the rest of this method measures against and moves to.
        serverPos = npc.SetServerPos(serverPos);

        npc.SetServerDir(GameUtils.ServerToUnityDirection(info.byDir));

        // SetCurrentCamp refreshes the title when the camp changes.
        npc.SetCurrentCamp(info.byCamp);
        npc.SetAlliance(info.AlliedCamp);

        npc.fightState = (NpcFightState)info.byFightState;

        int toDoing = info.byDoing;

        // deltaPos is the gap between where the NPC is now and where the server places it. It is
        // taken before any branch moves the NPC, and the branches below treat a length above 0.1
        // as out of place.
        Vector3 oldPos = npc.GetPosition();
        Vector3 deltaPos = oldPos - serverPos;


        // For the main player, the death and revive checks are throttled to once per second
        // through lastAskCheckDeathTime. With the last check at 10.0, a packet at 10.6 is skipped,
        // while one at 11.2 runs and records 11.2. The local DoRevive sits inside the same
        // throttle.
        if (npc.IsMainPlayer())
        {
            float time = Time.time;
            if (time - Player.me.lastAskCheckDeathTime> 1f)
            {
                Player.me.lastAskCheckDeathTime = time;

                // A death state from the server makes the client ask the server script to confirm
                // the death.
                if (toDoing == (int)NPC_DOING.do_death )
                {
                    RemoteProcedureCall.CallServerScript("PlayerAskCheckDeath");
                }
                // If the server no longer reports death while the client shows the revive state,
                // the client asks the server script to check the revive.
                if (toDoing != (int)NPC_DOING.do_death && npc.doing == NPC_DOING.do_revive)
                {
                    RemoteProcedureCall.CallServerScript("PlayerAskCheckRevive");
                }
                if (toDoing == (int)NPC_DOING.do_stand && npc.doing == NPC_DOING.do_death)
                {
                    npc.DoRevive();
                }
            }

            // A sit state from the server is applied to the main player only while
            // Player.me.isFamilyTransPower is set, and this check runs outside the one-second
            // throttle.
            if (info.byDoing == (int)NPC_DOING.do_sit && Player.me.isFamilyTransPower)
            {
                npc.SendCommand(NPC_DOING.do_sit);
            }
        }
        else if (toDoing == (int)NPC_DOING.do_stand && npc.doing == NPC_DOING.do_death)
        {
            // Another NPC that is shown dead is revived as soon as the server reports it standing.
            npc.DoRevive();
        }
        else
        {
            // For other NPCs, the branches are tried in order and at most one runs. A change into
            // lie or death is copied straight into doing, with no command sent. Failing that, a
            // pending force-sync snaps the NPC to serverPos once and clears the flag.
            if (toDoing != (int)npc.doing && (toDoing == (int)NPC_DOING.do_lie || toDoing == (int)NPC_DOING.do_death))
            {
                npc.doing = (NPC_DOING)toDoing;
            }
            else if (npc.IsForceSyncPos())
            {
                npc.SetPosition(serverPos);
                npc.ForceSyncPos(false);
            }
            //如果玩家在站立或者idle的情况下被玩命地扯时候，会出现跑动玩家无法同步问题
            //这个方法会让玩家可以显示运动状态，可以被玩家操作
            else if (
             (npc.doing == NPC_DOING.do_none || npc.doing == NPC_DOING.do_stand) && (toDoing == (int)NPC_DOING.do_stand ||
                                                                toDoing == (int)NPC_DOING.do_idle))
            {
                // When both sides are standing or idle but the NPC is more than 0.1 away, it is
                // moved to serverPos through ForceRuntoPos. When it is close, it faces the server
                // direction, takes the server's doing and ends any forced run.
                if (deltaPos.magnitude > 0.1f)
                {
                    ForceRuntoPos(npc, serverPos);
                }
                else
                {
                    npc.SetDirection(info.byDir);
                    npc.SendCommand((NPC_DOING)info.byDoing);
                    npc.ForceRunPos(false, Vector3.zero);
                }
            }
            else if (toDoing == (int)NPC_DOING.do_stand && npc.doing != NPC_DOING.do_stand)
            {

                // A stand from another state stops the NPC at once unless it is in a forced run.
                // During a forced run it keeps running, and it is steered again only if it is more
                // than 0.1 from serverPos.
                if (!npc.IsForceRunPos())
                {
                    npc.DoStand();
                }
                else if (deltaPos.magnitude > 0.1f)
                {
                    ForceRuntoPos(npc, serverPos);
                }
            }
            else if (toDoing == (int)NPC_DOING.do_sit)
            {
                npc.SetDirection(info.byDir);
                npc.SendCommand(NPC_DOING.do_sit);
            }
        }
        // For every known NPC, whichever branch ran, syncSignal is stamped and Key_SyncNpc is
        // broadcast with the NPC's idString.
        npc.syncSignal = Time.time;

        Messenger<string>.Broadcast("Key_SyncNpc", npc.idString);
        return npc;
    }

    #endregion
    #region "NPC_SYNC"
    //NPC同步(当玩家在视野范围内时出现的Npc状态)
    public static void OnSyncNpc(byte[] packet, int startIndex)
    {
        // Sync sent when an NPC comes into view: it creates the NPC if the id is new, then sets
        // the name, title and title display data in either case.
        NPC_SYNC info = Protocol.Parse<NPC_SYNC>(packet, startIndex);
        try
        {

            Npc npc = NpcSet.instance.GetNpc(info.dwId);

            if (npc == null)
            {
                // A new NPC is placed at the server position converted for the current map, and
                // its life, mana, level, series, owner and speed are filled from the packet.
                Vector3 position = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, info.nMpsX, info.nMpsY);
                npc = NpcSet.instance.Add(info.dwId, info.byFactionId,
                                        (NpcKind)info.byKind, (SERIES_TYPE)info.bySeries,
                                        info.wTemplateId, info.wLevel,
                                        LevelManager.currentMapId,
                                        position);



                if (npc != null)
                {
                    npc.kind = (NpcKind)info.byKind;

                    npc.currentLife = info.nCurrentLife;
                    npc.currentLifeMax = info.nCurrentLifeMax;
                    npc.currentMana = info.nCurrentMana;
                    npc.currentManaMax = info.nCurrentManaMax;
                    npc.name = info.szNpcName;
                    
                    npc.level = info.wLevel;
                    npc.series = (SERIES_TYPE)info.bySeries;
                    npc.ownerId = info.nOwnerId;
                    npc.syncSignal = Time.time;
                    npc.SetMoveSpeed(info.byCurrentRunSpeed);
                    if (npc.kind == NpcKind.Player)
                    {
                        // Player-kind NPCs are also attached to PlayerManager by id and owner id.
                        PlayerManager.Instance.AttachPlayer((int)info.dwId, info.nOwnerId, npc);
                    }
                    // The initial doing is applied only to NPCs other than the main player. Moving
                    // states (walk, run, rush attack) start from stand and then get the moving
                    // command with the packet position. Lie and death both become the death state.
                    // Any other doing is sent as a command.
                    if (npc.IsMainPlayer() == false)
                    {
                        if (info.byDoing == (int)NPC_DOING.do_walk || info.byDoing == (int)NPC_DOING.do_run || info.byDoing == (int)NPC_DOING.do_rushattack)
                        {
                            npc.SetDoing(NPC_DOING.do_stand);
                            npc.SendCommand((NPC_DOING)info.byDoing, pos: position);
                        }
                        else if (info.byDoing == (int)NPC_DOING.do_death || info.byDoing == (int)NPC_DOING.do_lie)
                        {
                            npc.SetDoing(NPC_DOING.do_death);
                        }
                        else
                        {
                            npc.SendCommand((NPC_DOING)info.byDoing, pos: position);
                        }
                    }
                    npc.SetDirection(info.byDir);
                    // The direction is set first, so the stored old facing equals the one just
                    // applied.
                    npc.mOldFaceRotation = npc.GetDirection();
                    npc.mapId = LevelManager.currentMapId;
                    // The base camp and the current camp come from two separate packet fields.
                    npc.SetCamp(info.byCamp);
                    npc.SetCurrentCamp(info.byCurrentCamp);
                    npc.SetAlliance(info.AlliedCamp);

                    npc.SetMoveArea(info.nMoveArea);
                    npc.npcGold.SetGoldType(info.nNpcEnchant);
                    if (npc.kind == NpcKind.Pet)
                    {
                        npc.nPetId = info.nPetId;
                    }
                    TeamFollowBattle.Instance.CheckFollowingState(npc.id);
                }
                else
                {
                    Debug.LogError(@"Add npc error!");
                }

                // Whether or not the add succeeded, any pending request for this id is cleared, so
                // a later normal sync can request a failed id again.
                if (NpcSet.instance.IsNpcRequestExist(info.dwId))
                {
                    NpcSet.instance.RemoveNpcRequest(info.dwId);
                }

            }

            // Name, title and title display data are refreshed for new and existing NPCs alike;
            // the display data is built from the packet's title genre, detail and level.
            npc.name = info.szNpcName;
            npc.title = info.szTitle;
            npc.hudTitleData = TitleSetting.GetTitleLevelAttr(info.byTitleGenre, info.byTitleDetail, info.byTitleLevel);
            
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion
    // Receive by client for Npcs
    #region "NPC_NET_COMMAND"
    //NPC跑
    public static void OnNpcRun(byte[] packet, int startIndex)
    {
        NPC_RUN_SYNC info = Protocol.Parse<NPC_RUN_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.ID);
            if (npc != null)
            {
                // Run commands are applied only to other NPCs: the destination is converted for
                // the current map and passed to DoRun.
                if (!npc.IsMainPlayer())
                {
                    Vector3 destPosition = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, info.nMpsX, info.nMpsY);
                    npc.DoRun(destPosition);
                    npc.syncSignal = Time.time;
                }
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    //NPC技能形跑
    public static void OnNpcSkillRun(byte[] packet, int startIndex)
    {
        NPC_RUN_SYNC info = Protocol.Parse<NPC_RUN_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.ID);
            if (npc != null)
            {
                // Same packet layout as OnNpcRun, but the move goes through MoveTo instead of
                // DoRun; the main player is skipped here too.
                if (!npc.IsMainPlayer())
                {
                    Vector3 destPosition = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, info.nMpsX, info.nMpsY);
                    npc.MoveTo(destPosition);
                    npc.syncSignal = Time.time;
                }
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    //NPC走
    public static void OnNpcWalk(byte[] packet, int startIndex)
    {
        NPC_WALK_SYNC info = Protocol.Parse<NPC_WALK_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.ID);
            if (npc != null)
            {
                {
                    // Unlike the run and jump handlers, the walk command is sent to any known NPC,
                    // the main player included.
                    Vector3 destPosition = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, info.nMpsX, info.nMpsY);
                    npc.SendCommand(NPC_DOING.do_walk, pos: destPosition);
                }
                npc.syncSignal = Time.time;
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }

    public static void OnNetCommandJump(byte[] packet, int startIndex)
    {
        NPC_JUMP_SYNC info = Protocol.Parse<NPC_JUMP_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.ID);
            if (npc != null)
            {
                // Jumps are replayed only for other NPCs, as a do_jump command with the converted
                // landing position.
                if (!npc.IsMainPlayer())
                {
                    Vector3 pos = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, info.nMpsX, info.nMpsY);
                    npc.SendCommand(NPC_DOING.do_jump, pos: pos);
                    npc.syncSignal = Time.time;
                }
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }

    public static void OnNetCommand(byte[] packet, int startIndex)
    {
        NPC_NET_COMMAND info = Protocol.Parse<NPC_NET_COMMAND>(packet, startIndex);
        try
        {
            // btCmd is cast straight to NPC_DOING, and nX, nY and both parameters are passed to
            // ProcessNetCommand exactly as sent, with no map conversion.
            NPC_DOING doing_ = (NPC_DOING)info.btCmd;

            int x = info.nX;
            int y = info.nY;
            int param1 = info.nParam1;
            int param2 = info.nParam2;

            Npc npc = NpcSet.instance.GetNpc(info.dwNpcID);

            if (npc != null)
            {
                if (npc.IsMainPlayer() == false)
                {
                    npc.ProcessNetCommand(doing_, x, y, param1, param2);
                    npc.syncSignal = Time.time;
                }
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    //加入其他击手坐下命令
    public static void OnNetCommandSit(byte[] packet, int startIndex)
    {
        NPPC_SIT_SYNC info = Protocol.Parse<NPPC_SIT_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.ID);
            if (npc != null)
            {
                // Only a running or walking NPC gets its destination set to the sit position
                // before the sit command; an NPC in any other state sits where it is. Only x and y
                // of the converted position are stored.
                if (npc.doing == NPC_DOING.do_run || npc.doing == NPC_DOING.do_walk)
                {
                    Vector3 pos = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, info.dwMpsX, info.dwMpsY);
                    npc.destPosX = pos.x;
                    npc.destPosY = pos.y;
                }
                npc.SendCommand(NPC_DOING.do_sit);
                npc.syncSignal = Time.time;
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion
    #region "KNPC_SKILL_PROTOCOL"
    //直接发射技能
    public static void OnDirectCastSkill(byte[] packet, int startIndex)
    {
        NPC_SKILL_SYNC info = Protocol.Parse<NPC_SKILL_SYNC>(packet, startIndex);
        try
        {
            int serverX = info.nMpsX;
            int serverY = info.nMpsY;
            int skillId = (int)info.dwSkillID;
            int curSkillLevel = info.bySkillLevel;

            CMD_PARAM cmdParam;

            // A serverX of -1 marks a targeted cast, and serverY then holds the target NPC id: for
            // example, (-1, 4021) targets NPC 4021. Any other serverX is a map position and is
            // converted for the current map.
            if (serverX == -1)
            {
                int targetId = serverY;

                cmdParam = new CMD_PARAM(targetId);
            }
            else
            {
                Vector3 posParam = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, serverX, serverY);
                cmdParam = new CMD_PARAM(posParam);
            }
            
            // The pre-cast effect needs the caster to be known locally, but SkillCast.Cast runs
            // with the caster's id in any case.
            Npc npc = NpcSet.instance.GetNpc(info.ID);
            if (npc != null)
            {
                npc.DisplayPreCastEffect(skillId);
                npc.syncSignal = Time.time;
            }
        
            SkillCast.Cast(info.ID, skillId, cmdParam, curSkillLevel, false);
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }

    //技能施放
    public static void OnSkillCast(byte[] packet, int startIndex)
    {
        NPC_SKILL_SYNC info = Protocol.Parse<NPC_SKILL_SYNC>(packet, startIndex);
        try
        {
            int serverX = info.nMpsX;
            int serverY = info.nMpsY;
            int skillId = (int)info.dwSkillID;
            int curSkillLevel = info.bySkillLevel;

            Npc npc = NpcSet.instance.GetNpc(info.ID);
            if (npc != null)
            {
                // A negative serverX ends the handler early unless it is -1 with a known target.
                // These early returns skip the syncSignal stamp but still pass through the finally
                // block.
                if (serverX < 0)
                {
                    if (serverX == -1)
                    {
                        Npc targetNpc = NpcSet.instance.GetNpc((uint)serverY);
                        if (targetNpc == null)
                        {
                            return;
                        }
                        // For other NPCs, the caster's actor targets the target's actor, but only
                        // when both actors exist.
                        if (npc.IsMainPlayer() == false && targetNpc.GetActor() != null && npc.GetActor() != null)
                        {
                            npc.GetActor().SetTarget(targetNpc.GetActor());
                        }
                    }
                    else
                    {
                        return;
                    }

                }
                if (npc.IsMainPlayer() == false)
                {
                    // For other NPCs, the skill is added to the caster's list at the packet level
                    // if missing, or else its level is updated. The NPC is then reset to do_none
                    // before ProcessNetCommand gets the skill id with the raw serverX and serverY.
                    if (!npc.skillList.HasLearnSkill(skillId))
                    {
                        npc.skillList.AddSkill(skillId, curSkillLevel, 0, NpcSkill.ENPCFIGHTSKILL_SLOTINDEX.emKNPCFIGHTSKILL_TYPE_NONE);
                    }
                    else
                    {
                        npc.skillList.SetSkillLevel(skillId, curSkillLevel);
                    }
                    npc.SendCommand(NPC_DOING.do_none);
                    npc.ProcessNetCommand(NPC_DOING.do_skill, serverX, serverY, skillId, 0);
                }
                npc.syncSignal = Time.time;
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }

    #endregion
    #region "KNPC_SYNC_FLYCHAR"
    //飘数字/被攻击/回血/回蓝/偷取
    public static void OnNpcFlyChar(byte[] packet, int startIndex)
    {
        KNPC_SYNC_FLYCHAR info = Protocol.Parse<KNPC_SYNC_FLYCHAR>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.dwNpcId);
            if (npc != null)
            {
                // The owner flag passed to JumpWordShorMgr.Show is 1 for pets and 0 for every
                // other kind.
                byte owner = 0;
                if (npc.kind == NpcKind.Pet)
                {
                    owner = 1;
                }
                
                JumpWordShorMgr.Show(npc, info, owner);

                npc.syncSignal = Time.time;
                //更新血量
                int javktype = -1;
                switch ((NPC_FLYCHAR_TYPE)info.byType)
                {
                    case NPC_FLYCHAR_TYPE.HIT_NORMAL:
                        javktype = 1;
                        break;
                    case NPC_FLYCHAR_TYPE.HURT_NORMAL:
                        javktype = 1;
                        break;
                    case NPC_FLYCHAR_TYPE.STEAL_LIFE:
                        javktype = 2;
                        break;
                    case NPC_FLYCHAR_TYPE.STEAL_MANA:
                        javktype = 2;
                        break;
                    case NPC_FLYCHAR_TYPE.STEAL_STAMINA:

                        break;
                    case NPC_FLYCHAR_TYPE.RESTORE_LIFE:
                        javktype = 2;
                        break;
                    case NPC_FLYCHAR_TYPE.RESTORE_MANA:
                        javktype = 2;
                        break;
                }

                if (javktype == 1)
                {
                    npc.currentLife -= info.nValue;

                    if (npc.IsMainPlayer())
                    {
                        // The attacker's id is broadcast on Key_NpcHurtMainPlayer only when the
                        // NPC hit is the main player.
                        Messenger<uint>.Broadcast("Key_NpcHurtMainPlayer",info.dwOtherNpcId);
                    }
                }
                else if(javktype == 2)
                {
                    npc.currentLife += info.nValue;
                }

                // Key_SyncNpcLife is broadcast for every known NPC, even when life did not change.
                Messenger<uint>.Broadcast("Key_SyncNpcLife", npc.id);
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion
    #region "NPC_DEATH_SYNC"

    public static void OnNpcDeath(byte[] packet, int startIndex)
    {
        NPC_DEATH_SYNC info = Protocol.Parse<NPC_DEATH_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.m_dwID);
            if (npc != null)
            {
                // Every known NPC gets the death command. Non-player NPCs are also removed from
                // NpcSet after a 1.5 second delay, run as a coroutine on GameClient, and their
                // title is released at once. Player NPCs stay in the set in the death state.
                npc.SendCommand(NPC_DOING.do_death);

                if (npc.kind != NpcKind.Player)
                {
                    GameClient.Instance.StartCoroutine(DelayInvoke.Run(1.5f, () =>
                    {
                        NpcSet.instance.Remove(npc.id);
                    }));

                    if (ActorTitleShowMgr.Instance != null)
                    {
                        ActorTitleShowMgr.Instance.Release(npc.id.ToString());
                    }
                }
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }

    #endregion
    #region "ID_PROTO"
    //删除NPC
    public static void OnRemoveNpc(byte[] packet, int startIndex)
    {
        ID_PROTO info = Protocol.Parse<ID_PROTO>(packet, startIndex);
        try
        {
            // A remove for the main player's own id is ignored, so this handler never removes the
            // local player.
            if (info.id == Player.me.GetNpc().id)
            {
                return;
            }

            NpcSet.instance.Remove(info.id);

        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion
    #region "NPC_POS_SYNC"
    //NPC位置强制同步
    public static void OnNpcPos(byte[] packet, int startIndex)
    {
        NPC_POS_SYNC info = Protocol.Parse<NPC_POS_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.id);
            if (npc == null)
            {
                return;
            }

            // m_dwExParam packs two values: bit 0 is the stand flag and the remaining bits are the
            // direction. For example, 13 (binary 1101) gives isStand true and toDir 6.
            bool isStand = (info.m_dwExParam & 1) > 0;
            int toDir = (int)info.m_dwExParam >> 1;

            // Unlike the other handlers, this one passes the raw map coordinates to the
            // SetPosition overload that takes them, without ServerToUnityPosition.
            npc.SetPosition(info.m_dwMapX, info.m_dwMapY);
            npc.SetDirection(toDir);
            npc.mOldFaceRotation = npc.GetDirection();
            if (Player.me.GetNpc() == npc)
            {
                Debug.Log("OnNpcPos " + info.m_dwMapX / 128 + " , " + info.m_dwMapY / 128);
            }

            if (isStand)
            {
                npc.SendCommand(NPC_DOING.do_stand);
            }
            npc.syncSignal = Time.time;
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion
    #region "NPC_CHGCURCAMP_SYNC"
    //更改当前阵营
    public static void OnChangeCurCamp(byte[] packet, int startIndex)
    {

        NPC_CHGCURCAMP_SYNC info = Protocol.Parse<NPC_CHGCURCAMP_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.ID);
            if (npc == null)
            {
                return;
            }
            // The base camp and the current camp are both set to the same packet value.
            npc.SetCamp(info.Camp);
            npc.SetCurrentCamp(info.Camp);

            npc.syncSignal = Time.time;
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }

    #endregion
    #region "NPC_SYNC_STATEINFO"
    //同步其他Npc玩家的状态信息
    public static void OnUpdateNpcState(byte[] packet, int startIndex)
    {
        NPC_SYNC_STATEINFO info = Protocol.Parse<NPC_SYNC_STATEINFO>(packet, startIndex);
        
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.dwID);
            if (npc == null)
            {
                return;
            }
            // State info is applied only to NPCs other than the main player.
            if (npc.IsMainPlayer() == false)
            {
                npc.SetNpcState(info.wStateInfo);
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion
    #region "KNPC_STATE_PROTOCOL"
    //处理状态改变的情况
    public static void OnRecvSpecialState(byte[] packet, int startIndex)
    {
        KNPC_STATE_PROTOCOL info = Protocol.Parse<KNPC_STATE_PROTOCOL>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.dwID);
            if (npc == null)
            {
                return;
            }
            // The state, its time, its parameter and its coordinates are handed to
            // SpecialState.OnReceiveState unchanged.
            SpecialState.OnReceiveState(npc, (NPC_STATE)info.btState, info.nTime, info.nParam, info.nX, info.nY);
            npc.syncSignal = Time.time;
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion
    #region "NPC_ANIM_SYNC"
    //服务器驱使客户端播放动作
    public static void OnDoAnim(byte[] packet, int startIndex)
    {
        NPC_ANIM_SYNC info = Protocol.Parse<NPC_ANIM_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.ID);
            if (npc == null)
            {
                return;
            }

            // isBreakAnim is set from bBreak before the animation starts, and any value above zero
            // counts as true.
            npc.isBreakAnim = (info.bBreak > 0);
            npc.SetDoAnim(info.szAnim, info.nFrame, true, info.bNeedHideWeapon);
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion
    #region "客户请求NPC失败同步"
    //服务器同步，客户请求NPC失败(完全未知ID)
    public static void OnRequestNpcFail(byte[] packet, int startIndex)
    {
        NPC_REQUEST_FAIL info = Protocol.Parse<NPC_REQUEST_FAIL>(packet, startIndex);
        try
        {
            // Clearing the pending request lets a later normal sync ask for this id again.
            if (NpcSet.instance.IsNpcRequestExist(info.ID))
            {
                NpcSet.instance.RemoveNpcRequest(info.ID);
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion

    #region "NPC_GOLD_CHANGE_SYNC"
    public static void OnNpcGoldChange(byte[] packet, int startIndex)
    {
        NPC_GOLD_CHANGE_SYNC info = Protocol.Parse<NPC_GOLD_CHANGE_SYNC>(packet, startIndex);
        try 
        {
            Npc npc = NpcSet.instance.GetNpc(info.m_dwNpcID);

            if (npc == null)
            {
                return;
            }

            // Gold type changes are applied only to player-kind NPCs, whereas OnSyncNpc sets the
            // gold type for every kind at creation.
            if (npc.kind != NpcKind.Player)
            {
                return;
            }
            
            npc.npcGold.SetGoldType(info.m_wGoldFlag);

        } 
        finally 
        {
            Protocol.EndParse(info);
        }
    }
    #endregion
    #region "NPC_FEATURE_SYNC"
    //玩家特征的结构体
    public static void OnNpcFeatureSync(byte[] packet, int startIndex)
    {
        NPC_FEATURE_SYNC info = Protocol.Parse<NPC_FEATURE_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.dwNpcId);
            if (null != npc)
            {
                // A new NpcFeature is built from the packet each time. The ride data and ride mode
                // are set before ChangeFeature, and the title refresh runs after it.
                NpcFeature newFeature = new NpcFeature();
                newFeature.m_eFeaturePriority = (NpcFeature.FEATURE_PRIORITY)info.byFeaturePriority;
                newFeature.m_eFeatureState = (NpcFeature.FEATURE_STATE)info.byFeatureState;
                newFeature.m_eFeatureShowType = (NpcFeature.FEATURE_SHOW_TYPE)info.byFeatureShowType;
                 
                newFeature.m_nNpcTemplateId = info.wNpcTemplateId;

                newFeature.SetBaseFeatureInfoFrom(info);
                newFeature.SetNpcResBaseForm(info);
                newFeature.SetNpcWeaponResEffectFrom(info);

                NPC_MultiRideData data = new NPC_MultiRideData();
                data.byPos = info.sRide.byRidePos;
                data.dwDriverPlayerId = info.sRide.dwDriverId;
                
                
                
                npc.SetMultiRideData(data);
                npc.SetRideHorse((emRIDEMODE)info.sRide.byRideMode);

                npc.ChangeFeature(newFeature);

                // The packet's change count is stored only after the new feature has been applied.
                npc.changeFeatureCount = info.byChangeFeatureCount;

                if (ActorTitleShowMgr.Instance != null)
                {
                    ActorTitleShowMgr.Instance.RefreshActorTitle(npc);
                }
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion

    #region "SYNC_NPC_ATTRIB"
    public static void OnSyncNpcAttrib(byte[] packet, int startIndex)
    {
        SYNC_NPC_ATTRIB info = Protocol.Parse<SYNC_NPC_ATTRIB>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.dwId);
            if (null != npc)
            {
                // A byEnd of 1 removes the attribute and any other value applies it; the second
                // argument is false in both cases.
                if (info.byEnd == 1)
                {
                    npc.RemoveMagicAttrib(info.sAttrib, false);
                }
                else
                {
                    npc.ApplyMagicAttrib(info.sAttrib, false);
                }
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion

    #region "Npc聊天协议"
    public static void OnNpcChat(byte[] packet, int startIndex)
    {
        NPC_CHAT_SYNC info = Protocol.Parse<NPC_CHAT_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.dwNpcId);
            if (npc != null)
            {
                if (ActorTitleShowMgr.Instance != null)
                {
                    // The sentence is shown only through ActorTitleShowMgr and is dropped when
                    // that manager does not exist.
                    ActorTitleShowMgr.Instance.SetTitelCharText(npc, info.szSentence);
                }
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }
    #endregion
    #region "NPC_SYNC_SCALE"
    //同步玩家缩放比例
    public static void OnSyncNpcScale(byte[] packet, int startIndex)
    {
        NPC_SYNC_SCALE info = Protocol.Parse<NPC_SYNC_SCALE>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(info.dwNpcId);
            if (npc != null)
            {
                // The target scale and its speed are set before the current scale is applied.
                npc.SetTargetScale(info.wScale,info.wScaleSpeed);
                npc.SetCurScale(info.wCurScale);
            }
        }
        finally
        {
            Protocol.EndParse(info);
        }
    }

    #endregion

   
}

/// <summary>
/// Holds three relation values (must, allow and forbid) as ints; ResetAll sets all three to zero,
/// the same as a default instance.
/// </summary>
public struct KNPC_RELATION_SET
{
    public int nMustRelation;
    public int nAllowRelation;
    public int nForbidRelation;
    public void ResetAll()
    {
        nMustRelation = 0;
        nAllowRelation = 0;
        nForbidRelation = 0;
    }
}
