namespace Networking
{
    /// <summary>
    /// New count of an item (s2c_itemcountsync), and how it changed.
    /// </summary>
    public class ITEM_COUNT_SYNC : KgProtocol
    {
        public uint dwId;
        public ushort wCount;
        public byte byWay;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwId = pd.UnpackUInt();
            wCount = pd.UnpackUShort();
            byWay = pd.UnpackByte();
        }
    }
}
