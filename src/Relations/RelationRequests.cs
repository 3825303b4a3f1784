/*
 * Packet classes the client sends for relation actions. Each Encode writes the shared header, then
 * its own fields in the order the receiver expects. Player names are packed at a fixed width of
 * 32. Decode adds no fields of its own on these messages.
 */
using Networking;

namespace Relations
{
    #region send
    /// <summary>
    /// 关注列表   黑名单  仇人列表
    /// </summary>
    public class KRELATION_PROTO_C2S_ADDRELATION : KRELATION_CS_HEADER
    {
        /// <summary>
        /// <see cref="ERelationType"/>
        /// </summary>
        public byte nType;

        public string szDstPlayer;

        /// <summary>
        /// Writes the type byte first, then the target name.
        /// </summary>
        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nType);
            pe.PackFixedSizeString(szDstPlayer, 32);
        }

        protected override void Decode(PacketDecoder pd)
        {
        }
    }

    /// <summary>
    /// 删除关注  黑名单  仇人列表
    /// </summary>
    public class KRELATION_PROTO_C2S_DELRELATION : KRELATION_CS_HEADER
    {
        /// <summary>
        /// <see cref="ERelationType"/>
        /// </summary>
        public byte nType;
        public string szRelation;

        protected override void Encode(PacketEncoder pe)
        {
            // Uses the same layout as the add request: type byte, then the name.
            base.Encode(pe);
            pe.Pack(nType);
            pe.PackFixedSizeString(szRelation, 32);
        }

        protected override void Decode(PacketDecoder pd)
        {
        }
    }

    /// <summary>
    /// Asks to add the named player as a friend.
    /// </summary>
    public class KRELATION_C2S_REQUEST_ADD_FRIEND : KRELATION_CS_HEADER
    {
        public string szOtherPlayerName;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.PackFixedSizeString(szOtherPlayerName, 32);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
        }

    }

    public class KRELATION_C2S_REPLY_ADD_FRIEND : KRELATION_CS_HEADER
    {
        public string szRequesterName;
        public byte bAgree;

        /// <summary>
        /// bAgree is written before the name, the reverse of the field order; the wire order is
        /// what counts.
        /// </summary>
        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(bAgree);
            pe.PackFixedSizeString(szRequesterName, 32);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
        }
    }

    /// <summary>
    /// Carries only the name of the player to delete from the list.
    /// </summary>
    public class KRELATION_C2S_DELETE_FROM_LIST : KRELATION_CS_HEADER
    {
        public string szRequesterName;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.PackFixedSizeString(szRequesterName, 32);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
        }
    }

    #region recommend
    /// <summary>
    /// Searches for a player by name.
    /// </summary>
    public class KRELATION_C2S_FINDFRIEND : KRELATION_CS_HEADER
    {
        public string playerName;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.PackFixedSizeString(playerName, 32);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
        }
    }

    /// <summary>
    /// Made of the header alone; it has no body fields.
    /// </summary>
    public class KRELATION_C2S_FRIEND_RECOMMEND : KRELATION_CS_HEADER
    {
        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
        }
    }
    #endregion

    /// <summary>
    /// Sends a present to the named player, with a room byte and x and y values.
    /// </summary>
    public class KRELATION_C2S_SEND_PRESENT : KRELATION_CS_HEADER
    {
        public string targetPlayer;
        public byte room;
        public int x;
        public int y;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            // Order is name, room byte, then x and y.
            pe.PackFixedSizeString(targetPlayer, 32);
            pe.Pack(room);
            pe.Pack(x);
            pe.Pack(y);
        }
    }

    #endregion
}
