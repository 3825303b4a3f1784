using System;

namespace Networking
{
    /// <summary>
    /// A script call between client and game server (protocol ProtocolEnum.RPCCmd to the server,
    /// s2c_scriptcall from it): the variable-length head, then the tag-length-value stream that
    /// RemoteProcedureCall packs. The stream is kept in the shared Buffer, Size bytes long, on
    /// both ways.
    /// </summary>
    public class RPCProto : VariableLengthKgProtocol
    {
        public static readonly byte[] Buffer = new byte[ushort.MaxValue];

        public static int Size;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            if (Size > 0)
            {
                pe.Pack(Buffer, Size);
            }
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            Size = ProtocolSize - sizeof(ushort);
            if (Size > 0)
            {
                pd.UnpackByteArray(Size, Buffer);
            }
        }
    }
}
