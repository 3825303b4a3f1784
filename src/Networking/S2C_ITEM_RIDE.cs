namespace Networking
{
    /// <summary>
    /// A player got on or off a mount.
    /// </summary>
    public class S2C_ITEM_RIDE : KgProtocol
    {
        public uint dwPlayerId;
        public RIDE_INFO sRide;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwPlayerId = pd.UnpackUInt();
            sRide.Decode(pd);
        }
    }
}
