namespace Networking
{
    /// <summary>
    /// Answer to an invitation into a team: 1 yes, 0 no.
    /// </summary>
    public class C2S_TEAM_REPLY_INVITE : SteamKgProtocolHead
    {
        public byte btResult;
        public int nPlayerID;

        public C2S_TEAM_REPLY_INVITE()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_REPLY_INVITE;
            wLength += 5;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(btResult);
            pe.Pack(nPlayerID);
        }
    }
}
