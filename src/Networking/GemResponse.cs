namespace Networking
{
    /// <summary>
    /// Head of the gem answers (s2c_gem): the variable-length head, then the gem sub-protocol (2
    /// the quick-upgrade price).
    /// </summary>
    public class GemResponse : VariableLengthKgProtocol
    {
        public byte gemProto;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            gemProto = pd.UnpackByte();
        }
    }
}
