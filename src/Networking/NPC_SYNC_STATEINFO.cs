namespace Networking
{
    /// <summary>
    /// The state flags of an NPC.
    /// </summary>
    public class NPC_SYNC_STATEINFO : KgProtocol
    {
        public uint dwID;
        public ushort wStateInfo;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwID = pd.UnpackUInt();
            wStateInfo = pd.UnpackUShort();
        }
    }
}
