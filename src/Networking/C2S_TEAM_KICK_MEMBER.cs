namespace Networking
{
    /// <summary>
    /// The captain puts a member out of the team.
    /// </summary>
    public class C2S_TEAM_KICK_MEMBER : SteamKgProtocolHead
    {
        public uint dwPlayerID;

        public C2S_TEAM_KICK_MEMBER()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_KICK_MEMBER;
            wLength += 4;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(dwPlayerID);
        }
    }
}
