/*
 * Holds the player's relation state on the client and handles relation packets both ways. The
 * static ProtocolProcess reads the header byte and routes each packet to a handler on the
 * singleton. That handler parses the same bytes as its own message, then updates KRelationList,
 * the friend applications or the favor map before broadcasting a Messenger key. Requests go out
 * through one private Send that stamps the protocol id and request kind. The Lua-backed lists are
 * read once and cached, so later changes to the Lua table are not seen.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using Networking;

namespace Relations
{
    /// <summary>
    /// The player's relations with other players: sends the friend, black-list and present
    /// requests to the game server, and keeps KRelationList, the friend applications and the
    /// favor of each friend up to date from the server's relation packets (s2c_playerrelation).
    /// The friend limit, the favor levels and the present items come from the Lua table
    /// "Relation".
    /// </summary>
    public class RelationsManager
    {
        /// <summary>
        /// Protocol id of the relation requests sent to the game server.
        /// </summary>
        public const byte C2S_RELATION = 172;

        /// <summary>
        /// Built when the class is first used. The private constructor keeps it the only instance,
        /// and the static ProtocolProcess reaches the handlers through it.
        /// </summary>
        public static RelationsManager Instance = new RelationsManager();

        // Friend applications, by requester name.
        public Dictionary<string, KRELATION_S2C_REQUEST_ADD_FRIEND> FriendsApply { get; private set; }

        /// <summary>
        /// Favor per friend name. It is filled only from online notices for BINDFRIEND relations
        /// and dropped when a relation is deleted from either side. GetFavor reads 0 for any name
        /// missing here.
        /// </summary>
        private readonly Dictionary<string, int> _favors;
        /// <summary>
        /// Built lazily from Lua on first request and then kept; null means not loaded yet.
        /// </summary>
        private List<int> _favorLevelConfig;
        /// <summary>
        /// Built lazily from Lua on first request and then kept; null means not loaded yet.
        /// </summary>
        private List<ItemIndex> _presentItems;

        private RelationsManager()
        {
            FriendsApply = new Dictionary<string, KRELATION_S2C_REQUEST_ADD_FRIEND>();
            _favors = new Dictionary<string, int>();
        }

        #region receive

        public static void ProtocolProcess(byte[] packet, int offset)
        {
            // Only the header is parsed here, to pick the handler. Each handler parses from the
            // same offset again as its full message.
            KRELATION_CS_HEADER head = Protocol.Parse<KRELATION_CS_HEADER>(packet, offset);
            KERELATION_S2C_PROTOTYPE type = (KERELATION_S2C_PROTOTYPE)head.byProtocol;
            Protocol.EndParse(head);

            // Kinds not listed are ignored.
            switch (type)
            {
                case KERELATION_S2C_PROTOTYPE.emKRELATION_S2C_PROTO_START_SYNCRELATION:
                    // The start of a full sync empties the list, so the SYNCRELATION packets that
                    // follow rebuild it from nothing.
                    KRelationList.Instance.Clear();
                    break;
                case KERELATION_S2C_PROTOTYPE.emKRELATION_S2C_PROTO_SYNCRELATION:
                    Instance.OnSyncRelation(packet, offset);
                    break;
                case KERELATION_S2C_PROTOTYPE.emKRELATION_S2C_PROTO_DELRELATION:
                    Instance.OnDelRelation(packet, offset);
                    break;
                case KERELATION_S2C_PROTOTYPE.emKRELATION_S2C_PROTO_RELATIONLISTLOADED:
                    // The list is complete, so one refresh is broadcast with the BINDFRIEND type.
                    Messenger<int>.Broadcast(MessengerKeyDefine.UpdateRelation, (int)KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
                    break;
                case KERELATION_S2C_PROTOTYPE.emKRELATION_S2C_PROTO_NOTIFYRELATION:
                    Instance.OnNotifyRelation(packet, offset);
                    break;
                case KERELATION_S2C_PROTOTYPE.emKRELATION_S2C_PROTO_NOTIFYONLINE:
                    Instance.OnNotifyOnline(packet, offset);
                    break;
                case KERELATION_S2C_PROTOTYPE.emKRELATION_S2C_PROTO_REQUEST_ADD_FRIEND:
                    Instance.OnRequestAddFriend(packet, offset);
                    break;
                case KERELATION_S2C_PROTOTYPE.emKRELATION_S2C_PROTO_FIND_FRIEND:
                    BroadcastReply<KRELATION_S2C_FIND_FRIEND>(MessengerKeyDefine.FindFriendResult, packet, offset);
                    break;
                case KERELATION_S2C_PROTOTYPE.emKRELATION_S2C_PROTO_FRIEND_RECOMMEND:
                    BroadcastReply<KRELATION_S2C_FRIEND_RECOMMEND>(MessengerKeyDefine.FriendRecommends, packet, offset);
                    break;
            }
        }

        // A reply that only its window reads: handed on under the key while it is parsed.
        private static void BroadcastReply<T>(string key, byte[] packet, int offset) where T : Protocol, new()
        {
            // The finally block still reaches EndParse when a listener throws, and the exception
            // then carries on to the caller.
            T result = Protocol.Parse<T>(packet, offset);
            try
            {
                Messenger<T>.Broadcast(key, result);
            }
            finally
            {
                Protocol.EndParse(result);
            }
        }

        // The relations of one type, in full.
        private void OnSyncRelation(byte[] packet, int offset)
        {
            var proto = Protocol.Parse<KRELATION_PROTO_S2C_SYNCRELATION>(packet, offset);
            try
            {
                // wCount, not the array length, bounds the loop, so only the first wCount entries
                // are read. Every entry gets the packet's type and role.
                for (int i = 0; i < proto.wCount; i++)
                {
                    KRelationList.Instance.AddRelation((KEPLAYERRELATION_TYPE)proto.nType, proto.nRole, proto.arryInfo[i]);
                }
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        // The other side ended the relation.
        private void OnDelRelation(byte[] packet, int offset)
        {
            var proto = Protocol.Parse<KRELATION_PROTO_S2C_DELRELATION>(packet, offset);
            try
            {
                // The local entry and its favor are removed before the broadcast, so listeners
                // already see the relation gone. DelRelation below takes the same steps for
                // deletions made by this player.
                KRelationList.Instance.DelRelation((KEPLAYERRELATION_TYPE)proto.nType, proto.szRelation);
                _favors.Remove(proto.szRelation);
                Messenger<int>.Broadcast(MessengerKeyDefine.DelRelation, proto.nType);
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        // A relation was made or changed: nType is the KEPLAYERRELATION_TYPE.
        private void OnNotifyRelation(byte[] packet, int offset)
        {
            var proto = Protocol.Parse<KRELATION_PROTO_S2C_NOTIFYRELATION>(packet, offset);
            try
            {
                var type = (KEPLAYERRELATION_TYPE)proto.nType;
                List<KRelationList.RoleRelation> known = KRelationList.Instance.GetRelation(type, proto.szRelation);
                // Reuses the info already stored for this name, such as its online state, when
                // there is any. A new relation starts with just the name.
                KRelationInfo info = known != null && known.Count > 0
                    ? known[0].info
                    : new KRelationInfo { szRelation = proto.szRelation };
                KRelationList.Instance.AddRelation(type, proto.nRole, info);
                if (type == KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND)
                {
                    // A friendship made by either side settles any pending application from that
                    // name.
                    FriendsApply.Remove(proto.szRelation);
                }
                Messenger<int>.Broadcast(MessengerKeyDefine.AddRelation, proto.nType);
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        // A related player came on or went off line; for friends nCommonFlag is the favor.
        private void OnNotifyOnline(byte[] packet, int offset)
        {
            var proto = Protocol.Parse<KRELATION_PROTO_S2C_NOTIFYONLINE>(packet, offset);
            try
            {
                var type = (KEPLAYERRELATION_TYPE)proto.nRelationType;
                List<KRelationList.RoleRelation> roles = KRelationList.Instance.GetRelation(type, proto.szRelation);
                // A notice for a name not yet listed adds it. Otherwise every stored entry for
                // that name gets the new online state, since one name can hold several roles.
                if (roles == null)
                {
                    KRelationList.Instance.AddRelation(type, proto.nRole,
                        new KRelationInfo { szRelation = proto.szRelation, nOnline = proto.nOnline });
                }
                else
                {
                    for (int i = 0; i < roles.Count; i++)
                    {
                        roles[i].info.nOnline = proto.nOnline;
                    }
                }
                if (type == KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND)
                {
                    // The favor is overwritten on each notice, not added to. Other relation types
                    // leave the favor map alone.
                    _favors[proto.szRelation] = proto.nCommonFlag;
                }
                Messenger<int>.Broadcast(MessengerKeyDefine.UpdateRelation, proto.nRelationType);
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        // Another player asks to become a friend; the application is kept until it is answered.
        private void OnRequestAddFriend(byte[] packet, int offset)
        {
            // The new object outlives this call, since it is stored in FriendsApply. A repeated
            // application from the same requester replaces the earlier one.
            var proto = new KRELATION_S2C_REQUEST_ADD_FRIEND();
            proto.Deserialize(packet, offset);
            FriendsApply[proto.szRequesterName] = proto;
            Messenger<bool>.Broadcast(MessengerKeyDefine.RelationNotify, true);
        }

        #endregion

        #region send

        public void RequestAddFriend(string name)
        {
            Send(new KRELATION_C2S_REQUEST_ADD_FRIEND { szOtherPlayerName = name },
                KERELATION_C2S_PROTOTYPE.emKRELATION_C2S_PROTO_REQUEST_ADD_FRIEND);
        }

        public void ReplyAddFriend(string requester, bool agree)
        {
            // The application is dropped locally as soon as the reply is sent, whether the answer
            // was yes or no. An accepted friend arrives later through OnNotifyRelation, which also
            // clears the name.
            Send(new KRELATION_C2S_REPLY_ADD_FRIEND { szRequesterName = requester, bAgree = (byte)(agree ? 1 : 0) },
                KERELATION_C2S_PROTOTYPE.emKRELATION_C2S_PROTO_REPLY_ADD_FRIEND);
            FriendsApply.Remove(requester);
        }

        public void DelFromList(string requester)
        {
            // Removes the application locally right after the request goes out, as ReplyAddFriend
            // does.
            Send(new KRELATION_C2S_DELETE_FROM_LIST { szRequesterName = requester },
                KERELATION_C2S_PROTOTYPE.emKRELATION_C2S_PROTO_DELETE_FROM_LIST);
            FriendsApply.Remove(requester);
        }

        public void RequestAddBlockList(string name)
        {
            // The black list uses the general ADDRELATION request. The entry appears locally only
            // when the server's NOTIFYRELATION comes back.
            Send(new KRELATION_PROTO_C2S_ADDRELATION
                {
                    nType = (byte)KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST,
                    szDstPlayer = name
                },
                KERELATION_C2S_PROTOTYPE.emKRELATION_C2S_PROTO_ADDRELATION);
        }

        public void DelRelation(string name, KEPLAYERRELATION_TYPE type)
        {
            // Unlike adding, deleting updates local state right after the request is sent, without
            // waiting for the server. It then broadcasts DelRelation with the type.
            Send(new KRELATION_PROTO_C2S_DELRELATION { nType = (byte)type, szRelation = name },
                KERELATION_C2S_PROTOTYPE.emKRELATION_C2S_PROTO_DELRELATION);
            KRelationList.Instance.DelRelation(type, name);
            _favors.Remove(name);
            Messenger<int>.Broadcast(MessengerKeyDefine.DelRelation, (int)type);
        }

        public void FindFriend(string name)
        {
            Send(new KRELATION_C2S_FINDFRIEND { playerName = name },
                KERELATION_C2S_PROTOTYPE.emKRELATION_C2S_PROTO_FIND_FRIEND);
        }

        public void RequestFriendRecommend()
        {
            Send(new KRELATION_C2S_FRIEND_RECOMMEND(), KERELATION_C2S_PROTOTYPE.emKRELATION_C2S_PROTO_FRIEND_RECOMMEND);
        }

        // Gives the item lying at pos in the player's rooms to a friend.
        public void RequestSendPresent(string name, ref ItemPos pos)
        {
            // room is cast to a byte for the message; x and y are copied as they are.
            Send(new KRELATION_C2S_SEND_PRESENT { targetPlayer = name, room = (byte)pos.room, x = pos.x, y = pos.y },
                KERELATION_C2S_PROTOTYPE.emKRELATION_C2S_PROTO_SEND_PRESENT);
        }

        private void Send(KRELATION_CS_HEADER proto, KERELATION_C2S_PROTOTYPE type)
        {
            // Every relation request shares protocol id 172 and is told apart by byProtocol, so
            // callers fill only the body.
            proto.ProtocolType = C2S_RELATION;
            proto.byProtocol = (byte)type;
            KgNetAgent.Instance.Send(proto);
        }

        #endregion

        #region query

        public bool IsStranger(string name)
        {
            // True for anyone missing from the BINDFRIEND list, including players held only under
            // other relation types such as the black list.
            return !KRelationList.Instance.HasRelation(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND, name);
        }

        public int GetFavor(string name)
        {
            int favor;
            // Returns 0 both for strangers and for friends whose online notice has not come yet.
            return _favors.TryGetValue(name, out favor) ? favor : 0;
        }

        public int GetFriendMaxCount()
        {
            // Not cached, so each call goes to Lua.
            return LuaScriptMgr.Instance.CallTableFunction<int>("Relation", "GetFriendMaxCount");
        }

        // Favor needed for each favor level, lowest level first.
        public List<int> GetFavorLevelConfig()
        {
            if (_favorLevelConfig == null)
            {
                _favorLevelConfig = new List<int>();
                // Each Lua value is converted with Convert.ToInt32. The list is assigned before
                // the loop, so a value that fails to convert throws and leaves a partly filled
                // list cached.
                foreach (object value in LuaScriptMgr.Instance.CallTableFunction<LuaTable>("Relation", "GetFavorLevelConfig").ToArray<object>())
                {
                    _favorLevelConfig.Add(Convert.ToInt32(value));
                }
            }
            return _favorLevelConfig;
        }

        // Items that can be given as presents, each written "genre,detail,particular,level".
        public List<ItemIndex> GetPresentItemIndex()
        {
            if (_presentItems == null)
            {
                _presentItems = new List<ItemIndex>();
                foreach (object value in LuaScriptMgr.Instance.CallTableFunction<LuaTable>("Relation", "GetPresentItems").ToArray<object>())
                {
                    ItemIndex index;
                    // Entries that TryGetItemIndex rejects are skipped without notice, so the list
                    // can be shorter than the Lua table.
                    if (ItemIndex.TryGetItemIndex(Convert.ToString(value), out index))
                    {
                        _presentItems.Add(index);
                    }
                }
            }
            return _presentItems;
        }

        #endregion
    }
}
