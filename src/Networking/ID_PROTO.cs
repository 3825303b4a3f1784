namespace Networking
{
    /// <summary>
    /// A packet that carries one id (an item or NPC removed).
    /// </summary>
    public class ID_PROTO : KgProtocol
    {
        public uint id;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            id = pd.UnpackUInt();
        }
    }
}
