/*
 * Defines two protocol-buffer-lite messages, QuickMatch and ApplyChangeCaptain, each holding one
 * required int32 at field number 1 plus a presence flag, and each with a nested Builder. Parsing
 * runs through the static ParseFrom overloads: they create a Builder, the Builder's MergeFrom
 * reads tags from a coded stream and stores the value, and BuildParsed hands back the message. A
 * Builder starts by sharing an existing message and copies it in PrepareBuilder only before its
 * first write, so messages it has handed out are not changed later. Writing checks the presence
 * flag, and the encoded size is computed once and cached in memoizedSerializedSize.
 */
namespace TeamClient
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Google.ProtocolBuffers;

    /// <summary>
    /// Its fields are written only by its Builder, and only on a private copy made by
    /// PrepareBuilder; an unset field reads as 0 with HasPredefinedTargetId false.
    /// </summary>
    [DebuggerNonUserCode]
    public sealed class QuickMatch : GeneratedMessageLite<QuickMatch, QuickMatch.Builder>
    {
        /// <summary>
        /// Shared empty message that every new Builder starts from and that MergeFrom skips; it is
        /// never written, because PrepareBuilder copies it away before any change.
        /// </summary>
        private static readonly QuickMatch defaultInstance = new QuickMatch().MakeReadOnly();
        /// <summary>
        /// Names must stay in ordinal order, because MergeFrom binary-searches this array when a
        /// reader supplies field names; _quickMatchFieldTags is parallel to it, index for index.
        /// </summary>
        private static readonly string[] _quickMatchFieldNames = new string[] { "predefined_target_id" };
        /// <summary>
        /// Tag 8 is field 1 with wire type 0 (varint): (1 &lt;&lt; 3) | 0.
        /// </summary>
        private static readonly uint[] _quickMatchFieldTags = new uint[] { 8 };
        public const int PredefinedTargetIdFieldNumber = 1;
        private bool hasPredefinedTargetId;
        /// <summary>
        /// -1 means the size has not been computed yet; any other value is the cached byte count.
        /// </summary>
        private int memoizedSerializedSize = -1;
        private int predefinedTargetId_;

        static QuickMatch()
        {
            // Reading Kteamproto.Descriptor makes that class's static initializer run before this
            // type is used; the comparison result is discarded.
            object.ReferenceEquals(Kteamproto.Descriptor, null);
        }

        private QuickMatch()
        {
        }

        /// <summary>
        /// There is nothing to freeze, as the only field is a scalar; read-only status is kept by
        /// the Builder's resultIsReadOnly flag instead.
        /// </summary>
        private QuickMatch MakeReadOnly()
        {
            return this;
        }

        public static QuickMatch.Builder CreateBuilder()
        {
            return new QuickMatch.Builder();
        }

        public override QuickMatch.Builder CreateBuilderForType()
        {
            return new QuickMatch.Builder();
        }

        public static QuickMatch.Builder CreateBuilder(QuickMatch prototype)
        {
            return new QuickMatch.Builder(prototype);
        }

        /// <summary>
        /// Presence counts: a message with the field set to 0 is not equal to one without it,
        /// though both report PredefinedTargetId as 0.
        /// </summary>
        public override bool Equals(object obj)
        {
            QuickMatch match = obj as QuickMatch;
            if (match == null)
            {
                return false;
            }
            return ((this.hasPredefinedTargetId == match.hasPredefinedTargetId) && (!this.hasPredefinedTargetId || this.predefinedTargetId_.Equals(match.predefinedTargetId_)));
        }

        public override int GetHashCode()
        {
            // Starts from the type's hash and XORs in the value only when present; because 0
            // hashes to 0, set-to-0 and unset collide, which is allowed for unequal objects.
            int hashCode = base.GetType().GetHashCode();
            if (this.hasPredefinedTargetId)
            {
                hashCode ^= this.predefinedTargetId_.GetHashCode();
            }
            return hashCode;
        }

        public override void PrintTo(TextWriter writer)
        {
            GeneratedMessageLite<QuickMatch, QuickMatch.Builder>.PrintField("predefined_target_id", this.hasPredefinedTargetId, this.predefinedTargetId_, writer);
        }

        /// <summary>
        /// Each ParseFrom overload uses a fresh Builder, and overloads without a registry parse
        /// with no extensions; BuildParsed finishes the builder once MergeFrom has consumed the
        /// input.
        /// </summary>
        public static QuickMatch ParseFrom(ByteString data)
        {
            return CreateBuilder().MergeFrom(data).BuildParsed();
        }

        public static QuickMatch ParseFrom(ByteString data, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }

        public static QuickMatch ParseFrom(byte[] data)
        {
            return CreateBuilder().MergeFrom(data).BuildParsed();
        }

        public static QuickMatch ParseFrom(byte[] data, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }

        public static QuickMatch ParseFrom(Stream input)
        {
            return CreateBuilder().MergeFrom(input).BuildParsed();
        }

        public static QuickMatch ParseFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }

        /// <summary>
        /// The delimited form first reads a varint byte length and parses only that many bytes, so
        /// several messages can follow each other in one stream.
        /// </summary>
        public static QuickMatch ParseDelimitedFrom(Stream input)
        {
            return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }

        public static QuickMatch ParseDelimitedFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }

        public static QuickMatch ParseFrom(ICodedInputStream input)
        {
            return CreateBuilder().MergeFrom(input).BuildParsed();
        }

        public static QuickMatch ParseFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }

        public override void WriteTo(ICodedOutputStream output)
        {
            // Fills the size memo before writing; with the field unset nothing is written, so the
            // encoding is zero bytes.
            this.CalcSerializedSize();
            string[] fieldNames = _quickMatchFieldNames;
            if (this.hasPredefinedTargetId)
            {
                // Example: a value of 5 is written as the tag byte 8 followed by the one-byte
                // varint 5; a negative value takes a ten-byte varint.
                output.WriteInt32(1, fieldNames[0], this.PredefinedTargetId);
            }
        }

        public override int SerializedSize
        {
            get
            {
                // The cached value stays correct only while the field does not change after the
                // first computation.
                int memoizedSerializedSize = this.memoizedSerializedSize;
                if (memoizedSerializedSize == -1)
                {
                    return this.CalcSerializedSize();
                }
                return memoizedSerializedSize;
            }
        }

        public bool HasPredefinedTargetId
        {
            get
            {
                return this.hasPredefinedTargetId;
            }
        }

        public int PredefinedTargetId
        {
            get
            {
                return this.predefinedTargetId_;
            }
        }

        public override bool IsInitialized
        {
            get
            {
                // The field is required: the message counts as initialized only when it has been
                // set, whatever its value, 0 included.
                return this.hasPredefinedTargetId;
            }
        }

        public override QuickMatch DefaultInstanceForType
        {
            get
            {
                return DefaultInstance;
            }
        }

        public static QuickMatch DefaultInstance
        {
            get
            {
                return defaultInstance;
            }
        }

        protected override QuickMatch ThisMessage
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Example: value 5 gives ComputeInt32Size(1, 5) = 1 tag byte + 1 value byte = 2, and value
        /// 300 needs a two-byte varint, giving 3. An unset field gives 0, which is cached too, so
        /// the sum is not recomputed.
        /// </summary>
        private int CalcSerializedSize()
        {
            int memoizedSerializedSize = this.memoizedSerializedSize;
            if (memoizedSerializedSize != -1)
            {
                return memoizedSerializedSize;
            }
            memoizedSerializedSize = 0;
            if (this.hasPredefinedTargetId)
            {
                memoizedSerializedSize += CodedOutputStream.ComputeInt32Size(1, this.PredefinedTargetId);
            }
            this.memoizedSerializedSize = memoizedSerializedSize;
            return memoizedSerializedSize;
        }

        /// <summary>
        /// The new Builder shares this message until its first write.
        /// </summary>
        public override QuickMatch.Builder ToBuilder()
        {
            return CreateBuilder(this);
        }

        /// <summary>
        /// result is the message under construction, and resultIsReadOnly says whether it is still
        /// shared with someone else and so must be copied before any change.
        /// </summary>
        [DebuggerNonUserCode]
        public sealed class Builder : GeneratedBuilderLite<QuickMatch, QuickMatch.Builder>
        {
            /// <summary>
            /// True while result is the default instance, a prototype, or a message already
            /// returned by BuildPartial.
            /// </summary>
            private bool resultIsReadOnly;
            private QuickMatch result;

            /// <summary>
            /// No allocation happens here; the copy is made on the first write.
            /// </summary>
            public Builder()
            {
                this.result = QuickMatch.DefaultInstance;
                this.resultIsReadOnly = true;
            }

            internal Builder(QuickMatch cloneFrom)
            {
                this.result = cloneFrom;
                this.resultIsReadOnly = true;
            }

            public override QuickMatch.Builder Clear()
            {
                this.result = QuickMatch.DefaultInstance;
                this.resultIsReadOnly = true;
                return this;
            }

            /// <summary>
            /// A shared result can simply be shared again; a private one is copied value by value
            /// through MergeFrom, so the two builders never change the same object.
            /// </summary>
            public override QuickMatch.Builder Clone()
            {
                if (this.resultIsReadOnly)
                {
                    return new QuickMatch.Builder(this.result);
                }
                return new QuickMatch.Builder().MergeFrom(this.result);
            }

            public override QuickMatch.Builder MergeFrom(QuickMatch other)
            {
                // Merging the empty default changes nothing, so the copy in PrepareBuilder is
                // skipped as well.
                if (other == QuickMatch.DefaultInstance)
                {
                    return this;
                }
                this.PrepareBuilder();
                // Only a set field overwrites; an unset field in other leaves this builder's value
                // as it was.
                if (other.HasPredefinedTargetId)
                {
                    this.PredefinedTargetId = other.PredefinedTargetId;
                }
                return this;
            }

            public override QuickMatch.Builder MergeFrom(ICodedInputStream input)
            {
                return this.MergeFrom(input, ExtensionRegistry.Empty);
            }

            public override QuickMatch.Builder MergeFrom(IMessageLite other)
            {
                // Same-type messages take the typed path; anything else goes to the base class.
                if (other is QuickMatch)
                {
                    return this.MergeFrom((QuickMatch) other);
                }
                base.MergeFrom(other);
                return this;
            }

            public override QuickMatch.Builder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
            {
                // Copy first so that ReadInt32 below writes by reference into this builder's
                // private message, not a shared one.
                this.PrepareBuilder();
                string str;
                uint field;
                // Loops until ReadTag reports no more tags; if field 1 appears more than once, the
                // last value wins.
                while (input.ReadTag(out field, out str))
                {
                    // Tag 0 with a name comes from readers that identify fields by name; the name
                    // is mapped to its tag, and an unknown name is handed to ParseUnknownField
                    // before the loop moves on.
                    if ((field == 0) && (str != null))
                    {
                        int index = Array.BinarySearch<string>(QuickMatch._quickMatchFieldNames, str, StringComparer.Ordinal);
                        if (index >= 0)
                        {
                            field = QuickMatch._quickMatchFieldTags[index];
                        }
                        else
                        {
                            base.ParseUnknownField(input, extensionRegistry, field, str);
                            continue;
                        }
                    }
                    switch (field)
                    {
                        case 0:
                            // A zero tag with no name is not a valid protobuf tag, so parsing
                            // stops with an exception.
                            throw InvalidProtocolBufferException.InvalidTag();

                        case 8:
                            // ReadInt32 fills the value by reference, and its return value becomes
                            // the presence flag.
                            this.result.hasPredefinedTargetId = input.ReadInt32(ref this.result.predefinedTargetId_);
                            break;

                        default:
                            // An end-group tag ends this message when it is embedded as a group,
                            // returning control to the outer parser; any other tag is passed to
                            // ParseUnknownField.
                            if (WireFormat.IsEndGroupTag(field))
                            {
                                return this;
                            }
                            base.ParseUnknownField(input, extensionRegistry, field, str);
                            break;
                    }
                }
                return this;
            }

            public override bool IsInitialized
            {
                get
                {
                    return this.result.IsInitialized;
                }
            }

            public bool HasPredefinedTargetId
            {
                get
                {
                    return this.result.hasPredefinedTargetId;
                }
            }

            /// <summary>
            /// Reading does not copy result; the setter goes through SetPredefinedTargetId and
            /// therefore through PrepareBuilder.
            /// </summary>
            public int PredefinedTargetId
            {
                get
                {
                    return this.result.PredefinedTargetId;
                }
                set
                {
                    this.SetPredefinedTargetId(value);
                }
            }

            public override QuickMatch DefaultInstanceForType
            {
                get
                {
                    return QuickMatch.DefaultInstance;
                }
            }

            protected override QuickMatch.Builder ThisBuilder
            {
                get
                {
                    return this;
                }
            }

            protected override QuickMatch MessageBeingBuilt
            {
                // Returns the private copy, creating it first if result is still shared.
                get
                {
                    return this.PrepareBuilder();
                }
            }

            public QuickMatch.Builder SetPredefinedTargetId(int value)
            {
                this.PrepareBuilder();
                this.result.hasPredefinedTargetId = true;
                this.result.predefinedTargetId_ = value;
                return this;
            }

            public QuickMatch.Builder ClearPredefinedTargetId()
            {
                this.PrepareBuilder();
                this.result.hasPredefinedTargetId = false;
                // The value is reset to 0 as well, so a cleared field reads 0 and Equals and the
                // hash treat it as never set.
                this.result.predefinedTargetId_ = 0;
                return this;
            }

            /// <summary>
            /// Does not check IsInitialized. After the flag is set, a later write on this builder
            /// copies result first, so the message handed out never changes; two calls in a row
            /// return the same instance.
            /// </summary>
            public override QuickMatch BuildPartial()
            {
                if (this.resultIsReadOnly)
                {
                    return this.result;
                }
                this.resultIsReadOnly = true;
                return this.result.MakeReadOnly();
            }

            /// <summary>
            /// The flag is cleared before MergeFrom(result) runs, because MergeFrom calls
            /// PrepareBuilder again and, with the flag still true, each call would copy again
            /// without end.
            /// </summary>
            private QuickMatch PrepareBuilder()
            {
                if (this.resultIsReadOnly)
                {
                    QuickMatch result = this.result;
                    this.result = new QuickMatch();
                    this.resultIsReadOnly = false;
                    this.MergeFrom(result);
                }
                return this.result;
            }
        }
    }

    /// <summary>
    /// Same layout and copy-on-write Builder as QuickMatch, for one required int32,
    /// TargetMemberPlayerId, at field 1 (tag 8).
    /// </summary>
    [DebuggerNonUserCode]
    public sealed class ApplyChangeCaptain : GeneratedMessageLite<ApplyChangeCaptain, ApplyChangeCaptain.Builder>
    {
        /// <summary>
        /// Shared empty instance that builders start from; it is only ever copied, never written.
        /// </summary>
        private static readonly ApplyChangeCaptain defaultInstance = new ApplyChangeCaptain().MakeReadOnly();
        /// <summary>
        /// Must stay in ordinal order and index-aligned with _applyChangeCaptainFieldTags for the
        /// binary search in MergeFrom.
        /// </summary>
        private static readonly string[] _applyChangeCaptainFieldNames = new string[] { "target_member_player_id" };
        private static readonly uint[] _applyChangeCaptainFieldTags = new uint[] { 8 };
        public const int TargetMemberPlayerIdFieldNumber = 1;
        private bool hasTargetMemberPlayerId;
        private int memoizedSerializedSize = -1;
        private int targetMemberPlayerId_;

        static ApplyChangeCaptain()
        {
            // Touches Kteamproto.Descriptor so its static initialization runs first; the
            // comparison result is unused.
            object.ReferenceEquals(Kteamproto.Descriptor, null);
        }

        private ApplyChangeCaptain()
        {
        }

        private ApplyChangeCaptain MakeReadOnly()
        {
            return this;
        }

        public static ApplyChangeCaptain.Builder CreateBuilder()
        {
            return new ApplyChangeCaptain.Builder();
        }

        public override ApplyChangeCaptain.Builder CreateBuilderForType()
        {
            return new ApplyChangeCaptain.Builder();
        }

        public static ApplyChangeCaptain.Builder CreateBuilder(ApplyChangeCaptain prototype)
        {
            return new ApplyChangeCaptain.Builder(prototype);
        }

        public override bool Equals(object obj)
        {
            ApplyChangeCaptain captain = obj as ApplyChangeCaptain;
            if (captain == null)
            {
                return false;
            }
            // Unset and set-to-0 are unequal here as well, even though both read as 0.
            return ((this.hasTargetMemberPlayerId == captain.hasTargetMemberPlayerId) && (!this.hasTargetMemberPlayerId || this.targetMemberPlayerId_.Equals(captain.targetMemberPlayerId_)));
        }

        public override int GetHashCode()
        {
            // Equal messages get equal hashes; unset and 0 share one hash, which is allowed.
            int hashCode = base.GetType().GetHashCode();
            if (this.hasTargetMemberPlayerId)
            {
                hashCode ^= this.targetMemberPlayerId_.GetHashCode();
            }
            return hashCode;
        }

        public override void PrintTo(TextWriter writer)
        {
            GeneratedMessageLite<ApplyChangeCaptain, ApplyChangeCaptain.Builder>.PrintField("target_member_player_id", this.hasTargetMemberPlayerId, this.targetMemberPlayerId_, writer);
        }

        public static ApplyChangeCaptain ParseFrom(ByteString data)
        {
            return CreateBuilder().MergeFrom(data).BuildParsed();
        }

        public static ApplyChangeCaptain ParseFrom(ByteString data, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }

        public static ApplyChangeCaptain ParseFrom(byte[] data)
        {
            return CreateBuilder().MergeFrom(data).BuildParsed();
        }

        public static ApplyChangeCaptain ParseFrom(byte[] data, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }

        public static ApplyChangeCaptain ParseFrom(Stream input)
        {
            return CreateBuilder().MergeFrom(input).BuildParsed();
        }

        public static ApplyChangeCaptain ParseFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }

        /// <summary>
        /// Reads a varint length prefix, then exactly that many bytes of message.
        /// </summary>
        public static ApplyChangeCaptain ParseDelimitedFrom(Stream input)
        {
            return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }

        public static ApplyChangeCaptain ParseDelimitedFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }

        public static ApplyChangeCaptain ParseFrom(ICodedInputStream input)
        {
            return CreateBuilder().MergeFrom(input).BuildParsed();
        }

        public static ApplyChangeCaptain ParseFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }

        public override void WriteTo(ICodedOutputStream output)
        {
            // Fills the size memo; with the field unset the message encodes to zero bytes.
            this.CalcSerializedSize();
            string[] fieldNames = _applyChangeCaptainFieldNames;
            if (this.hasTargetMemberPlayerId)
            {
                output.WriteInt32(1, fieldNames[0], this.TargetMemberPlayerId);
            }
        }

        public override int SerializedSize
        {
            get
            {
                // -1 is the not-yet-computed marker; later calls return the stored total.
                int memoizedSerializedSize = this.memoizedSerializedSize;
                if (memoizedSerializedSize == -1)
                {
                    return this.CalcSerializedSize();
                }
                return memoizedSerializedSize;
            }
        }

        public bool HasTargetMemberPlayerId
        {
            get
            {
                return this.hasTargetMemberPlayerId;
            }
        }

        public int TargetMemberPlayerId
        {
            get
            {
                return this.targetMemberPlayerId_;
            }
        }

        public override bool IsInitialized
        {
            get
            {
                // Initialized only when the required field is set, 0 included.
                return this.hasTargetMemberPlayerId;
            }
        }

        public override ApplyChangeCaptain DefaultInstanceForType
        {
            get
            {
                return DefaultInstance;
            }
        }

        public static ApplyChangeCaptain DefaultInstance
        {
            get
            {
                return defaultInstance;
            }
        }

        protected override ApplyChangeCaptain ThisMessage
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Example: TargetMemberPlayerId 150 takes 1 tag byte plus a two-byte varint, so 3 bytes;
        /// -1 takes 1 + 10 = 11.
        /// </summary>
        private int CalcSerializedSize()
        {
            int memoizedSerializedSize = this.memoizedSerializedSize;
            if (memoizedSerializedSize != -1)
            {
                return memoizedSerializedSize;
            }
            memoizedSerializedSize = 0;
            if (this.hasTargetMemberPlayerId)
            {
                memoizedSerializedSize += CodedOutputStream.ComputeInt32Size(1, this.TargetMemberPlayerId);
            }
            this.memoizedSerializedSize = memoizedSerializedSize;
            return memoizedSerializedSize;
        }

        public override ApplyChangeCaptain.Builder ToBuilder()
        {
            return CreateBuilder(this);
        }

        /// <summary>
        /// result is shared while resultIsReadOnly is true and is copied by PrepareBuilder before
        /// any change.
        /// </summary>
        [DebuggerNonUserCode]
        public sealed class Builder : GeneratedBuilderLite<ApplyChangeCaptain, ApplyChangeCaptain.Builder>
        {
            private bool resultIsReadOnly;
            private ApplyChangeCaptain result;

            public Builder()
            {
                this.result = ApplyChangeCaptain.DefaultInstance;
                this.resultIsReadOnly = true;
            }

            internal Builder(ApplyChangeCaptain cloneFrom)
            {
                this.result = cloneFrom;
                this.resultIsReadOnly = true;
            }

            public override ApplyChangeCaptain.Builder Clear()
            {
                this.result = ApplyChangeCaptain.DefaultInstance;
                this.resultIsReadOnly = true;
                return this;
            }

            /// <summary>
            /// Keeps two builders from writing to one object: a shared result stays shared, a
            /// private one is copied through MergeFrom.
            /// </summary>
            public override ApplyChangeCaptain.Builder Clone()
            {
                if (this.resultIsReadOnly)
                {
                    return new ApplyChangeCaptain.Builder(this.result);
                }
                return new ApplyChangeCaptain.Builder().MergeFrom(this.result);
            }

            public override ApplyChangeCaptain.Builder MergeFrom(ApplyChangeCaptain other)
            {
                // There is nothing to take from the default instance, so no copy is made.
                if (other == ApplyChangeCaptain.DefaultInstance)
                {
                    return this;
                }
                this.PrepareBuilder();
                // An unset field in other keeps this builder's current value.
                if (other.HasTargetMemberPlayerId)
                {
                    this.TargetMemberPlayerId = other.TargetMemberPlayerId;
                }
                return this;
            }

            public override ApplyChangeCaptain.Builder MergeFrom(ICodedInputStream input)
            {
                return this.MergeFrom(input, ExtensionRegistry.Empty);
            }

            public override ApplyChangeCaptain.Builder MergeFrom(IMessageLite other)
            {
                if (other is ApplyChangeCaptain)
                {
                    return this.MergeFrom((ApplyChangeCaptain) other);
                }
                base.MergeFrom(other);
                return this;
            }

            public override ApplyChangeCaptain.Builder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
            {
                // Makes result private before the stream writes into it by reference.
                this.PrepareBuilder();
                string str;
                uint field;
                while (input.ReadTag(out field, out str))
                {
                    // Name-keyed input maps "target_member_player_id" to tag 8; any other name
                    // goes to ParseUnknownField.
                    if ((field == 0) && (str != null))
                    {
                        int index = Array.BinarySearch<string>(ApplyChangeCaptain._applyChangeCaptainFieldNames, str, StringComparer.Ordinal);
                        if (index >= 0)
                        {
                            field = ApplyChangeCaptain._applyChangeCaptainFieldTags[index];
                        }
                        else
                        {
                            base.ParseUnknownField(input, extensionRegistry, field, str);
                            continue;
                        }
                    }
                    switch (field)
                    {
                        case 0:
                            // Tag 0 without a name cannot be a real field, so parsing stops here.
                            throw InvalidProtocolBufferException.InvalidTag();

                        case 8:
                            // The presence flag comes from ReadInt32's result; a repeated field 1
                            // overwrites the earlier value.
                            this.result.hasTargetMemberPlayerId = input.ReadInt32(ref this.result.targetMemberPlayerId_);
                            break;

                        default:
                            // An end-group tag returns control to the enclosing group's parser.
                            if (WireFormat.IsEndGroupTag(field))
                            {
                                return this;
                            }
                            base.ParseUnknownField(input, extensionRegistry, field, str);
                            break;
                    }
                }
                return this;
            }

            public override bool IsInitialized
            {
                get
                {
                    return this.result.IsInitialized;
                }
            }

            public bool HasTargetMemberPlayerId
            {
                get
                {
                    return this.result.hasTargetMemberPlayerId;
                }
            }

            public int TargetMemberPlayerId
            {
                get
                {
                    // A read never triggers the copy; only the setter does.
                    return this.result.TargetMemberPlayerId;
                }
                set
                {
                    this.SetTargetMemberPlayerId(value);
                }
            }

            public override ApplyChangeCaptain DefaultInstanceForType
            {
                get
                {
                    return ApplyChangeCaptain.DefaultInstance;
                }
            }

            protected override ApplyChangeCaptain.Builder ThisBuilder
            {
                get
                {
                    return this;
                }
            }

            protected override ApplyChangeCaptain MessageBeingBuilt
            {
                get
                {
                    // Returns the private copy, creating it first if result is still shared.
                    return this.PrepareBuilder();
                }
            }

            public ApplyChangeCaptain.Builder SetTargetMemberPlayerId(int value)
            {
                this.PrepareBuilder();
                this.result.hasTargetMemberPlayerId = true;
                this.result.targetMemberPlayerId_ = value;
                return this;
            }

            public ApplyChangeCaptain.Builder ClearTargetMemberPlayerId()
            {
                this.PrepareBuilder();
                this.result.hasTargetMemberPlayerId = false;
                // The value is zeroed too, so a cleared field reads 0.
                this.result.targetMemberPlayerId_ = 0;
                return this;
            }

            /// <summary>
            /// No required-field check here; once the flag is set, later writes on this builder
            /// copy result first, so the returned message is left unchanged.
            /// </summary>
            public override ApplyChangeCaptain BuildPartial()
            {
                if (this.resultIsReadOnly)
                {
                    return this.result;
                }
                this.resultIsReadOnly = true;
                return this.result.MakeReadOnly();
            }

            /// <summary>
            /// resultIsReadOnly goes false before MergeFrom(result), since MergeFrom calls back
            /// into PrepareBuilder and would otherwise copy again endlessly.
            /// </summary>
            private ApplyChangeCaptain PrepareBuilder()
            {
                if (this.resultIsReadOnly)
                {
                    ApplyChangeCaptain result = this.result;
                    this.result = new ApplyChangeCaptain();
                    this.resultIsReadOnly = false;
                    this.MergeFrom(result);
                }
                return this.result;
            }
        }
    }
}
