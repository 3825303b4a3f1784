namespace Networking
{
    /// <summary>
    /// An item moved from one room and cell of the bag to another.
    /// </summary>
    public class Switch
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
