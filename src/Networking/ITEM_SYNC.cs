namespace Networking
{
    /// <summary>
    /// An item the player gets or that changes (s2c_syncitem): the item view, how it came, and the
    /// room and cell it lies in (room 255 is no room), then the equipment's enhance level and gems.
    /// </summary>
    public class ITEM_SYNC : KgProtocol
    {
        public VIEWITEMINFO sViewInfo;
        public byte byWay;
        public byte byRoom;
        public byte byX;
        public byte byY;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            sViewInfo = new VIEWITEMINFO();
            sViewInfo.Decode(pd);
            byWay = pd.UnpackByte();
            byRoom = pd.UnpackByte();
            byX = pd.UnpackByte();
            byY = pd.UnpackByte();
            sViewInfo.DecodeDevelop(pd);
        }
    }
}
