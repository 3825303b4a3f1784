/*
 * Defines two protocol-buffer lite messages for a commodity lookup. The request carries a required
 * commodity id; the response carries that id, a required integer result and an optional nested
 * Commodity. A message is not written to once built: callers either assemble it through its nested
 * Builder or parse it through the static ParseFrom overloads, which merge the input into a fresh
 * builder. A builder shares an existing instance until the first setter, merge or parse copies it.
 * Serialization writes only fields whose presence flag is set, and each instance computes its
 * serialized size once and caches it. Both types read Kexchangeproto.Descriptor in their static
 * constructors.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace ExchangeClient {
  /// <summary>
  /// Request message with one required int32 field, commodity_id (field number 1). IsInitialized
  /// stays false until that field is present.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class QueryCommodityRequest : pb::GeneratedMessageLite<QueryCommodityRequest, QueryCommodityRequest.Builder> {
    private QueryCommodityRequest() { }
    /// <summary>
    /// Shared empty instance returned by DefaultInstance and used as a builder's starting point.
    /// Builders never write to it, because they copy before their first change.
    /// </summary>
    private static readonly QueryCommodityRequest defaultInstance = new QueryCommodityRequest().MakeReadOnly();
    /// <summary>
    /// Field names and wire tags are parallel arrays. The names must stay in ordinal sorted order
    /// because MergeFrom looks them up with Array.BinarySearch, and the tag at the same index is
    /// what that name resolves to. Tag 8 is field 1 shifted left three bits with wire type 0
    /// (varint).
    /// </summary>
    private static readonly string[] _queryCommodityRequestFieldNames = new string[] { "commodity_id" };
    private static readonly uint[] _queryCommodityRequestFieldTags = new uint[] { 8 };
    
    public static QueryCommodityRequest DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override QueryCommodityRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override QueryCommodityRequest ThisMessage {
      get { return this; }
    }
    
    #region Instance members
    #region Field CommodityId
    public const int CommodityIdFieldNumber = 1;
    /// <summary>
    /// The presence flag is kept apart from the value so that an explicitly set 0 can be told apart
    /// from an absent field. WriteTo, Equals, GetHashCode and the size calculation all consult it.
    /// </summary>
    private bool hasCommodityId;
    private int commodityId_;
    public bool HasCommodityId {
      get { return hasCommodityId; }
    }
    public int CommodityId {
      get { return commodityId_; }
    }
    #endregion
    
    public override bool IsInitialized {
      get {
        if (!hasCommodityId) return false;
        return true;
      }
    }
    
    /// <summary>
    /// Emits the field only when its presence flag is set, using field number 1 and its name from
    /// the names array. Reading SerializedSize first fills the size cache before any bytes go out.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _queryCommodityRequestFieldNames;
      if (hasCommodityId) {
        output.WriteInt32(1, field_names[0], CommodityId);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed; once set, the value is reused. This relies on the
    /// instance not being modified after its size is first read.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        return CalcSerializedSize();
      }
    }
    
    /// <summary>
    /// Worked size: with CommodityId = 5, ComputeInt32Size gives one tag byte plus one varint byte,
    /// so the total is 2. An absent field adds nothing, so an empty request has size 0.
    /// </summary>
    private int CalcSerializedSize() {
      if (memoizedSerializedSize != -1) return memoizedSerializedSize;
      
      int size = 0;
      if (hasCommodityId) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, CommodityId);
      }
      memoizedSerializedSize = size;
      return size;
    }
    
    /// <summary>
    /// Starts from the runtime type's hash and XORs in the hash of each present field, matching
    /// Equals, which likewise ignores the values of absent fields.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasCommodityId) hash ^= CommodityId.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two requests are equal only when their presence flags match and, if the id is present, the
    /// ids match. A set id of 0 is therefore not equal to an unset id, even though both read as 0.
    /// </summary>
    public override bool Equals(object obj) {
      QueryCommodityRequest other = obj as QueryCommodityRequest;
      if (other == null) return false;
      if (hasCommodityId != other.hasCommodityId || (hasCommodityId && !CommodityId.Equals(other.CommodityId))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodity_id", hasCommodityId, CommodityId, writer);
    }
    #endregion
    
    /// <summary>
    /// Every ParseFrom and ParseDelimitedFrom overload merges the input into a new builder and
    /// finishes with BuildParsed. The delimited variants expect the message to be preceded by its
    /// length as a varint.
    /// </summary>
    public static QueryCommodityRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryCommodityRequest ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryCommodityRequest ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryCommodityRequest ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static QueryCommodityRequest ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityRequest ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryCommodityRequest ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the same instance. Instances are kept unchanged by the builder's resultIsReadOnly
    /// flag, which stops further writes to an instance once it has been handed out.
    /// </summary>
    private QueryCommodityRequest MakeReadOnly() {
      return this;
    }
    
    /// <summary>
    /// ToBuilder and CreateBuilder(prototype) start a builder that shares the given instance until
    /// its first change, so creating one copies nothing.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QueryCommodityRequest prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Mutable builder working by copy-on-write: result points at a shared instance flagged
    /// read-only until a setter, merge or parse calls PrepareBuilder, which swaps in a private
    /// copy.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<QueryCommodityRequest, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(QueryCommodityRequest cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      private bool resultIsReadOnly;
      private QueryCommodityRequest result;
      
      /// <summary>
      /// Example: CreateBuilder(msg).SetCommodityId(5) finds resultIsReadOnly true, creates a fresh
      /// instance, merges msg's id into it, then overwrites it with 5, leaving msg unchanged. The
      /// flag is cleared before MergeFrom runs because MergeFrom itself calls PrepareBuilder and
      /// would otherwise recurse.
      /// </summary>
      private QueryCommodityRequest PrepareBuilder() {
        if (resultIsReadOnly) {
          QueryCommodityRequest original = result;
          result = new QueryCommodityRequest();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Reading MessageBeingBuilt forces the copy, so any caller that goes through it gets an
      /// instance it may write to.
      /// </summary>
      protected override QueryCommodityRequest MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops any private copy and points back at the shared empty instance without allocating.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result can be shared with the clone. A private result is copied by merging it
      /// into a new builder, so the two builders never write to one instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override QueryCommodityRequest DefaultInstanceForType {
        get { return global::ExchangeClient.QueryCommodityRequest.DefaultInstance; }
      }
      
      /// <summary>
      /// Hands out the current instance and flags it read-only, so later setters on this builder
      /// copy first and never alter the returned message. Required fields are not checked here, so
      /// the returned message may lack commodity_id.
      /// </summary>
      public override QueryCommodityRequest BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Any message of another type is handed to the base class merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is QueryCommodityRequest) {
          return MergeFrom((QueryCommodityRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(QueryCommodityRequest other) {
        // Merging the shared empty instance does nothing and skips the copy. Otherwise each field
        // present in other overwrites this builder's value, and absent fields leave it as it is.
        if (other == global::ExchangeClient.QueryCommodityRequest.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasCommodityId) {
          CommodityId = other.CommodityId;
        }
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the input reports none left; repeated calls merge into the same private
      /// result.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
        // A tag of 0 paired with a field name comes from input that identifies fields by name. The
        // name is resolved to its tag through the sorted names array, and an unknown name goes to
        // ParseUnknownField.
        if(tag == 0 && field_name != null) {
          int field_ordinal = global::System.Array.BinarySearch(_queryCommodityRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
          if(field_ordinal >= 0)
            tag = _queryCommodityRequestFieldTags[field_ordinal];
          else {
            ParseUnknownField(input, extensionRegistry, tag, field_name);
            continue;
          }
        }
        switch (tag) {
          // A real tag of 0 is never valid on the wire, so it is rejected with an exception.
          case 0: {
            throw pb::InvalidProtocolBufferException.InvalidTag();
          }
          default: {
            // An end-group tag ends this message's parse early, which lets an enclosing parse
            // continue. Any other unrecognized tag is handed to ParseUnknownField.
            if (pb::WireFormat.IsEndGroupTag(tag)) {
              return this;
            }
            ParseUnknownField(input, extensionRegistry, tag, field_name);
            break;
          }
          case 8: {
            // ReadInt32 stores the value through the ref argument, and its return value becomes
            // the presence flag. If field 1 occurs more than once, the last value wins.
            result.hasCommodityId = input.ReadInt32(ref result.commodityId_);
            break;
          }
        }
        }
        
        return this;
      }
      
      
      #region Field CommodityId
      public bool HasCommodityId {
        get { return result.hasCommodityId; }
      }
      public int CommodityId {
        get { return result.CommodityId; }
        set { SetCommodityId(value); }
      }
      /// <summary>
      /// Setters and ClearCommodityId call PrepareBuilder first, so a shared instance is never
      /// written. Clearing resets both the flag and the value to 0.
      /// </summary>
      public Builder SetCommodityId(int value) {
        PrepareBuilder();
        result.hasCommodityId = true;
        result.commodityId_ = value;
        return this;
      }
      public Builder ClearCommodityId() {
        PrepareBuilder();
        result.hasCommodityId = false;
        result.commodityId_ = 0;
        return this;
      }
      #endregion
      
    }
    /// <summary>
    /// Runs once before the type is first used and reads Kexchangeproto.Descriptor, tying this
    /// type's initialization to that type's; the comparison result is discarded.
    /// </summary>
    static QueryCommodityRequest() {
      object.ReferenceEquals(global::ExchangeClient.Kexchangeproto.Descriptor, null);
    }
  }
  
  /// <summary>
  /// Response message with two required int32 fields, commodity_id (field 1) and result (field 2),
  /// plus an optional Commodity message (field 3). IsInitialized requires both ints and, when a
  /// commodity is present, that the commodity itself is initialized.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class QueryCommodityResponse : pb::GeneratedMessageLite<QueryCommodityResponse, QueryCommodityResponse.Builder> {
    private QueryCommodityResponse() { }
    private static readonly QueryCommodityResponse defaultInstance = new QueryCommodityResponse().MakeReadOnly();
    /// <summary>
    /// The names are sorted ordinally for BinarySearch, so they are not in field-number order.
    /// commodity_id sits at index 1 with tag 8, and result at index 2 with tag 16 (field 2,
    /// varint). commodity sits at index 0 with tag 26, which is field 3 with wire type 2 for a
    /// length-delimited embedded message.
    /// </summary>
    private static readonly string[] _queryCommodityResponseFieldNames = new string[] { "commodity", "commodity_id", "result" };
    private static readonly uint[] _queryCommodityResponseFieldTags = new uint[] { 26, 8, 16 };
    
    public static QueryCommodityResponse DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override QueryCommodityResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override QueryCommodityResponse ThisMessage {
      get { return this; }
    }
    
    #region Instance members
    #region Field CommodityId
    public const int CommodityIdFieldNumber = 1;
    private bool hasCommodityId;
    private int commodityId_;
    public bool HasCommodityId {
      get { return hasCommodityId; }
    }
    public int CommodityId {
      get { return commodityId_; }
    }
    #endregion
    
    #region Field Result
    public const int ResultFieldNumber = 2;
    private bool hasResult;
    private int result_;
    public bool HasResult {
      get { return hasResult; }
    }
    public int Result {
      get { return result_; }
    }
    #endregion
    
    #region Field Commodity
    public const int CommodityFieldNumber = 3;
    private bool hasCommodity;
    /// <summary>
    /// Stays null when absent or cleared; the Commodity getter substitutes
    /// Commodity.DefaultInstance, so readers never see null.
    /// </summary>
    private global::ExchangeClient.Commodity commodity_;
    public bool HasCommodity {
      get { return hasCommodity; }
    }
    public global::ExchangeClient.Commodity Commodity {
      get { return commodity_ ?? global::ExchangeClient.Commodity.DefaultInstance; }
    }
    #endregion
    
    public override bool IsInitialized {
      get {
        if (!hasCommodityId) return false;
        if (!hasResult) return false;
        if (HasCommodity) {
          if (!Commodity.IsInitialized) return false;
        }
        return true;
      }
    }
    
    /// <summary>
    /// Fields are written in field-number order, so the name index differs from the field number:
    /// commodity_id uses field_names[1], result uses field_names[2] and commodity uses
    /// field_names[0].
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _queryCommodityResponseFieldNames;
      if (hasCommodityId) {
        output.WriteInt32(1, field_names[1], CommodityId);
      }
      if (hasResult) {
        output.WriteInt32(2, field_names[2], Result);
      }
      if (hasCommodity) {
        output.WriteMessage(3, field_names[0], Commodity);
      }
    }
    
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        return CalcSerializedSize();
      }
    }
    
    /// <summary>
    /// Worked size: CommodityId 5 and Result 0 take 2 bytes each, since a varint 0 still needs one
    /// byte after its tag. A present commodity adds one tag byte, a varint length and the nested
    /// message's own size, so a 3-byte commodity adds 5, for a total of 9.
    /// </summary>
    private int CalcSerializedSize() {
      if (memoizedSerializedSize != -1) return memoizedSerializedSize;
      
      int size = 0;
      if (hasCommodityId) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, CommodityId);
      }
      if (hasResult) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Result);
      }
      if (hasCommodity) {
        size += pb::CodedOutputStream.ComputeMessageSize(3, Commodity);
      }
      memoizedSerializedSize = size;
      return size;
    }
    
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasCommodityId) hash ^= CommodityId.GetHashCode();
      if (hasResult) hash ^= Result.GetHashCode();
      if (hasCommodity) hash ^= Commodity.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// The presence of each field must match on both sides. The nested commodity is compared with
    /// its own Equals only when both sides have one.
    /// </summary>
    public override bool Equals(object obj) {
      QueryCommodityResponse other = obj as QueryCommodityResponse;
      if (other == null) return false;
      if (hasCommodityId != other.hasCommodityId || (hasCommodityId && !CommodityId.Equals(other.CommodityId))) return false;
      if (hasResult != other.hasResult || (hasResult && !Result.Equals(other.Result))) return false;
      if (hasCommodity != other.hasCommodity || (hasCommodity && !Commodity.Equals(other.Commodity))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodity_id", hasCommodityId, CommodityId, writer);
      PrintField("result", hasResult, Result, writer);
      PrintField("commodity", hasCommodity, Commodity, writer);
    }
    #endregion
    
    public static QueryCommodityResponse ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryCommodityResponse ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityResponse ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryCommodityResponse ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityResponse ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryCommodityResponse ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityResponse ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static QueryCommodityResponse ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityResponse ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryCommodityResponse ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    private QueryCommodityResponse MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QueryCommodityResponse prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<QueryCommodityResponse, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(QueryCommodityResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      private bool resultIsReadOnly;
      private QueryCommodityResponse result;
      
      /// <summary>
      /// Same copy-on-write step as the request builder. When the original is the shared empty
      /// instance, MergeFrom returns at once and the new copy stays empty.
      /// </summary>
      private QueryCommodityResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          QueryCommodityResponse original = result;
          result = new QueryCommodityResponse();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override QueryCommodityResponse MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override QueryCommodityResponse DefaultInstanceForType {
        get { return global::ExchangeClient.QueryCommodityResponse.DefaultInstance; }
      }
      
      /// <summary>
      /// As with the request builder, nothing here checks that the required commodity_id and result
      /// fields are set.
      /// </summary>
      public override QueryCommodityResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is QueryCommodityResponse) {
          return MergeFrom((QueryCommodityResponse) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Scalar fields present in other overwrite this builder's values. A present commodity is
      /// merged field by field through MergeCommodity rather than replaced.
      /// </summary>
      public override Builder MergeFrom(QueryCommodityResponse other) {
        if (other == global::ExchangeClient.QueryCommodityResponse.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasCommodityId) {
          CommodityId = other.CommodityId;
        }
        if (other.HasResult) {
          Result = other.Result;
        }
        if (other.HasCommodity) {
          MergeCommodity(other.Commodity);
        }
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
        // Names from name-keyed input resolve through the sorted names array; for example,
        // "result" is found at index 2 and becomes tag 16.
        if(tag == 0 && field_name != null) {
          int field_ordinal = global::System.Array.BinarySearch(_queryCommodityResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
          if(field_ordinal >= 0)
            tag = _queryCommodityResponseFieldTags[field_ordinal];
          else {
            ParseUnknownField(input, extensionRegistry, tag, field_name);
            continue;
          }
        }
        switch (tag) {
          case 0: {
            throw pb::InvalidProtocolBufferException.InvalidTag();
          }
          default: {
            if (pb::WireFormat.IsEndGroupTag(tag)) {
              return this;
            }
            ParseUnknownField(input, extensionRegistry, tag, field_name);
            break;
          }
          case 8: {
            result.hasCommodityId = input.ReadInt32(ref result.commodityId_);
            break;
          }
          case 16: {
            result.hasResult = input.ReadInt32(ref result.result_);
            break;
          }
          // When field 3 has already been read, the sub-builder is seeded with the existing
          // commodity, so a repeated occurrence merges into it instead of replacing it.
          // BuildPartial accepts a nested message that lacks required fields, leaving that check
          // to this message's IsInitialized.
          case 26: {
            global::ExchangeClient.Commodity.Builder subBuilder = global::ExchangeClient.Commodity.CreateBuilder();
            if (result.hasCommodity) {
              subBuilder.MergeFrom(Commodity);
            }
            input.ReadMessage(subBuilder, extensionRegistry);
            Commodity = subBuilder.BuildPartial();
            break;
          }
        }
        }
        
        return this;
      }
      
      
      #region Field CommodityId
      public bool HasCommodityId {
        get { return result.hasCommodityId; }
      }
      public int CommodityId {
        get { return result.CommodityId; }
        set { SetCommodityId(value); }
      }
      public Builder SetCommodityId(int value) {
        PrepareBuilder();
        result.hasCommodityId = true;
        result.commodityId_ = value;
        return this;
      }
      public Builder ClearCommodityId() {
        PrepareBuilder();
        result.hasCommodityId = false;
        result.commodityId_ = 0;
        return this;
      }
      #endregion
      
      #region Field Result
      public bool HasResult {
        get { return result.hasResult; }
      }
      public int Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      public Builder SetResult(int value) {
        PrepareBuilder();
        result.hasResult = true;
        result.result_ = value;
        return this;
      }
      public Builder ClearResult() {
        PrepareBuilder();
        result.hasResult = false;
        result.result_ = 0;
        return this;
      }
      #endregion
      
      #region Field Commodity
      public bool HasCommodity {
        get { return result.hasCommodity; }
      }
      public global::ExchangeClient.Commodity Commodity {
        get { return result.Commodity; }
        set { SetCommodity(value); }
      }
      /// <summary>
      /// Both SetCommodity overloads replace the nested message outright and throw on a null
      /// argument. The builder overload stores the result of calling Build on the given builder.
      /// </summary>
      public Builder SetCommodity(global::ExchangeClient.Commodity value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasCommodity = true;
        result.commodity_ = value;
        return this;
      }
      public Builder SetCommodity(global::ExchangeClient.Commodity.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasCommodity = true;
        result.commodity_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// When a non-default commodity is already held, it is copied into a Commodity builder and
      /// value is merged over it. When none is set, or only the shared default is held, value is
      /// stored as it is.
      /// </summary>
      public Builder MergeCommodity(global::ExchangeClient.Commodity value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasCommodity &&
            result.commodity_ != global::ExchangeClient.Commodity.DefaultInstance) {
            result.commodity_ = global::ExchangeClient.Commodity.CreateBuilder(result.commodity_).MergeFrom(value).BuildPartial();
        } else {
            result.commodity_ = value;
        }
        result.hasCommodity = true;
        return this;
      }
      /// <summary>
      /// Stores null rather than the default instance; the Commodity getter still returns
      /// Commodity.DefaultInstance afterwards.
      /// </summary>
      public Builder ClearCommodity() {
        PrepareBuilder();
        result.hasCommodity = false;
        result.commodity_ = null;
        return this;
      }
      #endregion
      
    }
    /// <summary>
    /// Runs once before this type is first used and reads Kexchangeproto.Descriptor, the same
    /// dependency the request type sets up.
    /// </summary>
    static QueryCommodityResponse() {
      object.ReferenceEquals(global::ExchangeClient.Kexchangeproto.Descriptor, null);
    }
  }
  
}
#endregion
