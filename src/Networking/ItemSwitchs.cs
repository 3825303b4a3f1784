namespace Networking
{
    /// <summary>
    /// Asks the server to carry out several bag moves at once (sorting the bag sends it): byCount
    /// moves, each a Switch, as ItemSwitch sends one.
    /// </summary>
    public class ItemSwitchs : KgProtocol
    {
        /// <summary>The message code; not yet among ProtocolEnum's, so it is given here.</summary>
        public const byte ItemSwitchsProtocol = 35;

        public byte byCount;
        public Switch[] asSwitch;

        public ItemSwitchs()
        {
            ProtocolType = ItemSwitchsProtocol;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(byCount);
            for (int i = 0; i < byCount; i++)
            {
                asSwitch[i].Encode(pe);
            }
        }
    }
}
