/*
 * Protocol buffers lite message with one optional bool, is_accept, as field 1. It is kept with a
 * has flag, so an unset answer is sent as no field at all. SerializedSize and WriteTo both follow
 * that flag, so the size matches the bytes written. The Builder sets the field through
 * SetIsAccept, MergeFrom or parsing, and BuildPartial returns the message and starts an empty one.
 */
using System.IO;
using Google.ProtocolBuffers;

namespace TeamClient
{
    /// <summary>
    /// The captain's answer to a member offered the captaincy: taken or not.
    /// </summary>
    public sealed class ReplyChangeCaptainApplication : GeneratedMessageLite<ReplyChangeCaptainApplication, ReplyChangeCaptainApplication.Builder>
    {
        static readonly ReplyChangeCaptainApplication defaultInstance = new ReplyChangeCaptainApplication();
        /// <summary>
        /// False until is_accept is set, so HasIsAccept separates "not answered" from "answered
        /// false".
        /// </summary>
        bool hasIsAccept;
        bool isAccept_;

        public static ReplyChangeCaptainApplication DefaultInstance { get { return defaultInstance; } }
        public override ReplyChangeCaptainApplication DefaultInstanceForType { get { return defaultInstance; } }
        protected override ReplyChangeCaptainApplication ThisMessage { get { return this; } }
        public bool HasIsAccept { get { return hasIsAccept; } }
        public bool IsAccept { get { return isAccept_; } }

        public override bool IsInitialized
        {
            get { return true; }
        }

        public override int SerializedSize
        {
            get
            {
                int size = 0;
                if (hasIsAccept)
                {
                    // Two bytes when set: one for the tag and one for the bool.
                    size += CodedOutputStream.ComputeBoolSize(1, IsAccept);
                }
                return size;
            }
        }

        public override void WriteTo(ICodedOutputStream output)
        {
            if (hasIsAccept)
            {
                output.WriteBool(1, "is_accept", IsAccept);
            }
        }

        public override void PrintTo(TextWriter writer)
        {
            PrintField("is_accept", hasIsAccept, isAccept_, writer);
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder().MergeFrom(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static ReplyChangeCaptainApplication ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }

        public sealed class Builder : GeneratedBuilderLite<ReplyChangeCaptainApplication, Builder>
        {
            ReplyChangeCaptainApplication result = new ReplyChangeCaptainApplication();

            protected override Builder ThisBuilder { get { return this; } }
            protected override ReplyChangeCaptainApplication MessageBeingBuilt { get { return result; } }
            public override bool IsInitialized { get { return true; } }
            public override ReplyChangeCaptainApplication DefaultInstanceForType { get { return defaultInstance; } }

            public override Builder Clear()
            {
                result = new ReplyChangeCaptainApplication();
                return this;
            }

            public override Builder Clone() { return new Builder().MergeFrom(result); }

            public override ReplyChangeCaptainApplication BuildPartial()
            {
                // Returns the built message as it is and gives the builder a new one, so the two
                // never share state.
                ReplyChangeCaptainApplication built = result;
                result = new ReplyChangeCaptainApplication();
                return built;
            }

            public override Builder MergeFrom(ReplyChangeCaptainApplication other)
            {
                // Copies only a set value, so an empty other leaves this builder unchanged.
                if (other.hasIsAccept)
                {
                    SetIsAccept(other.IsAccept);
                }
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
                        // Tag 8 is field 1 with varint wire type; the read result sets the has
                        // flag, and if field 1 repeats, the last value wins.
                        case 8:
                            result.hasIsAccept = input.ReadBool(ref result.isAccept_);
                            break;
                        default:
                            // Other tags are skipped and not kept.
                            input.SkipField();
                            break;
                    }
                }
                return this;
            }

            public Builder SetIsAccept(bool value)
            {
                result.hasIsAccept = true;
                result.isAccept_ = value;
                return this;
            }
        }
    }
}
