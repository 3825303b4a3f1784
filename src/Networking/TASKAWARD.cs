namespace Networking
{
    /// <summary>
    /// A task request about one task: after the id, the length (counting itself), the task
    /// sub-protocol (TaskManager.TASK_SUBPROTOCOL), the task, its sub task and a value.
    /// </summary>
    public class TASKAWARD : KgProtocol
    {
        public ushort wLength;
        public ushort wProtocol;
        public int nTaskID;
        public int nSubTaskIdx;
        public int nParam;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(wLength);
            pe.Pack(wProtocol);
            pe.Pack(nTaskID);
            pe.Pack(nSubTaskIdx);
            pe.Pack(nParam);
        }
    }
}
