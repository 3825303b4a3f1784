namespace Networking
{
    /// <summary>
    /// Moves an item in the bag.
    /// </summary>
    public class ItemSwitch : KgProtocol
    {
        public Switch cSwitch;

        public ItemSwitch()
        {
            ProtocolType = (byte)ProtocolEnum.ItemSwitch;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            cSwitch.Encode(pe);
        }
    }
}
