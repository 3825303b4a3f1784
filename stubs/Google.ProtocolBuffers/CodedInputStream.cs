// Stands in for the old protobuf C# port (Google.ProtocolBuffers): its coded input stream, as the
// generated messages call it (ReadTag(out tag, out name), Read*(ref value), Read*Array). Every read is
// handed on to the Google.Protobuf package's CodedInputStream.
using System;
using System.Collections.Generic;
using System.IO;
using Pb = global::Google.Protobuf;

namespace Google.ProtocolBuffers
{
    public interface ICodedInputStream
    {
        bool ReadTag(out uint fieldTag, out string fieldName);
        bool ReadInt32(ref int value);
        bool ReadUInt32(ref uint value);
        bool ReadUInt64(ref ulong value);
        bool ReadBool(ref bool value);
        bool ReadFloat(ref float value);
        bool ReadString(ref string value);
        bool ReadBytes(ref ByteString value);
        bool ReadEnum<T>(ref T value, out object unknown) where T : struct, IComparable, IFormattable;
        void ReadMessage(IBuilderLite builder, ExtensionRegistry extensionRegistry);
        void ReadInt32Array(uint fieldTag, string fieldName, ICollection<int> list);
        void ReadMessageArray<T>(uint fieldTag, string fieldName, ICollection<T> list, T messageType, ExtensionRegistry registry) where T : IMessageLite;
        bool SkipField();
    }

    public sealed class CodedInputStream : ICodedInputStream
    {
        private readonly Pb::CodedInputStream input;
        private uint lastTag;

        private CodedInputStream(Pb::CodedInputStream input)
        {
            this.input = input;
        }

        public static CodedInputStream CreateInstance(byte[] buffer)
        {
            return new CodedInputStream(new Pb::CodedInputStream(buffer));
        }

        public static CodedInputStream CreateInstance(Stream input)
        {
            return new CodedInputStream(new Pb::CodedInputStream(input, true));
        }

        /// <summary>The binary wire carries no field names, so fieldName is always null; false at the end of the input.</summary>
        public bool ReadTag(out uint fieldTag, out string fieldName)
        {
            fieldName = null;
            fieldTag = input.ReadTag();
            lastTag = fieldTag;
            return fieldTag != 0;
        }

        public bool ReadInt32(ref int value)
        {
            value = input.ReadInt32();
            return true;
        }

        public bool ReadUInt32(ref uint value)
        {
            value = input.ReadUInt32();
            return true;
        }

        public bool ReadUInt64(ref ulong value)
        {
            value = input.ReadUInt64();
            return true;
        }

        public bool ReadBool(ref bool value)
        {
            value = input.ReadBool();
            return true;
        }

        public bool ReadFloat(ref float value)
        {
            value = input.ReadFloat();
            return true;
        }

        public bool ReadString(ref string value)
        {
            value = input.ReadString();
            return true;
        }

        public bool ReadBytes(ref ByteString value)
        {
            value = new ByteString(input.ReadBytes().ToByteArray());
            return true;
        }

        /// <summary>A number that T does not define is handed back in unknown, and value is left alone.</summary>
        public bool ReadEnum<T>(ref T value, out object unknown) where T : struct, IComparable, IFormattable
        {
            int number = input.ReadEnum();
            if (Enum.IsDefined(typeof(T), number))
            {
                value = (T)Enum.ToObject(typeof(T), number);
                unknown = null;
                return true;
            }
            unknown = number;
            return false;
        }

        /// <summary>Reads one length-delimited message into builder.</summary>
        public void ReadMessage(IBuilderLite builder, ExtensionRegistry extensionRegistry)
        {
            builder.WeakMergeFrom(Sub(), extensionRegistry);
        }

        /// <summary>Accepts one unpacked value, or a packed run of values (wire type 2).</summary>
        public void ReadInt32Array(uint fieldTag, string fieldName, ICollection<int> list)
        {
            if (Pb::WireFormat.GetTagWireType(fieldTag) == Pb::WireFormat.WireType.LengthDelimited)
            {
                CodedInputStream packed = Sub();
                while (!packed.input.IsAtEnd)
                    list.Add(packed.input.ReadInt32());
            }
            else
                list.Add(input.ReadInt32());
        }

        public void ReadMessageArray<T>(uint fieldTag, string fieldName, ICollection<T> list, T messageType, ExtensionRegistry registry) where T : IMessageLite
        {
            IBuilderLite builder = messageType.WeakCreateBuilderForType();
            ReadMessage(builder, registry);
            list.Add((T)builder.WeakBuildPartial());
        }

        /// <summary>Skips the field of the last tag read; false for an end-group tag, which has nothing to skip.</summary>
        public bool SkipField()
        {
            if (WireFormat.IsEndGroupTag(lastTag))
                return false;
            input.SkipLastField();
            return true;
        }

        private CodedInputStream Sub()
        {
            return CreateInstance(input.ReadBytes().ToByteArray());
        }
    }
}
