namespace Networking
{
    /// <summary>
    /// Asks to join the team of a player.
    /// </summary>
    public class C2S_TEAM_MAKE_TEAM : SteamKgProtocolHead
    {
        public int nPlayerId;
        public byte byType;

        public C2S_TEAM_MAKE_TEAM()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_MAKE_TEAM;
            wLength += 5;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nPlayerId);
            pe.Pack(byType);
        }
    }
}
