// Stands in for the old protobuf C# port (Google.ProtocolBuffers): the base class of its generated lite
// builders. Parsing goes through CodedInputStream, which hands on to Google.Protobuf.
using System.IO;

namespace Google.ProtocolBuffers
{
    /// <summary>
    /// Each MergeFrom overload here (bytes, a ByteString, a stream, another message's wire form, or
    /// a stream slice led by a varint length) becomes a CodedInputStream and goes to the abstract
    /// MergeFrom that each generated builder supplies. Build checks IsInitialized before
    /// BuildPartial, and BuildParsed reports the same missing field as bad protobuf input.
    /// </summary>
    public abstract class GeneratedBuilderLite<TMessage, TBuilder> : IBuilderLite
        where TMessage : GeneratedMessageLite<TMessage, TBuilder>
        where TBuilder : GeneratedBuilderLite<TMessage, TBuilder>
    {
        protected abstract TBuilder ThisBuilder { get; }
        protected abstract TMessage MessageBeingBuilt { get; }
        public abstract bool IsInitialized { get; }
        public abstract TMessage DefaultInstanceForType { get; }
        public abstract TBuilder Clear();
        public abstract TBuilder Clone();
        public abstract TMessage BuildPartial();
        public abstract TBuilder MergeFrom(TMessage other);
        public abstract TBuilder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry);

        public virtual TBuilder MergeFrom(ICodedInputStream input)
        {
            return MergeFrom(input, ExtensionRegistry.Empty);
        }

        /// <summary>A message of another type is merged through its wire form: fields with the same number are read in.</summary>
        public virtual TBuilder MergeFrom(IMessageLite other)
        {
            return MergeFrom(other.ToByteArray());
        }

        public TBuilder MergeFrom(ByteString data)
        {
            return MergeFrom(data, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(ByteString data, ExtensionRegistry extensionRegistry)
        {
            return MergeFrom(data.bytes, extensionRegistry);
        }

        public TBuilder MergeFrom(byte[] data)
        {
            return MergeFrom(data, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(byte[] data, ExtensionRegistry extensionRegistry)
        {
            MergeFrom(CodedInputStream.CreateInstance(data), extensionRegistry);
            return ThisBuilder;
        }

        public TBuilder MergeFrom(Stream input)
        {
            return MergeFrom(input, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            MergeFrom(CodedInputStream.CreateInstance(input), extensionRegistry);
            return ThisBuilder;
        }

        public TBuilder MergeDelimitedFrom(Stream input)
        {
            return MergeDelimitedFrom(input, ExtensionRegistry.Empty);
        }

        /// <summary>Reads a varint length, then a message of that many bytes.</summary>
        public TBuilder MergeDelimitedFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            int length = 0;
            for (int shift = 0; ; shift += 7)
            {
                int b = input.ReadByte();
                if (b < 0)
                {
                    if (shift == 0) return ThisBuilder;
                    throw InvalidProtocolBufferException.TruncatedMessage();
                }
                if (shift >= 35) throw InvalidProtocolBufferException.MalformedVarint();
                length |= (b & 0x7f) << shift;
                if ((b & 0x80) == 0) break;
            }
            byte[] data = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = input.Read(data, read, length - read);
                if (n <= 0) throw InvalidProtocolBufferException.TruncatedMessage();
                read += n;
            }
            return MergeFrom(data, extensionRegistry);
        }

        public TMessage Build()
        {
            if (!IsInitialized)
                throw new UninitializedMessageException(MessageBeingBuilt);
            return BuildPartial();
        }

        /// <summary>Like Build, but a message that lacks a required field is reported as bad input.</summary>
        public TMessage BuildParsed()
        {
            if (!IsInitialized)
                throw new UninitializedMessageException(MessageBeingBuilt).AsInvalidProtocolBufferException();
            return BuildPartial();
        }

        /// <summary>Skips a field this message does not know; false when it was an end-group tag.</summary>
        protected virtual bool ParseUnknownField(ICodedInputStream input, ExtensionRegistry extensionRegistry, uint tag, string fieldName)
        {
            return input.SkipField();
        }

        IBuilderLite IBuilderLite.WeakMergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
        {
            return MergeFrom(input, extensionRegistry);
        }

        IMessageLite IBuilderLite.WeakBuildPartial()
        {
            return BuildPartial();
        }
    }
}
