namespace Networking
{
    /// <summary>
    /// Body of the task group message: the values of one task value group, as many pairs as
    /// wTaskCount; byFirst set clears the group before they are written.
    /// </summary>
    public class TASKGROUP_DATA : Protocol
    {
        public class TASK_PAIR
        {
            public ushort wTaskID;
            public int nValue;
        }

        public ushort wTaskGroupID;
        public byte byFirst;
        public ushort wTaskCount;
        public TASK_PAIR[] atpPairs;

        protected override void Decode(PacketDecoder pd)
        {
            wTaskGroupID = pd.UnpackUShort();
            byFirst = pd.UnpackByte();
            wTaskCount = pd.UnpackUShort();
            atpPairs = new TASK_PAIR[wTaskCount];
            for (int i = 0; i < wTaskCount; ++i)
            {
                atpPairs[i] = new TASK_PAIR();
                atpPairs[i].wTaskID = pd.UnpackUShort();
                atpPairs[i].nValue = pd.UnpackInt();
            }
        }

        protected override void Encode(PacketEncoder pe)
        {
            pe.Pack(wTaskGroupID);
            pe.Pack(byFirst);
            pe.Pack(wTaskCount);
            for (int i = 0; i < wTaskCount; ++i)
            {
                pe.Pack(atpPairs[i].wTaskID);
                pe.Pack(atpPairs[i].nValue);
            }
        }
    }
}
