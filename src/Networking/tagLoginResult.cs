namespace Networking
{
    /// <summary>
    /// The game server's answer to the log-in (s2c_login): the result type, 3 when a reconnect
    /// failed.
    /// </summary>
    public class tagLoginResult : KgProtocol
    {
        public byte type;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            type = pd.UnpackByte();
        }
    }
}
