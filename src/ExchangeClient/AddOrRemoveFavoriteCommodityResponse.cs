/*
 * Protocol Buffers message for the exchange client that holds two optional int32 fields, result as
 * field 1 and commodity_id as field 2, with a nested Builder that creates and fills instances. A
 * built message is not written to again. The Builder shares a prototype until its first change and
 * then copies it, and parsing fills the builder's private copy. Only fields whose has-flag is set
 * are written, merged or counted toward the cached size. Field names from name-based input are
 * mapped to numeric tags through a sorted table, so both kinds of input reach the same switch.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  #region Messages
  /// <summary>
  /// Result of adding or removing a favorite commodity.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class AddOrRemoveFavoriteCommodityResponse : pb::GeneratedMessageLite<AddOrRemoveFavoriteCommodityResponse, AddOrRemoveFavoriteCommodityResponse.Builder> {
    private AddOrRemoveFavoriteCommodityResponse() { }
    /// <summary>
    /// Shared empty message that every new Builder starts from and that MergeFrom skips as having
    /// nothing to copy.
    /// </summary>
    private static readonly AddOrRemoveFavoriteCommodityResponse defaultInstance = new AddOrRemoveFavoriteCommodityResponse().MakeReadOnly();
    /// <summary>
    /// Sorted ordinally for the binary search in MergeFrom, so commodity_id comes before result
    /// even though its field number is higher.
    /// </summary>
    private static readonly string[] _addOrRemoveFavoriteCommodityResponseFieldNames = new string[] { "commodity_id", "result" };
    /// <summary>
    /// Parallel to the name array: commodity_id maps to 16, which is (2 &lt;&lt; 3) | 0 for field 2
    /// as a varint, and result maps to 8, which is field 1 as a varint.
    /// </summary>
    private static readonly uint[] _addOrRemoveFavoriteCommodityResponseFieldTags = new uint[] { 16, 8 };
    public static AddOrRemoveFavoriteCommodityResponse DefaultInstance {
      get { return defaultInstance; }
    }
    public override AddOrRemoveFavoriteCommodityResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override AddOrRemoveFavoriteCommodityResponse ThisMessage {
      get { return this; }
    }
    static AddOrRemoveFavoriteCommodityResponse() {
      // Reading Kexchangeproto.Descriptor makes that type's initializer run before this message is
      // first used; the comparison result is discarded.
      object.ReferenceEquals(Kexchangeproto.Descriptor, null);
    }

    public const int ResultFieldNumber = 1;
    /// <summary>
    /// The has-flags separate unset fields from fields set to 0; only set fields are written,
    /// counted and merged.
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

    public override void WriteTo(pb::ICodedOutputStream output) {
      // Called to fill memoizedSerializedSize before writing; the returned value is not used here.
      CalcSerializedSize();
      string[] field_names = _addOrRemoveFavoriteCommodityResponseFieldNames;
      // Fields are written in field-number order, which differs from name order, so result uses
      // name index 1 and commodity_id uses index 0.
      if (hasResult) {
        output.WriteInt32(1, field_names[1], Result);
      }
      if (hasCommodityId) {
        output.WriteInt32(2, field_names[0], CommodityId);
      }
    }

    /// <summary>
    /// -1 marks the size as not yet computed; once set, the cached value is returned without
    /// recounting.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        return CalcSerializedSize();
      }
    }

    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      size = 0;
      if (hasResult) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Result);
      }
      if (hasCommodityId) {
        // Example: result 1 and commodity id 300 give 2 bytes for field 1 and 3 for field 2, 5 in
        // total; a field whose has-flag is false adds nothing.
        size += pb::CodedOutputStream.ComputeInt32Size(2, CommodityId);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("result", hasResult, result_, writer);
      PrintField("commodity_id", hasCommodityId, commodityId_, writer);
    }

    public static AddOrRemoveFavoriteCommodityResponse ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static AddOrRemoveFavoriteCommodityResponse ParseFrom(byte[] data) {
      // Both overloads merge the bytes into a new Builder and build from it, so fields missing
      // from the input stay at 0 with has-flags false.
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    private AddOrRemoveFavoriteCommodityResponse MakeReadOnly() {
      // Nothing is frozen here; read-only behaviour comes from the Builder's resultIsReadOnly
      // flag.
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(AddOrRemoveFavoriteCommodityResponse prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<AddOrRemoveFavoriteCommodityResponse, Builder> {
      /// <summary>
      /// True while result may be shared with the default instance, a prototype or a built message,
      /// so it must be copied before any write.
      /// </summary>
      private bool resultIsReadOnly;
      private AddOrRemoveFavoriteCommodityResponse result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(AddOrRemoveFavoriteCommodityResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Copy-on-write: the first change swaps a shared result for a new instance that receives the
      /// old one's set fields, so messages already handed out stay unchanged.
      /// </summary>
      private AddOrRemoveFavoriteCommodityResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          AddOrRemoveFavoriteCommodityResponse original = result;
          result = new AddOrRemoveFavoriteCommodityResponse();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override AddOrRemoveFavoriteCommodityResponse MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      public override Builder Clone() {
        // A read-only result can be shared by the clone, but a private one is copied so the two
        // builders never change the same object.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override AddOrRemoveFavoriteCommodityResponse DefaultInstanceForType {
        get { return AddOrRemoveFavoriteCommodityResponse.DefaultInstance; }
      }
      /// <summary>
      /// Marks result as shared and returns it; a later change on this builder copies it first
      /// instead of altering the returned message.
      /// </summary>
      public override AddOrRemoveFavoriteCommodityResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(AddOrRemoveFavoriteCommodityResponse other) {
        // Reference comparison skips the default instance; otherwise each set field is copied
        // through its setter, which also sets the has-flag here.
        if (other == AddOrRemoveFavoriteCommodityResponse.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasResult) {
          Result = other.Result;
        }
        if (other.HasCommodityId) {
          CommodityId = other.CommodityId;
        }
        return this;
      }
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Called before the loop so parsed values go into a private instance rather than the
        // shared default.
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name comes from name-based input: the name is turned into its
          // numeric tag, and an unknown name goes to ParseUnknownField and is skipped.
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_addOrRemoveFavoriteCommodityResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _addOrRemoveFavoriteCommodityResponseFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag with no name cannot be a field, so parsing stops with an exception.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag closes this message when it is nested as a group; other
              // unrecognised tags are consumed by ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // ReadInt32 fills result_ through ref, and its return value becomes hasResult.
              result.hasResult = input.ReadInt32(ref result.result_);
              break;
            }
            case 16: {
              // Same pattern for field 2: the value goes into commodityId_ and the return value
              // sets hasCommodityId.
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
      /// Marks result present even when value is 0, so it is still written and counted.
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
      /// <summary>
      /// Marks commodity_id present even when value is 0, so it is still written and counted.
      /// </summary>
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
