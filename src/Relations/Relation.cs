/*
 * Packet classes the client decodes for relation messages from the server. Each Decode first reads
 * the shared header through base.Decode, then reads its own fields in a fixed order that must
 * match the sender's byte layout. Names use a fixed width of 32 and labels 401. Encode writes only
 * the header. The recommendation list reads a count and then that many items.
 */
using System.Collections.ObjectModel;
using Networking;

namespace Relations
{
    /// <summary>
    /// Reports one relation of type nType, owned by role nRole, with the player named in
    /// szRelation.
    /// </summary>
    public class KRELATION_PROTO_S2C_NOTIFYRELATION : KRELATION_CS_HEADER
    {
        /// <summary>
        /// <see cref="ERelationType"/>
        /// </summary>
        public byte nType;

        /// <summary>
        /// <see cref="ERelationRole"/>
        /// </summary>
        public byte nRole;/*这个关系是谁的*/

        public string szRelation;

        protected override void Decode(PacketDecoder pd)
        {
            // Order on the wire: header, type, role, then the name.
            base.Decode(pd);
            nType = pd.UnpackByte();
            nRole = pd.UnpackByte();
            szRelation = pd.UnpackString(32, true);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
        }
    }

    /// <summary>
    /// Incoming friend request carrying the requester's name, profile fields, a reason code and a
    /// label.
    /// </summary>
    public class KRELATION_S2C_REQUEST_ADD_FRIEND : KRELATION_CS_HEADER
    {
        public string szRequesterName;
        public byte byFaction;
        public ushort wLevel;
        public byte byTitle;
        public int nReason;
        
        public string szLabel;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // Read order is name, faction byte, level ushort, title byte, reason int, then label;
            // moving any of these shifts every later field.
            szRequesterName = pd.UnpackString(32, true);
            byFaction = pd.UnpackByte();
            wLevel = pd.UnpackUShort();
            byTitle = pd.UnpackByte();
            nReason = pd.UnpackInt();
            szLabel = pd.UnpackString(401, true);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
        }
    }

    #region recommend friend
    /// <summary>
    /// Has no header; it is decoded inline as part of a parent packet.
    /// </summary>
    public class KRELATION_FRIEND_RECOMMEND_ITEM
    {
        public byte faction;
        public ushort level;
        public byte title;
        public string playerName;

        public void Decode(PacketDecoder pd)
        {
            faction = pd.UnpackByte();
            level = pd.UnpackUShort();
            title = pd.UnpackByte();
            playerName = pd.UnpackString(32, true);
        }
    }

    public class KRELATION_FRIEND_RECOMMEND_ITEM_RECOMM : KRELATION_FRIEND_RECOMMEND_ITEM
    {
        public byte sex;
        public byte reason;
        public string szlabel;

        /// <summary>
        /// Uses new, not override, so calling Decode through a base-typed reference would read only
        /// the four base fields; callers must hold the derived type.
        /// </summary>
        public new void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            sex = pd.UnpackByte();
            reason = pd.UnpackByte();
            // Reads sex, reason and label after the base fields, so each item takes base plus
            // these three fields.
            szlabel = pd.UnpackString(401, true);
        }
    }

    public class KRELATION_S2C_FIND_FRIEND : KRELATION_CS_HEADER
    {
        public byte isSucceed;
        public KRELATION_FRIEND_RECOMMEND_ITEM result;

        public KRELATION_S2C_FIND_FRIEND()
        {
            // Allocated here so Decode can fill it in place.
            result = new KRELATION_FRIEND_RECOMMEND_ITEM();
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            isSucceed = pd.UnpackByte();
            // The result is decoded whatever isSucceed holds.
            result.Decode(pd);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
        }
    }

    public class KRELATION_S2C_FRIEND_RECOMMEND : KRELATION_CS_HEADER
    {
        public int count;
        public  Collection<KRELATION_FRIEND_RECOMMEND_ITEM_RECOMM> recommends;

        public KRELATION_S2C_FRIEND_RECOMMEND()
        {
            recommends = new Collection<KRELATION_FRIEND_RECOMMEND_ITEM_RECOMM>();
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // The count comes before the items; a count of zero or less leaves the list empty.
            count = pd.UnpackInt();
            // Clearing first means a reused packet instance does not keep items from an earlier
            // message.
            recommends.Clear();
            for (int n = 0; n < count; n++)
            {
                KRELATION_FRIEND_RECOMMEND_ITEM_RECOMM recomm = new KRELATION_FRIEND_RECOMMEND_ITEM_RECOMM();
                // The variable has the derived type, so the hiding Decode reads the extra fields
                // too.
                recomm.Decode(pd);
                recommends.Add(recomm);
            }
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
        }
    }

    #endregion

    /// <summary>
    /// Online-state change for one relation; nCommonFlag carries a value whose meaning depends on
    /// the relation.
    /// </summary>
    public class KRELATION_PROTO_S2C_NOTIFYONLINE : KRELATION_CS_HEADER
    {
        public byte nRelationType;
        public byte nRole;/*这个关系是谁的*/
        public byte nOnline;
        public int nCommonFlag;/*通用数值，用于不同关系，不同用途*/       

        public string szRelation;
        
        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
        }

        protected override void Decode(PacketDecoder pd)
        {
            // Order: type, role, online, the int flag, then the name.
            base.Decode(pd);
            nRelationType = pd.UnpackByte();
            nRole = pd.UnpackByte();
            nOnline = pd.UnpackByte();
            nCommonFlag = pd.UnpackInt();
            szRelation = pd.UnpackString(32, true);
        }
    }
}
