/*
 * Keeps the local player's card records in sync with server packets and mirrors each card's magic
 * attributes onto the player's Npc. ProtocolProcess dispatches each packet by its sync type to a
 * data, activation or level handler. Each handler stores a PlayerCardData, applies the card and
 * solder attributes for its level, and broadcasts the card id. Outgoing requests go through
 * RemoteProcedureCall and change nothing locally. Attribute removal reads the stored level, so it
 * must run before a level is overwritten.
 */
using Card;
using Networking;
using System.Collections.Generic;

    public class PlayerCard
    {
        private Dictionary<int, PlayerCardData> mCardData = new Dictionary<int, PlayerCardData>();

        public void ProtocolProcess(byte[] packet, int startIndex)
        {
            // The base header is parsed first only to read the sync type; the matching handler
            // then re-parses the same bytes from the same startIndex as the full structure.
            // Unlisted sync types are ignored.
            CARD_PROTOCOL_BASE protocolData = Protocol.Parse<CARD_PROTOCOL_BASE>(packet, startIndex);
            switch ((CARD_SYNC_TYPE)protocolData.bySynType)
            {
                case CARD_SYNC_TYPE.emCARD_SYNC_DATA:
                    AddCardInfo(Protocol.Parse<CARD_PROTOCOL_DATA>(packet, startIndex));
                    break;
                case CARD_SYNC_TYPE.emCARD_SYNC_ACTIVATION:
                    ActiveCard(Protocol.Parse<CARD_PROTOCOL_ACTIVATION>(packet, startIndex));
                    break;
                case CARD_SYNC_TYPE.emCARD_SYNC_LEVEL:
                    SyncLevel(Protocol.Parse<CARD_PROTOCOL_LEVEL>(packet, startIndex));
                    break;
            }
        }

        public void ApplyActivation(int id)
        {
            // Leaves mCardData untouched; a local change arrives only through a later packet
            // handled by ProtocolProcess.
            var p = new object[] { "ApplyActivation", id };
            RemoteProcedureCall.CallServerScript("CardCmd", p);
        }

        public void ApplyUpLevel(int id, int nextLevel)
        {
            var p = new object[] { "ApplyUpLevel", id, nextLevel };
            RemoteProcedureCall.CallServerScript("CardCmd", p);
        }

        /// <summary>
        /// Overwrites any stored card with the same id after removing its old attributes first,
        /// so a repeated data sync for one card does not apply its bonuses twice.
        /// </summary>
        private void AddCardInfo(CARD_PROTOCOL_DATA data)
        {
            CardMgr.Instance.BeginTime();
            PlayerCardData cardData = new PlayerCardData
            {
                CardId = (int)data.dwId,
                Level = data.byLevel,
            };
            PlayerCardData oldData;
            if (mCardData.TryGetValue(cardData.CardId, out oldData))
            {
                // Removal runs against the old record's level before the dictionary entry is
                // replaced, since the magic data is looked up by id and level.
                RemoveAttrib(oldData);
                RemoveSolderAttrib(oldData);
            }
            mCardData[cardData.CardId] = cardData;

            ApplyAttrib(cardData);
            ApplySolderAttrib(cardData);

            NoticeCardData(cardData);
        }

        /// <summary>
        /// Activation always starts at level 0 and, unlike AddCardInfo, does not remove bonuses from
        /// an existing entry.
        /// </summary>
        private void ActiveCard(CARD_PROTOCOL_ACTIVATION data)
        {
            PlayerCardData cardData = new PlayerCardData
            {
                CardId = (int)data.dwId,
                Level = 0,
            };
            mCardData[cardData.CardId] = cardData;
            ApplyAttrib(cardData);
            ApplySolderAttrib(cardData);
            NoticeCardData(cardData);
        }

        private void SyncLevel(CARD_PROTOCOL_LEVEL data)
        {
            int cardId = (int)data.dwId;
            PlayerCardData cardData;
            if (!mCardData.TryGetValue(cardId, out cardData))
            {
                cardData = new PlayerCardData
                {
                    CardId = cardId,
                };

                // A card first seen through a level sync is created here, so there are no old
                // attributes to remove.
                mCardData[cardId] = cardData;
            }
            else
            {
                // Must run while cardData.Level still holds the old value. For example, moving
                // from level 2 to 3 removes the level-2 attributes, then applies the level-3 ones.
                RemoveAttrib(cardData);
                RemoveSolderAttrib(cardData);
            }

            cardData.Level = data.byLevel;

            ApplyAttrib(cardData);
            ApplySolderAttrib(cardData);
            NoticeCardData(cardData, false);
        }

        private void NoticeCardData(PlayerCardData cardData, bool isNew = true)
        {
            // Listeners receive only the card id and read the rest through GetCardData.
            Messenger<int>.Broadcast("Key_CardDataUpdate", cardData.CardId);
        }

        private void ApplyAttrib(PlayerCardData card)
        {
            var data = CardMgr.Instance.GetCardMagicData(card.CardId, card.Level);
            Npc npc = Player.me.GetNpc();
            // When there is no magic data for this id and level, or no player Npc, nothing is
            // applied; the card record is still stored by the caller.
            if (data != null && npc != null)
            {
                for (int i = 0; i < data.MagicAtts.Length; ++i)
                {
                    npc.ApplyMagicAttrib(data.MagicAtts[i]);
                }
            }
        }

        private void RemoveAttrib(PlayerCardData card)
        {
            var data = CardMgr.Instance.GetCardMagicData(card.CardId, card.Level);
            Npc npc = Player.me.GetNpc();
            if (data != null && npc != null)
            {
                for (int i = 0; i < data.MagicAtts.Length; ++i)
                {
                    npc.RemoveMagicAttrib(data.MagicAtts[i]);
                }
            }
        }

        private void ApplySolderAttrib(PlayerCardData card)
        {
            HandleSolderAttrib(card, true);
        }

        private void RemoveSolderAttrib(PlayerCardData card)
        {
            HandleSolderAttrib(card, false);
        }

        /// <summary>
        /// Shared by apply and remove, so both walk the same list from GetActiveSolderDatas and
        /// each MagicAtts entry in the same order.
        /// </summary>
        private void HandleSolderAttrib(PlayerCardData card, bool apply)
        {
            Npc npc = Player.me.GetNpc();
            if (npc != null)
            {
                var datas = CardMgr.Instance.GetActiveSolderDatas(card);
                if (datas != null)
                {
                    for (int i = 0; i < datas.Count; ++i)
                    {
                        var data = datas[i];
                        for (int j = 0; j < data.MagicAtts.Length; ++j)
                        {
                            if (apply)
                                npc.ApplyMagicAttrib(data.MagicAtts[j]);
                            else
                                npc.RemoveMagicAttrib(data.MagicAtts[j]);
                        }
                    }
                }
            }
        }

        public void Clear()
        {
            // Only the records are dropped; attributes already applied to the player's Npc are not
            // removed here.
            mCardData.Clear();
        }

        public PlayerCardData GetCardData(int id)
        {
            PlayerCardData cardData = null;
            // Returns null for an unknown id, since TryGetValue leaves the out value at its
            // default.
            mCardData.TryGetValue(id, out cardData);
            return cardData;
        }

        public List<PlayerCardData> CardDatas
        {
            // Builds a new list on every read, so changing the list leaves mCardData unchanged;
            // the elements are the same PlayerCardData objects, though.
            get { return new List<PlayerCardData>(mCardData.Values); }
        }
    }

    public class PlayerCardData
    {
        public int CardId;
        public int Level;
    }
