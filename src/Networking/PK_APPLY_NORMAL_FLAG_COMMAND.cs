/*
 * Builds the outgoing fight-mode request: the constructor stamps the PkApplyFlag protocol type,
 * and Encode writes the base header and then the chosen mode as one byte.
 */
namespace Networking
{
    /// <summary>
    /// The local player changes fight mode.
    /// </summary>
    public class PK_APPLY_NORMAL_FLAG_COMMAND : KgProtocol
    {
        public FightModeType fightModeType;

        public PK_APPLY_NORMAL_FLAG_COMMAND()
        {
            ProtocolType = (byte)ProtocolEnum.PkApplyFlag;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack((byte)fightModeType);
        }
    }
}
