namespace Networking
{
    /// <summary>
    /// The local player asks to come back to life, in place (0) or at the revive point (1).
    /// </summary>
    public class NPC_REVIVE_COMMAND : KgProtocol
    {
        public byte reviveType;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(reviveType);
        }
    }
}
