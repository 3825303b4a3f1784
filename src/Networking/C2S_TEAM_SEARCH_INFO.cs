namespace Networking
{
    /// <summary>
    /// Refreshes what the player's team looks for.
    /// </summary>
    public class C2S_TEAM_SEARCH_INFO : SteamKgProtocolHead
    {

        public C2S_TEAM_SEARCH_INFO()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_UPDATE_SEARCH_INFO;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
        }
    }
}
