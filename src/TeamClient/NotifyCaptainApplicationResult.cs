/*
 * Holds a Protocol Buffers lite message reporting the outcome of a captain application: a result
 * enum, the applicant id, and agree and disagree counts, each with its own presence flag. Code
 * changes a message only through the nested Builder, which shares an instance until the first
 * change and then copies it. Parsing runs through ParseFrom, then Builder.MergeFrom, which reads
 * tags from the stream, then BuildParsed. The result and the applicant id are required for
 * IsInitialized, while both counts are optional. The serialized size is computed once and cached
 * in the message.
 */
using pb = global::Google.ProtocolBuffers;

namespace TeamClient {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class NotifyCaptainApplicationResult : pb::GeneratedMessageLite<NotifyCaptainApplicationResult, NotifyCaptainApplicationResult.Builder> {
    private static readonly NotifyCaptainApplicationResult defaultInstance = new NotifyCaptainApplicationResult().MakeReadOnly();
    public const int ResultFieldNumber = 1;
    public const int ApplicantIdFieldNumber = 2;
    public const int AgreeCountFieldNumber = 3;
    public const int DisagreeCountFieldNumber = 4;
    /// <summary>
    /// Kept in ordinal sort order so MergeFrom can BinarySearch a field name; the index found picks
    /// the tag at the same position in the array below.
    /// </summary>
    private static readonly string[] _notifyCaptainApplicationResultFieldNames = new string[] { "agree_count", "applicant_id", "disagree_count", "result" };
    /// <summary>
    /// Each tag is the field number shifted left three bits with varint wire type 0, so agree_count
    /// (field 3) is 24 and result (field 1) is 8.
    /// </summary>
    private static readonly uint[] _notifyCaptainApplicationResultFieldTags = new uint[] { 24, 16, 32, 8 };
    private bool hasResult;
    /// <summary>
    /// Starts at Succeed rather than 0 because the enum has no member with value 0; ClearResult
    /// restores this same value.
    /// </summary>
    private TeamClient.NotifyCaptainApplicationResult.Types.CaptainApplicationResult result_ = TeamClient.NotifyCaptainApplicationResult.Types.CaptainApplicationResult.Succeed;
    private bool hasApplicantId;
    private int applicantId_;
    private bool hasAgreeCount;
    private int agreeCount_;
    private bool hasDisagreeCount;
    private int disagreeCount_;
    /// <summary>
    /// The value -1 means no size has been computed yet; CalcSerializedSize replaces it with the
    /// real byte count on first use.
    /// </summary>
    private int memoizedSerializedSize = -1;
    
    private NotifyCaptainApplicationResult() { }
    
    public static NotifyCaptainApplicationResult DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override NotifyCaptainApplicationResult DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override NotifyCaptainApplicationResult ThisMessage {
      get { return this; }
    }
    
    public bool HasResult {
      get { return hasResult; }
    }
    public TeamClient.NotifyCaptainApplicationResult.Types.CaptainApplicationResult Result {
      get { return result_; }
    }
    
    public bool HasApplicantId {
      get { return hasApplicantId; }
    }
    public int ApplicantId {
      get { return applicantId_; }
    }
    
    public bool HasAgreeCount {
      get { return hasAgreeCount; }
    }
    public int AgreeCount {
      get { return agreeCount_; }
    }
    
    public bool HasDisagreeCount {
      get { return hasDisagreeCount; }
    }
    public int DisagreeCount {
      get { return disagreeCount_; }
    }

