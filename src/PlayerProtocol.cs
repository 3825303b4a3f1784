/*
 * Static handlers for player-related server packets. Most of them parse a struct from the packet
 * at startIndex, apply it to the Npc found by id in NpcSet or to the local Player.me, and release
 * the struct with EndParse in a finally block, so early returns and exceptions still release it.
 * Values written to the local Npc here, such as life and stamina, produce no events themselves;
 * PlayerDataMonitor's next poll detects them and broadcasts. Login end arms a forced position
 * sync, which the next minimal position packet consumes.
 */
using Networking;
using UnityEngine;

public class PlayerProtocol
{

    //Sync
    public static void OnSyncPlayer(byte[] packet, int startIndex)
    {
        PLAYER_SYNC sData = Networking.Protocol.Parse<PLAYER_SYNC>(packet, startIndex);
        try
        {
            // Applies KinTongCall, family, ride seat and mode, title, appearance and honor level
            // to the Npc. Packets for Npcs missing from NpcSet are dropped.
            Npc npc = NpcSet.instance.GetNpc(sData.dwId);
            if (npc != null)
            {
                npc.KinTongCall = sData.szTongCall;
                npc.FamilyId = sData.dwFamilyId;
                NPC_MultiRideData rideData = new NPC_MultiRideData();
                rideData.byPos = sData.sRide.byRidePos;
                rideData.dwDriverPlayerId = sData.sRide.dwDriverId;
                npc.SetMultiRideData(rideData);
                npc.SetRideHorse((emRIDEMODE)sData.sRide.byRideMode);

                TitleSetting.TitleLevelAttr attr = TitleSetting.GetTitleLevelAttr(sData.byCurPlayerTitleGenre, sData.byCurPlayerTitleDetailType, sData.byCurPlayerTitleLevel);
                // The title is replaced only when a matching title setting exists. An unknown
                // genre, type or level leaves the previous title in place.
                if (attr != null)
                {
                    npc.hudTitleData = attr;
                }

                npc.npcFeature.SetBaseFeatureInfoFrom(sData);
                npc.npcFeature.SetNpcResBaseForm(sData);
                npc.npcFeature.SetNpcWeaponResEffectFrom(sData);

                npc.honorLevel = sData.byHonorLevel;
            }
        }
        finally
        {
            Networking.Protocol.EndParse(sData);
        }
    }

    public static void OnSyncCurPlayer(byte[] packet, int startIndex)
    {
        CURPLAYER_SYNC sData = Networking.Protocol.Parse<CURPLAYER_SYNC>(packet, startIndex);
        try
        {

            Npc npc = NpcSet.instance.GetNpc(sData.dwId);
            if (npc != null)
            {
                // The steps run in this order: load the model, clear items, make the Npc's owner
                // the local Player through SetMe, set the main player, then broadcast. SetMe
                // requires that owner to be registered through AttachPlayer.
                npc.LoadModel();
                ItemManager.instance.Clear();
                PlayerManager.Instance.SetMe(npc.ownerId);
                GameClient.Instance.SetMainPlayer(npc);
                Messenger.Broadcast("Key_OnSyncCurPlayer");
            }

            // These two calls run even when the Npc was not found, so the sync data still reaches
            // whichever Player.me is current.
            UIManager.Instance.CloseConnectTips();
            Player.me.S2CSyncCurPlayer(sData);
        }
        finally
        {
            Networking.Protocol.EndParse(sData);
        }
    }

