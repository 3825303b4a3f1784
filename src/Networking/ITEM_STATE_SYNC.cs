namespace Networking
{
    /// <summary>
    /// A change of one state of an item (s2c_syncitem_state): the item, the state (ITEM_STATE) and
    /// its value.
    /// </summary>
    public class ITEM_STATE_SYNC : KgProtocol
    {
        public uint dwID;
        public byte byChild;
        public uint dwData;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwID = pd.UnpackUInt();
            byChild = pd.UnpackByte();
            dwData = pd.UnpackUInt();
        }
    }
}
