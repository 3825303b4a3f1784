/*
 * Holds a response message with nine required integer fields, an optional byte payload and a
 * repeated list of Commodity messages, plus the code to size, write, parse, compare and print it
 * in protocol buffer wire format. A built instance is not changed after it leaves its builder; all
 * edits go through the nested Builder, which copies a shared message on its first write and hands
 * it back frozen from BuildPartial. Parsing runs from the static ParseFrom overloads into a fresh
 * Builder, whose stream MergeFrom dispatches on wire tags and fills the builder's private message
 * directly. WriteTo asks for SerializedSize before it emits any field, and that size is cached on
 * the message after the first computation.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace ExchangeClient {
  #region Messages
  /// <summary>
  /// Message type whose fields are read-only from outside; each scalar pairs a value with a
  /// has-flag, so a field set to 0 can be told apart from one never set.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public sealed class QueryCommoditiesResponse : pb::GeneratedMessageLite<QueryCommoditiesResponse, QueryCommoditiesResponse.Builder> {
    private QueryCommoditiesResponse() { }
    /// <summary>
    /// Shared empty instance: every has-flag is false and the commodity list is frozen, so it fails
    /// IsInitialized and is what a new Builder starts from.
    /// </summary>
    private static readonly QueryCommoditiesResponse defaultInstance = new QueryCommoditiesResponse().MakeReadOnly();
    /// <summary>
    /// Field names sorted in ordinal order, because MergeFrom looks names up with
    /// Array.BinarySearch; the tag at each index in the array below belongs to the name at the same
    /// index.
    /// </summary>
    private static readonly string[] _queryCommoditiesResponseFieldNames = new string[] { "commodities", "commodity_category", "commodity_status", "commodity_subcategory", "commodity_type", "data", "max_page", "option", "page", "result", "sort" };
    /// <summary>
    /// Each tag is the field number shifted left three bits plus the wire type: result is (1
    /// &lt;&lt; 3) | 0 = 8 for a varint, data is (10 &lt;&lt; 3) | 2 = 82 for a length-delimited
    /// field, commodities is (11 &lt;&lt; 3) | 2 = 90. Reordering either array without the other
    /// breaks name lookup.
    /// </summary>
    private static readonly uint[] _queryCommoditiesResponseFieldTags = new uint[] { 90, 16, 32, 24, 40, 82, 72, 48, 64, 8, 56 };
    public static QueryCommoditiesResponse DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override QueryCommoditiesResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override QueryCommoditiesResponse ThisMessage {
      get { return this; }
    }

    #region Fields
    /// <summary>
    /// Field number 1; the value only counts when HasResult is true, and reads 0 when the field is
    /// absent.
    /// </summary>
    public const int ResultFieldNumber = 1;
    private bool hasResult;
    private int result_;
    public bool HasResult {
      get { return hasResult; }
    }
    public int Result {
      get { return result_; }
    }

    public const int CommodityCategoryFieldNumber = 2;
    private bool hasCommodityCategory;
    private int commodityCategory_;
    public bool HasCommodityCategory {
      get { return hasCommodityCategory; }
    }
    public int CommodityCategory {
      get { return commodityCategory_; }
    }

    public const int CommoditySubcategoryFieldNumber = 3;
    private bool hasCommoditySubcategory;
    private int commoditySubcategory_;
    public bool HasCommoditySubcategory {
      get { return hasCommoditySubcategory; }
    }
    public int CommoditySubcategory {
      get { return commoditySubcategory_; }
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

    public const int CommodityTypeFieldNumber = 5;
    private bool hasCommodityType;
    /// <summary>
    /// Unlike the other numeric fields this one is an unsigned 64-bit value, written with
    /// WriteUInt64 and read with ReadUInt64.
    /// </summary>
    private ulong commodityType_;
    public bool HasCommodityType {
      get { return hasCommodityType; }
    }
    [global::System.CLSCompliant(false)]
    public ulong CommodityType {
      get { return commodityType_; }
    }

    public const int OptionFieldNumber = 6;
    private bool hasOption;
    private int option_;
    public bool HasOption {
      get { return hasOption; }
    }
    public int Option {
      get { return option_; }
    }

    public const int SortFieldNumber = 7;
    private bool hasSort;
    private int sort_;
    public bool HasSort {
      get { return hasSort; }
    }
    public int Sort {
      get { return sort_; }
    }

    public const int PageFieldNumber = 8;
    private bool hasPage;
    private int page_;
    public bool HasPage {
      get { return hasPage; }
    }
    public int Page {
      get { return page_; }
    }

    public const int MaxPageFieldNumber = 9;
    private bool hasMaxPage;
    private int maxPage_;
    public bool HasMaxPage {
      get { return hasMaxPage; }
    }
    public int MaxPage {
      get { return maxPage_; }
    }

    public const int DataFieldNumber = 10;
    private bool hasData;
    /// <summary>
    /// Starts as the empty ByteString rather than null, so Data returns a non-null value even when
    /// the field is absent.
    /// </summary>
    private pb::ByteString data_ = pb::ByteString.Empty;
    public bool HasData {
      get { return hasData; }
    }
    public pb::ByteString Data {
      get { return data_; }
    }

    public const int CommoditiesFieldNumber = 11;
    /// <summary>
    /// Repeated field with no has-flag; its presence is simply its count. MakeReadOnly freezes this
    /// list when a message is built.
    /// </summary>
    private pbc::PopsicleList<global::ExchangeClient.Commodity> commodities_ = new pbc::PopsicleList<global::ExchangeClient.Commodity>();
    /// <summary>
    /// Returns the message's own list; once the message is built the list is frozen, so it can be
    /// enumerated but not changed through this property.
    /// </summary>
    public scg::IList<global::ExchangeClient.Commodity> CommoditiesList {
      get { return commodities_; }
    }
    public int CommoditiesCount {
      get { return commodities_.Count; }
    }
    public global::ExchangeClient.Commodity GetCommodities(int index) {
      return commodities_[index];
    }
    #endregion
    
    /// <summary>
    /// Requires the nine fields numbered 1 to 9 to be set; data is optional and an empty commodity
    /// list passes. Each listed Commodity must itself be initialized, so one incomplete element
    /// makes the whole response fail.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasResult) return false;
        if (!hasCommodityCategory) return false;
        if (!hasCommoditySubcategory) return false;
        if (!hasCommodityStatus) return false;
        if (!hasCommodityType) return false;
        if (!hasOption) return false;
        if (!hasSort) return false;
        if (!hasPage) return false;
        if (!hasMaxPage) return false;
        foreach (global::ExchangeClient.Commodity element in CommoditiesList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    #region Lite runtime methods
    /// <summary>
    /// Emits each present field in field-number order with its number and the name picked from the
    /// sorted names array by index (index 9 is "result", index 10 is "sort"). Absent fields and an
    /// empty list write nothing.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Forces the size calculation and its caching before any byte is written; the value itself
      // is discarded.
      int _ = SerializedSize;
      string[] field_names = _queryCommoditiesResponseFieldNames;
      if (hasResult) {
        output.WriteInt32(1, field_names[9], Result);
      }
      if (hasCommodityCategory) {
        output.WriteInt32(2, field_names[1], CommodityCategory);
      }
      if (hasCommoditySubcategory) {
        output.WriteInt32(3, field_names[3], CommoditySubcategory);
      }
      if (hasCommodityStatus) {
        output.WriteInt32(4, field_names[2], CommodityStatus);
      }
      if (hasCommodityType) {
        output.WriteUInt64(5, field_names[4], CommodityType);
      }
      if (hasOption) {
        output.WriteInt32(6, field_names[7], Option);
      }
      if (hasSort) {
        output.WriteInt32(7, field_names[10], Sort);
      }
      if (hasPage) {
        output.WriteInt32(8, field_names[8], Page);
      }
      if (hasMaxPage) {
        output.WriteInt32(9, field_names[6], MaxPage);
      }
      if (hasData) {
        output.WriteBytes(10, field_names[5], Data);
      }
      // The whole list goes out in one call under field 11, one tagged entry per element.
      if (commodities_.Count > 0) {
        output.WriteMessageArray(11, field_names[0], commodities_);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed; nothing in this class resets it, so it reflects the
    /// fields as they were at the first call.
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
    /// Adds up the tag-plus-value size of each present field and each commodity entry, then stores
    /// the total in memoizedSerializedSize. The cache is checked again here so a direct caller does
    /// not recompute.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasResult) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Result);
      }
      if (hasCommodityCategory) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, CommodityCategory);
      }
      if (hasCommoditySubcategory) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, CommoditySubcategory);
      }
      if (hasCommodityStatus) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, CommodityStatus);
      }
      if (hasCommodityType) {
        size += pb::CodedOutputStream.ComputeUInt64Size(5, CommodityType);
      }
      if (hasOption) {
        size += pb::CodedOutputStream.ComputeInt32Size(6, Option);
      }
      if (hasSort) {
        size += pb::CodedOutputStream.ComputeInt32Size(7, Sort);
      }
      if (hasPage) {
        size += pb::CodedOutputStream.ComputeInt32Size(8, Page);
      }
      if (hasMaxPage) {
        size += pb::CodedOutputStream.ComputeInt32Size(9, MaxPage);
      }
      if (hasData) {
        size += pb::CodedOutputStream.ComputeBytesSize(10, Data);
      }
      // Each element contributes its own size plus tag and length prefix, so a list of three
      // commodities adds three entries.
      foreach (global::ExchangeClient.Commodity element in CommoditiesList) {
        size += pb::CodedOutputStream.ComputeMessageSize(11, element);
      }
      memoizedSerializedSize = size;
      return size;
    }
    #endregion
    
    /// <summary>
    /// Starts from the type's hash and XORs in each present field and every commodity. Because XOR
    /// ignores order, two responses with the same commodities in a different order hash alike, and
    /// two equal elements cancel each other out.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      if (hasCommodityCategory) hash ^= commodityCategory_.GetHashCode();
      if (hasCommoditySubcategory) hash ^= commoditySubcategory_.GetHashCode();
      if (hasCommodityStatus) hash ^= commodityStatus_.GetHashCode();
      if (hasCommodityType) hash ^= commodityType_.GetHashCode();
      if (hasOption) hash ^= option_.GetHashCode();
      if (hasSort) hash ^= sort_.GetHashCode();
      if (hasPage) hash ^= page_.GetHashCode();
      if (hasMaxPage) hash ^= maxPage_.GetHashCode();
      if (hasData) hash ^= data_.GetHashCode();
      foreach(global::ExchangeClient.Commodity i in commodities_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Equal only to another QueryCommoditiesResponse with the same presence pattern; values are
    /// compared only for fields present on both, and commodities must match element by element in
    /// the same order.
    /// </summary>
    public override bool Equals(object obj) {
      QueryCommoditiesResponse other = obj as QueryCommoditiesResponse;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      if (hasCommodityCategory != other.hasCommodityCategory || (hasCommodityCategory && !commodityCategory_.Equals(other.commodityCategory_))) return false;
      if (hasCommoditySubcategory != other.hasCommoditySubcategory || (hasCommoditySubcategory && !commoditySubcategory_.Equals(other.commoditySubcategory_))) return false;
      if (hasCommodityStatus != other.hasCommodityStatus || (hasCommodityStatus && !commodityStatus_.Equals(other.commodityStatus_))) return false;
      if (hasCommodityType != other.hasCommodityType || (hasCommodityType && !commodityType_.Equals(other.commodityType_))) return false;
      if (hasOption != other.hasOption || (hasOption && !option_.Equals(other.option_))) return false;
      if (hasSort != other.hasSort || (hasSort && !sort_.Equals(other.sort_))) return false;
      if (hasPage != other.hasPage || (hasPage && !page_.Equals(other.page_))) return false;
      if (hasMaxPage != other.hasMaxPage || (hasMaxPage && !maxPage_.Equals(other.maxPage_))) return false;
      if (hasData != other.hasData || (hasData && !data_.Equals(other.data_))) return false;
      // Counts are checked first so the indexed loop below never reads past the end of the other
      // list.
      if(commodities_.Count != other.commodities_.Count) return false;
      for (int ix=0; ix < commodities_.Count; ix++)
        if(!commodities_[ix].Equals(other.commodities_[ix])) return false;
      return true;
    }
    
    /// <summary>
    /// Writes a text rendering of all eleven fields under their wire names, passing each has-flag
    /// so PrintField can tell present from absent.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("result", hasResult, result_, writer);
      PrintField("commodity_category", hasCommodityCategory, commodityCategory_, writer);
      PrintField("commodity_subcategory", hasCommoditySubcategory, commoditySubcategory_, writer);
      PrintField("commodity_status", hasCommodityStatus, commodityStatus_, writer);
      PrintField("commodity_type", hasCommodityType, commodityType_, writer);
      PrintField("option", hasOption, option_, writer);
      PrintField("sort", hasSort, sort_, writer);
      PrintField("page", hasPage, page_, writer);
      PrintField("max_page", hasMaxPage, maxPage_, writer);
      PrintField("data", hasData, data_, writer);
      PrintField("commodities", commodities_, writer);
    }
    #region MessageLite methods
    
    /// <summary>
    /// Each ParseFrom overload merges the input into a fresh Builder and finishes with BuildParsed;
    /// the extension-registry variants pass the registry on to the merge.
    /// </summary>
    public static QueryCommoditiesResponse ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryCommoditiesResponse ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryCommoditiesResponse ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryCommoditiesResponse ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryCommoditiesResponse ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryCommoditiesResponse ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads one length-prefixed message, so several messages can be read one after another from
    /// the same stream.
    /// </summary>
    public static QueryCommoditiesResponse ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static QueryCommoditiesResponse ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static QueryCommoditiesResponse ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryCommoditiesResponse ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes the commodity list and returns the same instance; used for the default instance and
    /// by BuildPartial before a message leaves its builder.
    /// </summary>
    private QueryCommoditiesResponse MakeReadOnly() {
      commodities_.MakeReadOnly();
      return this;
    }
    #endregion
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this message until its first change, at which point it copies it.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QueryCommoditiesResponse prototype) {
      return new Builder(prototype);
    }

    /// <summary>
    /// Reads the file-level descriptor so its static initialization has run before this type is
    /// used; the comparison result is ignored.
    /// </summary>
    static QueryCommoditiesResponse() {
      object.ReferenceEquals(global::ExchangeClient.Kexchangeproto.Descriptor, null);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public sealed class Builder : pb::GeneratedBuilderLite<QueryCommoditiesResponse, Builder> {
      /// <summary>
      /// True while result may be shared with other code (the default instance, a prototype, or a
      /// message already returned by BuildPartial), so it must not be changed in place.
      /// </summary>
      private bool resultIsReadOnly;
      private QueryCommoditiesResponse result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(QueryCommoditiesResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Called by every mutator before it writes. When result is shared it swaps in a new empty
      /// message and merges the old one into it, so the shared message is never altered; later
      /// calls find the flag false and return result at once.
      /// </summary>
      private QueryCommoditiesResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          QueryCommoditiesResponse original = result;
          result = new QueryCommoditiesResponse();
          resultIsReadOnly = false;
          // The flag is cleared before merging because MergeFrom itself calls PrepareBuilder and
          // would otherwise recurse into another copy.
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override QueryCommoditiesResponse MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Points back at the shared default instance without copying; the next mutation makes a
      /// fresh copy.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result can be shared by both builders; a private one is copied into a new
      /// builder so the two no longer affect each other.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override QueryCommoditiesResponse DefaultInstanceForType {
        get { return global::ExchangeClient.QueryCommoditiesResponse.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns the message without checking IsInitialized. A private result is frozen and marked
      /// shared, so further edits on this builder copy it first and the returned message stays
      /// unchanged.
      /// </summary>
      public override QueryCommoditiesResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      /// <summary>
      /// Routes same-type messages to the typed overload; other message types go to the base class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is QueryCommoditiesResponse) {
          return MergeFrom((QueryCommoditiesResponse) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Overwrites only the fields set on other and leaves the rest as they are; commodities are
      /// appended, so merging a message with 3 commodities into a builder holding 2 leaves 5. The
      /// default instance carries nothing, so merging it returns at once.
      /// </summary>
      public override Builder MergeFrom(QueryCommoditiesResponse other) {
        if (other == global::ExchangeClient.QueryCommoditiesResponse.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasResult) {
          Result = other.Result;
        }
        if (other.HasCommodityCategory) {
          CommodityCategory = other.CommodityCategory;
        }
        if (other.HasCommoditySubcategory) {
          CommoditySubcategory = other.CommoditySubcategory;
        }
        if (other.HasCommodityStatus) {
          CommodityStatus = other.CommodityStatus;
        }
        if (other.HasCommodityType) {
          CommodityType = other.CommodityType;
        }
        if (other.HasOption) {
          Option = other.Option;
        }
        if (other.HasSort) {
          Sort = other.Sort;
        }
        if (other.HasPage) {
          Page = other.Page;
        }
        if (other.HasMaxPage) {
          MaxPage = other.MaxPage;
        }
        if (other.HasData) {
          Data = other.Data;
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
      /// Reads tag after tag until the input ends or an end-group tag appears, storing each known
      /// field straight into the private result. A scalar seen twice keeps the last value read;
      /// commodity entries accumulate.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
		  
          // A zero tag with a name comes from an input that identifies fields by name; the name is
          // turned into its wire tag through the sorted names array, and an unknown name goes to
          // ParseUnknownField and the loop moves on.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_queryCommoditiesResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _queryCommoditiesResponseFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A real tag of 0 is not valid protocol buffer input, so parsing stops with an
              // exception.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is read as a group inside another
              // message; any other unrecognized tag is handed to ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // ReadInt32 writes into the field through the ref, and its return value becomes the
              // has-flag.
              result.hasResult = input.ReadInt32(ref result.result_);
              break;
            }
            case 16: {
              result.hasCommodityCategory = input.ReadInt32(ref result.commodityCategory_);
              break;
            }
            case 24: {
              result.hasCommoditySubcategory = input.ReadInt32(ref result.commoditySubcategory_);
              break;
            }
            case 32: {
              result.hasCommodityStatus = input.ReadInt32(ref result.commodityStatus_);
              break;
            }
            case 40: {
              result.hasCommodityType = input.ReadUInt64(ref result.commodityType_);
              break;
            }
            case 48: {
              result.hasOption = input.ReadInt32(ref result.option_);
              break;
            }
            case 56: {
              result.hasSort = input.ReadInt32(ref result.sort_);
              break;
            }
            case 64: {
              result.hasPage = input.ReadInt32(ref result.page_);
              break;
            }
            case 72: {
              result.hasMaxPage = input.ReadInt32(ref result.maxPage_);
              break;
            }
            case 82: {
              result.hasData = input.ReadBytes(ref result.data_);
              break;
            }
            case 90: {
              // Reads the Commodity entries for tag 90 and appends them to the list, using the
              // default Commodity as the template for each.
              input.ReadMessageArray(tag, field_name, result.commodities_, global::ExchangeClient.Commodity.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// These getters read result without calling PrepareBuilder, so reading never forces a copy.
      /// </summary>
      public bool HasResult {
        get { return result.hasResult; }
      }
      public int Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      /// <summary>
      /// Marks the field present and stores the value; a stored 0 still counts as present, unlike
      /// after ClearResult.
      /// </summary>
      public Builder SetResult(int value) {
        PrepareBuilder();
        result.hasResult = true;
        result.result_ = value;
        return this;
      }
      /// <summary>
      /// Resets both flag and value so the field is treated as absent and again makes IsInitialized
      /// fail.
      /// </summary>
      public Builder ClearResult() {
        PrepareBuilder();
        result.hasResult = false;
        result.result_ = 0;
        return this;
      }
      
      public bool HasCommodityCategory {
        get { return result.hasCommodityCategory; }
      }
      public int CommodityCategory {
        get { return result.CommodityCategory; }
        set { SetCommodityCategory(value); }
      }
      public Builder SetCommodityCategory(int value) {
        PrepareBuilder();
        result.hasCommodityCategory = true;
        result.commodityCategory_ = value;
        return this;
      }
      public Builder ClearCommodityCategory() {
        PrepareBuilder();
        result.hasCommodityCategory = false;
        result.commodityCategory_ = 0;
        return this;
      }
      
      public bool HasCommoditySubcategory {
        get { return result.hasCommoditySubcategory; }
      }
      public int CommoditySubcategory {
        get { return result.CommoditySubcategory; }
        set { SetCommoditySubcategory(value); }
      }
      public Builder SetCommoditySubcategory(int value) {
        PrepareBuilder();
        result.hasCommoditySubcategory = true;
        result.commoditySubcategory_ = value;
        return this;
      }
      public Builder ClearCommoditySubcategory() {
        PrepareBuilder();
        result.hasCommoditySubcategory = false;
        result.commoditySubcategory_ = 0;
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
      
      public bool HasCommodityType {
        get { return result.hasCommodityType; }
      }
      [global::System.CLSCompliant(false)]
      public ulong CommodityType {
        get { return result.CommodityType; }
        set { SetCommodityType(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetCommodityType(ulong value) {
        PrepareBuilder();
        result.hasCommodityType = true;
        result.commodityType_ = value;
        return this;
      }
      /// <summary>
      /// Resets to 0UL since the field is unsigned 64-bit; the has-flag goes false as with the
      /// other clears.
      /// </summary>
      public Builder ClearCommodityType() {
        PrepareBuilder();
        result.hasCommodityType = false;
        result.commodityType_ = 0UL;
        return this;
      }
      
      public bool HasOption {
        get { return result.hasOption; }
      }
      public int Option {
        get { return result.Option; }
        set { SetOption(value); }
      }
      public Builder SetOption(int value) {
        PrepareBuilder();
        result.hasOption = true;
        result.option_ = value;
        return this;
      }
      public Builder ClearOption() {
        PrepareBuilder();
        result.hasOption = false;
        result.option_ = 0;
        return this;
      }
      
      public bool HasSort {
        get { return result.hasSort; }
      }
      public int Sort {
        get { return result.Sort; }
        set { SetSort(value); }
      }
      public Builder SetSort(int value) {
        PrepareBuilder();
        result.hasSort = true;
        result.sort_ = value;
        return this;
      }
      public Builder ClearSort() {
        PrepareBuilder();
        result.hasSort = false;
        result.sort_ = 0;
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
      
      public bool HasData {
        get { return result.hasData; }
      }
      public pb::ByteString Data {
        get { return result.Data; }
        set { SetData(value); }
      }
      /// <summary>
      /// Null is refused before PrepareBuilder runs, so a failed call leaves result unchanged and
      /// uncopied.
      /// </summary>
      public Builder SetData(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasData = true;
        result.data_ = value;
        return this;
      }
      /// <summary>
      /// Restores the empty ByteString, keeping Data non-null when the field is absent.
      /// </summary>
      public Builder ClearData() {
        PrepareBuilder();
        result.hasData = false;
        result.data_ = pb::ByteString.Empty;
        return this;
      }
      
      /// <summary>
      /// Calls PrepareBuilder first, so the returned list is this builder's private, still-mutable
      /// copy; edits through it change the message being built.
      /// </summary>
      public pbc::IPopsicleList<global::ExchangeClient.Commodity> CommoditiesList {
        get { return PrepareBuilder().commodities_; }
      }
      public int CommoditiesCount {
        get { return result.CommoditiesCount; }
      }
      public global::ExchangeClient.Commodity GetCommodities(int index) {
        return result.GetCommodities(index);
      }
      /// <summary>
      /// Replaces the element at index; an index outside the current list fails in the list's
      /// indexer.
      /// </summary>
      public Builder SetCommodities(int index, global::ExchangeClient.Commodity value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.commodities_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the given Commodity builder right away, so later changes to that builder do not
      /// reach this list.
      /// </summary>
      public Builder SetCommodities(int index, global::ExchangeClient.Commodity.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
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
      /// Appends all values in order; no null check on the sequence itself is made here.
      /// </summary>
      public Builder AddRangeCommodities(scg::IEnumerable<global::ExchangeClient.Commodity> values) {
        PrepareBuilder();
        result.commodities_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the list in the private copy; the shared message it was copied from keeps its
      /// elements.
      /// </summary>
      public Builder ClearCommodities() {
        PrepareBuilder();
        result.commodities_.Clear();
        return this;
      }
    }
  }
  
  #endregion
}
