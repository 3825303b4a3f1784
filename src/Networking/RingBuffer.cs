/*
 * A fixed-capacity FIFO byte queue over one array. _head is the next read position, _tail the next
 * write position, and ContentLength the number of bytes between them, which tells full from empty
 * when _head equals _tail. Write and Read throw instead of doing a partial transfer. Peek copies
 * without moving _head and returns false when too few bytes are stored.
 */
using System;

namespace Networking
{
    class RingBuffer
    {
        protected readonly byte[] _innerBuffer;
        /// <summary>
        /// Both indices stay within [0, Capacity), because advancing exactly to Capacity wraps to
        /// 0.
        /// </summary>
        protected int _head;
        protected int _tail;

        public RingBuffer(int capacity)
        {
            Capacity = capacity;
            _innerBuffer = new byte[capacity];
            Reset();
        }

        public int Capacity { get; private set; }

        public int ContentLength { get; protected set; }

        public void Reset()
        {
            ContentLength = 0;
            _head = 0;
            _tail = 0;
        }

        public void Write(byte[] source)
        {
            Write(source, 0, source.Length);
        }

        public void Write(byte[] source, int size)
        {
            Write(source, 0, size);
        }

        /// <summary>
        /// Every check runs before any byte is copied, so a rejected write leaves the buffer
        /// unchanged. With Capacity 8, tail 6 and size 5, it copies 2 bytes to 6..7, tail becomes
        /// 0, then it copies 3 bytes to 0..2, and tail ends at 3.
        /// </summary>
        public void Write(byte[] source, int offset, int size)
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
                throw new ArgumentException("Source buffer too small for requested input.", "size");
            }

            if (ContentLength + size > Capacity)
            {
                throw new ArgumentException("Ringbuffer capacity insufficient for wirte.", "size");
            }

            while (size > 0)
            {
                var blockWriteSize = Math.Min(Capacity - _tail, size);
                Buffer.BlockCopy(source, offset, _innerBuffer, _tail, blockWriteSize);
                _tail = ((_tail + blockWriteSize) == Capacity) ? 0 : _tail + blockWriteSize;
                ContentLength += blockWriteSize;
                offset += blockWriteSize;
                size -= blockWriteSize;
            }
        }

        public void Read(byte[] dest)
        {
            Read(dest, 0, dest.Length);
        }

        public void Read(byte[] dest, int size)
        {
            Read(dest, 0, size);
        }

        /// <summary>
        /// Mirrors Write: it consumes from _head in at most two blocks, and throws when fewer than
        /// size bytes are stored.
        /// </summary>
        public void Read(byte[] dest, int offset, int size)
        {
            if (dest == null)
            {
                throw new ArgumentNullException("dest", "Dest buffer can't be null.");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset", "Offset must be equal or greather than zero.");
            }

            if (size <= 0)
            {
                throw new ArgumentOutOfRangeException("size", "Size must be greather than zero.");
            }

            if (offset + size > dest.Length)
            {
                throw new ArgumentException("Source buffer too small for requested output.", "size");
            }

            if (ContentLength < size)
            {
                throw new ArgumentException("Ringbuffer contents insufficient for read operation.", "size");
            }

            while (size > 0)
            {
                var blockReadSize = Math.Min(Capacity - _head, size);
                Buffer.BlockCopy(_innerBuffer, _head, dest, offset, blockReadSize);
                _head = ((_head + blockReadSize) == Capacity) ? 0 : _head + blockReadSize;
                ContentLength -= blockReadSize;
                offset += blockReadSize;
                size -= blockReadSize;
            }
        }

        public bool Peek(byte[] dest)
        {
            return Peek(dest, 0, dest.Length);
        }

        public bool Peek(byte[] dest, int size)
        {
            return Peek(dest, 0, size);
        }

        /// <summary>
        /// Uses a local srcPos, so _head and ContentLength stay unchanged. Too little content
        /// returns false instead of throwing, while bad arguments still throw.
        /// </summary>
        public bool Peek(byte[] dest, int offset, int size)
        {
            if (dest == null)
            {
                throw new ArgumentNullException("dest", "Dest buffer can't be null.");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset", "Offset must be equal or greather than zero.");
            }

            if (size <= 0)
            {
                throw new ArgumentOutOfRangeException("size", "Size must be greather than zero.");
            }

            if (offset + size > dest.Length)
            {
                throw new ArgumentException("Source buffer too small for requested output.", "size");
            }

            if (ContentLength >= size)
            {
                var srcPos = _head;
                while (size > 0)
                {
                    var blockReadSize = Math.Min(Capacity - srcPos, size);
                    Buffer.BlockCopy(_innerBuffer, srcPos, dest, offset, blockReadSize);
                    srcPos = ((srcPos + blockReadSize) == Capacity) ? 0 : srcPos + blockReadSize;
                    offset += blockReadSize;
                    size -= blockReadSize;
                }
                return true;
            }
            return false;
        }
    }
}
