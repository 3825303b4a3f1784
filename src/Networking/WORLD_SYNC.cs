namespace Networking
{
    /// <summary>
    /// The world the player is in (s2c_syncworld): map, copy, server, weather and map status.
    /// </summary>
    public class WORLD_SYNC : KgProtocol
    {
        public int nMapCopyID;
        public int SubWorld;
        public int ServerId;
        public byte Weather;
        public byte Status;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nMapCopyID = pd.UnpackInt();
            SubWorld = pd.UnpackInt();
            ServerId = pd.UnpackInt();
            Weather = pd.UnpackByte();
            Status = pd.UnpackByte();
        }
    }
}
