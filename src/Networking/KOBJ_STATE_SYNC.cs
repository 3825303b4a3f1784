namespace Networking
{
    /// <summary>
    /// A ground object's new state (s2c_syncobjstate).
    /// </summary>
    public class KOBJ_STATE_SYNC : KgProtocol
    {
        public int nID;
        public byte byState;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nID = pd.UnpackInt();
            byState = pd.UnpackByte();
        }
    }
}
