/*
 * Protocol buffers lite message with no fields, sent for its type alone. It serializes to zero
 * bytes and always counts as initialized. The Builder holds one message in result, and
 * BuildPartial hands it out and starts a fresh one. Parsing reads tags until the input ends and
 * skips every field, since none is known.
 */
using System.IO;
using Google.ProtocolBuffers;

namespace TeamClient
{
    /// <summary>
    /// A team member asks to become the captain.
    /// </summary>
    public sealed class ApplyCaptain : GeneratedMessageLite<ApplyCaptain, ApplyCaptain.Builder>
    {
        /// <summary>
        /// Shared empty instance that both the message and the builder return as
        /// DefaultInstanceForType.
        /// </summary>
        static readonly ApplyCaptain defaultInstance = new ApplyCaptain();

        public static ApplyCaptain DefaultInstance { get { return defaultInstance; } }
        public override ApplyCaptain DefaultInstanceForType { get { return defaultInstance; } }
        protected override ApplyCaptain ThisMessage { get { return this; } }

        public override bool IsInitialized
        {
            get { return true; }
        }

        public override int SerializedSize
        {
            get
            {
                int size = 0;
                return size;
            }
        }

        public override void WriteTo(ICodedOutputStream output)
        {
        }

        public override void PrintTo(TextWriter writer)
        {
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder().MergeFrom(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        /// <summary>
        /// Parses by merging the bytes into a new builder; any fields present are skipped, so the
        /// result always equals an empty message.
        /// </summary>
        public static ApplyCaptain ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }

        public sealed class Builder : GeneratedBuilderLite<ApplyCaptain, Builder>
        {
            ApplyCaptain result = new ApplyCaptain();

            protected override Builder ThisBuilder { get { return this; } }
            protected override ApplyCaptain MessageBeingBuilt { get { return result; } }
            public override bool IsInitialized { get { return true; } }
            public override ApplyCaptain DefaultInstanceForType { get { return defaultInstance; } }

            public override Builder Clear()
            {
                result = new ApplyCaptain();
                return this;
            }

            public override Builder Clone() { return new Builder().MergeFrom(result); }

            public override ApplyCaptain BuildPartial()
            {
                ApplyCaptain built = result;
                // Replacing result after handing it out keeps later builder calls from changing
                // the message already built.
                result = new ApplyCaptain();
                return built;
            }

            /// <summary>
            /// There is nothing to copy, since the message has no fields.
            /// </summary>
            public override Builder MergeFrom(ApplyCaptain other)
            {
                return this;
            }

            public override Builder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
            {
                uint tag;
                string name;
                while (input.ReadTag(out tag, out name))
                {
                    switch (tag)
                    {
                        default:
                            input.SkipField();
                            break;
                    }
                }
                return this;
            }
        }
    }
}
