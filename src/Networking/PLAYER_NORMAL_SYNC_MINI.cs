/*
 * Decodes a short status record for one player id: after the KgProtocol header, Decode reads
 * fight-mode type and fight mode as signed bytes, then team state, team id and family id.
 */
namespace Networking
{
    /// <summary>
    /// Short regular sync of another player: fight mode, team and family.
    /// </summary>
    public class PLAYER_NORMAL_SYNC_MINI : KgProtocol
    {
        public uint dwId;
        public sbyte sbFightModeType;
        public sbyte sbFightMode;
        public int nTeamState;
        public int nTeamId;
        public uint nFamilyId;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwId = pd.UnpackUInt();
            sbFightModeType = pd.UnpackSbyte();
            sbFightMode = pd.UnpackSbyte();
            nTeamState = pd.UnpackInt();
            nTeamId = pd.UnpackInt();
            nFamilyId = pd.UnpackUInt();
        }
    }
}
