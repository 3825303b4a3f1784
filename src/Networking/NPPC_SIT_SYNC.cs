namespace Networking
{
    /// <summary>
    /// An NPC sits down at a point.
    /// </summary>
    public class NPPC_SIT_SYNC : KgProtocol
    {
        public uint ID;
        public uint dwMpsX;
        public uint dwMpsY;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            ID = pd.UnpackUInt();
            dwMpsX = pd.UnpackUInt();
            dwMpsY = pd.UnpackUInt();
        }
    }
}
