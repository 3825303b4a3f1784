namespace Networking
{
    /// <summary>
    /// Head of the team protocols: the protocol id byte, a 2-byte length that counts itself, the
    /// message id byte and the body (so a bare head has wLength 3), then the 1-byte team message
    /// id (TeamMsgId to the server, S2CTeamMsgId from it). Senders add their body size to wLength.
    /// </summary>
    public class SteamKgProtocolHead : KgProtocol
    {
        /// <summary>
        /// Protocol id of the team messages sent to the game server.
        /// </summary>
        public const byte C2S_TEAM = 109;

        public ushort wLength;
        public byte btMsgID;

        public SteamKgProtocolHead()
        {
            ProtocolType = C2S_TEAM;
            wLength = sizeof(ushort) + sizeof(byte);
        }

        public override int GetHeadSize()
        {
            return base.GetHeadSize() + sizeof(ushort) + sizeof(byte);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(wLength);
            pe.Pack(btMsgID);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            wLength = pd.UnpackUShort();
            btMsgID = pd.UnpackByte();
        }
    }
}
