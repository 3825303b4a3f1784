namespace Networking
{
    /// <summary>
    /// The local player picks up an object on the ground.
    /// </summary>
    public class KITEM_PICKUP_SYNC : KgProtocol
    {
        public int nObjID;
        public int nReserved;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nObjID);
            pe.Pack(nReserved);
        }
    }
}
