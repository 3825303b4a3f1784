namespace Networking
{
    /// <summary>
    /// Body of a task message about one task: the task, its sub task and a value.
    /// </summary>
    public class TASKDATAID_INT : Protocol
    {
        public int nTaskID;
        public int nSubTaskIdx;
        public int nParam;

        protected override void Decode(PacketDecoder pd)
        {
            nTaskID = pd.UnpackInt();
            nSubTaskIdx = pd.UnpackInt();
            nParam = pd.UnpackInt();
        }

        protected override void Encode(PacketEncoder pe)
        {
            pe.Pack(nTaskID);
            pe.Pack(nSubTaskIdx);
            pe.Pack(nParam);
        }
    }
}
