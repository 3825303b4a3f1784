/*
 * Sends a player search to the team platform. The constructor sets the main protocol type and
 * sub-protocol id, and Encode writes the header part before info writes the search fields.
 */
namespace Networking
{
    /// <summary>
    /// Looks for players on the team platform.
    /// </summary>
    public class TpmKgC2SPlayerSearch : TpmKgProtocolHeader
    {
        public tagTPM_Search_Player info;

        public TpmKgC2SPlayerSearch()
        {
            ProtocolType = (byte)TEAM_PLATFORM_PROTOCOL.emKTEAMPMPTC_Search_Player;
            nSubProtocol = (int)TeamplatformMsgId.eTPM_c2s_PlayerSearch;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            info.Encode(pe);
        }
    }
}
