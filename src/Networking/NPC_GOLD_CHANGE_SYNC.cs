namespace Networking
{
    /// <summary>
    /// The gold (elite) type of an NPC changed.
    /// </summary>
    public class NPC_GOLD_CHANGE_SYNC : KgProtocol
    {
        public uint m_dwNpcID;
        public ushort m_wGoldFlag;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            m_dwNpcID = pd.UnpackUInt();
            m_wGoldFlag = pd.UnpackUShort();
        }
    }
}
