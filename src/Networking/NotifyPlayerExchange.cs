namespace Networking
{
    /// <summary>
    /// The game server moves the player to another game server (s2c_notifyplayerexchange): the
    /// token for it, its IPv4 address (network byte order) and port.
    /// </summary>
    public class NotifyPlayerExchange : KgProtocol
    {
        public KgGuid guid;
        public uint ipAddr;
        public int port;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            guid = new KgGuid();
            guid.Decode(pd);
            ipAddr = pd.UnpackUInt();
            port = pd.UnpackInt();
        }
    }
}
