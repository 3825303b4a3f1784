namespace Networking
{
    /// <summary>
    /// Body of a task message with one value.
    /// </summary>
    public class TASKDATA_INT : Protocol
    {
        public int nParam;

        protected override void Decode(PacketDecoder pd)
        {
            nParam = pd.UnpackInt();
        }

        protected override void Encode(PacketEncoder pe)
        {
            pe.Pack(nParam);
        }
    }
}
