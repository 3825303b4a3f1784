using Networking;

namespace Mall
{
    /// <summary>
    /// A mall message (protocol 174 to the game server, s2c_mall from it): the variable-length
    /// head, the module (1 the chamber, 2 the exchange), the message id in that module, then the
    /// module's protocol-buffer message filling the rest of the packet.
    /// </summary>
    public class MallProtoHeader : VariableLengthKgProtocol
    {
        public byte module_id;
        public byte proto_id;
        public byte[] data;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(module_id);
            pe.Pack(proto_id);
            if (data != null && data.Length > 0)
            {
                pe.Pack(data);
            }
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            module_id = pd.UnpackByte();
            proto_id = pd.UnpackByte();
            int size = ProtocolSize - sizeof(ushort) - 2 * sizeof(byte);
            data = size > 0 ? pd.UnpackByteArray(size) : new byte[0];
        }
    }
}
