namespace Networking
{
    /// <summary>
    /// The local player talks to an NPC.
    /// </summary>
    public class PLAYER_DIALOG_NPC_COMMAND : KgProtocol
    {
        public int nNpcId;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nNpcId);
        }
    }
}
