/*
 * Holds a commodity query request as a protocol buffers lite message with eight fields, together
 * with the Builder that creates it. Values are set only through Builder, which writes into a
 * private instance and hands it out from BuildPartial; any later setter first copies that
 * instance. ParseFrom creates a Builder, merges the wire data into it field by field in MergeFrom,
 * and then builds. WriteTo and CalcSerializedSize walk the fields in field-number order and emit
 * only those whose has-flag is set, and the computed size is cached on the instance.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class QueryCommoditiesRequest : pb::GeneratedMessageLite<QueryCommoditiesRequest, QueryCommoditiesRequest.Builder> {
    private QueryCommoditiesRequest() {}
    /// <summary>
    /// Shared empty instance returned by DefaultInstance and used by new builders; the Builder
    /// copies it before any change instead of writing into it.
    /// </summary>
    private static readonly QueryCommoditiesRequest defaultInstance = new QueryCommoditiesRequest().MakeReadOnly();
    /// <summary>
    /// Names are kept in ordinal sort order so MergeFrom can BinarySearch them, and each entry
    /// lines up by index with _queryCommoditiesRequestFieldTags, so a new name must go into its
    /// sorted position together with its tag.
    /// </summary>
    private static readonly string[] _queryCommoditiesRequestFieldNames = new string[] { "commodity_category", "commodity_status", "commodity_subcategory", "commodity_type", "data", "option", "page", "sort" };
    /// <summary>
    /// Each wire tag is the field number shifted left three bits plus the wire type:
    /// commodity_category is field 1 with varint type 0, giving 1&lt;&lt;3|0 = 8, and data is field
    /// 8 with length-delimited type 2, giving 8&lt;&lt;3|2 = 66. Index i here belongs to the name
    /// at index i, not to field number i.
    /// </summary>
    private static readonly uint[] _queryCommoditiesRequestFieldTags = new uint[] { 8, 24, 16, 32, 66, 40, 56, 48 };
    public static QueryCommoditiesRequest DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override QueryCommoditiesRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override QueryCommoditiesRequest ThisMessage {
      get { return this; }
    }
    
    public const int CommodityCategoryFieldNumber = 1;
    /// <summary>
    /// Each field keeps a has-flag beside its value, and the flag, not a nonzero value, decides
    /// whether the field is serialized, hashed, compared or counted as present, so an explicit 0
    /// differs from an absent field.
    /// </summary>
    private bool hasCommodityCategory;
    private int commodityCategory_;
    public bool HasCommodityCategory {
      get { return hasCommodityCategory; }
    }
    public int CommodityCategory {
      get { return commodityCategory_; }
    }
    
    public const int CommoditySubcategoryFieldNumber = 2;
    private bool hasCommoditySubcategory;
    private int commoditySubcategory_;
    public bool HasCommoditySubcategory {
      get { return hasCommoditySubcategory; }
    }
    public int CommoditySubcategory {
      get { return commoditySubcategory_; }
    }
    
    public const int CommodityStatusFieldNumber = 3;
    private bool hasCommodityStatus;
    private int commodityStatus_;
    public bool HasCommodityStatus {
      get { return hasCommodityStatus; }
    }
    public int CommodityStatus {
      get { return commodityStatus_; }
    }
    
    public const int CommodityTypeFieldNumber = 4;
    private bool hasCommodityType;
    private ulong commodityType_;
    public bool HasCommodityType {
      get { return hasCommodityType; }
    }
    /// <summary>
    /// ulong is not a CLS-compliant type, hence the attribute on this member and on the matching
    /// Builder members.
    /// </summary>
    [global::System.CLSCompliant(false)]
    public ulong CommodityType {
      get { return commodityType_; }
    }
    
    public const int OptionFieldNumber = 5;
    private bool hasOption;
    private int option_;
    public bool HasOption {
      get { return hasOption; }
    }
    public int Option {
      get { return option_; }
    }
    
    public const int SortFieldNumber = 6;
    private bool hasSort;
    private int sort_;
    public bool HasSort {
      get { return hasSort; }
    }
    public int Sort {
      get { return sort_; }
    }
    
    public const int PageFieldNumber = 7;
    private bool hasPage;
    private int page_;
    public bool HasPage {
      get { return hasPage; }
    }
    public int Page {
      get { return page_; }
    }
    
    public const int DataFieldNumber = 8;
    private bool hasData;
    /// <summary>
    /// Starts as ByteString.Empty rather than null, so Data returns a usable value even while
    /// hasData is false.
    /// </summary>
    private pb::ByteString data_ = pb::ByteString.Empty;
    public bool HasData {
      get { return hasData; }
    }
    public pb::ByteString Data {
      get { return data_; }
    }
    
    /// <summary>
    /// Fields 1 to 5 are required, so a message missing any of them is not initialized; sort, page
    /// and data may be absent.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasCommodityCategory) return false;
        if (!hasCommoditySubcategory) return false;
        if (!hasCommodityStatus) return false;
        if (!hasCommodityType) return false;
        if (!hasOption) return false;
        return true;
      }
    }
    
    /// <summary>
    /// Fields are written in ascending field-number order. field_names indexes the sorted name
    /// array, so subcategory uses index 2 and status uses index 1. Reading SerializedSize first
    /// fills the size cache.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _queryCommoditiesRequestFieldNames;
      if (hasCommodityCategory) {
        output.WriteInt32(1, field_names[0], CommodityCategory);
      }
      if (hasCommoditySubcategory) {
        output.WriteInt32(2, field_names[2], CommoditySubcategory);
      }
      if (hasCommodityStatus) {
        output.WriteInt32(3, field_names[1], CommodityStatus);
      }
      if (hasCommodityType) {
        output.WriteUInt64(4, field_names[3], CommodityType);
      }
      if (hasOption) {
        output.WriteInt32(5, field_names[5], Option);
      }
      if (hasSort) {
        output.WriteInt32(6, field_names[7], Sort);
      }
      if (hasPage) {
        output.WriteInt32(7, field_names[6], Page);
      }
      if (hasData) {
        output.WriteBytes(8, field_names[4], Data);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed, because any real size is zero or more.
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
    /// Adds the tag-plus-value size of each present field and stores the total. The cache is never
    /// reset here, so it reflects the fields as they were at the first call.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasCommodityCategory) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, CommodityCategory);
      }
      if (hasCommoditySubcategory) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, CommoditySubcategory);
      }
      if (hasCommodityStatus) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, CommodityStatus);
      }
      if (hasCommodityType) {
        size += pb::CodedOutputStream.ComputeUInt64Size(4, CommodityType);
      }
      if (hasOption) {
        size += pb::CodedOutputStream.ComputeInt32Size(5, Option);
      }
      if (hasSort) {
        size += pb::CodedOutputStream.ComputeInt32Size(6, Sort);
      }
      if (hasPage) {
        size += pb::CodedOutputStream.ComputeInt32Size(7, Page);
      }
      if (hasData) {
        size += pb::CodedOutputStream.ComputeBytesSize(8, Data);
      }
      memoizedSerializedSize = size;
      return size;
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in the hash of each present field, so absent fields
    /// leave it unchanged and equal messages hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasCommodityCategory) hash ^= commodityCategory_.GetHashCode();
      if (hasCommoditySubcategory) hash ^= commoditySubcategory_.GetHashCode();
      if (hasCommodityStatus) hash ^= commodityStatus_.GetHashCode();
      if (hasCommodityType) hash ^= commodityType_.GetHashCode();
      if (hasOption) hash ^= option_.GetHashCode();
      if (hasSort) hash ^= sort_.GetHashCode();
      if (hasPage) hash ^= page_.GetHashCode();
      if (hasData) hash ^= data_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two messages are equal only if every field has the same presence and, where present, the
    /// same value; a value left in an absent field is ignored.
    /// </summary>
    public override bool Equals(object obj) {
      QueryCommoditiesRequest other = obj as QueryCommoditiesRequest;
      if (other == null) return false;
      if (hasCommodityCategory != other.hasCommodityCategory || (hasCommodityCategory && !commodityCategory_.Equals(other.commodityCategory_))) return false;
      if (hasCommoditySubcategory != other.hasCommoditySubcategory || (hasCommoditySubcategory && !commoditySubcategory_.Equals(other.commoditySubcategory_))) return false;
      if (hasCommodityStatus != other.hasCommodityStatus || (hasCommodityStatus && !commodityStatus_.Equals(other.commodityStatus_))) return false;
      if (hasCommodityType != other.hasCommodityType || (hasCommodityType && !commodityType_.Equals(other.commodityType_))) return false;
      if (hasOption != other.hasOption || (hasOption && !option_.Equals(other.option_))) return false;
      if (hasSort != other.hasSort || (hasSort && !sort_.Equals(other.sort_))) return false;
      if (hasPage != other.hasPage || (hasPage && !page_.Equals(other.page_))) return false;
      if (hasData != other.hasData || (hasData && !data_.Equals(other.data_))) return false;
      return true;
    }
    
    /// <summary>
    /// Prints each field under its wire name and passes the has-flag along with the value.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodity_category", hasCommodityCategory, commodityCategory_, writer);
      PrintField("commodity_subcategory", hasCommoditySubcategory, commoditySubcategory_, writer);
      PrintField("commodity_status", hasCommodityStatus, commodityStatus_, writer);
      PrintField("commodity_type", hasCommodityType, commodityType_, writer);
      PrintField("option", hasOption, option_, writer);
      PrintField("sort", hasSort, sort_, writer);
      PrintField("page", hasPage, page_, writer);
      PrintField("data", hasData, data_, writer);
    }
    
    /// <summary>
    /// Each overload creates a fresh builder, merges the input into it and finishes with
    /// BuildParsed; the cast restores the Builder type from the base MergeFrom's return.
    /// </summary>
    public static QueryCommoditiesRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryCommoditiesRequest ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryCommoditiesRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryCommoditiesRequest ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryCommoditiesRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryCommoditiesRequest ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Delimited variants read a length prefix before the message, which lets several messages
    /// follow one another in the same stream.
    /// </summary>
    public static QueryCommoditiesRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static QueryCommoditiesRequest ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static QueryCommoditiesRequest ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryCommoditiesRequest ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the same instance; read-only status is tracked by the builder's resultIsReadOnly
    /// flag, not by this object.
    /// </summary>
    private QueryCommoditiesRequest MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// ToBuilder starts a builder that shares this instance, and the first change copies it, so
    /// this message is left as it is.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QueryCommoditiesRequest prototype) {
      return new Builder(prototype);
    }
    /// <summary>
    /// Touches the Kexchangeproto.Descriptor static so that type is initialized before this message
    /// is first used; the result of the comparison is discarded.
    /// </summary>
    static QueryCommoditiesRequest() {
      object.ReferenceEquals(global::ExchangeClient.Kexchangeproto.Descriptor, null);
    }
    
    /// <summary>
    /// Copy-on-write builder: while resultIsReadOnly is true, result may be shared with
    /// DefaultInstance, a prototype or an already built message, and every mutating method goes
    /// through PrepareBuilder first.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<QueryCommoditiesRequest, Builder> {
      private bool resultIsReadOnly;
      private QueryCommoditiesRequest result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(QueryCommoditiesRequest cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      
      /// <summary>
      /// Makes result a private, writable instance: if it is shared, a new message is created and
      /// the old one's present fields are copied in through MergeFrom. Example: after Builder(),
      /// result is DefaultInstance, so the first SetPage allocates a new message, and MergeFrom
      /// returns at once because the original is the default.
      /// </summary>
      private QueryCommoditiesRequest PrepareBuilder() {
        if (resultIsReadOnly) {
          QueryCommoditiesRequest original = result;
          result = new QueryCommoditiesRequest();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      /// <summary>
      /// The base class reaches the message through this property, which forces a private copy
      /// before the message is used.
      /// </summary>
      protected override QueryCommoditiesRequest MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      /// <summary>
      /// Points back at the shared default instead of wiping fields one by one; the next setter
      /// makes a fresh copy.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// A shared result can simply be shared again by the clone, but a private one is copied so
      /// the two builders never write into the same message.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override QueryCommoditiesRequest DefaultInstanceForType {
        get { return global::ExchangeClient.QueryCommoditiesRequest.DefaultInstance; }
      }
      
      /// <summary>
      /// Marks result read-only and returns it. The builder keeps the reference, so any later
      /// setter copies first and the returned message does not change. IsInitialized is not checked
      /// here.
      /// </summary>
      public override QueryCommoditiesRequest BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      
      /// <summary>
      /// Sends the typed case to the field-by-field merge; any other message type goes to the base
      /// implementation.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is QueryCommoditiesRequest) {
          return MergeFrom((QueryCommoditiesRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Copies only the fields present in other, overwriting this builder's values for those
      /// fields and leaving the rest alone. The default instance has no fields set, so merging it
      /// returns without copying anything.
      /// </summary>
      public override Builder MergeFrom(QueryCommoditiesRequest other) {
        if (other == global::ExchangeClient.QueryCommoditiesRequest.DefaultInstance) return this;
        PrepareBuilder();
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
        if (other.HasData) {
          Data = other.Data;
        }
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
    	return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the stream ends or an end-group tag appears. Each recognized tag stores
      /// its value and sets the has-flag from the reader's result, and a repeated field number
      /// overwrites the earlier value.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
	      // A tag of 0 with a name comes from inputs that carry field names instead of numbers.
	      // The name is mapped to its tag through the two sorted arrays, or handed to
	      // ParseUnknownField if it is not found.
	      if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_queryCommoditiesRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _queryCommoditiesRequestFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            // Tag 0 without a name is not a valid field, so parsing stops with an exception.
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag means this message was nested as a group and its end has been
              // reached, so control returns to the caller; any other unknown tag goes to
              // ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasCommodityCategory = input.ReadInt32(ref result.commodityCategory_);
              break;
            }
            case 16: {
              result.hasCommoditySubcategory = input.ReadInt32(ref result.commoditySubcategory_);
              break;
            }
            case 24: {
              result.hasCommodityStatus = input.ReadInt32(ref result.commodityStatus_);
              break;
            }
            case 32: {
              result.hasCommodityType = input.ReadUInt64(ref result.commodityType_);
              break;
            }
            case 40: {
              result.hasOption = input.ReadInt32(ref result.option_);
              break;
            }
            case 48: {
              result.hasSort = input.ReadInt32(ref result.sort_);
              break;
            }
            case 56: {
              result.hasPage = input.ReadInt32(ref result.page_);
              break;
            }
            // 66 is field 8 with wire type 2, so the bytes arrive length-prefixed.
            case 66: {
              result.hasData = input.ReadBytes(ref result.data_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      public bool HasCommodityCategory {
        get { return result.hasCommodityCategory; }
      }
      public int CommodityCategory {
        get { return result.CommodityCategory; }
        set { SetCommodityCategory(value); }
      }
      /// <summary>
      /// Each setter calls PrepareBuilder first, so a shared message is copied before it is
      /// written.
      /// </summary>
      public Builder SetCommodityCategory(int value) {
        PrepareBuilder();
        result.hasCommodityCategory = true;
        result.commodityCategory_ = value;
        return this;
      }
      /// <summary>
      /// Clearing resets both the flag and the value to the field's default, so equality and
      /// hashing match those of a message that never set the field.
      /// </summary>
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
      
      public bool HasData {
        get { return result.hasData; }
      }
      public pb::ByteString Data {
        get { return result.Data; }
        set { SetData(value); }
      }
      public Builder SetData(pb::ByteString value) {
        // Null is rejected before any copy is made; ClearData is the way to remove the field.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasData = true;
        result.data_ = value;
        return this;
      }
      public Builder ClearData() {
        PrepareBuilder();
        result.hasData = false;
        // Resets to the empty ByteString rather than null, matching the field's initial value.
        result.data_ = pb::ByteString.Empty;
        return this;
      }
      
    }
  }
  
  
}
