namespace Networking
{
    /// <summary>
    /// Regular position sync of the local player.
    /// </summary>
    public class NPC_PLAYER_TYPE_NORMAL_SYNC : KgProtocol
    {
        public uint m_dwMapX;
        public uint m_dwMapY;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            m_dwMapX = pd.UnpackUInt();
            m_dwMapY = pd.UnpackUInt();
        }
    }
}
