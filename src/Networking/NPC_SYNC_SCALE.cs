namespace Networking
{
    /// <summary>
    /// An NPC grows or shrinks: its scale now, the one it goes to and how fast (percent).
    /// </summary>
    public class NPC_SYNC_SCALE : KgProtocol
    {
        public uint dwNpcId;
        public ushort wCurScale;
        public ushort wScale;
        public ushort wScaleSpeed;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwNpcId = pd.UnpackUInt();
            wCurScale = pd.UnpackUShort();
            wScale = pd.UnpackUShort();
            wScaleSpeed = pd.UnpackUShort();
        }
    }
}
