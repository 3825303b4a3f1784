/*
 * A non-blocking TCP client that is polled once per FixedUpdate call instead of by background
 * threads. Connect starts an asynchronous connect. FixedUpdate completes it, then uses
 * Socket.Select with a zero timeout to flush the send ring buffer and fill the receive ring
 * buffer. ParsePacket cuts complete frames out of the received bytes, each one a two-byte
 * BitConverter length that counts itself plus the payload. Send only queues bytes, which reach the
 * socket in a later FixedUpdate that finds it writable; subclasses hook SendPacket,
 * OnPacketReceived, OnConnectEnd and Reset.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace Networking
{
    class NetClient
    {
        /// <summary>
        /// The largest whole frame, header included, since the length field is 16 bits.
        /// </summary>
        protected const int BufferSize = ushort.MaxValue;
        protected const int PacketHeaderLength = 2;

        public event EventHandler<ConnectEndEventArgs> ConnectEnd;
        public event EventHandler<PacketReceivedEventArgs> PacketReceived;
        public event EventHandler<DisconnectedEventArgs> Disconnected;

        /// <summary>
        /// Scratch space where ParsePacket peeks and skips the two-byte header.
        /// </summary>
        private readonly byte[] _buffer;
        /// <summary>
        /// Each ring holds twice BufferSize, so a maximum-size frame fits alongside part of the
        /// next one.
        /// </summary>
        private readonly NetRingBuffer _recvBuffer;
        private readonly NetRingBuffer _sendBuffer;

        // Socket Member
        private IAsyncResult _ar;
        /// <summary>
        /// The pending connect result; it stays non-null from Connect until FixedUpdate sees it
        /// complete or Close drops it.
        /// </summary>
        private Socket _socket;
        private List<Socket> _readList;
        private List<Socket> _writeList;
        private List<Socket> _errorList;

        // Connection Member
        private bool _connecting;
        private bool _connected;
         // Packet Member
        private PacketReceivedEventArgs _packet = new PacketReceivedEventArgs();

        public NetClient()
        {
            _socket = null;
            _errorList = new List<Socket>();
            _writeList = new List<Socket>();
            _readList = new List<Socket>();
            _sendBuffer = new NetRingBuffer(BufferSize * 2);
            _recvBuffer = new NetRingBuffer(BufferSize * 2);
            _buffer = new byte[BufferSize * 2];
            
            _ar = null;
            _connecting = false;
            _connected = false;
        }

        /// <summary>
        /// The lists are refilled on every call because Select removes any socket that is not
        /// ready. The connect completion is checked first, so the same call can already start
        /// polling.
        /// </summary>
        public void FixedUpdate()
        {
            _errorList.Clear();
            _writeList.Clear();
            _readList.Clear();
            if (_socket != null && _ar != null && _ar.IsCompleted)
            {
                EndConnect(_ar);
                _ar = null;
            }
            if(_socket != null && _socket.Connected)
            {
				_errorList.Add(_socket);
				_writeList.Add(_socket);
				_readList.Add(_socket);
                // A zero timeout makes Select return at once instead of blocking the frame.
                Socket.Select(_readList, _writeList, _errorList, 0);
                // Each list holds at most the one socket, so each loop runs at most once. The
                // _socket != null tests skip writing and reading when an earlier step has already
                // closed the socket.
                for (int i = 0; i < _errorList.Count; i++)
                {
                    HandleSelectError();
                }
                for(int i = 0;_socket != null && i < _writeList.Count;i++)
                {
                    HandleSelectWrite();
                }
                for (int i = 0; _socket != null && i < _readList.Count; i++)
                {
                    HandleSelectRead();
                    // Frames are parsed right after each fill, so they are delivered within the
                    // same call.
                    ParsePacket();
                }
            }
        }

        /// <summary>
        /// Any existing socket is closed first. The address family of serverIp decides between an
        /// IPv4 and an IPv6 socket.
        /// </summary>
        public void Connect(IPAddress serverIp, int port)
        {
            if (_socket != null)
            {
                Close();
            }
            if (serverIp.AddressFamily == AddressFamily.InterNetwork)
            {
                UnityEngine.Debug.Log("Connect:IPV4");
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            }
            else
            {
                UnityEngine.Debug.Log("Connect:IPV6");
                _socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
            }
			
            _socket.Blocking = false;
            // Linger disabled: Close returns without waiting for unsent data.
            _socket.LingerState = new LingerOption(false, 0);
            _socket.SendBufferSize = ushort.MaxValue * 2;
            _socket.ReceiveBufferSize = ushort.MaxValue * 2;

            _connecting = true;
			// The socket is passed as the async state, so EndConnect completes the socket that
			// started the connect.
			_ar = _socket.BeginConnect(serverIp, port, null, _socket);                
        }

        public bool IsConnecting()
        {
            return _connecting;
        }

        public bool IsConnected()
        {
            return _connected;
        }


        /// <summary>
        /// Reset runs even when there is no socket, which clears both ring buffers and, in
        /// subclasses, their own state. Close never raises Disconnected itself; its callers do
        /// that.
        /// </summary>
        public void Close()
        {
            if (_socket != null)
            {
                if (_ar != null)
                {
                    _ar.AsyncWaitHandle.Close();
                    _ar = null;
                }
                _connecting = false;
                _connected = false;
                _socket.Close();
                _socket = null;
                UnityEngine.Debug.Log("Net connection closed.");
            }
            Reset();
         
        }

        public void Send(byte[] source)
        {
            Send(source,0,source.Length);
        }

        public void Send(byte[] source, int size)
        {
            Send(source, 0, size);
        }

        /// <summary>
        /// Checks the arguments, then hands the bytes to SendPacket, which applies the tighter
        /// per-frame limit.
        /// </summary>
        public void Send(byte[] source, int offset, int size)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source", "Source buffer can't be null.");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset", "Offset must be equal or greater than zero.");
            }

            if (size <= 0)
            {
                throw new ArgumentOutOfRangeException("size", "Size must greater than zero.");
            }

            if (offset + size > source.Length)
            {
                throw new ArgumentException("Source buffer too small for send.", "size");
            }

            if (size > _sendBuffer.Capacity)
            {
                throw new ArgumentException("Send buffer capacity insufficient for write.", "size");
            }

            SendPacket(source, offset, size);
        }

        /// <summary>
        /// The length field includes the two header bytes: a 100-byte payload is queued as the
        /// value 102 followed by the 100 bytes, and the largest payload is 65533. If the ring lacks
        /// room, Write throws before copying anything.
        /// </summary>
        protected virtual void SendPacket(byte[] source, int offset, int size)
        {
            if (PacketHeaderLength + size > BufferSize)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format(CultureInfo.InvariantCulture, "Packet too large to send, at most {0}", (UInt16) BufferSize));
            }
            _sendBuffer.Write(BitConverter.GetBytes(Convert.ToUInt16(PacketHeaderLength + size)));
            _sendBuffer.Write(source, offset, size);
        }

        /// <summary>
        /// Peek does not consume bytes, so an incomplete frame stays buffered for the next call: if
        /// the header says 10 but only 7 bytes are stored, the loop stops. A length of 2 or less
        /// cannot be valid, so the connection is closed and Disconnected is raised.
        /// </summary>
        protected virtual void ParsePacket()
        {
            if (_recvBuffer.ContentLength > PacketHeaderLength)
            {
                while (_recvBuffer.Peek(_buffer, PacketHeaderLength))
                {
                    var packetSize = BitConverter.ToUInt16(_buffer,0);

                    if (packetSize <= PacketHeaderLength)
                    {
                        UnityEngine.Debug.LogError(string.Format(CultureInfo.InvariantCulture, "Invalid packet size {0}.", packetSize));
                        Close();
                        OnDisconnected(new DisconnectedEventArgs());
                        break;
                    }

                    if (_recvBuffer.ContentLength < packetSize)
                    {
                        break;
                    }
                    _recvBuffer.Read(_buffer, PacketHeaderLength);
                    // Rent may return a larger array, so PacketSize carries the real length. The
                    // array is returned in finally even when a handler throws.
                    var packetData = ArrayPool<byte>.Shared.Rent(packetSize - PacketHeaderLength);
                    try
                    {
                        _packet.PacketData = packetData;
                        _packet.PacketSize = (ushort)(packetSize - PacketHeaderLength);
                        _recvBuffer.Read(_packet.PacketData, _packet.PacketSize);
                        OnPacketReceived(_packet);
                    }
                    finally
                    {
                        ArrayPool<byte>.Shared.Return(packetData, false);
                    }
                }
            }
        }

        protected virtual void OnPacketReceived(PacketReceivedEventArgs e)
        {
            var handler = PacketReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnConnectEnd(ConnectEndEventArgs e)
        {
            var handler = ConnectEnd;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void Reset()
        {
            _sendBuffer.Reset();
            _recvBuffer.Reset();
        }

        protected virtual void OnDisconnected(DisconnectedEventArgs e)
        {
            var handler = Disconnected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// A failed flush closes first and then raises Disconnected, so handlers see a closed
        /// client; the read and error paths below follow the same order.
        /// </summary>
        private void HandleSelectWrite()
        {
            if (!_sendBuffer.Flush(_socket))
            {
                UnityEngine.Debug.LogError("Socket select write failed.");
                Close();
                OnDisconnected(new DisconnectedEventArgs());
            }
        }

        private void HandleSelectRead()
        {
            if (!_recvBuffer.Fill(_socket))
            {
                UnityEngine.Debug.LogError("Socket select read failed.");
                Close();
                OnDisconnected(new DisconnectedEventArgs());
            }
        }

        private void HandleSelectError()
        {
            UnityEngine.Debug.LogError("Socket selected an error.");
            Close();
            OnDisconnected(new DisconnectedEventArgs());
        }

        /// <summary>
        /// A SocketException from EndConnect closes the socket and reports ConnectEnd(false).
        /// _connecting is cleared after either outcome.
        /// </summary>
        private void EndConnect(IAsyncResult ar)
        {
            var socket = ar.AsyncState as Socket;
            try
            {
				socket.EndConnect(ar);
                _connected = true;
                OnConnectEnd(new ConnectEndEventArgs(true));
            }
            catch (SocketException e)
            {
                Close();
                OnConnectEnd(new ConnectEndEventArgs(false));
                UnityEngine.Debug.LogError(string.Format(CultureInfo.InvariantCulture, "Create connection failed, error code = {0}, socket error code = {1}.",
                    e.ErrorCode, e.SocketErrorCode));
                UnityEngine.Debug.LogException(e);
            }
            _connecting = false;
        }
    }
}
