namespace Networking
{
    /// <summary>
    /// The local player runs from (nOrgX, nOrgY) to (nMpsX, nMpsY), server coordinates.
    /// </summary>
    public class NPC_RUN_COMMAND : KgProtocol
    {
        public int nOrgX;
        public int nOrgY;
        public int nMpsX;
        public int nMpsY;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nOrgX);
            pe.Pack(nOrgY);
            pe.Pack(nMpsX);
            pe.Pack(nMpsY);
        }
    }
}
