/*
 * Reads one fixed-order record about an NPC or player entering view from a PacketDecoder into
 * public fields. Decode first lets the KgProtocol base read its own header, then unpacks each
 * field in the exact order and width the sender wrote them. The class keeps no other state, so its
 * fields hold meaningful values only after Decode has run.
 */
namespace Networking
{
    /// <summary>
    /// Full data of an NPC or player coming into sight: who it is, where, its life and mana, name,
    /// owner, what it does, camp, move area, gold type, pet id and title.
    /// </summary>
    public class NPC_SYNC : KgProtocol
    {
        public uint dwId;
        public byte byFactionId;
        public byte byKind;
        public byte bySeries;
        public ushort wTemplateId;
        public ushort wLevel;
        public int nMpsX;
        public int nMpsY;
        public long nCurrentLife;
        public long nCurrentLifeMax;
        public int nCurrentMana;
        public int nCurrentManaMax;
        public string szNpcName;
        public int nOwnerId;
        public byte byCurrentRunSpeed;
        public byte byDoing;
        public byte byDir;
        public byte byCamp;
        public byte byCurrentCamp;
        public int AlliedCamp;
        public int nMoveArea;
        public int nNpcEnchant;
        public int nPetId;
        public string szTitle;
        public byte byTitleGenre;
        public byte byTitleDetail;
        public byte byTitleLevel;

        /// <summary>
        /// The order of the Unpack calls is the wire layout. Moving, adding or resizing any one of
        /// them shifts every later field, so everything after it would be read from the wrong
        /// bytes.
        /// </summary>
        protected override void Decode(PacketDecoder pd)
        {
            // The base header is read first; without this call dwId would begin on header bytes.
            base.Decode(pd);
            dwId = pd.UnpackUInt();
            byFactionId = pd.UnpackByte();
            byKind = pd.UnpackByte();
            bySeries = pd.UnpackByte();
            wTemplateId = pd.UnpackUShort();
            wLevel = pd.UnpackUShort();
            nMpsX = pd.UnpackInt();
            nMpsY = pd.UnpackInt();
            // Life and its maximum are read as 64-bit values while mana and its maximum stay
            // 32-bit, so the two pairs differ in width.
            nCurrentLife = pd.UnpackInt64();
            nCurrentLifeMax = pd.UnpackInt64();
            nCurrentMana = pd.UnpackInt();
            nCurrentManaMax = pd.UnpackInt();
            // The name is read with a length argument of 32, the same call the title uses near the
            // end.
            szNpcName = pd.UnpackString(32, true);
            nOwnerId = pd.UnpackInt();
            byCurrentRunSpeed = pd.UnpackByte();
            byDoing = pd.UnpackByte();
            byDir = pd.UnpackByte();
            byCamp = pd.UnpackByte();
            byCurrentCamp = pd.UnpackByte();
            AlliedCamp = pd.UnpackInt();
            nMoveArea = pd.UnpackInt();
            nNpcEnchant = pd.UnpackInt();
            nPetId = pd.UnpackInt();
            szTitle = pd.UnpackString(32, true);
            byTitleGenre = pd.UnpackByte();
            byTitleDetail = pd.UnpackByte();
            byTitleLevel = pd.UnpackByte();
        }
    }
}
