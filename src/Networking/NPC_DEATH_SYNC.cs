/*
 * Decodes the id of the NPC that died, read right after the base header.
 */
namespace Networking
{
    /// <summary>
    /// An NPC died.
    /// </summary>
    public class NPC_DEATH_SYNC : KgProtocol
    {
        public uint m_dwID;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            m_dwID = pd.UnpackUInt();
        }
    }
}
