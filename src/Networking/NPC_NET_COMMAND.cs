namespace Networking
{
    /// <summary>
    /// A command the server gives an NPC (NPC_DOING) with its point and two values.
    /// </summary>
    public class NPC_NET_COMMAND : KgProtocol
    {
        public uint dwNpcID;
        public byte btCmd;
        public int nX;
        public int nY;
        public int nParam1;
        public int nParam2;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwNpcID = pd.UnpackUInt();
            btCmd = pd.UnpackByte();
            nX = pd.UnpackInt();
            nY = pd.UnpackInt();
            nParam1 = pd.UnpackInt();
            nParam2 = pd.UnpackInt();
        }
    }
}
