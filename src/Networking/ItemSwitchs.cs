namespace Networking
{
    /// <summary>
    /// Asks the server to carry out several bag moves at once (sorting the bag sends it): byCount
    /// moves, each a Switch, as ItemSwitch sends one.
    /// </summary>
    public class ItemSwitchs : KgProtocol
    {
        public byte byCount;
        public Switch[] asSwitch;

        public ItemSwitchs()
        {
            ProtocolType = (byte)ProtocolEnum.ItemSwitchs;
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
