// Stands in for the old protobuf C# port (Google.ProtocolBuffers): the base class of its generated lite
// messages. Serializing goes through CodedOutputStream, which hands on to Google.Protobuf.
using System.Collections.Generic;
using System.IO;

namespace Google.ProtocolBuffers
{
    public abstract class GeneratedMessageLite<TMessage, TBuilder> : IMessageLite
        where TMessage : GeneratedMessageLite<TMessage, TBuilder>
        where TBuilder : GeneratedBuilderLite<TMessage, TBuilder>
    {
        protected abstract TMessage ThisMessage { get; }
        public abstract TMessage DefaultInstanceForType { get; }
        public abstract bool IsInitialized { get; }
        public abstract int SerializedSize { get; }
        public abstract void WriteTo(ICodedOutputStream output);
        public abstract void PrintTo(TextWriter writer);
        public abstract TBuilder ToBuilder();
        public abstract TBuilder CreateBuilderForType();

        IBuilderLite IMessageLite.WeakCreateBuilderForType()
        {
            return CreateBuilderForType();
        }

        public byte[] ToByteArray()
        {
            byte[] data = new byte[SerializedSize];
            CodedOutputStream output = CodedOutputStream.CreateInstance(data);
            WriteTo(output);
            output.CheckNoSpaceLeft();
            return data;
        }

        public ByteString ToByteString()
        {
            return new ByteString(ToByteArray());
        }

        public override string ToString()
        {
            StringWriter writer = new StringWriter();
            PrintTo(writer);
            return writer.ToString();
        }

        /// <summary>Writes "name: value" (a nested message as "name { ... }") when the field is present.</summary>
        protected static void PrintField(string name, bool hasValue, object value, TextWriter writer)
        {
            if (hasValue)
                PrintValue(name, value, writer);
        }

        /// <summary>Writes one line per element of a repeated field.</summary>
        protected static void PrintField<T>(string name, IList<T> value, TextWriter writer)
        {
            foreach (T element in value)
                PrintValue(name, element, writer);
        }

        /// <summary>
        /// Here a ByteString is printed through its ToString, as dash-separated hex such as 0A-FF,
        /// and only backslash and double quote are escaped. The library's lite messages print a
        /// ByteString's bytes as escaped UTF-8 text, as they print a string.
        /// </summary>
        private static void PrintValue(string name, object value, TextWriter writer)
        {
            IMessageLite message = value as IMessageLite;
            if (message != null)
            {
                writer.WriteLine("{0} {{", name);
                message.PrintTo(writer);
                writer.WriteLine("}");
            }
            else if (value is string || value is ByteString)
                writer.WriteLine("{0}: \"{1}\"", name, value.ToString().Replace("\\", "\\\\").Replace("\"", "\\\""));
            else if (value is bool)
                writer.WriteLine("{0}: {1}", name, (bool)value ? "true" : "false");
            else
                writer.WriteLine("{0}: {1}", name, value);
        }
    }
}
