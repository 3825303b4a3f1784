namespace Networking
{
    /// <summary>
    /// A notice for the client (S2C_NOTIFY_TYPE) with a value.
    /// </summary>
    public class NOTIFY_CLIENT : KgProtocol
    {
        public int nNotifyType;
        public int nParam;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nNotifyType = pd.UnpackInt();
            nParam = pd.UnpackInt();
        }
    }
}
