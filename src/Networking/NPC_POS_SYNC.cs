namespace Networking
{
    /// <summary>
    /// Where an NPC stands; bit 0 of m_dwExParam set when it stands still.
    /// </summary>
    public class NPC_POS_SYNC : KgProtocol
    {
        public uint id;
        public uint m_dwMapX;
        public uint m_dwMapY;
        public uint m_dwExParam;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            id = pd.UnpackUInt();
            m_dwMapX = pd.UnpackUInt();
            m_dwMapY = pd.UnpackUInt();
            m_dwExParam = pd.UnpackUInt();
        }
    }
}
