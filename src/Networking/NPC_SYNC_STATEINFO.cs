namespace Networking
{
    /// <summary>
    /// The states an NPC shows (state graphics ids), a count then the ids.
    /// </summary>
    public class NPC_SYNC_STATEINFO : KgProtocol
    {
        public uint dwID;
        public short[] wStateInfo;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwID = pd.UnpackUInt();
            wStateInfo = new short[pd.UnpackByte()];
            for (int i = 0; i < wStateInfo.Length; ++i)
            {
                wStateInfo[i] = pd.UnpackShort();
            }
        }
    }
}
