namespace Networking
{
    /// <summary>
    /// Extends the bag (2) or the depot (3) by a number of rooms.
    /// </summary>
    public class RoomSize : KgProtocol
    {
        public int nRoom;
        public int nExtendCount;

        public RoomSize()
        {
            ProtocolType = (byte)ProtocolEnum.RoomSize;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nRoom);
            pe.Pack(nExtendCount);
        }
    }
}
