/*
 * Parses the mall header at the given offset and routes its payload by module id to the chamber or
 * exchange handler. Packets for any other module are dropped.
 */
using Mall;

namespace Networking
{
    /// <summary>
    /// Hands each mall packet from the game server (s2c_mall) to the module it belongs to.
    /// </summary>
    public static class MallProtoDispatcher
    {
        public const byte ExchangeModule = 2;

        public static void DispatchProto(byte[] packet, int offset)
        {
            MallProtoHeader header = Protocol.Parse<MallProtoHeader>(packet, offset);
            try
            {
                switch (header.module_id)
                {
                    case ChamberManager.ChamberModule:
                        ChamberManager.Instance.HandleChamberProtocol(header.proto_id, header.data);
                        break;
                    case ExchangeModule:
                        ExchangeManager.HandleExchangeProtocol(header.proto_id, header.data);
                        break;
                }
            }
            finally
            {
                // In finally, so the header is released even when a module handler throws.
                Protocol.EndParse(header);
            }
        }
    }
}
