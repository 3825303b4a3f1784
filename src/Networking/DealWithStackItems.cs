namespace Networking
{
    /// <summary>
    /// Asks the server to merge stacks of the bag: byCount moves, each a StackItem (sorting the bag
    /// and dropping one stack on another send it).
    /// </summary>
    public class DealWithStackItems : KgProtocol
    {
        public byte byCount;
        public StackItem[] asStackItems;

        public DealWithStackItems()
        {
            ProtocolType = (byte)ProtocolEnum.StackItems;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(byCount);
            for (int i = 0; i < byCount; i++)
            {
                asStackItems[i].Encode(pe);
            }
        }
    }
}
