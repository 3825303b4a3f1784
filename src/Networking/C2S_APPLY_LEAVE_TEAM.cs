/*
 * Leave-team request: the team header carrying the leave command id, followed by one packed uint.
 */
namespace Networking
{
    /// <summary>
    /// The local player leaves the team.
    /// </summary>
    public class C2S_APPLY_LEAVE_TEAM : SteamKgProtocolHead
    {
        public uint dwParam;

        public C2S_APPLY_LEAVE_TEAM()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_LEAVE;
            // Adds the four bytes of dwParam that Encode packs after the header.
            wLength += 4;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(dwParam);
        }
    }
}
