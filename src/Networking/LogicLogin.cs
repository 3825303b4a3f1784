namespace Networking
{
    /// <summary>
    /// The client's log-in to the game server (protocol 66): the token the gateway handed out, the
    /// protocol version (0xDE on a reconnect), the client kind and platform, then the device id,
    /// MAC address and device description as zero-terminated strings.
    /// </summary>
    public class LogicLogin : KgProtocol
    {
        public KgGuid Guid;
        public int GameServerVersion;
        public byte ClientIdentify;
        public byte PlatId;
        public string DeviceID;
        public string mac;
        public string desc;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            Guid.Encode(pe);
            pe.Pack(GameServerVersion);
            pe.Pack(ClientIdentify);
            pe.Pack(PlatId);
            pe.PackCStyleString(DeviceID);
            pe.PackCStyleString(mac);
            pe.PackCStyleString(desc);
        }
    }
}
