namespace Networking
{
    /// <summary>
    /// Creates a team led by the local player.
    /// </summary>
    public class C2S_APPLY_CREATE_TEAM : SteamKgProtocolHead
    {
        public uint dwParam;

        public C2S_APPLY_CREATE_TEAM()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_CREATE;
            wLength += 4;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(dwParam);
        }
    }
}
