namespace Networking
{
    /// <summary>
    /// Puts the player's team on the team platform: what it looks for and a message, also said
    /// in the world channel when bSendWorld is set.
    /// </summary>
    public class TpmKgC2STeamJoin : TpmKgProtocolHeader
    {
        public int nFaction;
        public int nLevel;
        public int nTarget;
        public string szMessage;
        public bool bSendWorld;

        public TpmKgC2STeamJoin()
        {
            ProtocolType = (byte)TEAM_PLATFORM_PROTOCOL.emKTEAMPMPTC_Add_Team;
            nSubProtocol = (int)TeamplatformMsgId.eTPM_c2s_TeamJoin;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nFaction);
            pe.Pack(nLevel);
            pe.Pack(nTarget);
            pe.PackFixedSizeString(szMessage, 64);
            pe.Pack((byte)(bSendWorld ? 1 : 0));
        }
    }
}
