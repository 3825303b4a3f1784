namespace Networking
{
    /// <summary>
    /// The server has no NPC of the id the client asked for.
    /// </summary>
    public class NPC_REQUEST_FAIL : KgProtocol
    {
        public uint ID;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            ID = pd.UnpackUInt();
        }
    }
}
