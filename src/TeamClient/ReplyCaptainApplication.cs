/*
 * Protocol buffers lite message with two optional fields: applicant_id as int32 field 1 and
 * is_agree as bool field 2. Each is stored with a has flag that decides whether it is sized,
 * written and printed. The Builder fills one message through its setters, through MergeFrom from
 * another message, or from coded input, and BuildPartial returns it and swaps in a fresh one.
 * Fields are written in field-number order, and a field that was never set is left out of the
 * bytes rather than sent as a default.
 */
using System.IO;
using Google.ProtocolBuffers;

namespace TeamClient
{
    /// <summary>
    /// A member's vote on another member's asking to become the captain.
    /// </summary>
    public sealed class ReplyCaptainApplication : GeneratedMessageLite<ReplyCaptainApplication, ReplyCaptainApplication.Builder>
    {
        static readonly ReplyCaptainApplication defaultInstance = new ReplyCaptainApplication();
        bool hasApplicantId;
        int applicantId_;
        /// <summary>
        /// hasIsAgree lets a receiver tell an explicit false apart from an absent vote.
        /// </summary>
        bool hasIsAgree;
        bool isAgree_;

        public static ReplyCaptainApplication DefaultInstance { get { return defaultInstance; } }
        public override ReplyCaptainApplication DefaultInstanceForType { get { return defaultInstance; } }
        protected override ReplyCaptainApplication ThisMessage { get { return this; } }
        public bool HasApplicantId { get { return hasApplicantId; } }
        public int ApplicantId { get { return applicantId_; } }
        public bool HasIsAgree { get { return hasIsAgree; } }
        public bool IsAgree { get { return isAgree_; } }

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
                    size += CodedOutputStream.ComputeInt32Size(1, ApplicantId);
                }
                if (hasIsAgree)
                {
                    // A bool takes one tag byte and one value byte.
                    size += CodedOutputStream.ComputeBoolSize(2, IsAgree);
                }
                return size;
            }
        }

        public override void WriteTo(ICodedOutputStream output)
        {
            // SerializedSize counts exactly the fields written here, so the two must check the
            // same flags.
            if (hasApplicantId)
            {
                output.WriteInt32(1, "applicant_id", ApplicantId);
            }
            if (hasIsAgree)
            {
                output.WriteBool(2, "is_agree", IsAgree);
            }
        }

        public override void PrintTo(TextWriter writer)
        {
            PrintField("applicant_id", hasApplicantId, applicantId_, writer);
            PrintField("is_agree", hasIsAgree, isAgree_, writer);
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder().MergeFrom(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static ReplyCaptainApplication ParseFrom(byte[] data) { return CreateBuilder().MergeFrom(data).BuildParsed(); }

        public sealed class Builder : GeneratedBuilderLite<ReplyCaptainApplication, Builder>
        {
            ReplyCaptainApplication result = new ReplyCaptainApplication();

            protected override Builder ThisBuilder { get { return this; } }
            protected override ReplyCaptainApplication MessageBeingBuilt { get { return result; } }
            public override bool IsInitialized { get { return true; } }
            public override ReplyCaptainApplication DefaultInstanceForType { get { return defaultInstance; } }

            public override Builder Clear()
            {
                result = new ReplyCaptainApplication();
                return this;
            }

            public override Builder Clone() { return new Builder().MergeFrom(result); }

            public override ReplyCaptainApplication BuildPartial()
            {
                ReplyCaptainApplication built = result;
                result = new ReplyCaptainApplication();
                return built;
            }

            public override Builder MergeFrom(ReplyCaptainApplication other)
            {
                if (other.hasApplicantId)
                {
                    SetApplicantId(other.ApplicantId);
                }
                // Each field merges on its own: set fields in other overwrite, and unset ones
                // leave this builder's values alone.
                if (other.hasIsAgree)
                {
                    SetIsAgree(other.IsAgree);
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
                        // Tag 8 is field 1 as a varint, and tag 16 below is field 2, since a tag
                        // is the field number shifted left by three with wire type 0.
                        case 8:
                            result.hasApplicantId = input.ReadInt32(ref result.applicantId_);
                            break;
                        case 16:
                            result.hasIsAgree = input.ReadBool(ref result.isAgree_);
                            break;
                        default:
                            // Any other tag, including a known field with an unexpected wire type,
                            // is skipped.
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

            public Builder SetIsAgree(bool value)
            {
                result.hasIsAgree = true;
                result.isAgree_ = value;
                return this;
            }
        }
    }
}
