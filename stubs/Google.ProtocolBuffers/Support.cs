// Stands in for the old protobuf C# port (Google.ProtocolBuffers): the small helpers that its generated
// messages call (ExtensionRegistry, WireFormat, ThrowHelper and the two exceptions).
using System;
using System.IO;
using Pb = global::Google.Protobuf;

namespace Google.ProtocolBuffers
{
    /// <summary>The messages here define no extensions, so a registry only gets passed along.</summary>
    public sealed class ExtensionRegistry
    {
        private static readonly ExtensionRegistry empty = new ExtensionRegistry();

        private ExtensionRegistry()
        {
        }

        public static ExtensionRegistry Empty
        {
            get { return empty; }
        }
    }

    public static class WireFormat
    {
        public static bool IsEndGroupTag(uint tag)
        {
            return Pb::WireFormat.GetTagWireType(tag) == Pb::WireFormat.WireType.EndGroup;
        }
    }

    public static class ThrowHelper
    {
        public static void ThrowIfNull(object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }
    }

    public class InvalidProtocolBufferException : IOException
    {
        internal InvalidProtocolBufferException(string message) : base(message)
        {
        }

        public static InvalidProtocolBufferException InvalidTag()
        {
            return new InvalidProtocolBufferException("Protocol message contained an invalid tag (zero).");
        }

        internal static InvalidProtocolBufferException TruncatedMessage()
        {
            return new InvalidProtocolBufferException("The input ended in the middle of a field.");
        }

        internal static InvalidProtocolBufferException MalformedVarint()
        {
            return new InvalidProtocolBufferException("The input held a malformed varint.");
        }
    }

    /// <summary>Thrown by Build when a required field is missing.</summary>
    public sealed class UninitializedMessageException : Exception
    {
        public UninitializedMessageException(IMessageLite message)
            : base("Message " + message.GetType().Name + " is missing required fields")
        {
        }

        public InvalidProtocolBufferException AsInvalidProtocolBufferException()
        {
            return new InvalidProtocolBufferException(Message);
        }
    }
}
