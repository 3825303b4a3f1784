/*
 * Adds a key handshake and per-packet encoding on top of NetClient's length-prefixed framing.
 * After TCP connects, the first framed packet is read as the key exchange, and only once it is
 * accepted is ConnectEnd(true) raised to listeners. Every later packet is decoded with the receive
 * key before it goes out through PacketReceived. Outgoing payloads are encoded with the send key
 * into a private copy before framing, and Reset returns to the waiting state with both keys zero.
 */
using System;

namespace Networking
{

    class KgNetClient : NetClient
    {
        private enum ConnectionState
        {
            WaitSecurityKey,
            Normal
        }

        private readonly byte[] _buffer;
        private ConnectionState _connectionState;
        /// <summary>
        /// Passed by ref to KgEncipher, so they can change between packets; they are set from the
        /// handshake and return to zero on Reset.
        /// </summary>
        private uint _recvKey;
        private uint _sendKey;

        public KgNetClient()
        {
            _buffer = new byte[BufferSize];
            _connectionState = ConnectionState.WaitSecurityKey;
            _sendKey = 0;
            _recvKey = 0;
        }
        protected override void SendPacket(byte[] source, int offset, int size)
        {
            // The copy is what gets encoded, so the caller's buffer is left unchanged.
            Buffer.BlockCopy(source, offset, _buffer, 0, size);

            unsafe
            {
                fixed (byte* buffer = _buffer)
                {
                    KgEncipher.KSG_EncodeBuf(Convert.ToUInt64(size), buffer, ref _sendKey);
                }
            }
            base.SendPacket(_buffer, 0, size);
        }

        /// <summary>
        /// The first frame is always the handshake. If AcceptSecurityKey throws, the state stays
        /// WaitSecurityKey and the exception leaves through ParsePacket.
        /// </summary>
        protected override void OnPacketReceived(PacketReceivedEventArgs e)
        {
            switch (_connectionState)
            {
                case ConnectionState.WaitSecurityKey:
                    AcceptSecurityKey(e);
                    _connectionState = ConnectionState.Normal;
                    OnConnectEnd(new ConnectEndEventArgs(true));
                    break;
                case ConnectionState.Normal:
                    DecodePacket(e);
                    base.OnPacketReceived(e);
                    break;
                default:
                    break;
            }
        }

        protected override void Reset()
        {
            base.Reset();
            _connectionState = ConnectionState.WaitSecurityKey;
            _sendKey = 0;
            _recvKey = 0;
        }

        /// <summary>
        /// While waiting for the key, a successful TCP connect is held back, because success is
        /// reported only after the key packet arrives; a failure is passed on at once.
        /// </summary>
        protected override void OnConnectEnd(ConnectEndEventArgs e)
        {
            switch (_connectionState)
            {
                case ConnectionState.WaitSecurityKey:
                    if (!e.Connected)
                    {
                        base.OnConnectEnd(e);
                    } 
                    break;
                case ConnectionState.Normal:
                    base.OnConnectEnd(e);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Parses ACCOUNT_BEGIN from offset 0 and throws unless ProtocolType is 32 and Mode is 0.
        /// The send key comes from ClientKey and the receive key from ServerKey.
        /// </summary>
        private void AcceptSecurityKey(PacketReceivedEventArgs e)
        {
            var respBegin = Protocol.Parse<ACCOUNT_BEGIN>(e.PacketData, 0);
            if (respBegin.ProtocolType != 32 ||
                respBegin.Mode != 0)
            {
                throw new Exception("Accept security failed.");
            }
            _sendKey = KgEncipher.NE_GETKEY(respBegin.ClientKey);
            _recvKey = KgEncipher.NE_GETKEY(respBegin.ServerKey);
        }

        /// <summary>
        /// Decodes in place in the rented array, over the first PacketSize bytes only.
        /// </summary>
        private void DecodePacket(PacketReceivedEventArgs e)
        {
            unsafe
            {
                fixed (byte* buffer = e.PacketData)
                {
                    KgEncipher.KSG_DecodeBuf(Convert.ToUInt64(e.PacketSize), buffer, ref _recvKey);
                }
            }
        }
    }

    public class ConnectEndEventArgs : EventArgs
    {
        public ConnectEndEventArgs(bool connected)
        {
            Connected = connected;
        }

        public bool Connected { get; private set; }
    }

    public class DisconnectedEventArgs : EventArgs
    {

    }
}
