namespace Networking
{
    /// <summary>
    /// Many task values of the player at once (s2c_syncplayeralltaskvalue): the variable-length
    /// head, a count, then that many task id and value pairs.
    /// </summary>
    public class PLAYER_ALL_TASKVALUE : VariableLengthKgProtocol
    {
        public class TASKVALUE
        {
            public uint dwTaskID;
            public int nTaskValue;
        }

        public byte byCount;
        public TASKVALUE[] anValue;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            byCount = pd.UnpackByte();
            anValue = new TASKVALUE[byCount];
            for (int i = 0; i < byCount; i++)
            {
                anValue[i] = new TASKVALUE();
                anValue[i].dwTaskID = pd.UnpackUInt();
                anValue[i].nTaskValue = pd.UnpackInt();
            }
        }
    }
}
