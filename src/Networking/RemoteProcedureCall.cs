/*
 * Encodes a call to a server-side script as a tag-length-value byte stream and sends it as an RPC
 * packet. CallServerScriptT turns a Lua table into an argument array and passes it to
 * CallServerScript. CallServerScript writes a command byte, the method name, one tagged entry per
 * argument and an end marker into RPCProto.Buffer. It then stores the encoded length in
 * RPCProto.Size, so the buffer and size must be filled before the packet is handed to KgNetAgent.
 * The next call overwrites both.
 */
using System;
using System.Text;
using Networking;
using LuaInterface;

namespace Networking
{
    public static class RemoteProcedureCall
    {
        /// <summary>
        /// The table's elements, converted to an object array, become the script arguments in array
        /// order.
        /// </summary>
        public static void CallServerScriptT(string method, LuaTable self)
        {
            CallServerScript(method, self.ToArray<object>());
        }

        /// <summary>
        /// 调用服务器上的脚本方法
        /// </summary>
        public static void CallServerScript(string method, params object[] values)
        {
            // A null or empty name is rejected before anything is written to the shared buffer.
            if (string.IsNullOrEmpty(method))
            {
                throw new ArgumentException("Invalid method when call server script.", "method");
            }
            const int RPC_CMD_HEADER_LENGTH = 2;

            PacketEncoder packet = new PacketEncoder();
            // Encoding starts at offset 0 of RPCProto.Buffer, so each call overwrites what the
            // previous call encoded.
            packet.Reset(RPCProto.Buffer, 0);

            // 包装方法名
            packet.Pack(Convert.ToByte(TLV_Types.RPC_CALL_CMD));
            // The name is written as a tag byte, then a 16-bit length, then the name itself.
            packet.Pack(Convert.ToByte(TLV_Types.FUNCTION_NAME));
            packet.Pack(Convert.ToUInt16(method.Length));
            packet.PackFixedSizeString(method, method.Length);

            // 包装参数数据
            for (int i = 0; i < values.Length; ++i)
            {
                // A null argument is written as a lone NIL tag with no payload, so it still takes
                // a position in the list.
                if (values[i] == null)
                {
                    packet.Pack(Convert.ToByte(TLV_Types.NIL));
                }
                else
                {
                    // Matching uses exact runtime type equality. A long, decimal, enum or any
                    // other unlisted type falls through to the empty branch and writes nothing, so
                    // the encoded list then has one entry fewer than values.
                    Type type = values[i].GetType();

                    // Booleans carry their value in the tag alone, TRUE or FALSE, with no
                    // following byte.
                    if (type == typeof(bool))
                    {
                        if (Convert.ToBoolean(values[i]))
                        {
                            packet.Pack(Convert.ToByte(TLV_Types.TRUE));
                        }
                        else
                        {
                            packet.Pack(Convert.ToByte(TLV_Types.FALSE));
                        }
                    }
                    else if (type == typeof(byte))
                    {
                        packet.Pack(Convert.ToByte(TLV_Types.BYTE));
                        packet.Pack(Convert.ToByte(values[i]));
                    }
                    else if (type == typeof(short))
                    {
                        packet.Pack(Convert.ToByte(TLV_Types.SHORT));
                        packet.Pack(Convert.ToInt16(values[i]));
                    }
                    else if (type == typeof(ushort))
                    {
                        packet.Pack(Convert.ToByte(TLV_Types.UNSIGNED_SHORT));
                        packet.Pack(Convert.ToUInt16(values[i]));
                    }
                    else if (type == typeof(int))
                    {
                        packet.Pack(Convert.ToByte(TLV_Types.INTEGER));
                        packet.Pack(Convert.ToInt32(values[i]));
                    }
                    else if (type == typeof(uint))
                    {
                        packet.Pack(Convert.ToByte(TLV_Types.UNSIGNED_INTEGER));
                        packet.Pack(Convert.ToUInt32(values[i]));
                    }
                    else if (type == typeof(float))
                    {
                        packet.Pack(Convert.ToByte(TLV_Types.FLOAT));
                        packet.Pack(Convert.ToSingle(values[i]));
                    }
                    else if (type == typeof(double))
                    {
                        packet.Pack(Convert.ToByte(TLV_Types.DOUBLE));
                        packet.Pack(Convert.ToDouble(values[i]));
                    }
                    else if (type == typeof(string))
                    {
                        packet.Pack(Convert.ToByte(TLV_Types.STRING));
                        string tmpStr = Convert.ToString(values[i]);
                        // The length counts UTF-8 bytes, not characters: "héllo" has 5 characters
                        // but 6 bytes, so 6 is written. Convert.ToUInt16 throws OverflowException
                        // past 65535 bytes.
                        int strLen = Encoding.UTF8.GetByteCount(tmpStr);
                        packet.Pack(Convert.ToUInt16(strLen));
                        // An empty string is written as the tag plus a zero length, with no
                        // payload bytes.
                        if (strLen > 0)
                        {
                            packet.PackFixedSizeString(tmpStr, strLen);
                        }
                    }
                    else
                    {
                        // 不支持的类型，忽略
                    }
                }
            }
            packet.Pack(Convert.ToByte(TLV_Types.RPC_CMD_END));

            // 填充协议包大小
            RPCProto.Size = packet.EncodedBytes;

            // ProtocolSize adds the two header bytes to the encoded count, so 20 encoded bytes
            // give 22.
            var rpcPacket = new RPCProto()
            {
                ProtocolType = (byte)ProtocolEnum.RPCCmd,
                ProtocolSize = Convert.ToUInt16(packet.EncodedBytes + RPC_CMD_HEADER_LENGTH)
			};

            KgNetAgent.Instance.Send(rpcPacket);
        }
    }
}
