/*
 * Empty protocol buffers lite message whose meaning is carried by its type alone: it has no
 * fields, a serialized size of zero and nothing to write or print. The nested Builder keeps one
 * message in result. BuildPartial returns it and starts a new one, and parsing reads every tag to
 * the end of the input and skips it.
 */
using System.IO;
using Google.ProtocolBuffers;

namespace TeamClient
{
    /// <summary>
    /// The captain offers the captaincy to this player.
    /// </summary>
    public sealed class NotifyApplyChangeCaptain : GeneratedMessageLite<NotifyApplyChangeCaptain, NotifyApplyChangeCaptain.Builder>
    {
        static readonly NotifyApplyChangeCaptain defaultInstance = new NotifyApplyChangeCaptain();

        public static NotifyApplyChangeCaptain DefaultInstance { get { return defaultInstance; } }
        public override NotifyApplyChangeCaptain DefaultInstanceForType { get { return defaultInstance; } }
        protected override NotifyApplyChangeCaptain ThisMessage { get { return this; } }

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
        /// Any bytes are read field by field and discarded, so parsing a non-empty payload still
        /// yields an empty message.
        /// </summary>
        public static NotifyApplyChangeCaptain ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }

        public sealed class Builder : GeneratedBuilderLite<NotifyApplyChangeCaptain, Builder>
        {
            NotifyApplyChangeCaptain result = new NotifyApplyChangeCaptain();

            protected override Builder ThisBuilder { get { return this; } }
            protected override NotifyApplyChangeCaptain MessageBeingBuilt { get { return result; } }
            /// <summary>
            /// Always true: with no required fields, nothing can be missing.
            /// </summary>
            public override bool IsInitialized { get { return true; } }
            public override NotifyApplyChangeCaptain DefaultInstanceForType { get { return defaultInstance; } }

            public override Builder Clear()
            {
                result = new NotifyApplyChangeCaptain();
                return this;
            }

            /// <summary>
            /// Clone copies through MergeFrom, which copies nothing here, so the clone starts from
            /// an empty message.
            /// </summary>
            public override Builder Clone() { return new Builder().MergeFrom(result); }

            public override NotifyApplyChangeCaptain BuildPartial()
            {
                NotifyApplyChangeCaptain built = result;
                // A fresh result keeps the returned message from being changed through this
                // builder.
                result = new NotifyApplyChangeCaptain();
                return built;
            }

            public override Builder MergeFrom(NotifyApplyChangeCaptain other)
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
