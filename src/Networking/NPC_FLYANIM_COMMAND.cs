namespace Networking
{
    /// <summary>
    /// The local player plays a fly animation.
    /// </summary>
    public class NPC_FLYANIM_COMMAND : KgProtocol
    {
        public int nParam;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nParam);
        }
    }
}
