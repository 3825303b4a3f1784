using System;

namespace Networking
{
    /// <summary>
    /// Head of a variable-length game-server protocol: the protocol id byte, then a 2-byte size
    /// that counts every byte after the id (the size field itself included). The size is filled in
    /// after the body is encoded, so senders need not set it.
    /// </summary>
    public class VariableLengthKgProtocol : KgProtocol
    {
        public ushort ProtocolSize { get; set; }

        public override int GetHeadSize()
        {
            return base.GetHeadSize() + sizeof(ushort);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(ProtocolSize);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            ProtocolSize = pd.UnpackUShort();
        }

        protected override void OnEncoded(PacketEncoder pe)
        {
            base.OnEncoded(pe);
            ProtocolSize = Convert.ToUInt16(pe.EncodedBytes - sizeof(byte));
            var size = BitConverter.GetBytes(ProtocolSize);
            Buffer.BlockCopy(size, 0, pe.Raw, pe.Offset - pe.EncodedBytes + sizeof(byte), size.Length);
        }
    }
}
