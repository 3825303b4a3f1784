/*
 * Holds a response message with four required int32 fields (result, page, max_page,
 * commodity_status) and a repeated list of Commodity messages, built on the protocol buffers lite
 * runtime. A built message does not change: the nested Builder starts from a shared read-only
 * message, copies it on first mutation through PrepareBuilder, and BuildPartial freezes it again
 * with MakeReadOnly. The static ParseFrom overloads each create a builder, merge the input through
 * MergeFrom(ICodedInputStream) and finish with BuildParsed. WriteTo emits fields in field-number
 * order, and the serialized size is computed once and cached. The two static arrays are parallel,
 * so streams that report field names can be mapped to wire tags.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class QuerySelfFavoriteCommoditiesResponse : pb::GeneratedMessageLite<QuerySelfFavoriteCommoditiesResponse, QuerySelfFavoriteCommoditiesResponse.Builder> {
    /// <summary>
    /// Read-only empty message that every new or cleared builder starts from; MergeFrom compares
    /// against it by reference to skip merging an empty message.
    /// </summary>
    private static readonly QuerySelfFavoriteCommoditiesResponse defaultInstance = new QuerySelfFavoriteCommoditiesResponse().MakeReadOnly();
    /// <summary>
    /// Names are kept in ordinal sort order because MergeFrom binary-searches them, and each index
    /// matches the tag at the same index in the next array; WriteTo reads them in reverse, so field
    /// 1 uses index 4. A new field must keep both arrays sorted and aligned.
    /// </summary>
    private static readonly string[] _querySelfFavoriteCommoditiesResponseFieldNames = new string[] { "commodities", "commodity_status", "max_page", "page", "result" };
    /// <summary>
    /// Each tag is the field number shifted left three bits plus the wire type: result is
    /// 1&lt;&lt;3|0 = 8 (varint), and commodities is 5&lt;&lt;3|2 = 42 (length-delimited).
    /// </summary>
    private static readonly uint[] _querySelfFavoriteCommoditiesResponseFieldTags = new uint[] { 42, 32, 24, 16, 8 };
    
    static QuerySelfFavoriteCommoditiesResponse() {
      // Reading the descriptor forces the static initialization of Kexchangeproto before this type
      // is used; the comparison result is discarded.
      object.ReferenceEquals(global::ExchangeClient.Kexchangeproto.Descriptor, null);
    }

    /// <summary>
    /// Private, so instances come only from the default instance or from a Builder.
    /// </summary>
    private QuerySelfFavoriteCommoditiesResponse() { }

    public static QuerySelfFavoriteCommoditiesResponse DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override QuerySelfFavoriteCommoditiesResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override QuerySelfFavoriteCommoditiesResponse ThisMessage {
      get { return this; }
    }
    
    public const int ResultFieldNumber = 1;
    /// <summary>
    /// Presence is tracked apart from the value, so a result explicitly set to 0 differs from an
    /// unset one in serialization, Equals and IsInitialized.
    /// </summary>
    private bool hasResult;
    private int result_;
    public bool HasResult {
      get { return hasResult; }
    }
    public int Result {
      get { return result_; }
    }
    
    public const int PageFieldNumber = 2;
    private bool hasPage;
    private int page_;
    public bool HasPage {
      get { return hasPage; }
    }
    public int Page {
      get { return page_; }
    }
    
    public const int MaxPageFieldNumber = 3;
    private bool hasMaxPage;
    private int maxPage_;
    public bool HasMaxPage {
      get { return hasMaxPage; }
    }
    public int MaxPage {
      get { return maxPage_; }
    }
    
    public const int CommodityStatusFieldNumber = 4;
    private bool hasCommodityStatus;
    private int commodityStatus_;
    public bool HasCommodityStatus {
      get { return hasCommodityStatus; }
    }
    public int CommodityStatus {
      get { return commodityStatus_; }
    }
    
    public const int CommoditiesFieldNumber = 5;
    /// <summary>
    /// The list stays mutable while a builder owns the message and is frozen by MakeReadOnly once
    /// the message is built.
    /// </summary>
    private pbc::PopsicleList<global::ExchangeClient.Commodity> commodities_ = new pbc::PopsicleList<global::ExchangeClient.Commodity>();
    public scg::IList<global::ExchangeClient.Commodity> CommoditiesList {
      get { return commodities_; }
    }
    public int CommoditiesCount {
      get { return commodities_.Count; }
    }
    public global::ExchangeClient.Commodity GetCommodities(int index) {
      return commodities_[index];
    }

    /// <summary>
    /// All four scalar fields are required, so a single missing one makes the message
    /// uninitialized. Every nested commodity must also be initialized, while an empty list passes.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasResult) return false;
        if (!hasPage) return false;
        if (!hasMaxPage) return false;
        if (!hasCommodityStatus) return false;
        foreach (global::ExchangeClient.Commodity element in CommoditiesList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    /// <summary>
    /// CalcSerializedSize runs first so the size is cached before writing. Unset fields and an
    /// empty list write nothing, and fields go out in ascending field number.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = CalcSerializedSize();
      string[] field_names = _querySelfFavoriteCommoditiesResponseFieldNames;
      if (hasResult) {
        output.WriteInt32(1, field_names[4], Result);
      }
      if (hasPage) {
        output.WriteInt32(2, field_names[3], Page);
      }
      if (hasMaxPage) {
        output.WriteInt32(3, field_names[2], MaxPage);
      }
      if (hasCommodityStatus) {
        output.WriteInt32(4, field_names[1], CommodityStatus);
      }
      if (commodities_.Count > 0) {
        output.WriteMessageArray(5, field_names[0], commodities_);
      }
    }
    
    /// <summary>
    /// -1 means the size has not been computed, since a real size is never negative. The cache is
    /// never cleared, so it depends on the message not changing after the first size request.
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
    /// Each present int32 field costs one tag byte plus its varint. For example, result=0, page=1,
    /// max_page=3 and commodity_status=0 with no commodities gives 4 × 2 = 8 bytes. A negative
    /// value takes ten value bytes.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasResult) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Result);
      }
      if (hasPage) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Page);
      }
      if (hasMaxPage) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, MaxPage);
      }
      if (hasCommodityStatus) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, CommodityStatus);
      }
      foreach (global::ExchangeClient.Commodity element in CommoditiesList) {
        // Each element adds its tag, its length prefix and its own serialized size.
        size += pb::CodedOutputStream.ComputeMessageSize(5, element);
      }
      memoizedSerializedSize = size;
      return size;
    }
    
    /// <summary>
    /// XORs the type hash with each present field, so unset fields leave the hash unchanged.
    /// Because XOR ignores order, two lists holding the same commodities in a different order hash
    /// alike, even though Equals treats them as different.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      if (hasPage) hash ^= page_.GetHashCode();
      if (hasMaxPage) hash ^= maxPage_.GetHashCode();
      if (hasCommodityStatus) hash ^= commodityStatus_.GetHashCode();
      foreach(Commodity i in commodities_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Presence must match as well as value, so an unset field and a field set to 0 compare
    /// unequal. Commodities are compared pairwise in order.
    /// </summary>
    public override bool Equals(object obj) {
      QuerySelfFavoriteCommoditiesResponse other = obj as QuerySelfFavoriteCommoditiesResponse;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      if (hasPage != other.hasPage || (hasPage && !page_.Equals(other.page_))) return false;
      if (hasMaxPage != other.hasMaxPage || (hasMaxPage && !maxPage_.Equals(other.maxPage_))) return false;
      if (hasCommodityStatus != other.hasCommodityStatus || (hasCommodityStatus && !commodityStatus_.Equals(other.commodityStatus_))) return false;
      if(commodities_.Count != other.commodities_.Count) return false;
      for (int ix=0; ix < commodities_.Count; ix++)
        if(!commodities_[ix].Equals(other.commodities_[ix])) return false;
      return true;
    }
    
    /// <summary>
    /// Prints each field under its schema name, in field-number order.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("result", hasResult, result_, writer);
      PrintField("page", hasPage, page_, writer);
      PrintField("max_page", hasMaxPage, maxPage_, writer);
      PrintField("commodity_status", hasCommodityStatus, commodityStatus_, writer);
      PrintField("commodities", commodities_, writer);
    }
    #region MergeFrom(CodedInputStream input) and MergeFrom(CodedInputStream input, ExtensionRegistry extensionRegistry)
    /// <summary>
    /// Every ParseFrom overload follows one pattern: a fresh builder, a merge of the input, then
    /// BuildParsed, which rejects a message whose required fields are missing.
    /// </summary>
    public static QuerySelfFavoriteCommoditiesResponse ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static QuerySelfFavoriteCommoditiesResponse ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static QuerySelfFavoriteCommoditiesResponse ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static QuerySelfFavoriteCommoditiesResponse ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static QuerySelfFavoriteCommoditiesResponse ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static QuerySelfFavoriteCommoditiesResponse ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix first, so several messages written back to back can be read one at a
    /// time from the same stream.
    /// </summary>
    public static QuerySelfFavoriteCommoditiesResponse ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static QuerySelfFavoriteCommoditiesResponse ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static QuerySelfFavoriteCommoditiesResponse ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static QuerySelfFavoriteCommoditiesResponse ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezes the commodities list and returns the same instance. It runs once for the default
    /// instance and on each BuildPartial of a mutated builder.
    /// </summary>
    private QuerySelfFavoriteCommoditiesResponse MakeReadOnly() {
      commodities_.MakeReadOnly();
      return this;
    }
    #endregion
    
    #region Builders
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this message and copies it only when first mutated.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QuerySelfFavoriteCommoditiesResponse prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<QuerySelfFavoriteCommoditiesResponse, Builder> {
      /// <summary>
      /// True while result may be shared with built messages or the default instance and so must
      /// not be modified; PrepareBuilder clears it by copying.
      /// </summary>
      private bool resultIsReadOnly;
      private QuerySelfFavoriteCommoditiesResponse result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = QuerySelfFavoriteCommoditiesResponse.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(QuerySelfFavoriteCommoditiesResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Copy-on-write: a shared result is replaced by a fresh message, and the old contents are
      /// merged into it. The flag must be cleared before MergeFrom, because MergeFrom calls
      /// PrepareBuilder itself and would otherwise copy again without end.
      /// </summary>
      private QuerySelfFavoriteCommoditiesResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          QuerySelfFavoriteCommoditiesResponse original = result;
          result = new QuerySelfFavoriteCommoditiesResponse();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      /// <summary>
      /// Reads result directly, so checking does not trigger a copy.
      /// </summary>
      public override bool IsInitialized { get { return result.IsInitialized; } }
      
      protected override QuerySelfFavoriteCommoditiesResponse MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Swaps in the default instance instead of clearing in place, so messages built earlier keep
      /// their contents.
      /// </summary>
      public override Builder Clear() {
        result = QuerySelfFavoriteCommoditiesResponse.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A frozen result can be shared by both builders. A mutable one is copied, or the two
      /// builders would edit the same object.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override QuerySelfFavoriteCommoditiesResponse DefaultInstanceForType {
        get { return global::ExchangeClient.QuerySelfFavoriteCommoditiesResponse.DefaultInstance; }
      }
      
      /// <summary>
      /// A mutable result is frozen and marked read-only, so the next setter copies it again and
      /// the returned message stays unchanged. Calling twice without changes returns the same
      /// instance.
      /// </summary>
      public override QuerySelfFavoriteCommoditiesResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is QuerySelfFavoriteCommoditiesResponse) {
          return MergeFrom((QuerySelfFavoriteCommoditiesResponse) other);
        } else {
          // Messages of any other type are handed to the base class.
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(QuerySelfFavoriteCommoditiesResponse other) {
        // Merging the empty default changes nothing, so the copy-on-write is skipped too.
        if (other == global::ExchangeClient.QuerySelfFavoriteCommoditiesResponse.DefaultInstance) return this;
        // Only present fields overwrite, and commodities are appended. Merging a message with
        // commodities [a] into a builder holding [b] gives [b, a].
        PrepareBuilder();
        if (other.HasResult) {
          Result = other.Result;
        }
        if (other.HasPage) {
          Page = other.Page;
        }
        if (other.HasMaxPage) {
          MaxPage = other.MaxPage;
        }
        if (other.HasCommodityStatus) {
          CommodityStatus = other.CommodityStatus;
        }
        if (other.commodities_.Count != 0) {
          result.commodities_.Add(other.commodities_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Loops until ReadTag reports the end of input. A stream that yields tag 0 with a field name
      /// is mapped to a real tag by binary search over the sorted names, and unknown names are
      /// skipped as unknown fields. Tag 0 without a name is invalid. An end-group tag returns at
      /// once, so an enclosing parse can resume. A scalar field that appears twice keeps its last
      /// value.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_querySelfFavoriteCommoditiesResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _querySelfFavoriteCommoditiesResponseFieldTags[field_ordinal];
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
              if (pb::WireFormat.IsEndGroupTag(tag)) { return this; }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // ReadInt32 returns whether a value was read, and that result sets the presence
              // flag.
              result.hasResult = input.ReadInt32(ref result.result_);
              break;
            }
            case 16: {
              result.hasPage = input.ReadInt32(ref result.page_);
              break;
            }
            case 24: {
              result.hasMaxPage = input.ReadInt32(ref result.maxPage_);
              break;
            }
            case 32: {
              result.hasCommodityStatus = input.ReadInt32(ref result.commodityStatus_);
              break;
            }
            case 42: {
              // Each occurrence of field 5 appends to the list, so elements spread through the
              // input accumulate in order.
              input.ReadMessageArray(tag, field_name, result.commodities_, global::ExchangeClient.Commodity.DefaultInstance, extensionRegistry);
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
      /// PrepareBuilder runs before every mutation, so a shared message is never modified in place.
      /// </summary>
      public Builder SetResult(int value) {
        PrepareBuilder();
        result.hasResult = true;
        result.result_ = value;
        return this;
      }
      /// <summary>
      /// Zeroing the value as well as the flag makes the getter return 0 again, as on an unset
      /// field.
      /// </summary>
      public Builder ClearResult() {
        PrepareBuilder();
        result.hasResult = false;
        result.result_ = 0;
        return this;
      }
      
      public bool HasPage {
        get { return result.hasPage; }
      }
      public int Page {
        get { return result.Page; }
        set { SetPage(value); }
      }
      public Builder SetPage(int value) {
        PrepareBuilder();
        result.hasPage = true;
        result.page_ = value;
        return this;
      }
      public Builder ClearPage() {
        PrepareBuilder();
        result.hasPage = false;
        result.page_ = 0;
        return this;
      }
      
      public bool HasMaxPage {
        get { return result.hasMaxPage; }
      }
      public int MaxPage {
        get { return result.MaxPage; }
        set { SetMaxPage(value); }
      }
      public Builder SetMaxPage(int value) {
        PrepareBuilder();
        result.hasMaxPage = true;
        result.maxPage_ = value;
        return this;
      }
      public Builder ClearMaxPage() {
        PrepareBuilder();
        result.hasMaxPage = false;
        result.maxPage_ = 0;
        return this;
      }
      
      public bool HasCommodityStatus {
        get { return result.hasCommodityStatus; }
      }
      public int CommodityStatus {
        get { return result.CommodityStatus; }
        set { SetCommodityStatus(value); }
      }
      public Builder SetCommodityStatus(int value) {
        PrepareBuilder();
        result.hasCommodityStatus = true;
        result.commodityStatus_ = value;
        return this;
      }
      public Builder ClearCommodityStatus() {
        PrepareBuilder();
        result.hasCommodityStatus = false;
        result.commodityStatus_ = 0;
        return this;
      }
      
      /// <summary>
      /// Getting the list triggers copy-on-write and returns the builder's own list, so edits to it
      /// appear in the next built message. After BuildPartial that list is frozen.
      /// </summary>
      public pbc::IPopsicleList<global::ExchangeClient.Commodity> CommoditiesList {
        get { return PrepareBuilder().commodities_; }
      }
      /// <summary>
      /// Count and indexed reads go straight to result and do not copy.
      /// </summary>
      public int CommoditiesCount {
        get { return result.CommoditiesCount; }
      }
      public global::ExchangeClient.Commodity GetCommodities(int index) {
        return result.GetCommodities(index);
      }
      public Builder SetCommodities(int index, global::ExchangeClient.Commodity value) {
        // Null is rejected before PrepareBuilder, so a failed call leaves the builder unchanged.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.commodities_[index] = value;
        return this;
      }
      public Builder SetCommodities(int index, global::ExchangeClient.Commodity.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        // The nested builder is built at once, and the resulting message is stored instead of the
        // builder.
        result.commodities_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddCommodities(global::ExchangeClient.Commodity value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.commodities_.Add(value);
        return this;
      }
      public Builder AddCommodities(global::ExchangeClient.Commodity.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.commodities_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Values are appended in enumeration order after any existing elements.
      /// </summary>
      public Builder AddRangeCommodities(scg::IEnumerable<global::ExchangeClient.Commodity> values) {
        PrepareBuilder();
        result.commodities_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only this builder's copy, because PrepareBuilder has already detached it from any
      /// built message.
      /// </summary>
      public Builder ClearCommodities() {
        PrepareBuilder();
        result.commodities_.Clear();
        return this;
      }
    }
    #endregion
    
  }
  
  #endregion
  
}

#endregion Designer generated code
