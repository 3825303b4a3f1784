namespace Networking
{
    /// <summary>
    /// One stack move of DealWithStackItems: the bag cell an item is picked from (room, x, y) and
    /// the cell of the stack it is put onto.
    /// </summary>
    public class StackItem
    {
        public byte byPickRoom;
        public byte byPickX;
        public byte byPickY;
        public byte byDropRoom;
        public byte byDropX;
        public byte byDropY;

        public void Encode(PacketEncoder pe)
        {
            pe.Pack(byPickRoom);
            pe.Pack(byPickX);
            pe.Pack(byPickY);
            pe.Pack(byDropRoom);
            pe.Pack(byDropX);
            pe.Pack(byDropY);
        }
    }
}
