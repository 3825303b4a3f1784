/*
 * Decodes an honour-level update: after PLAYER_PROTOCOL_BASE reads its part, Decode takes a 32-bit
 * NPC id and then one level byte.
 */
namespace Networking
{
    /// <summary>
    /// Honour level of an NPC.
    /// </summary>
    public class PLAYER_SYNC_HONOR_LEVEL : PLAYER_PROTOCOL_BASE
    {
        public uint dwNpcId;
        public byte byHonorLevel;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwNpcId = pd.UnpackUInt();
            byHonorLevel = pd.UnpackByte();
        }
    }
}
