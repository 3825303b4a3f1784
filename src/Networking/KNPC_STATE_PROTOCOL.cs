namespace Networking
{
    /// <summary>
    /// A special state (NPC_STATE) an NPC enters, for how long, with a value and a point.
    /// </summary>
    public class KNPC_STATE_PROTOCOL : KgProtocol
    {
        public uint dwID;
        public byte btState;
        public int nTime;
        public int nParam;
        public int nX;
        public int nY;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwID = pd.UnpackUInt();
            btState = pd.UnpackByte();
            nTime = pd.UnpackInt();
            nParam = pd.UnpackInt();
            nX = pd.UnpackInt();
            nY = pd.UnpackInt();
        }
    }
}
