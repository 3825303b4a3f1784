namespace Networking
{
    /// <summary>
    /// Puts the player on the team platform as looking for a team, with a target and a message.
    /// </summary>
    public class TpmKgC2SPlayerJoin : TpmKgProtocolHeader
    {
        public int nTarget;
        public string szMessage;

        public TpmKgC2SPlayerJoin()
        {
            ProtocolType = (byte)TEAM_PLATFORM_PROTOCOL.emKTEAMPMPTC_Add_Player;
            nSubProtocol = (int)TeamplatformMsgId.eTPM_c2s_PlayerJoin;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nTarget);
            pe.PackFixedSizeString(szMessage, 64);
        }
    }
}
