// Stands in for the old protobuf C# port (Google.ProtocolBuffers): its coded output stream, as the
// generated messages call it (Write*(fieldNumber, fieldName, value), Write*Array, Compute*Size). Every
// write and size is handed on to the Google.Protobuf package's CodedOutputStream.
using System.Collections.Generic;
using Pb = global::Google.Protobuf;

namespace Google.ProtocolBuffers
{
    /// <summary>
    /// This stub declares only these writers, while the real interface also has others such as
    /// WriteDouble and WriteInt64, so a message with such fields does not build against it.
    /// </summary>
    public interface ICodedOutputStream
    {
        void WriteInt32(int fieldNumber, string fieldName, int value);
        void WriteUInt32(int fieldNumber, string fieldName, uint value);
        void WriteUInt64(int fieldNumber, string fieldName, ulong value);
        void WriteBool(int fieldNumber, string fieldName, bool value);
        void WriteFloat(int fieldNumber, string fieldName, float value);
        void WriteString(int fieldNumber, string fieldName, string value);
        void WriteBytes(int fieldNumber, string fieldName, ByteString value);
        void WriteEnum(int fieldNumber, string fieldName, int value, object rawValue);
        void WriteMessage(int fieldNumber, string fieldName, IMessageLite value);
        void WriteInt32Array(int fieldNumber, string fieldName, IEnumerable<int> list);
        void WriteMessageArray<T>(int fieldNumber, string fieldName, IEnumerable<T> list) where T : IMessageLite;
    }

    public sealed class CodedOutputStream : ICodedOutputStream
    {
        private readonly Pb::CodedOutputStream output;

        private CodedOutputStream(Pb::CodedOutputStream output)
        {
            this.output = output;
        }

        public static CodedOutputStream CreateInstance(byte[] flatArray)
        {
            return new CodedOutputStream(new Pb::CodedOutputStream(flatArray));
        }

        public void CheckNoSpaceLeft()
        {
            output.CheckNoSpaceLeft();
        }

        public void WriteInt32(int fieldNumber, string fieldName, int value)
        {
            output.WriteTag(fieldNumber, Pb::WireFormat.WireType.Varint);
            output.WriteInt32(value);
        }

        public void WriteUInt32(int fieldNumber, string fieldName, uint value)
        {
            output.WriteTag(fieldNumber, Pb::WireFormat.WireType.Varint);
            output.WriteUInt32(value);
        }

        public void WriteUInt64(int fieldNumber, string fieldName, ulong value)
        {
            output.WriteTag(fieldNumber, Pb::WireFormat.WireType.Varint);
            output.WriteUInt64(value);
        }

        public void WriteBool(int fieldNumber, string fieldName, bool value)
        {
            output.WriteTag(fieldNumber, Pb::WireFormat.WireType.Varint);
            output.WriteBool(value);
        }

        public void WriteFloat(int fieldNumber, string fieldName, float value)
        {
            output.WriteTag(fieldNumber, Pb::WireFormat.WireType.Fixed32);
            output.WriteFloat(value);
        }

        public void WriteString(int fieldNumber, string fieldName, string value)
        {
            output.WriteTag(fieldNumber, Pb::WireFormat.WireType.LengthDelimited);
            output.WriteString(value);
        }

        public void WriteBytes(int fieldNumber, string fieldName, ByteString value)
        {
            output.WriteTag(fieldNumber, Pb::WireFormat.WireType.LengthDelimited);
            output.WriteBytes(Pb::UnsafeByteOperations.UnsafeWrap(value.bytes));
        }

        public void WriteEnum(int fieldNumber, string fieldName, int value, object rawValue)
        {
            output.WriteTag(fieldNumber, Pb::WireFormat.WireType.Varint);
            output.WriteEnum(value);
        }

        /// <summary>Tag, length, then the message's own fields.</summary>
        public void WriteMessage(int fieldNumber, string fieldName, IMessageLite value)
        {
            output.WriteTag(fieldNumber, Pb::WireFormat.WireType.LengthDelimited);
            output.WriteLength(value.SerializedSize);
            value.WriteTo(this);
        }

        /// <summary>Unpacked: one tag per element, as the generated sizes count them.</summary>
        public void WriteInt32Array(int fieldNumber, string fieldName, IEnumerable<int> list)
        {
            foreach (int value in list)
                WriteInt32(fieldNumber, fieldName, value);
        }

        public void WriteMessageArray<T>(int fieldNumber, string fieldName, IEnumerable<T> list) where T : IMessageLite
        {
            foreach (T value in list)
                WriteMessage(fieldNumber, fieldName, value);
        }

        public static int ComputeInt32Size(int fieldNumber, int value)
        {
            return Pb::CodedOutputStream.ComputeTagSize(fieldNumber) + Pb::CodedOutputStream.ComputeInt32Size(value);
        }

        public static int ComputeInt32SizeNoTag(int value)
        {
            return Pb::CodedOutputStream.ComputeInt32Size(value);
        }

        public static int ComputeUInt32Size(int fieldNumber, uint value)
        {
            return Pb::CodedOutputStream.ComputeTagSize(fieldNumber) + Pb::CodedOutputStream.ComputeUInt32Size(value);
        }

        public static int ComputeUInt64Size(int fieldNumber, ulong value)
        {
            return Pb::CodedOutputStream.ComputeTagSize(fieldNumber) + Pb::CodedOutputStream.ComputeUInt64Size(value);
        }

        public static int ComputeBoolSize(int fieldNumber, bool value)
        {
            return Pb::CodedOutputStream.ComputeTagSize(fieldNumber) + Pb::CodedOutputStream.ComputeBoolSize(value);
        }

        public static int ComputeFloatSize(int fieldNumber, float value)
        {
            return Pb::CodedOutputStream.ComputeTagSize(fieldNumber) + Pb::CodedOutputStream.ComputeFloatSize(value);
        }

        public static int ComputeEnumSize(int fieldNumber, int value)
        {
            return Pb::CodedOutputStream.ComputeTagSize(fieldNumber) + Pb::CodedOutputStream.ComputeEnumSize(value);
        }

        public static int ComputeStringSize(int fieldNumber, string value)
        {
            return Pb::CodedOutputStream.ComputeTagSize(fieldNumber) + Pb::CodedOutputStream.ComputeStringSize(value);
        }

        public static int ComputeBytesSize(int fieldNumber, ByteString value)
        {
            return Pb::CodedOutputStream.ComputeTagSize(fieldNumber) + Pb::CodedOutputStream.ComputeLengthSize(value.Length) + value.Length;
        }

        public static int ComputeMessageSize(int fieldNumber, IMessageLite value)
        {
            int size = value.SerializedSize;
            return Pb::CodedOutputStream.ComputeTagSize(fieldNumber) + Pb::CodedOutputStream.ComputeLengthSize(size) + size;
        }
    }
}
