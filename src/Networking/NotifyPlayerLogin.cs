namespace Networking
{
    /// <summary>
    /// The gateway tells where the chosen role logs in (B2C_NOTIFY_PLAYER_LOGIN_GAMESVR): a result
    /// byte (LoginServerResult), the game-server token, the IPv4 address (network byte order), the
    /// port and a zero-terminated domain name, empty when the address is to be used.
    /// </summary>
    public class NotifyPlayerLogin : KgProtocol
    {
        public byte result;
        public KgGuid guid;
        public uint ipAddr;
        public int port;
        public string domain;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            result = pd.UnpackByte();
            guid = new KgGuid();
            guid.Decode(pd);
            ipAddr = pd.UnpackUInt();
            port = pd.UnpackInt();
            domain = pd.UnpackCStyleString(256);
        }
    }
}
