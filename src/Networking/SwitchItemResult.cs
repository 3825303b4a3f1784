namespace Networking
{
    /// <summary>
    /// Result of moving an item between two cells (s2c_switchitem): success, then the picked and
    /// the dropped room and cell.
    /// </summary>
    public class SwitchItemResult : KgProtocol
    {
        public byte bSuccess;
        public byte byPickRoom;
        public byte byPickX;
        public byte byPickY;
        public byte byDropRoom;
        public byte byDropX;
        public byte byDropY;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            bSuccess = pd.UnpackByte();
            byPickRoom = pd.UnpackByte();
            byPickX = pd.UnpackByte();
            byPickY = pd.UnpackByte();
            byDropRoom = pd.UnpackByte();
            byDropX = pd.UnpackByte();
            byDropY = pd.UnpackByte();
        }
    }
}
