namespace Networking
{
    /// <summary>
    /// The client asks for the full data of an NPC it does not know.
    /// </summary>
    public class NPC_REQUEST_COMMAND : KgProtocol
    {
        public uint ID;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(ID);
        }
    }
}
