/*
 * Sends a team search to the team platform. The constructor sets the main type and sub-protocol
 * id, and Encode writes the header before info writes the search fields.
 */
namespace Networking
{
    /// <summary>
    /// Looks for teams on the team platform.
    /// </summary>
    public class TpmKgC2STeamSearch : TpmKgProtocolHeader
    {
        public tagTPM_Search_Team info;

        public TpmKgC2STeamSearch()
        {
            ProtocolType = (byte)TEAM_PLATFORM_PROTOCOL.emKTEAMPMPTC_Search_Team;
            nSubProtocol = (int)TeamplatformMsgId.eTPM_c2s_TeamSearch;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            info.Encode(pe);
        }
    }
}
