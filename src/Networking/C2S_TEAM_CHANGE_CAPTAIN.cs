namespace Networking
{
    /// <summary>
    /// The captain hands the team to another member.
    /// </summary>
    public class C2S_TEAM_CHANGE_CAPTAIN : SteamKgProtocolHead
    {
        public uint dwPlayerID;

        public C2S_TEAM_CHANGE_CAPTAIN()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_CHANGE_CAPTAIN;
            wLength += 4;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(dwPlayerID);
        }
    }
}
