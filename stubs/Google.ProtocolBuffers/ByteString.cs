// Stands in for the old protobuf C# port (Google.ProtocolBuffers): its immutable byte string, as the
// generated messages keep bytes fields.
using System;

namespace Google.ProtocolBuffers
{
    public sealed class ByteString : IEquatable<ByteString>
    {
        public static readonly ByteString Empty = new ByteString(new byte[0]);

        internal readonly byte[] bytes;

        internal ByteString(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public int Length
        {
            get { return bytes.Length; }
        }

        public byte[] ToByteArray()
        {
            return (byte[])bytes.Clone();
        }

        public bool Equals(ByteString other)
        {
            return other != null && bytes.AsSpan().SequenceEqual(other.bytes);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ByteString);
        }

        public override int GetHashCode()
        {
            int hash = 23;
            foreach (byte b in bytes)
                hash = hash * 31 + b;
            return hash;
        }

        public override string ToString()
        {
            return BitConverter.ToString(bytes);
        }
    }
}
