/*
 * Carries the answer to a purchase as two optional 32-bit integers, a result and a commodity id,
 * and reads and writes them in protobuf wire format. The message has only getters. The nested
 * Builder copies a shared message into a private one on its first change and returns it from
 * BuildPartial. Parsing passes through ParseFrom, a fresh Builder and the stream MergeFrom.
 * Writing passes through WriteTo, which fills the cached size before emitting the set fields.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  #region Messages
  /// <summary>
  /// Answer to BuyCommodityRequest.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class BuyCommodityResponse : pb::GeneratedMessageLite<BuyCommodityResponse, BuyCommodityResponse.Builder> {
    private BuyCommodityResponse() { }
    private static readonly BuyCommodityResponse defaultInstance = new BuyCommodityResponse().MakeReadOnly();
    /// <summary>
    /// Sorted in ordinal order for the parser's binary search, so "commodity_id" comes first even
    /// though it is field 2. WriteTo therefore picks index 1 for result and index 0 for
    /// commodity_id.
    /// </summary>
    private static readonly string[] _buyCommodityResponseFieldNames = new string[] { "commodity_id", "result" };
    /// <summary>
    /// Parallel to the name array: index 0 maps to tag 16 (field 2) and index 1 maps to tag 8
    /// (field 1). Each tag is the field number times eight, with varint wire type 0.
    /// </summary>
    private static readonly uint[] _buyCommodityResponseFieldTags = new uint[] { 16, 8 };
    public static BuyCommodityResponse DefaultInstance {
      get { return defaultInstance; }
    }
    public override BuyCommodityResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override BuyCommodityResponse ThisMessage {
      get { return this; }
    }
    /// <summary>
    /// Touching Kexchangeproto.Descriptor runs that type's static initialisation before this
    /// message is first used. The comparison's result is not used.
    /// </summary>
    static BuyCommodityResponse() {
      object.ReferenceEquals(Kexchangeproto.Descriptor, null);
    }

    public const int ResultFieldNumber = 1;
    /// <summary>
    /// Starts false. Only set fields are written, counted and merged, so HasResult tells a result
    /// of 0 that was present apart from one that was absent.
    /// </summary>
    private bool hasResult;
    private int result_;
    public bool HasResult {
      get { return hasResult; }
    }
    public int Result {
      get { return result_; }
    }

    public const int CommodityIdFieldNumber = 2;
    private bool hasCommodityId;
    private int commodityId_;
    public bool HasCommodityId {
      get { return hasCommodityId; }
    }
    public int CommodityId {
      get { return commodityId_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Writes result before commodity_id, following field number rather than the name order, and
    /// skips any field whose has flag is false.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      CalcSerializedSize();
      string[] field_names = _buyCommodityResponseFieldNames;
      if (hasResult) {
        output.WriteInt32(1, field_names[1], Result);
      }
      if (hasCommodityId) {
        output.WriteInt32(2, field_names[0], CommodityId);
      }
    }

    /// <summary>
    /// Byte size cache, holding -1 until the first computation.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        return CalcSerializedSize();
      }
    }

    /// <summary>
    /// For example, Result 0 and CommodityId 7, both set, cost 1+1 and 1+1 bytes, 4 in total. With
    /// neither set, the size is 0 and that 0 is cached as well.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      size = 0;
      if (hasResult) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Result);
      }
      if (hasCommodityId) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, CommodityId);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("result", hasResult, result_, writer);
      PrintField("commodity_id", hasCommodityId, commodityId_, writer);
    }

    /// <summary>
    /// Input with a zero tag fails with InvalidProtocolBufferException. Missing fields are allowed,
    /// because IsInitialized is always true.
    /// </summary>
    public static BuyCommodityResponse ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static BuyCommodityResponse ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    private BuyCommodityResponse MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(BuyCommodityResponse prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<BuyCommodityResponse, Builder> {
      private bool resultIsReadOnly;
      private BuyCommodityResponse result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(BuyCommodityResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// On the first change, replaces a shared message with a new instance and merges the old set
      /// fields into it. The flag is cleared first so the nested setter calls see a private
      /// message.
      /// </summary>
      private BuyCommodityResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          BuyCommodityResponse original = result;
          result = new BuyCommodityResponse();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override BuyCommodityResponse MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// Shares the message only while it is read-only. Otherwise the clone gets its own merged
      /// copy, so edits on one Builder do not show in the other.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override BuyCommodityResponse DefaultInstanceForType {
        get { return BuyCommodityResponse.DefaultInstance; }
      }
      /// <summary>
      /// After this call the returned message is treated as shared, and any further setter on this
      /// Builder copies before writing.
      /// </summary>
      public override BuyCommodityResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      /// <summary>
      /// Overwrites only the fields that other has set. Passing the default instance changes
      /// nothing and does not even trigger a copy.
      /// </summary>
      public override Builder MergeFrom(BuyCommodityResponse other) {
        if (other == BuyCommodityResponse.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasResult) {
          Result = other.Result;
        }
        if (other.HasCommodityId) {
          CommodityId = other.CommodityId;
        }
        return this;
      }
      /// <summary>
      /// A field that arrives by name with tag 0 is binary-searched: "result" is found at index 1
      /// and becomes tag 8, and "commodity_id" at index 0 becomes tag 16. A name not found, or an
      /// unknown number, goes to ParseUnknownField. An end-group tag stops the loop early, and a
      /// bare 0 throws.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_buyCommodityResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _buyCommodityResponseFieldTags[field_ordinal];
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
              // Tag 8 is field 1, result. The flag takes ReadInt32's return value, and a repeated
              // field keeps the last value read.
              result.hasResult = input.ReadInt32(ref result.result_);
              break;
            }
            case 16: {
              result.hasCommodityId = input.ReadInt32(ref result.commodityId_);
              break;
            }
          }
        }
        return this;
      }

      public bool HasResult {
        get { return result.hasResult; }
      }
      public int Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      /// <summary>
      /// Marks result present even for 0, so it is serialised, and returns this Builder to allow
      /// chained calls.
      /// </summary>
      public Builder SetResult(int value) {
        PrepareBuilder();
        result.hasResult = true;
        result.result_ = value;
        return this;
      }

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
    }
  }
  #endregion

}

#endregion Designer generated code
