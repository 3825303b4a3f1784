namespace Networking
{
    /// <summary>
    /// An NPC comes back to life.
    /// </summary>
    public class NPC_REVIVE_SYNC : KgProtocol
    {
        public uint id;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            id = pd.UnpackUInt();
        }
    }
}