    /// <summary>
    /// Only the result and the applicant id must be present; a message with no counts set still
    /// passes.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasResult) return false;
        if (!hasApplicantId) return false;
        return true;
      }
    }
    
    /// <summary>
    /// Fields go out in field-number order, and only those whose presence flag is set; field_names
    /// is indexed by sorted position, so result uses index 3.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _notifyCaptainApplicationResultFieldNames;
      if (hasResult) {
        output.WriteEnum(1, field_names[3], (int) Result, Result);
      }
      if (hasApplicantId) {
        output.WriteInt32(2, field_names[1], ApplicantId);
      }
      if (hasAgreeCount) {
        output.WriteInt32(3, field_names[0], AgreeCount);
      }
      if (hasDisagreeCount) {
        output.WriteInt32(4, field_names[2], DisagreeCount);
      }
    }
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        return CalcSerializedSize();
      }
    }
    
    /// <summary>
    /// Adds the tag size plus the varint size of each set field; for example, ApplicantId 5 costs
    /// one tag byte plus one value byte, so 2. A negative int32 is encoded as a ten-byte varint, so
    /// negative counts make the message larger.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasResult) {
        size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Result);
      }
      if (hasApplicantId) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, ApplicantId);
      }
      if (hasAgreeCount) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, AgreeCount);
      }
      if (hasDisagreeCount) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, DisagreeCount);
      }
      memoizedSerializedSize = size;
      return size;
    }

    /// <summary>
    /// Starts from the type's hash and XORs in only the set fields, so values behind unset flags
    /// never affect the hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      if (hasApplicantId) hash ^= applicantId_.GetHashCode();
      if (hasAgreeCount) hash ^= agreeCount_.GetHashCode();
      if (hasDisagreeCount) hash ^= disagreeCount_.GetHashCode();
      return hash;
    }
    /// <summary>
    /// Two messages are equal only when the same fields are present and each present value matches;
    /// anything that is not this message type gives false.
    /// </summary>
    public override bool Equals(object obj) {
      TeamClient.NotifyCaptainApplicationResult other = obj as TeamClient.NotifyCaptainApplicationResult;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      if (hasApplicantId != other.hasApplicantId || (hasApplicantId && !applicantId_.Equals(other.applicantId_))) return false;
      if (hasAgreeCount != other.hasAgreeCount || (hasAgreeCount && !agreeCount_.Equals(other.agreeCount_))) return false;
      if (hasDisagreeCount != other.hasDisagreeCount || (hasDisagreeCount && !disagreeCount_.Equals(other.disagreeCount_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("result", hasResult, result_, writer);
      PrintField("applicant_id", hasApplicantId, applicantId_, writer);
      PrintField("agree_count", hasAgreeCount, agreeCount_, writer);
      PrintField("disagree_count", hasDisagreeCount, disagreeCount_, writer);
    }
    
    /// <summary>
    /// Each overload merges the input into a fresh builder and then finishes it with BuildParsed;
    /// the overloads differ only in input source and extension registry.
    /// </summary>
    public static NotifyCaptainApplicationResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static NotifyCaptainApplicationResult ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static NotifyCaptainApplicationResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static NotifyCaptainApplicationResult ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static NotifyCaptainApplicationResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static NotifyCaptainApplicationResult ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited form reads a varint length prefix first, so several messages can be read one
    /// after another from the same stream.
    /// </summary>
    public static NotifyCaptainApplicationResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static NotifyCaptainApplicationResult ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static NotifyCaptainApplicationResult ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static NotifyCaptainApplicationResult ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the same instance unchanged; the read-only state is tracked by the builder's
    /// resultIsReadOnly flag, not by the message.
    /// </summary>
    private NotifyCaptainApplicationResult MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(TeamClient.NotifyCaptainApplicationResult prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<TeamClient.NotifyCaptainApplicationResult, Builder> {
      private bool resultIsReadOnly;
      private TeamClient.NotifyCaptainApplicationResult result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(TeamClient.NotifyCaptainApplicationResult cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy on write: swaps a shared instance for a new one and merges the original into it. The
      /// flag is cleared before MergeFrom because MergeFrom calls PrepareBuilder again and would
      /// recurse if the flag were still set. If the original is the default instance, MergeFrom
      /// returns at once and the new empty message is equivalent to it.
      /// </summary>
      private NotifyCaptainApplicationResult PrepareBuilder() {
        if (resultIsReadOnly) {
          NotifyCaptainApplicationResult original = result;
          result = new TeamClient.NotifyCaptainApplicationResult();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      /// <summary>
      /// Checks the message as built so far, so a builder without a result or applicant id reports
      /// false.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override TeamClient.NotifyCaptainApplicationResult MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Points back at the shared default instance without allocating; the next setter call makes
      /// a fresh copy.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared instance can be handed to the clone as is, but a mutable one is copied through
      /// MergeFrom so that the two builders never change the same object.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override TeamClient.NotifyCaptainApplicationResult DefaultInstanceForType {
        get { return global::TeamClient.NotifyCaptainApplicationResult.DefaultInstance; }
      }
      
      /// <summary>
      /// Does not check required fields. It marks the instance as shared so that later setters copy
      /// it, which keeps the returned message from changing afterwards.
      /// </summary>
      public override TeamClient.NotifyCaptainApplicationResult BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Only a message of this exact type is merged field by field; any other message type goes to
      /// the base builder.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is TeamClient.NotifyCaptainApplicationResult) {
          return MergeFrom((TeamClient.NotifyCaptainApplicationResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Only the fields present in other overwrite this builder's values. The default instance has
      /// none set, so it returns early without copying.
      /// </summary>
      public override Builder MergeFrom(TeamClient.NotifyCaptainApplicationResult other) {
        if (other == global::TeamClient.NotifyCaptainApplicationResult.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasResult) {
          Result = other.Result;
        }
        if (other.HasApplicantId) {
          ApplicantId = other.ApplicantId;
        }
        if (other.HasAgreeCount) {
          AgreeCount = other.AgreeCount;
        }
        if (other.HasDisagreeCount) {
          DisagreeCount = other.DisagreeCount;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tag after tag until the input ends, and for each known field the value read last is
      /// the one kept.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Inputs that give field names instead of numbers report tag 0 with a name; the name is
          // turned into its numeric tag here, and a name not in the list is passed on as an
          // unknown field.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_notifyCaptainApplicationResultFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _notifyCaptainApplicationResultFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            // A tag of 0 that no name could resolve is invalid input and throws.
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is nested inside a group, so control
              // returns to the caller.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              object unknown;
              // The presence flag is set only when ReadEnum reports success; otherwise the value
              // comes back through unknown and hasResult is left as it was.
              if(input.ReadEnum(ref result.result_, out unknown)) {
                result.hasResult = true;
              }
              break;
            }
            case 16: {
              // The return value of ReadInt32 becomes the presence flag, so a failed read leaves
              // the field marked as absent.
              result.hasApplicantId = input.ReadInt32(ref result.applicantId_);
              break;
            }
            case 24: {
              result.hasAgreeCount = input.ReadInt32(ref result.agreeCount_);
              break;
            }
            case 32: {
              result.hasDisagreeCount = input.ReadInt32(ref result.disagreeCount_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      public bool HasResult {
        get { return result.hasResult; }
      }
      public TeamClient.NotifyCaptainApplicationResult.Types.CaptainApplicationResult Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      /// <summary>
      /// PrepareBuilder runs first so that a shared message, such as the default instance or one
      /// already built, is never changed in place.
      /// </summary>
      public Builder SetResult(TeamClient.NotifyCaptainApplicationResult.Types.CaptainApplicationResult value) {
        PrepareBuilder();
        result.hasResult = true;
        result.result_ = value;
        return this;
      }
      /// <summary>
      /// Clears the flag so WriteTo leaves the field out, and resets the value so Equals and
      /// GetHashCode see the default.
      /// </summary>
      public Builder ClearResult() {
        PrepareBuilder();
        result.hasResult = false;
        result.result_ = TeamClient.NotifyCaptainApplicationResult.Types.CaptainApplicationResult.Succeed;
        return this;
      }
      
      public bool HasApplicantId {
        get { return result.hasApplicantId; }
      }
      public int ApplicantId {
        get { return result.ApplicantId; }
        set { SetApplicantId(value); }
      }
      /// <summary>
      /// Any int is accepted, including negative values and 0; setting the field marks it present
      /// even when the value is 0.
      /// </summary>
      public Builder SetApplicantId(int value) {
        PrepareBuilder();
        result.hasApplicantId = true;
        result.applicantId_ = value;
        return this;
      }
      /// <summary>
      /// After this call, IsInitialized is false until an applicant id is set again.
      /// </summary>
      public Builder ClearApplicantId() {
        PrepareBuilder();
        result.hasApplicantId = false;
        result.applicantId_ = 0;
        return this;
      }

      public bool HasAgreeCount {
        get { return result.hasAgreeCount; }
      }
      public int AgreeCount {
        get { return result.AgreeCount; }
        set { SetAgreeCount(value); }
      }
      /// <summary>
      /// Sets the optional agree count; as with the other setters, the message is copied first if
      /// it is shared.
      /// </summary>
      public Builder SetAgreeCount(int value) {
        PrepareBuilder();
        result.hasAgreeCount = true;
        result.agreeCount_ = value;
        return this;
      }
      public Builder ClearAgreeCount() {
        PrepareBuilder();
        result.hasAgreeCount = false;
        result.agreeCount_ = 0;
        return this;
      }

      public bool HasDisagreeCount {
        get { return result.hasDisagreeCount; }
      }
      public int DisagreeCount {
        get { return result.DisagreeCount; }
        set { SetDisagreeCount(value); }
      }
      /// <summary>
      /// Sets the optional disagree count; a later SetDisagreeCount or ClearDisagreeCount call
      /// replaces this value.
      /// </summary>
      public Builder SetDisagreeCount(int value) {
        PrepareBuilder();
        result.hasDisagreeCount = true;
        result.disagreeCount_ = value;
        return this;
      }
      public Builder ClearDisagreeCount() {
        PrepareBuilder();
        result.hasDisagreeCount = false;
        result.disagreeCount_ = 0;
        return this;
      }
    }
    /// <summary>
    /// Reading the Kteamproto descriptor makes that type's static initialization run before this
    /// type is used; the result of the comparison is discarded.
    /// </summary>
    static NotifyCaptainApplicationResult() {
      object.ReferenceEquals(global::TeamClient.Kteamproto.Descriptor, null);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Numbering starts at 1 with no zero member, which is why the result field defaults to
      /// Succeed.
      /// </summary>
      public enum CaptainApplicationResult {
        Succeed = 1,
        CaptainAgree = 2,
        CaptainDisagree = 3,
        VoteDown = 4,
      }
      
    }
    
  }
  
}
