/*
 * Builds the join-by-name team request: the header, then the name in a fixed 32-byte field, then
 * one type byte.
 */
namespace Networking
{
    /// <summary>
    /// Asks to join the team of a player named.
    /// </summary>
    public class C2S_TEAM_MAKE_TEAM_BY_NAME : SteamKgProtocolHead
    {
        public string szName;
        public byte byType;

        public C2S_TEAM_MAKE_TEAM_BY_NAME()
        {
            btMsgID = (byte)TeamMsgId.enumTEAM_COMMAND_MAKE_TEAM_BY_NAME;
            // Adds 32 bytes for the name plus 1 for byType.
            wLength += 33;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            // A null name is packed as an empty one.
            pe.PackFixedSizeString(szName ?? string.Empty, 32);
            pe.Pack(byType);
        }
    }
}
