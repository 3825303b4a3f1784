namespace Networking
{
    /// <summary>
    /// The captain takes in or turns away a player who asked to join.
    /// </summary>
    public class C2S_ACCEPT_TEAM_MEMBER : SteamKgProtocolHead
    {
        public uint dwPlayerID;
        public bool bAccept;

        public C2S_ACCEPT_TEAM_MEMBER()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_ACCEPT_MEMBER;
            wLength += 5;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(dwPlayerID);
            pe.Pack((byte)(bAccept ? 1 : 0));
        }
    }
}
