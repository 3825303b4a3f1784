/*
 * Moves bytes straight between a socket and the ring's array, receiving at _tail and sending from
 * _head in contiguous blocks that wrap at the array end. Fill reads what Available reports, and
 * Flush writes what is queued. Both return false to signal that the connection should be dropped.
 */
using System;
using System.Globalization;
using System.Net.Sockets;

namespace Networking
{
    class NetRingBuffer : RingBuffer
    {
        public NetRingBuffer(int capacity)
            : base(capacity)
        {
        }

        public bool Fill(Socket socket)
        {
            if (socket != null)
            {
                // HandleSelectRead calls this only after Select has marked the socket readable, so
                // zero available bytes is treated as the remote side closing.
                var available = socket.Available;
                if (available == 0)
                {
                    UnityEngine.Debug.LogError("Disconnected from remote server.");
                    return false;
                }

                while (available > 0)
                {
                    // Reads up to the array end and then wraps: with capacity 10, tail 8 and 5
                    // bytes available, it reads 2, tail becomes 0, then it reads 3.
                    var blockReadSize = Math.Min(Capacity - _tail, available);

                    // When the next block will not fit, it returns true and leaves the remaining
                    // bytes in the socket until ParsePacket frees space on a later call.
                    if (ContentLength + blockReadSize > Capacity)
                    {
                        return true;
                    }

                    var received = Receive(socket, _innerBuffer, _tail, blockReadSize);
                    if (received <= 0)
                    {
                        return false;
                    }
                    _tail = ((_tail + received) == Capacity) ? 0 : _tail + received;
                    ContentLength += received;
                    available -= received;
                }
                return true;
            }
            return false;
        }

        public bool Flush(Socket socket)
        {
            if (socket != null)
            {
                // Sends from _head in blocks up to the array end. If the socket takes fewer bytes
                // than offered, the rest stays queued and the loop stops with true.
                var available = ContentLength;

                while (available > 0)
                {
                    var blockReadSize = Math.Min(Capacity - _head, available);
                    var sent = Send(socket, _innerBuffer, _head, blockReadSize);
                    if (sent <= 0)
                    {
                        return false;
                    }
                    _head = ((_head + sent) == Capacity) ? 0 : _head + sent;
                    ContentLength -= sent;
                    available -= sent;
                    if (sent < blockReadSize)
                    {
                        // The socket took what it could; the rest waits for the next select.
                        break;
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Both helpers turn a SocketException into -1, which the callers treat as failure.
        /// </summary>
        private static int Receive(Socket socket, byte[] buffer, int offset, int size)
        {
            int result = -1;
            try
            {
                result = socket.Receive(buffer, offset, size, SocketFlags.None);
                
            }
            catch (SocketException e)
            {
                UnityEngine.Debug.LogError(string.Format(CultureInfo.InvariantCulture, "Socket recv error, error code = {0}", e.SocketErrorCode));
                UnityEngine.Debug.LogException(e);
            }
            return result;
        }

        private static int Send(Socket socket, byte[] buffer, int offset, int size)
        {
            int result = -1;
            try
            {
                result = socket.Send(buffer, offset, size, SocketFlags.None);
            }
            catch (SocketException e)
            {
                UnityEngine.Debug.LogError(string.Format(CultureInfo.InvariantCulture, "Socket sent error, error code = {0}", e.SocketErrorCode));
                UnityEngine.Debug.LogException(e);
            }
            return result;
        }
    }
}
