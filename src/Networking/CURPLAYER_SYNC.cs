/*
 * Decodes the local player's record after the base header. Each read advances the decoder, so the
 * order in Decode must match the sender's layout field by field.
 */
using System;

namespace Networking
{
    /// <summary>
    /// The local player's own data, sent when entering the world.
    /// </summary>
    public class CURPLAYER_SYNC : KgProtocol
    {
        public uint dwId;
        public byte bySex;
        public ushort wStrength;
        public ushort wDexterity;
        public ushort wVitality;
        public ushort wEnergy;
        public int nServerId;
        public byte byGlobalServerGroup;
        public string szGuid;
        public ushort wRemainPotential;
        public long nExp;
        public ushort wRemainFightSkillPoint;
        public int nBagExtendCount;
        public int nRepExtendCount;
        public uint dwMakePoint;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwId = pd.UnpackUInt();
            bySex = pd.UnpackByte();
            wStrength = pd.UnpackUShort();
            wDexterity = pd.UnpackUShort();
            wVitality = pd.UnpackUShort();
            wEnergy = pd.UnpackUShort();
            nServerId = pd.UnpackInt();
            byGlobalServerGroup = pd.UnpackByte();
            // The GUID is read from a fixed 40-byte field.
            szGuid = pd.UnpackString(40, true);
            wRemainPotential = pd.UnpackUShort();
            // Experience is the only 64-bit value in this record.
            nExp = pd.UnpackInt64();
            wRemainFightSkillPoint = pd.UnpackUShort();
            nBagExtendCount = pd.UnpackInt();
            nRepExtendCount = pd.UnpackInt();
            dwMakePoint = pd.UnpackUInt();
        }
    }
}
