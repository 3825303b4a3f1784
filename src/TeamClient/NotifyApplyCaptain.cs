/*
 * Protocol buffers lite message carrying one optional int32, applicant_id, as field 1. The value
 * is paired with a has flag, and sizing, writing and printing include the field only when that
 * flag is set. The Builder sets both through SetApplicantId, MergeFrom or parsing. BuildPartial
 * hands out the message being built and starts a new one, so a builder can be reused after
 * building.
 */
using System.IO;
using Google.ProtocolBuffers;

namespace TeamClient
{
    /// <summary>
    /// A member of the team asks to become the captain; the others vote.
    /// </summary>
    public sealed class NotifyApplyCaptain : GeneratedMessageLite<NotifyApplyCaptain, NotifyApplyCaptain.Builder>
    {
        static readonly NotifyApplyCaptain defaultInstance = new NotifyApplyCaptain();
        /// <summary>
        /// Set only by the builder; it tells an unset applicant_id apart from an explicit 0.
        /// </summary>
        bool hasApplicantId;
        int applicantId_;

        public static NotifyApplyCaptain DefaultInstance { get { return defaultInstance; } }
        public override NotifyApplyCaptain DefaultInstanceForType { get { return defaultInstance; } }
        protected override NotifyApplyCaptain ThisMessage { get { return this; } }
        public bool HasApplicantId { get { return hasApplicantId; } }
        public int ApplicantId { get { return applicantId_; } }

        public override bool IsInitialized
        {
            get { return true; }
        }

        public override int SerializedSize
        {
            get
            {
                int size = 0;
                if (hasApplicantId)
                {
                    // Counts the tag and the varint value; a negative int32 takes ten value bytes.
                    size += CodedOutputStream.ComputeInt32Size(1, ApplicantId);
                }
                return size;
            }
        }

        public override void WriteTo(ICodedOutputStream output)
        {
            if (hasApplicantId)
            {
                output.WriteInt32(1, "applicant_id", ApplicantId);
            }
        }

        public override void PrintTo(TextWriter writer)
        {
            PrintField("applicant_id", hasApplicantId, applicantId_, writer);
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder().MergeFrom(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static NotifyApplyCaptain ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }

        public sealed class Builder : GeneratedBuilderLite<NotifyApplyCaptain, Builder>
        {
            NotifyApplyCaptain result = new NotifyApplyCaptain();

            protected override Builder ThisBuilder { get { return this; } }
            protected override NotifyApplyCaptain MessageBeingBuilt { get { return result; } }
            public override bool IsInitialized { get { return true; } }
            public override NotifyApplyCaptain DefaultInstanceForType { get { return defaultInstance; } }

            public override Builder Clear()
            {
                result = new NotifyApplyCaptain();
                return this;
            }

            public override Builder Clone() { return new Builder().MergeFrom(result); }

            public override NotifyApplyCaptain BuildPartial()
            {
                NotifyApplyCaptain built = result;
                result = new NotifyApplyCaptain();
                return built;
            }

            public override Builder MergeFrom(NotifyApplyCaptain other)
            {
                // Only a set field is copied, so merging a message without applicant_id leaves the
                // builder's value as it was.
                if (other.hasApplicantId)
                {
                    SetApplicantId(other.ApplicantId);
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
                        // Tag 8 is field 1 with varint wire type (1 << 3 | 0); ReadInt32 writes
                        // straight into the message, and its result sets the has flag.
                        case 8:
                            result.hasApplicantId = input.ReadInt32(ref result.applicantId_);
                            break;
                        default:
                            // Unknown fields are skipped rather than kept, so serializing the
                            // message again leaves them out.
                            input.SkipField();
                            break;
                    }
                }
                return this;
            }

            public Builder SetApplicantId(int value)
            {
                result.hasApplicantId = true;
                result.applicantId_ = value;
                return this;
            }
        }
    }
}
