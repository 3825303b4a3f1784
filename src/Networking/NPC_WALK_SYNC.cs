namespace Networking
{
    /// <summary>
    /// An NPC walks to a point.
    /// </summary>
    public class NPC_WALK_SYNC : KgProtocol
    {
        public uint ID;
        public int nMpsX;
        public int nMpsY;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            ID = pd.UnpackUInt();
            nMpsX = pd.UnpackInt();
            nMpsY = pd.UnpackInt();
        }
    }
}
