/*
 * Splits a server-to-client receive buffer into packets and sends each one to the handler
 * registered for its id. A table indexed by the id byte holds at most one delegate per id.
 * Initialize fills it through AddHandler, which rejects ids outside the accepted range and ids
 * that already have a handler, so Initialize must run once on a fresh instance before
 * HandleProtocol is used. HandleProtocol takes each packet's size from a fixed-size table, or from
 * the packet's own header when that table gives zero or less, invokes the handler with the shared
 * buffer and the packet's start offset, then moves on to the next packet. Most handlers here Parse
 * a typed view of the packet, update game managers or broadcast Messenger events, and call
 * EndParse in a finally block so it runs even when handling throws.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Globalization;
using System.Net;

using Networking;

namespace Networking
{
    /// <summary>
    /// Owns the id-to-handler table. Handlers are called synchronously, in buffer order, from
    /// HandleProtocol.
    /// </summary>
    internal class KgGameServerProtocolHandler
    {
        /// <summary>
        /// Receives the whole receive buffer, the same array HandleProtocol was given, and the
        /// offset of the packet's id byte, not the offset of its body.
        /// </summary>
        public delegate void Handler(byte[] packet, int offset);
        /// <summary>
        /// Indexed directly by protocol id. Its 254 slots cover ids 0 to 253, and IsValidProtocol
        /// admits only 33 to 253, so slots 0 to 32 are never filled. A null slot means packets with
        /// that id are consumed without any action.
        /// </summary>
        private readonly Handler[] _handlers;

        /// <summary>
        /// Builds an empty table. No handler exists until Initialize or AddHandler is called.
        /// </summary>
        public KgGameServerProtocolHandler()
        {
            _handlers = new Handler[254];
            // Leaves every slot empty. HandleProtocol checks for null before invoking, so an empty
            // slot is skipped and is not treated as an error.
            for (int i = 0; i < _handlers.Length; i++)
            {
                _handlers[i] = null;
            }
        }

        /// <summary>
        /// Registers exactly one handler per id. It throws ArgumentOutOfRangeException for ids
        /// outside 33 to 253 and ArgumentException if the slot is already taken, so replacing a
        /// handler needs RemoveHandler first. A null handler is accepted and leaves the slot empty.
        /// </summary>
        public void AddHandler(S2CProto protocolId, Handler handler)
        {
            // The range check comes first, so an id of 254 or 255 never reaches the array index
            // below.
            if (!IsValidProtocol((int)protocolId))
            {
                throw new ArgumentOutOfRangeException("protocolId", "Invalid protocol id.");
            }

            // Registering an id twice is refused here rather than overwriting the first handler.
            // Because of this, calling Initialize twice on one instance throws at its first
            // AddHandler.
            if (_handlers[(int)protocolId] != null)
            {
                throw new ArgumentException("Duplicated protocol handler registering.", "protocolId");
            }

            _handlers[(int)protocolId] = handler;
        }

        /// <summary>
        /// Clears the slot for an id, and clearing an already empty slot does nothing. Ids outside
        /// the accepted range throw, just as they do in AddHandler.
        /// </summary>
        public void RemoveHandler(S2CProto protocolId)
        {
            if (!IsValidProtocol((int)protocolId))
            {
                throw new ArgumentOutOfRangeException("protocolId", "Invalid protocol id.");
            }

            _handlers[(int) protocolId] = null;
        }

        /// <summary>
        /// Registers the full handler set. Each call goes through AddHandler, so a duplicate id
        /// anywhere in this list throws and stops every registration after it. Entries written as
        /// Manager.Instance.Method bind to whatever instance exists at this moment, because the
        /// delegate captures its target when it is created.
        /// </summary>
        public void Initialize()
        {
            // Handlers defined in this class come first. The NPC, player, item and UI groups that
            // follow route to static handlers in other protocol classes.
            AddHandler(S2CProto.s2c_login, OnLogin);
            AddHandler(S2CProto.s2c_syncplayerend, OnSyncPlayerEnd);
            AddHandler(S2CProto.s2c_scriptcall, OnScriptCall);
            AddHandler(S2CProto.s2c_syncworld, OnSyncWorld);
            AddHandler(S2CProto.s2c_objadd, OnSyncObjectAdd);
            AddHandler(S2CProto.s2c_objremove, OnSyncObjectRemove);
            AddHandler(S2CProto.s2c_syncobjstate, OnSyncObjectState);
            AddHandler(S2CProto.s2c_format_msg, OnReceiveFormatMsg);
            AddHandler(S2CProto.s2c_syncplayertaskvalue, OnSyncTaskValue);
            AddHandler(S2CProto.s2c_syncplayeralltaskvalue, OnSyncAllTaskValue);
            AddHandler(S2CProto.s2c_mail, OnSyncMailMsg);
            AddHandler(S2CProto.s2c_syncstateeffect, OnSyncStateEffect);   
            AddHandler(S2CProto.s2c_lifeskill_extend, OnSyncLifeSkill);
            AddHandler(S2CProto.s2c_ibshop, OnSyncIBShop);
            AddHandler(S2CProto.s2c_changeweather, OnSyncChangeWeather);
            AddHandler(S2CProto.s2c_roomresize, RoomSizeBag);
            AddHandler(S2CProto.s2c_switchitem_end, AddDepos);
            // NPC movement, state, skill and appearance packets all go to static NpcProtocol
            // methods.
            AddHandler(S2CProto.s2c_syncnpcmin, NpcProtocol.OnSyncNpcNormalMin);
            AddHandler(S2CProto.s2c_syncnpcmin2, NpcProtocol.OnSyncNpcNormal);
            AddHandler(S2CProto.s2c_syncnpc, NpcProtocol.OnSyncNpc);
            AddHandler(S2CProto.s2c_npcrun, NpcProtocol.OnNpcRun);
            AddHandler(S2CProto.s2c_npcskillrun, NpcProtocol.OnNpcSkillRun);
            AddHandler(S2CProto.s2c_npcwalk, NpcProtocol.OnNpcWalk);
            AddHandler(S2CProto.s2c_skillcast, NpcProtocol.OnSkillCast);
            AddHandler(S2CProto.s2c_castskilldirectly, NpcProtocol.OnDirectCastSkill);            
            AddHandler(S2CProto.s2c_npc_flychar, NpcProtocol.OnNpcFlyChar);
            AddHandler(S2CProto.s2c_npcdeath, NpcProtocol.OnNpcDeath);
            AddHandler(S2CProto.s2c_npcremove, NpcProtocol.OnRemoveNpc);
            AddHandler(S2CProto.s2c_npcpos, NpcProtocol.OnNpcPos);
            AddHandler(S2CProto.s2c_npcchgcurcamp, NpcProtocol.OnChangeCurCamp);
            AddHandler(S2CProto.s2c_syncnpcstate, NpcProtocol.OnUpdateNpcState);
            AddHandler(S2CProto.s2c_npcspecialstate, NpcProtocol.OnRecvSpecialState);
            AddHandler(S2CProto.s2c_npc_anim, NpcProtocol.OnDoAnim);
            AddHandler(S2CProto.s2c_npcnetcmd, NpcProtocol.OnNetCommand);
            AddHandler(S2CProto.s2c_requestnpcfail, NpcProtocol.OnRequestNpcFail);
            AddHandler(S2CProto.s2c_npcgoldchange, NpcProtocol.OnNpcGoldChange);
            AddHandler(S2CProto.s2c_npcfeaturesync, NpcProtocol.OnNpcFeatureSync);
            AddHandler(S2CProto.s2c_npcattrib, NpcProtocol.OnSyncNpcAttrib);
            AddHandler(S2CProto.s2c_npcjump, NpcProtocol.OnNetCommandJump);
            AddHandler(S2CProto.s2c_npcchat, NpcProtocol.OnNpcChat);
            AddHandler(S2CProto.s2c_sync_npc_scale, NpcProtocol.OnSyncNpcScale);
		    // Player sync packets go to static PlayerProtocol methods.
		    AddHandler(S2CProto.s2c_syncplayer, PlayerProtocol.OnSyncPlayer);
            AddHandler(S2CProto.s2c_synccurplayer, PlayerProtocol.OnSyncCurPlayer);
		    AddHandler(S2CProto.s2c_syncnpcminplayer, PlayerProtocol.OnSyncNpcMinPlayer);
            AddHandler(S2CProto.s2c_synccurplayernormal, PlayerProtocol.OnSyncCurPlayerNormal);
            AddHandler(S2CProto.s2c_syncplayermin, PlayerProtocol.OnSyncPlayerMin);
            // Both minimal player-sync ids share one handler, so that handler receives either
            // packet layout.
            AddHandler(S2CProto.s2c_syncplayermin2, PlayerProtocol.OnSyncPlayerMin);
            AddHandler(S2CProto.s2c_playerloginend, PlayerProtocol.OnPlayerLoginEnd);
            AddHandler(S2CProto.s2c_playerrevive, PlayerProtocol.OnPlayerRevive);
            AddHandler(S2CProto.s2c_playerlevelup, PlayerProtocol.OnSyncLevelUp);
            AddHandler(S2CProto.s2c_playerexp, PlayerProtocol.OnSyncPlayerExp);
            AddHandler(S2CProto.s2c_playerassignpotential, PlayerProtocol.OnPlayerAssignPotential);
            AddHandler(S2CProto.s2c_playerfeaturesync, PlayerProtocol.OnSyncPlayerFeature);
            AddHandler(S2CProto.s2c_notify, PlayerProtocol.OnSyncNotify);
            AddHandler(S2CProto.s2c_synplayer_extend, PlayerProtocol.OnSyncPlayerData);
            AddHandler(S2CProto.s2c_useitem_result, PlayerProtocol.OnUseItemResult);
            AddHandler(S2CProto.s2c_itemride, PlayerProtocol.OnSyncItemRide);
            AddHandler(S2CProto.s2c_lockcode, PlayerProtocol.OnLockCode);
            AddHandler(S2CProto.s2c_playertitle_extend, PlayerProtocol.OnPlayerTitleExtend);
            AddHandler(S2CProto.s2c_pksyncpkvalue, PlayerProtocol.OnSyncPlayerPKValue);
            AddHandler(S2CProto.s2c_syncplayermakepoint, PlayerProtocol.s2cSyncPlayerMakePoint);
            AddHandler(S2CProto.s2c_syncplayermakepointex, PlayerProtocol.s2cSyncPlayerMakePointEx);
            AddHandler(S2CProto.s2c_SyncPlayer_Value, PlayerProtocol.OnSyncPlayerValue);
            // Task, item and equipment-result packets return to handlers in this class.
            AddHandler(S2CProto.s2c_taskextend, OnSyncTaskMsg);
            AddHandler(S2CProto.s2c_syncitem, OnSyncItem);
            AddHandler(S2CProto.s2c_itemcountsync, OnSyncItemCount);
            AddHandler(S2CProto.s2c_removeitem, OnRemoveItem);
            AddHandler(S2CProto.s2c_switchitem, OnSwitchItemResult);
            AddHandler(S2CProto.s2c_enhance_result, OnEnhanceResult);
            AddHandler(S2CProto.s2c_breakup_result, OnBreakUpResult);
            AddHandler(S2CProto.s2c_fightskill_extend, FightSkillProtocol.OnFightSkillExtend);
            AddHandler(S2CProto.s2c_playeruiscript, UIProtocol.OnSync);
            AddHandler(S2CProto.s2c_msgshow, UIProtocol.OnMsgShow);
            AddHandler(S2CProto.s2c_extendchat, OnExtendChat);
            AddHandler(S2CProto.s2c_extend, OnExtend);
            AddHandler(S2CProto.s2c_team, OnTeamMsg);
            AddHandler(S2CProto.s2c_team_platform, OnTeamplatformMsg);
            AddHandler(S2CProto.s2c_gem, OnGemMsg);
            AddHandler(S2CProto.s2c_syncitem_state, OnSyncItemState);
            AddHandler(S2CProto.s2c_syncjbcoin, OnS2CSendCoin);
            // From here on, several entries bind instance methods of singletons such as
            // AuctionManager.Instance and AdventureManager.Instance. If those singletons are
            // replaced later, the registered delegate still calls the old instance.
            AddHandler(S2CProto.s2c_family, FendeDex.FamilyManager.OnGameserverProtocol);
            AddHandler(S2CProto.s2c_playerrelation, Relations.RelationsManager.ProtocolProcess);
            AddHandler(S2CProto.s2c_gamecenter_loginok, OnGamecenterLoginOk);
            AddHandler(S2CProto.s2c_mall, MallProtoDispatcher.DispatchProto);
    		AddHandler(S2CProto.s2c_notifyplayerexchange, OnSwitchServerMsg);
		    AddHandler(S2CProto.s2c_itemdurabilitychange, OnItemChangeDurability);            
            AddHandler(S2CProto.s2c_playerprofile, OnPlayerProfile);
            AddHandler(S2CProto.s2c_queryinteractioninfo, OnQueryPlayerInteractInfo);
            AddHandler(S2CProto.s2c_auction, AuctionManager.Instance.OnAuction);
            AddHandler(S2CProto.s2c_adventure, AdventureManager.Instance.ProtocolProcess);
            AddHandler(S2CProto.s2c_spectator, OnS2CSpector);
		}
		
		/// <summary>
		/// Consumes size bytes of data starting at index 0, one packet per loop pass. The
		/// connection state is checked before every packet, so if a handler leaves the GameServer
		/// state, the rest of this buffer is dropped. Size-lookup failures throw out of the method
		/// and end the pass, while handler exceptions are logged and the loop continues.
		/// </summary>
		public void HandleProtocol(byte[] data, ushort size)
        {
            int offset = 0;
            while (offset < size)
            {
                // Stops silently instead of dispatching packets that arrive after the connection
                // has left the game-server state.
                if (KgNetAgent.Instance.NetConnectionState != KgNetAgent.ConnectionState.GameServer)
                {
                    return;
                }

                // The first byte of every packet is its id, and it is also the index into
                // _handlers.
                byte protocol = data[offset];

                // fixed protocol
                int packetSize;
                // An id with no known size cannot be stepped over, because the next packet's start
                // is unknown. For that reason this case throws instead of skipping.
                if (!GetProtocolSize(protocol, out packetSize))
                {
                    throw new Exception(string.Format(@"Get gameserver protocol size failed. Protocol Id = {0}", (S2CProto)protocol));
                }

                // variable protocol
                if (packetSize <= 0)
                {
                    // A size of zero or less marks a variable-length packet, whose length is read
                    // from its own header at the same offset.
                    var varProto = new VariableLengthKgProtocol();
                    varProto.Deserialize(data, offset);
                    // The +1 counts the id byte, so ProtocolSize covers only what follows it. For
                    // example, a header reporting 10 makes the packet occupy 11 bytes, and the
                    // next packet starts at offset + 11.
                    packetSize = varProto.ProtocolSize + 1;
                }

                // Without this guard, a size of zero or less would leave offset unchanged or move
                // it backwards, and the loop would never end.
                if (packetSize <= 0)
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, @"Invalid protocol size, id = {0}.", (S2CProto)protocol));
                }
                // The try covers only the dispatch. The offset still advances by the size computed
                // above, however much or little the handler actually read.
                try
                {
                    // Ids that have a known size but fall outside 33 to 253 throw here. The catch
                    // below logs the error, and the packet is still skipped by its size.
                    if (IsValidProtocol(protocol))
                    {
                        // fixed and variable length protocols are handled now
                        if (_handlers[protocol] != null)
                        {
                            // Passes the id byte's offset, so each handler parses the packet
                            // including its id.
                            _handlers[protocol].Invoke(data, offset);
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format(@"Invalid gameserver protocol {0}", (S2CProto)protocol));
                    }
                }
                catch (Exception ex)
                {
                    // Logs the id as its S2CProto name, then logs the exception itself.
                    UnityEngine.Debug.LogErrorFormat(@"Handle gameserver protocol {0} failed.", (S2CProto)protocol);
                    UnityEngine.Debug.LogException(ex);
                }

                // to next protocol packet
                offset += packetSize;
            }
        }

        /// <summary>
        /// Wraps GameServerProtocolSize.GetSize. When the result is true, a size of zero or less
        /// tells HandleProtocol the packet is variable-length.
        /// </summary>
        private bool GetProtocolSize(int protocolId, out int size)
        {
            if (GameServerProtocolSize.GetSize(protocolId, out size))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts ids 33 to 253 inclusive. For example, 32 is rejected and 33 and 253 are
        /// accepted. The upper bound matches the 254-slot table, so any accepted id is a valid
        /// index.
        /// </summary>
        private bool IsValidProtocol(int protocolId)
        {
            if (protocolId > 32 && protocolId < 254)
            {
                return true;
            }

            return false;
        }

        

        /// <summary>
        /// Replies to the end of a player sync by sending the parsed packet back to the server,
        /// then runs the auto-medicine check. Key_SyncPlayerEnd is broadcast after the finally
        /// block, so it fires only when the try block finished without throwing.
        /// </summary>
        private void OnSyncPlayerEnd(byte[] packet, int startIndex)
        {
            KC2SSYNC_END syncEndStep = Protocol.Parse<KC2SSYNC_END>(packet, startIndex);
			try
			{
                // Overwrites the type on the parsed object so it goes out as the client's reply.
                // Send runs inside the try, before EndParse is called on the same object.
                syncEndStep.ProtocolType = 67;
                KgNetAgent.Instance.Send(syncEndStep);
				//系统自动吃药检查
				Messenger<bool>.Broadcast("Key_CheckAutoMedicineCount",
					(AutoMedicine.GetAutoMedicineNum() <= Singleton<FastReminderMgr>.Instance.mFastReminderInfo.mAutoMedinceCount));
			}
            finally
			{
				Protocol.EndParse(syncEndStep);
			}

            //check for sync player end. 
            Messenger.Broadcast("Key_SyncPlayerEnd");
        }

        /// <summary>
        /// Hands a server-side script call to LuaScriptMgr.
        /// </summary>
        private void OnScriptCall(byte[] packet, int startIndex)
        {
            RPCProto proto = Protocol.Parse<RPCProto>(packet, startIndex);
            try
            {
                // Reads from the static RPCProto.Buffer and RPCProto.Size, not from the parsed
                // proto instance. The buffer is read from index 0.
                LuaScriptMgr.Instance.OnServerCall(RPCProto.Buffer, 0, RPCProto.Size);
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Handles a world change in a fixed order: weather first, then NPCs and world objects are
        /// cleared, then the level loads.
        /// </summary>
        private void OnSyncWorld(byte[] packet, int startIndex)
        {
            WORLD_SYNC proto = Protocol.Parse<WORLD_SYNC>(packet, startIndex);
            try
            {
                // Reads the current server id before LoadLevel receives the new one, so the
                // comparison below is between the old and new servers.
                int serverID = LevelManager.currentServerId;
                
                LevelManager.ChangeWeather(proto.Weather);
                // Passes whether the server changed. For example, a current id of 3 and a packet
                // id of 5 pass true, while 3 and 3 pass false.
                NpcSet.instance.RemoveAll(proto.ServerId != serverID);
                // All world objects are cleared before the new level loads. Objects for the new
                // map arrive later as separate add packets.
                ObjManager.Instance.RemoveAll();
                LevelManager.LoadLevel(proto.nMapCopyID, proto.SubWorld, proto.ServerId, proto.Status);
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Creates a world object from a server add packet, unless an object with that id already
        /// exists.
        /// </summary>
        private void OnSyncObjectAdd(byte[] packet, int startIndex)
        {
            KOBJ_ADD_SYNC proto = Protocol.Parse<KOBJ_ADD_SYNC>(packet, startIndex);
            try
            {
                Obj obj = ObjManager.Instance.GetObj(proto.nID);
                if (obj != null)
                {
                    // A duplicate add is ignored. The return still runs the finally block, so
                    // EndParse is called.
                    return;
                }

                ObjManager.KITEMINFO itemInfo = new ObjManager.KITEMINFO();            
                itemInfo.nItemId = proto.nItemID;
                itemInfo.nCount = proto.nItemCount;
                itemInfo.dwNameColor = proto.dwNameColor;
                itemInfo.nBelongPlayer = proto.nBelongPlayer;
                itemInfo.nBelongTime = proto.nBelongTime;
                // byFlag bits are read independently. Value 2 sets the movie flag, 1 the sound
                // flag and 4 the pick restriction. For example, byFlag 5 gives sound 1, movie 0
                // and restriction 1.
                itemInfo.nMovieFlag = (proto.byFlag & 2) > 0 ? 1 : 0;
                itemInfo.nSoundFlag = (proto.byFlag & 1) > 0 ? 1 : 0;
                itemInfo.bOnleBelongPick = (proto.byFlag & 4) > 0 ? 1 : 0;
                itemInfo.szName = proto.szName;                
                // Server coordinates are converted using the map that is current now. Only x and z
                // of the result are passed to Add.
                UnityEngine.Vector3 kPosition = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, proto.nXpos, proto.nYpos);
                ObjManager.Instance.Add(proto.nID, proto.nDataID, proto.byState, proto.byDir, kPosition.x, kPosition.z, proto.nItemCount, proto.nItemID, ref itemInfo);                
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Removes a world object. When the player who picked it up is found as an NPC, that NPC is
        /// told about the pickup and its actor is passed to the removal.
        /// </summary>
        private void OnSyncObjectRemove(byte[] packet, int startIndex)
        {
            KOBJ_REMOVE_SYNC proto = Protocol.Parse<KOBJ_REMOVE_SYNC>(packet, startIndex);
            try
            {
                // The player id is first turned into an index, and that index is then used as the
                // NPC key.
                int index = PlayerManager.Instance.SearchInPlayerID(proto.nPlayerId);
                Npc pick = NpcSet.instance.GetNpc((uint)index);
                if (pick != null)
                {
                    pick.OnNotifyPickUp(proto.nID);
                    ObjManager.Instance.Remove(proto.nID, pick.GetActor());
                }
                else
                {
                    // With no matching NPC, the object is still removed, with a null actor.
                    ObjManager.Instance.Remove(proto.nID, null);
                }
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// A state update for an object the client does not have yet triggers a request for that
        /// object's full data. For known objects, nothing else happens here.
        /// </summary>
        private void OnSyncObjectState(byte[] packet, int startIndex)
        {
            KOBJ_STATE_SYNC proto = Protocol.Parse<KOBJ_STATE_SYNC>(packet, startIndex);
            try
            {
                Obj obj = ObjManager.Instance.GetObj(proto.nID);
                if (obj == null)
                {                    
                    KOBJ_REQUEST_SYNC request = new KOBJ_REQUEST_SYNC();
                    request.nID = proto.nID;
                    // The request is sent with this explicit protocol type.
                    request.ProtocolType = 74;
                    KgNetAgent.Instance.Send(request);
                }
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Passes the formatted server message to DebugEditor.
        /// </summary>
        private void OnReceiveFormatMsg(byte[] packet, int startIndex)
        {
            DebugProto proto = Protocol.Parse<DebugProto>(packet, startIndex);
            try
            {
                DebugEditor.Instance.SendResult(proto);
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Any login result disables the reconnect component. Only type 3 additionally reports a
        /// failed reconnect.
        /// </summary>
        private void OnLogin(byte[] packet, int startIndex)
        {
            tagLoginResult result = Protocol.Parse<tagLoginResult>(packet, startIndex);
            try
            {
                NetReconnect.Instance.enabled = false;
                if (result.type == 3)
                {
                    GameClient.Instance.ReconnectFailed();
                }
            }
            finally
            {
                Protocol.EndParse(result);
            }
        }

        /// <summary>
        /// Stores one task value and reacts to the change. The old value is read before the store
        /// so it can be compared. Currency ids broadcast a money change for their currency and play
        /// a sound only when the value rose from a non-zero old value.
        /// </summary>
        private void OnSyncTaskValue(byte[] packet, int startIndex)
        {
            PLAYER_TASKVALUE_SYNC proto = Protocol.Parse<PLAYER_TASKVALUE_SYNC>(packet, startIndex);
            try
            {
                // Read before SetTaskValueEx, because every later comparison needs the previous
                // value.
                int nOldValue = Player.me.mTaskValue.GetTaskValueEx(proto.dwTaskID);
                Player.me.mTaskValue.SetTaskValueEx(proto.dwTaskID, proto.nTaskValue, false);
                if (proto.dwTaskID == GameDefine.TASKVALUE_BINDCOIN)
                {
                    Messenger<eCurrencyType>.Broadcast("Key_PlayerMoneyChange", eCurrencyType.EC_TYPE_LINGYU);

                    // The first sync from zero is silent. For example, 0 to 500 plays no sound,
                    // 500 to 600 plays one, and 600 to 550 plays none.
                    if (proto.nTaskValue > nOldValue && nOldValue != 0)
                    {
                        ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4088);
                    }
                }
                else if (proto.dwTaskID == GameDefine.TASKVALUE_MONEY)
                {
                    Messenger<eCurrencyType>.Broadcast("Key_PlayerMoneyChange", eCurrencyType.EC_TYPE_JINBI);

                    if (proto.nTaskValue > nOldValue && nOldValue != 0)
                    {
                        ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4088);
                    }
                }
                else if (proto.dwTaskID == GameDefine.TASKVALUE_BINDMONEY)
                {
                    Messenger<eCurrencyType>.Broadcast("Key_PlayerMoneyChange", eCurrencyType.EC_TYPE_YINBI);
                    if (proto.nTaskValue > nOldValue && nOldValue != 0)
                    {
                        ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4088);
                    }
                }
                else if (proto.dwTaskID == GameDefine.TASKVALUE_XIAYI)
                {
                    Messenger<eCurrencyType>.Broadcast("Key_PlayerMoneyChange", eCurrencyType.EC_Type_XIAYI);
                    if (proto.nTaskValue > nOldValue && nOldValue != 0)
                    {
                        ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4088);
                    }
                }
                else if (proto.dwTaskID == GameDefine.TASKVALUE_WUXUN)
                {
                    Messenger<eCurrencyType>.Broadcast("Key_PlayerMoneyChange", eCurrencyType.EC_Type_WUXUN);
                    if (proto.nTaskValue > nOldValue && nOldValue != 0)
                    {
                        ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4088);
                    }
                }
                // Fires only on an actual change, and splits the id into its high and low 16 bits.
                // For example, dwTaskID 0x00030007 broadcasts (3, 7).
                if (proto.nTaskValue != nOldValue)
                    Messenger<int, int>.Broadcast("Key_TaskValueChange", (int)((proto.dwTaskID >> 16) & 0xFFFF), (int)((proto.dwTaskID) & 0xFFFF));
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Applies byCount task values in packet order. Unlike the single-value handler, it
        /// broadcasts money changes only for the three currency ids tested below and plays no
        /// sound.
        /// </summary>
        private void OnSyncAllTaskValue(byte[] packet, int startIndex)
        {
            PLAYER_ALL_TASKVALUE proto = Protocol.Parse<PLAYER_ALL_TASKVALUE>(packet, startIndex);
            try
            {
                // Only the first byCount entries of anValue are read.
                for (int i = 0; i < proto.byCount; ++i)
                {
                    int nOldValue = Player.me.mTaskValue.GetTaskValueEx(proto.anValue[i].dwTaskID);
                    Player.me.mTaskValue.SetTaskValueEx(proto.anValue[i].dwTaskID, proto.anValue[i].nTaskValue, false);
                    if (proto.anValue[i].dwTaskID == GameDefine.TASKVALUE_BINDCOIN)
                    {
                        Messenger<eCurrencyType>.Broadcast("Key_PlayerMoneyChange", eCurrencyType.EC_TYPE_LINGYU);
                    }
                    else if (proto.anValue[i].dwTaskID == GameDefine.TASKVALUE_MONEY)
                    {
                        Messenger<eCurrencyType>.Broadcast("Key_PlayerMoneyChange", eCurrencyType.EC_TYPE_JINBI);
                    }
                    else if (proto.anValue[i].dwTaskID == GameDefine.TASKVALUE_BINDMONEY)
                    {
                        Messenger<eCurrencyType>.Broadcast("Key_PlayerMoneyChange", eCurrencyType.EC_TYPE_YINBI);
                    }
                    // Splits each changed id into its high and low 16 bits, the same way as in
                    // OnSyncTaskValue.
                    if (nOldValue != proto.anValue[i].nTaskValue)
                        Messenger<int, int>.Broadcast("Key_TaskValueChange", (int)((proto.anValue[i].dwTaskID >> 16) & 0xFFFF), (int)((proto.anValue[i].dwTaskID) & 0xFFFF));
                }
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// 同步邮件消息
        /// </summary>
        private void OnSyncMailMsg(byte[] packet, int startIndex)
        {
            // Mail packets are parsed entirely by MailManager from the packet start.
            MailManager.Instance.ProtocolProcess(packet, startIndex);
        }

        private void OnSyncTaskMsg(byte[] packet, int startIndex)
        {
            // Task packets are parsed entirely by TaskManager from the packet start.
            TaskManager.Instance.ProtocolProcess(packet, startIndex);
        }

        /// <summary>
        /// Adds or refreshes an item from a server sync and places it at the position given in the
        /// packet.
        /// </summary>
        private void OnSyncItem(byte[] packet, int startIndex)
        {
            ITEM_SYNC proto = Protocol.Parse<ITEM_SYNC>(packet, startIndex);
            try
            {
                ItemPos pos;
                // An item already in the equipment room has its attributes removed before the new
                // data replaces it, so its attributes are not counted twice.
                if (PlayerItem.allItems.TryGetValue(proto.sViewInfo.dwID, out pos) && pos.room == ITEM_ROOM.EQUIP) 
                {
                    // 更新背包的装备，先把原来的属性去掉
                    Item oldItem = ItemManager.instance.GetItemByID(proto.sViewInfo.dwID);
                    if (oldItem != null)
                    {
                        PlayerItem.ModifyAttrib(oldItem, false);
                    }
                }

                // Add receives the view info whether or not the item was already known. A null
                // result means nothing is placed or broadcast.
                Item item = ItemManager.instance.Add(proto.sViewInfo);                
                // The item sound plays only while SceneLoading's root object is inactive, and it
                // plays even when Add returned null.
                if (!SceneLoading.Instance.rootObject.activeSelf)
                {
                    ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4009);
                }

                if (item != null)
                {
                    item.byWay = proto.byWay;
                    // The position variable from the lookup above is replaced with the packet's
                    // position.
                    pos = new ItemPos(proto.byRoom, proto.byX, proto.byY);
                    PlayerItem.Add(item, pos);

                    // Room value 255 still places the item but skips every UI broadcast below.
                    if (proto.byRoom != 255)
                    {
                        Messenger<uint, byte>.Broadcast("AddItem", item.id,proto.byWay);

                        //背包满检查
                        Messenger<bool>.Broadcast("Key_CheckBagIsFilled", UIMyBag.BagIsFilled());
                        //系统自动吃药检查
                        Messenger<bool>.Broadcast("Key_CheckAutoMedicineCount", 
                            (AutoMedicine.GetAutoMedicineNum() <= Singleton<FastReminderMgr>.Instance.mFastReminderInfo.mAutoMedinceCount));
                        //装备研发提示检测
                        Messenger<bool>.Broadcast("Key_EquipDevelopTips", UIEquipDevelopData.HasEquipDevelopTips());
                    }
                }
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Updates a known item's count. A drop in count first calls GameClient.RemoveItem for that
        /// id.
        /// </summary>
        private void OnSyncItemCount(byte[] packet, int startIndex)
        {
            ITEM_COUNT_SYNC proto = Protocol.Parse<ITEM_COUNT_SYNC>(packet, startIndex);
            try
            {
                Item item = ItemManager.instance.GetItemByID(proto.dwId);
                // As in OnSyncItem, the sound depends only on the loading root and plays even for
                // an unknown item id.
                if (!SceneLoading.Instance.rootObject.activeSelf)
                {
                    ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4009);
                }

                if (item != null)
                {
                    // Compared before the count is overwritten. For example, 10 to 7 calls
                    // RemoveItem, while 7 to 10 does not.
                    if (item.count > proto.wCount)
                    {
                        GameClient.Instance.RemoveItem(proto.dwId);
                    }
                    item.byWay = proto.byWay;
                    item.count = proto.wCount;
                    Messenger<uint,ushort>.Broadcast("Key_SyncItemCount", item.id, proto.wCount);

                    //系统自动吃药检查
                    Messenger<bool>.Broadcast("Key_CheckAutoMedicineCount",
                        (AutoMedicine.GetAutoMedicineNum() <= Singleton<FastReminderMgr>.Instance.mFastReminderInfo.mAutoMedinceCount));
					//装备研发提示检测
					Messenger<bool>.Broadcast("Key_EquipDevelopTips", UIEquipDevelopData.HasEquipDevelopTips());
                }
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Removes an item from the player's rooms and then re-runs the bag-full, medicine and
        /// develop-tip checks.
        /// </summary>
        private void OnRemoveItem(byte[] packet, int startIndex)
        {
            ID_PROTO proto = Protocol.Parse<ID_PROTO>(packet, startIndex);
            try
            {
                // The removal comes first, so the checks below see the inventory without the item.
                PlayerItem.Remove(proto.id);
                Messenger<uint>.Broadcast("RemoveItem", proto.id);
                Messenger<bool>.Broadcast("Key_CheckBagIsFilled", UIMyBag.BagIsFilled());
                Messenger<bool>.Broadcast("Key_CheckAutoMedicineCount",
                       (AutoMedicine.GetAutoMedicineNum() <= Singleton<FastReminderMgr>.Instance.mFastReminderInfo.mAutoMedinceCount));
                Messenger<bool>.Broadcast("Key_EquipDevelopTips", UIEquipDevelopData.HasEquipDevelopTips());
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// On a successful switch, applies the swap locally and tells the UI which two rooms
        /// changed. A failed switch changes nothing.
        /// </summary>
        private void OnSwitchItemResult(byte[] packet, int startIndex)
        {
            SwitchItemResult proto = Protocol.Parse<SwitchItemResult>(packet, startIndex);
            try
            {
                if (proto.bSuccess > 0)
                {
                    // Room bytes are cast to ITEM_ROOM for both the pick and the drop positions.
                    PlayerItem.switchItem.ItemSwitch(new ItemPos((ITEM_ROOM)proto.byPickRoom, proto.byPickX, proto.byPickY), new ItemPos((ITEM_ROOM)proto.byDropRoom, proto.byDropX, proto.byDropY));
                    Messenger<ITEM_ROOM, ITEM_ROOM>.Broadcast("UpdateItemRoom", (ITEM_ROOM)proto.byPickRoom, (ITEM_ROOM)proto.byDropRoom);
                    
                    // Only a move from the main bag into the equipment room checks whether an
                    // inheritance prompt or a salvage prompt should show for the moved item.
                    if ((ITEM_ROOM)proto.byPickRoom == ITEM_ROOM.MAINBAG && (ITEM_ROOM)proto.byDropRoom == ITEM_ROOM.EQUIP)
                    {
                        // Read after ItemSwitch has run, so this is whatever the main-bag pick
                        // cell holds now. An id of 0 skips both prompts.
                        uint nItemId = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG).GetCell(proto.byPickX, proto.byPickY);
                        if (nItemId > 0)
                        {
                            Item itemEquip = ItemManager.instance.GetItemByID(nItemId);
                            if (itemEquip != null)
                            {
                                // maySuggestSalvage stays true only when no inheritance prompt was
                                // shown; only then may the salvage prompt follow.
                                bool maySuggestSalvage = true;
                                // Likewise read after the switch, from the equipment drop cell.
                                uint nEquipId = PlayerItem.GetRoom(ITEM_ROOM.EQUIP).GetCell(proto.byDropX, proto.byDropY);
                                if (nEquipId > 0)
                                {
                                    Item equippedItem = ItemManager.instance.GetItemByID(nEquipId);
                                    if (equippedItem != null)
                                    {
                                        // Either condition is enough. For example, enhance 5
                                        // against 3 shows the inherit prompt.
                                        if (itemEquip.enhance > equippedItem.enhance || itemEquip.HasAddedRune)
                                        {
                                            Messenger<uint, bool>.Broadcast("Key_EquipInheritOpt", nItemId, false);
                                            maySuggestSalvage = false;
                                        }
                                        else for (int j = 0; j < equippedItem.gemData.Length; ++j)
                                        {
                                            if (equippedItem.gemData[j].mGemSlotState == EquipGemSlotState.Open && equippedItem.gemData[j].mGem == null)
                                            {
                                                for (int k = 0; k < itemEquip.gemData.Length; ++k)
                                                    if (itemEquip.gemData[k].mGem != null)
                                                    {
                                                        Messenger<uint, bool>.Broadcast("Key_EquipInheritOpt", nItemId, false);
                                                        maySuggestSalvage = false;
                                                        break;
                                                    }
                                                break;
                                            }
                                        }
                                    }
                                }

                                // Also reached when the equipment cell is empty, so salvage can be
                                // suggested without any comparison.
                                if (maySuggestSalvage && itemEquip.IsGarbageEquip)
                                    Messenger<uint>.Broadcast("Key_EquipGC",nItemId);

                            }
                        }
                    }
					//装备研发提示检测
					Messenger<bool>.Broadcast("Key_EquipDevelopTips", UIEquipDevelopData.HasEquipDevelopTips());
                }
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Enhancement results are applied entirely by PlayerItem.
        /// </summary>
        private void OnEnhanceResult(byte[] packet, int startIndex)
        {
            ITEM_ENHANCE_RESULT_SYNC proto = Protocol.Parse<ITEM_ENHANCE_RESULT_SYNC>(packet, startIndex);

            try
            {
                PlayerItem.S2CEnhanceResult(proto);
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Break-up results are applied entirely by PlayerItem.
        /// </summary>
        private void OnBreakUpResult(byte[] packet, int startIndex)
        {
            ITEM_S2C_BREAKUP_RESULT_SYNC proto = Protocol.Parse<ITEM_S2C_BREAKUP_RESULT_SYNC>(packet, startIndex);
            try
            {
                PlayerItem.S2CBreakUpResult(proto);
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        private void OnExtendChat(byte[] packet, int startIndex)
        {
            // 变长协议数据部分: 0~1 字节长度，2 byte subprotocol，3~n protocol content
            // 来自服务器端的代码要求长度不能超过 200 bytes
            // KPROTOCOL_EXTEND_PROTOCOL(2) + 2(byte length) + sizeof(KProtocolExtendType)  + clientsize<200)
            VariableLengthKgProtocol result = Protocol.Parse<VariableLengthKgProtocol>(packet, startIndex);
            try
            {
                // The sub-id is the first byte after the variable-length header.
                int offset = startIndex + result.GetHeadSize();
                byte nextExProto = packet[offset];
                switch (nextExProto)
                {
                    case 32:
                        // Sub-ids 32, 34 and 35 parse their type from the packet start, while 33
                        // parses from the sub-id offset. Each inner object gets its own EndParse
                        // before the outer header's.
                        PrivateChat pcProto = Protocol.Parse<PrivateChat>(packet, startIndex);
                        try
                        {
                            ChatManager.instance.AddChat(pcProto);
                        }
                        finally
                        {
                            Protocol.EndParse(pcProto);
                        }

                        break;
                    case 33:
                        SCHAT_CHANNELCHAT_SYNC srvChatProto = Protocol.Parse<SCHAT_CHANNELCHAT_SYNC>(packet, offset);
                        try
                        {
                            ChatManager.instance.AddChat(srvChatProto, 0u);
                        }
                        finally
                        {
                            Protocol.EndParse(srvChatProto);
                        }

                        break;
                    case 35:
                        ChatFeedBack chatFeedback = Protocol.Parse<ChatFeedBack>(packet, startIndex);
                        try
                        {
                            ChatManager.instance.AddChat(chatFeedback);
                        }
                        finally
                        {
                            Protocol.EndParse(chatFeedback);
                        }
                        break;
                    case 34:
                        // Same type as case 32, but it is routed to the advert list instead of
                        // chat.
                        PrivateChat advProto = Protocol.Parse<PrivateChat>(packet, startIndex);
                        try
                        {
                            ChatManager.instance.AddAds(advProto);
                        }
                        finally
                        {
                            Protocol.EndParse(advProto);
                        }
                        break;
                    // Unknown sub-ids are ignored. HandleProtocol still skips the packet by its
                    // size.
                    default:
                        // unresolved extend chat protocol
                        break;
                }
            }
            finally
            {
                Protocol.EndParse(result);
            }
        }

        /// <summary>
        /// Takes no action. The packet is consumed by HandleProtocol's size step only.
        /// </summary>
        private void OnExtend(byte[] packet, int startIndex)
        {
        }

        /// <summary>
        /// Reads the team-platform header for its sub-protocol, then re-parses the whole packet
        /// from its start as the matching result type. Unlisted sub-ids are ignored.
        /// </summary>
        private void OnTeamplatformMsg(byte[] packet, int startIndex)
        {
            TpmKgProtocolHeader tpmHead = Protocol.Parse<TpmKgProtocolHeader>(packet, startIndex);
            try
            {
                switch ((TeamplatformMsgId)tpmHead.nSubProtocol)
                {
                    // Player search results update TeamMgr's search list.
                    case TeamplatformMsgId.eTPM_s2c_PlayerSearchResult:
                        TpmKgS2CPlayerSearchResult resultKg = Protocol.Parse<TpmKgS2CPlayerSearchResult>(packet, startIndex);
                        try
                        {
                            TeamMgr.Instance.UpdateSearchPlayer(resultKg);
                        }
                        finally
                        {
                            Protocol.EndParse(resultKg);
                        }

                        break;
                    case TeamplatformMsgId.eTPM_s2c_TeamJoinResult:
                        TpmKgS2CTeamJoinResult joinKg = Protocol.Parse<TpmKgS2CTeamJoinResult>(packet, startIndex);
                        break;
                    case TeamplatformMsgId.eTPM_s2c_TeamSearchResult:
                        // Team search results update TeamMgr's team list.
                        TpmKgS2CTeamSearchResult resultTeamKg = Protocol.Parse<TpmKgS2CTeamSearchResult>(packet, startIndex);
                        try
                        {
                            TeamMgr.Instance.UpdateSearchTeamInfo(resultTeamKg);
                        }
                        finally
                        {
                            Protocol.EndParse(resultTeamKg);
                        }

                        break;
                }
            }
            finally
            {
                Protocol.EndParse(tpmHead);
            }
        }

        /// <summary>
        /// Reads the team header for its message id, then re-parses from the packet start as the
        /// matching body type. The header's EndParse runs after every branch.
        /// </summary>
        private void OnTeamMsg(byte[] packet, int startIndex)
        {
            SteamKgProtocolHead proto = Protocol.Parse<SteamKgProtocolHead>(packet, startIndex);
            try
            {
                switch ((S2CTeamMsgId)proto.btMsgID)
                {
                    case S2CTeamMsgId.enumTEAM_SYNC_SELF_INFO:
                        {
                            // Sync of the player's own team information is passed to TeamMgr as
                            // the parsed object.
                            S2C_TEAM_SELF_INFO syncInfo = Protocol.Parse<S2C_TEAM_SELF_INFO>(packet, startIndex);
                            try
                            {
                                TeamMgr.Instance.UpdateTeammateInfo(syncInfo);
                            }
                            finally
                            {
                                Protocol.EndParse(syncInfo);
                            }
                        }
                        break;
                    case S2CTeamMsgId.enumTEAM_SYNC_CREATE_SUCCESS:
                        {
                            S2C_TEAM_CREATE_TEAM_SUCCESS createTeamSuccess = Protocol.Parse<S2C_TEAM_CREATE_TEAM_SUCCESS>(packet, startIndex);
							try
							{
								// Only the team server id is passed from a create-success message.
								TeamMgr.Instance.CreateTeamSucc(createTeamSuccess.dwTeamServerID);
							}
							finally
							{
								Protocol.EndParse(createTeamSuccess);
							}
                        }
                        break;
                    case S2CTeamMsgId.enumTEAM_SYNC_CREATE_FALSE:
                        {
                            S2C_TEAM_CREATE_TEAM_FALSE createTeamFalse = Protocol.Parse<S2C_TEAM_CREATE_TEAM_FALSE>(packet, startIndex);
							try
							{
								// Only the error id is passed from a create-failure message.
								TeamMgr.Instance.CreateTeamFailed(createTeamFalse.btErrorID);
							}
							finally
							{
								Protocol.EndParse(createTeamFalse);
							}
                        }
                        break;
                    case S2CTeamMsgId.enumTEAM_SYNC_GET_APPLY:
                        {
							S2C_TEAM_APPLY_ADD applyAdd = Protocol.Parse<S2C_TEAM_APPLY_ADD>(packet, startIndex);
							try
							{
								// Applications and invitations (case INVITE_ADD) both go through
								// AddApply, using their own parsed types.
								TeamMgr.Instance.AddApply(applyAdd);
							}
							finally
							{
								Protocol.EndParse(applyAdd);
							}
                        }
                        break;
                    case S2CTeamMsgId.enumTEAM_SYNC_ADD_MEMBER:
                        {
							S2C_TEAM_ADD_MEMBER addMember = Protocol.Parse<S2C_TEAM_ADD_MEMBER>(packet, startIndex);
							try
							{
								// A new member's fields are passed one by one to the field-based
								// UpdateTeammateInfo overload.
								TeamMgr.Instance.UpdateTeammateInfo(addMember.dwPlayerID, addMember.btLevel, addMember.btSex, addMember.btFaction, addMember.byTitle, addMember.btOnline, addMember.wRoleNo, addMember.btServerId, addMember.dwMapId, addMember.szName, true);
							}
							finally
							{
								Protocol.EndParse(addMember);
							}
                        }
                        break;
                    case S2CTeamMsgId.enumTEAM_SYNC_SELF_ADD:
                        {
                            // Carries no body to parse. The state change is only broadcast.
                            Messenger<eTeamState>.Broadcast("OnTeamStateChange", eTeamState.Team);
                        }
                        break;
                    case S2CTeamMsgId.enumTEAM_SYNC_LEAVE:
                        {
							S2C_TEAM_LEAVE teamLeave = Protocol.Parse<S2C_TEAM_LEAVE>(packet, startIndex);
							try
							{
								// Only the departing player's id is passed to TeamMgr.
								TeamMgr.Instance.RemoveTeammate(teamLeave.dwPlayerID);
							}
							finally
							{
								Protocol.EndParse(teamLeave);
							}
                        }
                        break;
                    case S2CTeamMsgId.enumTEAM_SYNC_CHANGE_CAPTAIN:
                        {
                            S2C_TEAM_CHANGE_CAPTAIN captainChange = Protocol.Parse<S2C_TEAM_CHANGE_CAPTAIN>(packet, startIndex);
							try
							{
								// Only the new captain's member id is passed to TeamMgr.
								TeamMgr.Instance.ChangeCaptain(captainChange.dwMemberID);
							}
							finally
							{
								Protocol.EndParse(captainChange);
							}
                        }
                        break;
                    case S2CTeamMsgId.enumTEAM_SYNC_INVITE_ADD:
                        {
							S2C_TEAM_INVITE_ADD inviteAdd = Protocol.Parse<S2C_TEAM_INVITE_ADD>(packet, startIndex);
							try
							{
								TeamMgr.Instance.AddApply(inviteAdd);
							}
							finally
							{
								Protocol.EndParse(inviteAdd);
							}
                        }
                        break;
                    case S2CTeamMsgId.enumTEAM_SYNC_MEMBER_STATE:
                        {
							S2C_TEAM_MEMBER_STATE syncState = Protocol.Parse<S2C_TEAM_MEMBER_STATE>(packet, startIndex);
							try
							{
								// The signed player id is cast to uint for the field-based
								// overload.
								TeamMgr.Instance.UpdateTeammateInfo((uint)syncState.nPlayerId, syncState.btOnline, syncState.btLevel, syncState.btServerId, syncState.dwMapId);
							}
							finally
							{
								Protocol.EndParse(syncState);
							}
                        }
                        break;
                    // These ids are parsed by TeamMgr itself from the packet start. Unlisted ids
                    // fall to the default case and are ignored.
                    case S2CTeamMsgId.enumTEAM_SYNC_TEAM_TARGET:
                    case S2CTeamMsgId.enumTEAM_SYNC_TEAM_QUERY_RESULT:
                    case S2CTeamMsgId.enumTEAM_SYNC_NOTIFY_APPLY_CHANGE_CAPTAIN:
                    case S2CTeamMsgId.enumTEAM_SYNC_NOTIFY_APPLY_CAPTAIN:
                    case S2CTeamMsgId.enumTEAM_SYNC_NOTIFY_CAPTAIN_APPLICATION_RESULT:
                    case S2CTeamMsgId.enumTEAM_SYNC_NOTIFY_FOLLOWSTATE:
                        TeamMgr.Instance.ParseProtoData(packet, startIndex);
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Applies spectator attribute values to the local player's NPC. Only the ATTRVAL command
        /// acts.
        /// </summary>
        private void OnS2CSpector(byte[] packet, int startIndex)
        {
            SPECTATOR_MSG_MAXATTR proto = Protocol.Parse<SPECTATOR_MSG_MAXATTR>(packet, startIndex);
            try
            {
                SPECTATOR_S2C_CMD cmd = (SPECTATOR_S2C_CMD)proto.nCmd;

                switch (cmd)
                {
                    case SPECTATOR_S2C_CMD.SPECTATOR_S2C_CMD_ATTRVAL:
                        {
                            Npc myNpc = Player.me.GetNpc();
                            // Zero means "leave unchanged" for every field, so this message cannot
                            // set an attribute to zero. For example, nCurrentLife 0 keeps the
                            // current life.
                            if (proto.nCurrentLifeMax != 0)
                                myNpc.currentLifeMax = proto.nCurrentLifeMax;
                            if (proto.nCurrentManaMax != 0)
                                myNpc.currentManaMax = proto.nCurrentManaMax;
                            if (proto.nCurrentStamMax != 0)
                                myNpc.currentStaminaMax = proto.nCurrentStamMax;
                            if (proto.nCurrentLife != 0)
                                myNpc.currentLife = proto.nCurrentLife;
                            if (proto.nCurrentMana != 0)
                                myNpc.currentMana = proto.nCurrentMana;
                            if (proto.nCurrentStam != 0)
                                myNpc.currentStamina = proto.nCurrentStam;
                            if (proto.nCurrentRunSpeed != 0)
                                myNpc.currentRunSpeed = proto.nCurrentRunSpeed;
                        }
                        break;
                    default:
                        break;
                }
            }
            finally 
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Passes the change and the new total together, so the player can apply both in one call.
        /// </summary>
        private void OnS2CSendCoin(byte[] packet, int startIndex)
        {
            ITEM_JBCOIN_SYC proto = Protocol.Parse<ITEM_JBCOIN_SYC>(packet, startIndex);
            try
            {
                Player.me.OnChangeGoldMoney(proto.nCoinChange, proto.nCoinTotal);
            }
            finally 
            {
                Protocol.EndParse(proto);
            }
        }

		/// <summary>
		/// Adds, refreshes or removes a state effect on an NPC. Packets for an unknown NPC id are
		/// ignored.
		/// </summary>
		private void OnSyncStateEffect(byte[] packet, int startIndex)
		{
			STATE_EFFECT_SYNC proto = Protocol.Parse<STATE_EFFECT_SYNC>(packet, startIndex);
			try
			{
				Npc npc = NpcSet.instance.GetNpc(proto.m_dwNpcID);
				if (npc != null)
				{
					List<MagicAttrib> magicList = new List<MagicAttrib>();
					// Copies only the first m_byMagicNum attributes into a new list.
					for (int i = 0; i < proto.m_byMagicNum; i++)
					{
						magicList.Add(proto.m_MagicAttrib[i]);
					}

					// Level 0 removes the effect by skill id. Any positive level applies it, with
					// the save-on-death byte turned into a bool by its non-zero test.
					if (proto.m_byLevel > 0)
					{
						npc.SetStateSkillEffect((int)proto.m_dwNpcID, (int)proto.m_dwSkillID, (int)proto.m_byLevel, magicList, proto.m_nLeftTime, false, (int)proto.m_byType, 0, proto.m_bSaveOnDeath != 0, (uint)proto.m_nTotalTime);
					}
					else
						npc.RemoveStateSkillEffect((int)proto.m_dwSkillID);
				}
			}
			finally
			{
				Protocol.EndParse(proto);
			}
		}

        /// <summary>
        /// Life-skill packets are parsed entirely by LifeSkillManager.
        /// </summary>
        private void OnSyncLifeSkill(byte[] packet, int startIndex)
        {
            LifeSkillManager.Instance.ProtocolProcess(packet, startIndex);
        }

        /// <summary>
        /// Only logs. The packet body is not read.
        /// </summary>
        private void OnGamecenterLoginOk(byte[] packet, int startIndex)
        {
            UnityEngine.Debug.Log(@"Gamecenter login ok.");
        }

        /// <summary>
        /// Shop packets are parsed entirely by IBShopManager.
        /// </summary>
        private void OnSyncIBShop(byte[] packet, int startIndex)
        {
            IBShopManager.instance.ProcessProtocol(packet, startIndex);
        }

        /// <summary>
        /// Applies a standalone weather change without reloading the level, unlike OnSyncWorld.
        /// </summary>
        private void OnSyncChangeWeather(byte[] packet, int startIndex)
        {
            SYNC_WEATHER proto = Protocol.Parse<SYNC_WEATHER>(packet, startIndex);
            try
            {
                LevelManager.ChangeWeather(proto.byWeatherID);
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

		/// <summary>
		/// Applies a room-size update. Extend count 2 goes to the bag and 3 to the depot, and any
		/// other value changes nothing.
		/// </summary>
		private void RoomSizeBag(byte[] packet, int startIndex)
		{
			RoomSizeRest proto = Protocol.Parse<RoomSizeRest>(packet, startIndex);
			try
			{
				if (proto.nExtendCount == 2)
				{
					Player.me.S2CSetCount(proto);
					Messenger.Broadcast("Key_ResetBag");
                    // The bag-full check is re-run because the bag's capacity has just changed.
                    Messenger<bool>.Broadcast("Key_CheckBagIsFilled", UIMyBag.BagIsFilled());
				}
				else if (proto.nExtendCount == 3)
				{
					Player.me.S2CSetDepot(proto);
					Messenger.Broadcast("Key_ResetDepot");
				}
			}
			finally
			{
				Protocol.EndParse(proto);
			}
		}

		/// <summary>
		/// Its packets are consumed with no effect.
		/// </summary>
		private void AddDepos(byte[] packet, int startIndex)
		{ }

        /// <summary>
        /// 服务器切换
        /// </summary>
        private void OnSwitchServerMsg(byte[] packet, int startIndex)
        {
            // Starts a connection to another game server when the packet carries a usable address.
            // Key_ExchangeServer is broadcast either way.
            NotifyPlayerExchange proto = Protocol.Parse<NotifyPlayerExchange>(packet, startIndex);
            try
            {
                // Both the address and the port must be non-zero, otherwise no connection is
                // attempted.
                if (proto.ipAddr > 0 && proto.port > 0)
                {
                    // The IPAddress(long) constructor treats the value as an address in network
                    // byte order, and ToString gives the dotted form.
                    IPAddress ip = new IPAddress(proto.ipAddr);
                    // The token is stored before ConnectGameServer is called, so it is in place
                    // when the connection starts.
                    KgNetAgent.Instance.GameServerToken = proto.guid;
                    KgNetAgent.Instance.ConnectGameServer(ip.ToString(), proto.port, true);
                }
                Messenger.Broadcast("Key_ExchangeServer");
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Durability changes are applied by PlayerItem against the local player's NPC.
        /// </summary>
        private void OnItemChangeDurability(byte[] packet, int startIndex)
        {
            ITEM_DURABILITY_CHANGE proto = Protocol.Parse<ITEM_DURABILITY_CHANGE>(packet, startIndex);
            try
            {
                PlayerItem.s2cChangeDurability(proto, Player.me.GetNpc());
            }
            finally 
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Dispatches profile replies by sub-protocol. Each branch re-parses from the packet start
        /// and calls EndParse before the outer object's.
        /// </summary>
        private void OnPlayerProfile(byte[] packet, int startIndex)
        {
            SubVariableLengthKgProtocol proto = Protocol.Parse<SubVariableLengthKgProtocol>(packet, startIndex);
            try
            {
                switch ((KPLAYER_PROFILE_PROTOCOL_S2C)proto.SubProto)
                {
                    case KPLAYER_PROFILE_PROTOCOL_S2C.emKPLAYER_PROFILE_PROTOCOL_S2C_INFO_CODE:
                        KPLAYER_PROFILE_S2C_INFO_CODE retCode = Protocol.Parse<KPLAYER_PROFILE_S2C_INFO_CODE>(packet, startIndex);
                        try
                        {
                            switch ((KPLAYER_PROFILE_INFO_CODE)retCode.nErrorCode)
                            {
                                case KPLAYER_PROFILE_INFO_CODE.emKPLAYER_PROFILE_INFO_CODE_NO_DATA:
                                    // Only the no-data code gives feedback, a screen tip. OK and
                                    // END do nothing here.
                                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("PlayerProfile_NotOnLine"));
                                    break;
                                case KPLAYER_PROFILE_INFO_CODE.emKPLAYER_PROFILE_INFO_CODE_OK:
                                    break;
                                case KPLAYER_PROFILE_INFO_CODE.emKPLAYER_PROFILE_INFO_CODE_END:
                                    break;
                            }
                        }
                        finally 
                        {
                            Protocol.EndParse(retCode);
                        }
                        break;
                    case KPLAYER_PROFILE_PROTOCOL_S2C.emKPLAYER_PROFILE_PROTOCOL_S2C_PLAYER_PROFILE_ALL:
                        ProfileInfo info = Protocol.Parse<ProfileInfo>(packet, startIndex);
                        try
                        {
                            // A full profile is forwarded through GameMessage to whatever listens
                            // for ProfileInfo.
                            GameMessage<ProfileInfo>.Call(info);
                        }
                        finally 
                        {
                            Protocol.EndParse(info);
                        }
                        break;
                }
            }
            finally 
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Builds the interaction info from the query result and opens the player interaction UI
        /// with it.
        /// </summary>
        private void OnQueryPlayerInteractInfo(byte[] packet, int startIndex)
        {
            KQueryInteractionInfoResult proto = Protocol.Parse<KQueryInteractionInfoResult>(packet, startIndex);
            try
            {
                UIManager.Instance.OpenPlayerInteractUI(InteractBtnManager.Instance.CreatePlayerInteractInfo(proto));
            }
            finally 
            {
                Protocol.EndParse(proto);
            }
        }
        /// <summary>
        /// Dispatches gem responses by gemProto. Only 2 acts, and 1 and unlisted values do nothing.
        /// </summary>
        private void OnGemMsg(byte[] packet, int startIndex)
        {
            GemResponse proto = Protocol.Parse<GemResponse>(packet, startIndex);
            try
            {
                switch( proto.gemProto)
                {
                    case 2:
                        GemQuickUpgradePrice qgproto = Protocol.Parse<GemQuickUpgradePrice>(packet, startIndex);
                        // The price is broadcast with DONT_REQUIRE_LISTENER, so the broadcast is
                        // made even if nothing is subscribed.
                        Messenger<GemQuickUpgradePrice>.Broadcast("Key_GemQuickUpgradePrice", qgproto, MessengerMode.DONT_REQUIRE_LISTENER);
                        break;

                    case 1:
                        break;
                }
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// Applies item state changes. Only the suite-quality state acts, setting the item's rune
        /// level from dwData, and unknown item ids are ignored.
        /// </summary>
        private void OnSyncItemState(byte[] packet, int startIndex)
        {
            ITEM_STATE_SYNC proto = Protocol.Parse<ITEM_STATE_SYNC>(packet, startIndex);
            try 
            {
                ITEM_STATE stateCode = (ITEM_STATE)proto.byChild;
                switch( stateCode)
                {
                    case ITEM_STATE.IS_SUITEQUALITY:
                        Item item = ItemManager.instance.GetItemByID(proto.dwID);
                        if (item != null)
                        {
                            item.SetRuneLevel(proto.dwData);
                        }
                        break;
                }
            }
            finally 
            {
                Protocol.EndParse(proto);
            }
        }

    }
}
