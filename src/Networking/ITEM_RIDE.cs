namespace Networking
{
    /// <summary>
    /// The local player gets on or off the mount.
    /// </summary>
    public class ITEM_RIDE : KgProtocol
    {
        public emRIDEMODE eRideMode;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack((byte)eRideMode);
        }
    }
}
