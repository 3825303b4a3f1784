/*
 * Decodes state-effect and single NPC attribute updates into MagicAttrib records. Each record is
 * an attribute type int followed by three int values. STATE_EFFECT_SYNC unpacks five fields from
 * one packed int before it reads its list of attributes.
 */
using Engine;
using Engine.Network;

namespace Networking
{
    class STATE_EFFECT_SYNC : VariableLengthKgProtocol
    {
        public uint m_dwNpcID;
        public uint m_dwSkillID;
        public uint m_byLevel;
        public uint m_byType;
        public MagicAttrib[] m_MagicAttrib = new MagicAttrib[20];
        public uint m_byMagicNum;
        public uint m_bSaveOnDeath;
        public int m_nLeftTime;
        public int m_nTotalTime;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
			m_dwNpcID = pd.UnpackUInt();
			// The widths 14, 6, 4, 7 and 1 add up to 32, so one int carries the skill id, level,
			// type, attribute count and save-on-death flag. The calls share nBitDecode by
			// reference and must stay in this order.
			int nBitDecode = pd.UnpackInt();
			m_dwSkillID = (uint)Utils.GetLowBit(ref nBitDecode, 14);
			m_byLevel = (byte)Utils.GetLowBit(ref nBitDecode, 6);
			m_byType = (byte)Utils.GetLowBit(ref nBitDecode, 4);
			m_byMagicNum = (byte)Utils.GetLowBit(ref nBitDecode, 7);
			m_bSaveOnDeath = (uint)Utils.GetLowBit(ref nBitDecode, 1);
			m_nLeftTime = pd.UnpackInt();
			m_nTotalTime = pd.UnpackInt();
            // The 20-slot array is reused unless the count is larger. A 7-bit count can reach 127;
            // for example, 25 allocates a new 25-slot array. On reuse, slots past m_byMagicNum
            // keep their earlier contents, so readers should bound loops by m_byMagicNum.
            if (m_MagicAttrib == null || m_byMagicNum > m_MagicAttrib.Length)
                m_MagicAttrib = new MagicAttrib[m_byMagicNum];
            for (int i = 0; i < m_byMagicNum; i++)
            {
                m_MagicAttrib[i] = new MagicAttrib();
                m_MagicAttrib[i].attribType = (MAGIC_ATTRIB)pd.UnpackInt();
                m_MagicAttrib[i].value = new int[3];
                for (int j = 0; j < 3; j++)
                    m_MagicAttrib[i].value[j] = pd.UnpackInt();
            }
        } 
    }

    public class SYNC_NPC_ATTRIB : KgProtocol
    {
        public uint dwId;
        public byte byEnd;
        public MagicAttrib sAttrib;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwId = pd.UnpackUInt();
            byEnd = pd.UnpackByte();
            // A fresh MagicAttrib and a fresh three-int value array are created on each Decode,
            // after the id and end byte.
            sAttrib = new MagicAttrib();
            sAttrib.attribType = (MAGIC_ATTRIB)pd.UnpackInt();
            sAttrib.value = new int[3];
            for (int i = 0; i < 3; i++)
                sAttrib.value[i] = pd.UnpackInt();
        }
    }
}
