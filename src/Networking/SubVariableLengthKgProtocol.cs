namespace Networking
{
    /// <summary>
    /// Variable-length protocol whose body starts with a 2-byte sub-protocol id, so the head is
    /// 5 bytes: id, size, sub-protocol.
    /// </summary>
    public class SubVariableLengthKgProtocol : VariableLengthKgProtocol
    {
        public ushort SubProto;

        public override int GetHeadSize()
        {
            return base.GetHeadSize() + sizeof(ushort);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(SubProto);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            SubProto = pd.UnpackUShort();
        }
    }
}
