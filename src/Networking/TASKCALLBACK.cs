namespace Networking
{
    /// <summary>
    /// A task request with one value: after the id, the length (counting itself), the task
    /// sub-protocol (TaskManager.TASK_SUBPROTOCOL) and the value.
    /// </summary>
    public class TASKCALLBACK : KgProtocol
    {
        public ushort wLength;
        public ushort wProtocol;
        public int nParam;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(wLength);
            pe.Pack(wProtocol);
            pe.Pack(nParam);
        }
    }
}