    public static void OnSyncNpcMinPlayer(byte[] packet, int startIndex)
    {
        NPC_PLAYER_TYPE_NORMAL_SYNC sData = Networking.Protocol.Parse<NPC_PLAYER_TYPE_NORMAL_SYNC>(packet, startIndex);
        try
        {
            Npc npc = Player.me.GetNpc();
            if (npc != null)
            {
                // Server map coordinates are converted to a Unity position for the current map
                // before any comparison.
                Vector3 unityPos = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, sData.m_dwMapX, sData.m_dwMapY);
                // A pending forced sync, armed by OnPlayerLoginEnd, snaps the Npc, rebinds the
                // local view to its actor and disarms itself, so it applies to one packet.
                if (npc.IsForceSyncPos())
                {
                    npc.SetPosition(unityPos);
                    PlayerView.GetLocal().SetActor(npc.GetActor());
                    npc.ForceSyncPos(false);
                }
                else if (npc.doing == NPC_DOING.do_stand || npc.doing == NPC_DOING.do_run)
                {
                    Vector3 pos = npc.GetPosition();
                    // The local height is zeroed before measuring. For example, a local (10, 5,
                    // 10) measured against a converted (13, 0, 14) gives distance 5, which snaps
                    // only if it exceeds CORRECT_SYNC_RANGE.
                    pos.y = 0;
                    if (Vector3.Distance(pos, unityPos) > GameDefine.CORRECT_SYNC_RANGE)
                    {
                        npc.SetPosition(unityPos);
                    }
                }
                
            }

            // playerNewWorld is a one-shot flag. It is cleared right after the camera reset, so
            // this block runs once per setting of the flag, even when the local Npc is null.
            if (LevelManager.playerNewWorld)
            {
                if (MapManager.Instance.dicMapList.ContainsKey(LevelManager.currentMapId))
                {
                    MapSettingInfo mapInfo = MapManager.Instance.dicMapList[LevelManager.currentMapId];
                    if (mapInfo != null && PlayerView.GetLocal() != null)
                    {
                        // The camera angle is the map's cameraRotation plus 90, so a rotation of
                        // 45 becomes 135.
                        PlayerView.GetLocal().ResetAngle(mapInfo.cameraRotation + 90);
                    }
                }

                LevelManager.playerNewWorld = false;

                if (npc != null)
                {
                    // Maps that Lua reports as not flyable force the actor onto layer 1 and into a
                    // standing state before the position is applied.
                    bool isMapFlyable = LuaScriptMgr.Instance.CallTableFunction<bool>("Map", "IsMapFlyable", LevelManager.currentMapId);
                    if (!isMapFlyable)
                    {
                        //--* 地图第1层是地面层 *--
                        Actor actor = npc.GetActor();
                        actor.ChangeNavLayer(1, true);
                        actor.ForceStand();
                    }

                    // This overload receives the raw server coordinates, unlike the converted
                    // Unity position used above.
                    npc.SetPosition(sData.m_dwMapX, sData.m_dwMapY);
                    npc.DoStand();
                    npc.SetProcessAI();
               }

                //重设部分界面的位置
                Messenger.Broadcast("Key_PlayerBaseInfoReset");
            }
        }
        finally
        {
            Networking.Protocol.EndParse(sData);
        }
    }

    public static void OnSyncCurPlayerNormal(byte[] packet, int startIndex)
    {
        CURPLAYER_NORMAL_SYNC sData = Networking.Protocol.Parse<CURPLAYER_NORMAL_SYNC>(packet, startIndex);
        try
        {
            Npc npc = Player.me.GetNpc();
            if (npc != null)
            {
                // These writes broadcast nothing here. PlayerDataMonitor picks up the new life and
                // stamina on its next poll.
                npc.currentLife = sData.dwLife;
                npc.currentMana = sData.wMana;
                npc.currentStamina = sData.wStamina;
            }
        }
        finally
        {
            Networking.Protocol.EndParse(sData);
        }
    }

    public static void OnSyncPlayerMin(byte[] packet, int startIndex)
    {
        PLAYER_NORMAL_SYNC_MINI sData = Networking.Protocol.Parse<PLAYER_NORMAL_SYNC_MINI>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(sData.dwId);
            if (npc != null)
            {
                bool isFightModeChanged = false;
                // The second argument tells SetFightModeType whether this Npc belongs to the local
                // player.
                npc.SetFightModeType((FightModeType)sData.sbFightModeType, npc == Player.me.GetNpc());
                // A positive sbFightMode maps to fight mode 1, and zero or a negative value maps
                // to 0. For example, 3 on an Npc in mode 0 sets 1 and flags a change, which
                // triggers the title refresh below.
                if (sData.sbFightMode > 0)
                {
                    if (npc.fightMode != 1)
                    {
                        isFightModeChanged = true;
                    }
                    npc.SetFightMode(1);
                }
                else
                {
                    if (npc.fightMode != 0)
                    {
                        isFightModeChanged = true;
                    }
                    npc.SetFightMode(0);
                }

                npc.teamState = (enumPLAYER_TEAM_STATE)sData.nTeamState;
                npc.teamId = sData.nTeamId;
                npc.FamilyId = sData.nFamilyId;

                //if battle mode changed, refresh player title text.
                if (isFightModeChanged && ActorTitleShowMgr.Instance != null)
                {
                    ActorTitleShowMgr.Instance.RefreshActorTitle(npc);
                }
            }
        }
        finally
        {
            Networking.Protocol.EndParse(sData);
        }
    }
    
    public static void OnLockCode(byte[] packet, int startIndex)
    {
        KPLAYER_LOCKCODE sLockCode = Protocol.Parse<KPLAYER_LOCKCODE>(packet, startIndex);
        try
        {
            // The received lock code is echoed back to the server in a new packet of the same
            // struct type.
            KPLAYER_LOCKCODE cmd = new KPLAYER_LOCKCODE();
            cmd.ProtocolType = 79;
            cmd.dwLockCode = sLockCode.dwLockCode;

            KgNetAgent.Instance.Send(cmd);
        }
        finally
        {
            Protocol.EndParse(sLockCode);
        }
    }

    public static void OnPlayerTitleExtend(byte[] packet, int startIndex)
    {
        PlayerTitle.ProtocolProcess(packet, startIndex);
    }

    public static void OnPlayerLoginEnd(byte[] packet, int startIndex)
    {

        PLAYER_LOGINEND sLogin = Protocol.Parse<PLAYER_LOGINEND>(packet, startIndex);
        try
        {
            // This arms the forced position sync, so the next minimal position packet snaps the
            // local Npc to the server position. It requires the local Npc to exist.
            Player.me.GetNpc().ForceSyncPos(true);
            // A byExchangeServer of 0 ends a normal login with PlayerLoginEnd, 2 finishes a
            // reconnect, and any other positive value broadcasts Key_ExchangeServerOver. The early
            // returns still run the finally block.
            if (sLogin.byExchangeServer > 0)
            {
                if (sLogin.byExchangeServer == 2)
                {
                    GameClient.Instance.ReconnectEnd();
                    return;
                }

                Messenger.Broadcast("Key_ExchangeServerOver");
                return;
            }
            Messenger.Broadcast("PlayerLoginEnd");
        }
        finally
        {
            Protocol.EndParse(sLogin);
        }

    }

    public static void OnPlayerRevive(byte[] packet, int startIndex)
    {
        NPC_REVIVE_SYNC sRevive = Networking.Protocol.Parse<NPC_REVIVE_SYNC>(packet, startIndex);
        try
        {
            Npc reviveCtrl = NpcSet.instance.GetNpc(sRevive.id);
            if (reviveCtrl != null)
            {
                reviveCtrl.DoRevive();
            }
        }
        finally
        {
            Networking.Protocol.EndParse(sRevive);
        }
    }

    public static void OnSyncLevelUp(byte[] packet, int startIndex)
    {
        // The packet body is not parsed; its arrival alone triggers LevelUp.
        Player.me.LevelUp();
    }

    public static void OnSyncPlayerExp(byte[] packet, int startIndex)
    {
        PLAYER_EXP_SYNC sExp = Networking.Protocol.Parse<PLAYER_EXP_SYNC>(packet, startIndex);
        try
        {
            Player.me.S2CSetExp(sExp);
        }
        finally
        {
            Networking.Protocol.EndParse(sExp);
        }
    }

    public static void OnSyncPlayerFeature(byte[] packet, int startIndex)
    {
        PLAYER_FEATURE_SYNC sFeature = Networking.Protocol.Parse<PLAYER_FEATURE_SYNC>(packet, startIndex);
        try
        {
            Npc npc = NpcSet.instance.GetNpc(sFeature.dwNpcID);
            if (npc != null)
            {
                npc.npcFeature.SetBaseFeatureInfoFrom(sFeature);
                npc.npcFeature.SetNpcResBaseForm(sFeature);
                npc.npcFeature.SetNpcWeaponResEffectFrom(sFeature);

                // When the Npc is disguised or collecting and has a template id above 0, all part
                // resources are fetched again from the feature and the Npc's sex.
                if (npc.IsInDisguise() || npc.IsInCollect())
				{
					if (npc.npcFeature.m_nNpcTemplateId > 0)
					{
						npc.npcFeature.GetNpcAllPartRes(npc.npcFeature, npc.sex);
					}
				}
            }

        }
        finally
        {
            Networking.Protocol.EndParse(sFeature);
        }
    }

    public static void OnPlayerAssignPotential(byte[] packet, int startIndex)
    {
        PLAYER_POTENTIAL_ASSIGN info = Networking.Protocol.Parse<PLAYER_POTENTIAL_ASSIGN>(packet, startIndex);
        try
        {
            Player.me.AssignPotential(info.nStrengthAssign, info.nDexterityAssign, info.nVitalityAssign, info.nEnergyAssign, false);
        }
        finally
        {
            Networking.Protocol.EndParse(info);
        }
    }

    public static void OnSyncNotify(byte[] packet, int startIndex)
    {
        NOTIFY_CLIENT info = Networking.Protocol.Parse<NOTIFY_CLIENT>(packet, startIndex);
        try
        {
            // CHANGEABILITY goes through ChangeBattlePoint with true, while CURABILITY assigns
            // curBattlePoint directly. Other notify types are ignored.
            switch ((S2C_NOTIFY_TYPE)info.nNotifyType)
            {
                case S2C_NOTIFY_TYPE.enumSNT_CHANGEABILITY:
                    {
                        int value = info.nParam;
                        Player.me.ChangeBattlePoint(value, true);
                    }
                    break;
					case S2C_NOTIFY_TYPE.enumSNT_CURABILITY:
					{
						int value = info.nParam;
						Player.me.curBattlePoint= value;
					}
					break;
            }
        }
        finally
        {
            Networking.Protocol.EndParse(info);
        }
    }

    public static void OnSyncPlayerData(byte[] packet, int startIndex)
    {
        // PlayerManager parses the header of this packet itself and dispatches on its sub-protocol
        // id.
        PlayerManager.Instance.ProtocolProcess(packet, startIndex);
    }

    public static void OnUseItemResult(byte[] packet, int startIndex)
    {
        UseItemResult sItemRes = Networking.Protocol.Parse<UseItemResult>(packet, startIndex);
        try
        {   
            // Only a successful use sets the time of its CD type to 0. A failed use leaves that
            // time unchanged.
            if (sItemRes.bResult > 0)
            {
                PlayerItem.SetCDTypeTime(sItemRes.nCDType, 0f);
            }  
        }
        finally
        {
            Networking.Protocol.EndParse(sItemRes);
        }
    }

    public static void OnSyncItemRide(byte[] packet, int startIndex)
    {
        S2C_ITEM_RIDE sRide = Networking.Protocol.Parse<S2C_ITEM_RIDE>(packet, startIndex);
        try
        {
            // The packet carries a player id. SearchInPlayerID turns it into the mapped Npc id, or
            // 0 for an unknown player, and that Npc id is what NpcSet is queried with.
            int nPlayerId = PlayerManager.Instance.SearchInPlayerID((int)sRide.dwPlayerId);
            Npc npc = NpcSet.instance.GetNpc((uint)nPlayerId);
            if (npc == null)
                return;

            emRIDEMODE oldMode = npc.GetRideMode();
            // An unchanged ride mode returns early, so the seat data below is also left as it was.
            if (sRide.sRide.byRideMode == (int)oldMode)
                return;

            // The local player switches through Player.me.DoRideHorse, while other Npcs switch
            // mode directly.
            if (npc.IsMainPlayer())
            {
                Player.me.DoRideHorse((emRIDEMODE)sRide.sRide.byRideMode);
            }
            else
            {
                npc.SetRideHorse((emRIDEMODE)sRide.sRide.byRideMode);
            }
                
            NPC_MultiRideData rideData = new NPC_MultiRideData();
            rideData.byPos = sRide.sRide.byRidePos;
            rideData.dwDriverPlayerId = sRide.sRide.dwDriverId;
            npc.SetMultiRideData(rideData);
        }
        finally
        {
            Networking.Protocol.EndParse(sRide);
        }
    }

    public static void OnSyncPlayerPKValue(byte[] packet, int startIndex)
    {
         S2C_PKVALUE_SYNC sPkValue = Networking.Protocol.Parse<S2C_PKVALUE_SYNC>(packet, startIndex);
         try
         {
             // Both the local Player and its Npc are checked before the PK value is stored and the
             // UI refresh is broadcast.
             if (Player.me != null)
             {
                 Npc npc = Player.me.GetNpc();
                 if (npc != null)
                 {
                     npc.PKValue = sPkValue.nPKValue;
                     Messenger.Broadcast("ChangeUIPlayerInfo");
                 }
             }
         }
         finally
         {
             Networking.Protocol.EndParse(sPkValue);
         }
    }

    public static void OnSyncPlayerValue(byte[] packet, int startIndex)
    {
        SYNC_PLAYER_VALUE sSyncPlayerValue = Networking.Protocol.Parse<SYNC_PLAYER_VALUE>(packet, startIndex);
        try
        {
            Player.me.SetSyncPlayerValue(sSyncPlayerValue);
        }
        finally
        {
            Networking.Protocol.EndParse(sSyncPlayerValue);
        }
    }

	public static void s2cSyncPlayerMakePoint(byte[] packet, int startIndex)
		 {
			 // Both make-point handlers forward their parsed struct to the local Player; only the
			 // struct type and the target method differ.
			 PLAYER_MKP_SYNC sPlayerMkpSync = Networking.Protocol.Parse<PLAYER_MKP_SYNC>(packet, startIndex);
			 try
			 {
				 Player.me.S2CSyncMakePoint(sPlayerMkpSync);
			 }
			 finally
			 {
				Networking.Protocol.EndParse(sPlayerMkpSync);
			 }
		 }
		 
	public static void s2cSyncPlayerMakePointEx(byte[] packet, int startIndex)
		 {
			 PLAYER_MKP_SYNC_EX sPlayerMkpSync = Networking.Protocol.Parse<PLAYER_MKP_SYNC_EX>(packet, startIndex);
			 try
			 {
				 Player.me.S2CSyncMakePointEx(sPlayerMkpSync);
			 }
			 finally
			 {
				Networking.Protocol.EndParse(sPlayerMkpSync);
			 }
		 }
}
