// Stands in for the old protobuf C# port (Google.ProtocolBuffers): the message and builder interfaces
// of its lite runtime. The wire work is handed on to the Google.Protobuf package (see CodedInputStream.cs).
using System.IO;

namespace Google.ProtocolBuffers
{
    public interface IMessageLite
    {
        bool IsInitialized { get; }
        int SerializedSize { get; }
        void WriteTo(ICodedOutputStream output);
        byte[] ToByteArray();
        ByteString ToByteString();
        IBuilderLite WeakCreateBuilderForType();
        void PrintTo(TextWriter writer);
    }

    public interface IBuilderLite
    {
        bool IsInitialized { get; }
        IBuilderLite WeakMergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry);
        IMessageLite WeakBuildPartial();
    }
}
