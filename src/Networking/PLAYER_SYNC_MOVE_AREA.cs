namespace Networking
{
    /// <summary>
    /// The area an NPC may move in and where it flies to.
    /// </summary>
    public class PLAYER_SYNC_MOVE_AREA : PLAYER_PROTOCOL_BASE
    {
        public uint dwNpcId;
        public byte byMoveArea;
        public int nX;
        public int nY;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwNpcId = pd.UnpackUInt();
            byMoveArea = pd.UnpackByte();
            nX = pd.UnpackInt();
            nY = pd.UnpackInt();
        }
    }
}
