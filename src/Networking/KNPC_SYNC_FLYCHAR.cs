namespace Networking
{
    /// <summary>
    /// A number flying over an NPC (NPC_FLYCHAR_TYPE): damage, heal..., and the other NPC involved.
    /// </summary>
    public class KNPC_SYNC_FLYCHAR : KgProtocol
    {
        public uint dwNpcId;
        public byte byType;
        public int nValue;
        public uint dwOtherNpcId;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwNpcId = pd.UnpackUInt();
            byType = pd.UnpackByte();
            nValue = pd.UnpackInt();
            dwOtherNpcId = pd.UnpackUInt();
        }
    }
}
