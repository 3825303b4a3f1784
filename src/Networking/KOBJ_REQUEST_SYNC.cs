namespace Networking
{
    /// <summary>
    /// Asks the game server to send an object again (protocol 74).
    /// </summary>
    public class KOBJ_REQUEST_SYNC : KgProtocol
    {
        public int nID;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nID);
        }
    }
}
