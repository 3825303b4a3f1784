/*
 * Defines a protocol buffer message for one page of commodity prices. It holds a repeated list of
 * Commodity entries, each with an id, a price and a daily limit as int32, plus optional major,
 * minor and page index numbers. Built messages expose no setters. Each nested Builder points at a
 * shared read-only instance and swaps in a private copy on its first change, so later builder
 * calls leave an already built message as it was. MergeFrom maps each wire tag read from the input
 * to a field. WriteTo writes only set fields, after CalcSerializedSize has cached the encoded
 * length.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace ChamberClient {
  #region Messages
  /// <summary>
  /// Top-level message; the list elements are the nested Commodity type under Types.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class PricePageResponse : pb::GeneratedMessageLite<PricePageResponse, PricePageResponse.Builder> {
    /// <summary>
    /// Private, so new instances come only from code inside this class, namely the static
    /// constructor and Builder.PrepareBuilder.
    /// </summary>
    private PricePageResponse() { }
    /// <summary>
    /// Shared empty read-only instance, assigned once in the static constructor. Builders start
    /// from it, and MergeFrom returns at once when handed it, since none of its fields are set.
    /// </summary>
    private static readonly PricePageResponse defaultInstance;
    /// <summary>
    /// Names are sorted in ordinal order because MergeFrom looks them up with Array.BinarySearch.
    /// WriteTo picks names by position, so this array and the tag array must change together.
    /// </summary>
    private static readonly string[] _pricePageResponseFieldNames = new string[] { "commodities", "major", "minor", "page_index" };
    /// <summary>
    /// Entry i is the wire tag for name i: field number shifted left three bits, plus the wire
    /// type. So commodities is 1&lt;&lt;3|2 = 10 (length-delimited), and page_index is 4&lt;&lt;3|0
    /// = 32 (varint).
    /// </summary>
    private static readonly uint[] _pricePageResponseFieldTags = new uint[] { 10, 16, 24, 32 };
    public static PricePageResponse DefaultInstance {
     get { return defaultInstance; }
    }
    public override PricePageResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override PricePageResponse ThisMessage {
      get { return this; }
    }

    #region Nested types
    /// <summary>
    /// Holds the nested Commodity message, one entry of the repeated commodities field.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
    /// <summary>
    /// One commodity row. All three int32 fields must be set for IsInitialized to return true.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Commodity : pb::GeneratedMessageLite<Commodity, Commodity.Builder> {
      private Commodity() { }
      private static readonly Commodity defaultInstance;
      /// <summary>
      /// Sorted by name, so this order differs from field-number order: daily_limit (field 3) comes
      /// before price (field 2).
      /// </summary>
      private static readonly string[] _commodityFieldNames = new string[] { "commodity_id", "daily_limit", "price" };
      /// <summary>
      /// Tags follow name position: commodity_id 1&lt;&lt;3 = 8, daily_limit 3&lt;&lt;3 = 24, price
      /// 2&lt;&lt;3 = 16, all varint (wire type 0).
      /// </summary>
      private static readonly uint[] _commodityFieldTags = new uint[] { 8, 24, 16 };
      public static Commodity DefaultInstance {
       get { return defaultInstance; }
      }
      public override Commodity DefaultInstanceForType {
        get { return DefaultInstance; }
      }

      protected override Commodity ThisMessage {
        get { return this; }
      }

      public const int CommodityIdFieldNumber = 1;
      /// <summary>
      /// Presence is tracked apart from the value, so an explicit 0 and an unset field differ in
      /// Equals, GetHashCode and WriteTo.
      /// </summary>
      private bool hasCommodityId;
      private int commodityId_;
      public bool HasCommodityId {
        get { return hasCommodityId; }
      }
      public int CommodityId {
        get { return commodityId_; }
      }

      public const int PriceFieldNumber = 2;
      private bool hasPrice;
      private int price_;
      public bool HasPrice {
        get { return hasPrice; }
      }
      public int Price {
        get { return price_; }
      }

      public const int DailyLimitFieldNumber = 3;
      private bool hasDailyLimit;
      private int dailyLimit_;
      public bool HasDailyLimit {
        get { return hasDailyLimit; }
      }
      public int DailyLimit {
        get { return dailyLimit_; }
      }

      /// <summary>
      /// The parent's IsInitialized checks this for every element of its list.
      /// </summary>
      public override bool IsInitialized {
        get {
          if (!hasCommodityId) return false;
          if (!hasPrice) return false;
          if (!hasDailyLimit) return false;
          return true;
        }
      }

      /// <summary>
      /// Fills the size cache first, then writes each set field in field-number order; unset fields
      /// are omitted. Names come from the sorted array, hence index 2 for price and index 1 for
      /// daily_limit.
      /// </summary>
      public override void WriteTo(pb::ICodedOutputStream output) {
        CalcSerializedSize();
        string[] field_names = _commodityFieldNames;
        if (hasCommodityId) {
          output.WriteInt32(1, field_names[0], CommodityId);
        }
        if (hasPrice) {
          output.WriteInt32(2, field_names[2], Price);
        }
        if (hasDailyLimit) {
          output.WriteInt32(3, field_names[1], DailyLimit);
        }
      }

      /// <summary>
      /// -1 marks "not computed". A real size is zero or more, so an empty message caches 0 and is
      /// not recomputed.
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
      /// Adds tag size plus varint length for each set field and stores the sum. Example: id 5,
      /// price 300 and limit 3 give 2 + 3 + 2 = 7 bytes, since 300 needs two varint bytes. A
      /// negative int32 takes ten bytes plus its tag.
      /// </summary>
      private int CalcSerializedSize() {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (hasCommodityId) {
          size += pb::CodedOutputStream.ComputeInt32Size(1, CommodityId);
        }
        if (hasPrice) {
          size += pb::CodedOutputStream.ComputeInt32Size(2, Price);
        }
        if (hasDailyLimit) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, DailyLimit);
        }
        memoizedSerializedSize = size;
        return size;
      }
      /// <summary>
      /// Starts from the type's hash and XORs only set fields, matching Equals, which also ignores
      /// the values of unset fields.
      /// </summary>
      public override int GetHashCode() {
        int hash = GetType().GetHashCode();
        if (hasCommodityId) hash ^= commodityId_.GetHashCode();
        if (hasPrice) hash ^= price_.GetHashCode();
        if (hasDailyLimit) hash ^= dailyLimit_.GetHashCode();
        return hash;
      }

      /// <summary>
      /// Each field must have the same has-flag on both sides and, when set, the same value. A
      /// field unset on one side and set to 0 on the other makes the messages unequal.
      /// </summary>
      public override bool Equals(object obj) {
        Commodity other = obj as Commodity;
        if (other == null) return false;
        if (hasCommodityId != other.hasCommodityId || (hasCommodityId && !commodityId_.Equals(other.commodityId_))) return false;
        if (hasPrice != other.hasPrice || (hasPrice && !price_.Equals(other.price_))) return false;
        if (hasDailyLimit != other.hasDailyLimit || (hasDailyLimit && !dailyLimit_.Equals(other.dailyLimit_))) return false;
        return true;
      }

      public override void PrintTo(global::System.IO.TextWriter writer) {
        PrintField("commodity_id", hasCommodityId, commodityId_, writer);
        PrintField("price", hasPrice, price_, writer);
        PrintField("daily_limit", hasDailyLimit, dailyLimit_, writer);
      }

      /// <summary>
      /// Every ParseFrom and ParseDelimitedFrom overload creates an empty builder, merges the input
      /// into it and finishes with BuildParsed. The overloads differ only in input source and in
      /// whether an extension registry is passed; the delimited forms read a length-prefixed
      /// message.
      /// </summary>
      public static Commodity ParseFrom(pb::ByteString data) {
        return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      public static Commodity ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      public static Commodity ParseFrom(byte[] data) {
        return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      public static Commodity ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      public static Commodity ParseFrom(global::System.IO.Stream input) {
        return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static Commodity ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      public static Commodity ParseDelimitedFrom(global::System.IO.Stream input) {
        return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
      }
      public static Commodity ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
      }
      public static Commodity ParseFrom(pb::ICodedInputStream input) {
        return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static Commodity ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      /// <summary>
      /// Commodity has only value fields and no list to freeze, so it returns the same instance.
      /// </summary>
      private Commodity MakeReadOnly() {
        return this;
      }

      /// <summary>
      /// ToBuilder shares this instance without copying; the copy is made on the builder's first
      /// change.
      /// </summary>
      public static Builder CreateBuilder() { return new Builder(); }
      public override Builder ToBuilder() { return CreateBuilder(this); }
      public override Builder CreateBuilderForType() { return new Builder(); }
      public static Builder CreateBuilder(Commodity prototype) {
        return new Builder(prototype);
      }

      /// <summary>
      /// Creates the shared default instance, then reads Kchamberproto.Descriptor only so that
      /// class's static initialization runs; the comparison result is discarded.
      /// </summary>
      static Commodity() {
        defaultInstance = new Commodity().MakeReadOnly();
        object.ReferenceEquals(Kchamberproto.Descriptor, null);
      }

      /// <summary>
      /// Copy-on-write builder: result points at a read-only message until the first change, when
      /// PrepareBuilder replaces it with a private copy.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class Builder : pb::GeneratedBuilderLite<Commodity, Builder> {
        /// <summary>
        /// True while result may also be held elsewhere (the default instance, a prototype, or a
        /// message already returned by BuildPartial) and so must not be written.
        /// </summary>
        private bool resultIsReadOnly;
        private Commodity result;

        protected override Builder ThisBuilder {
          get { return this; }
        }
        public Builder() {
          result = DefaultInstance;
          resultIsReadOnly = true;
        }
        /// <summary>
        /// Shares cloneFrom without copying; the read-only flag keeps setters from writing into it.
        /// </summary>
        internal Builder(Commodity cloneFrom) {
          result = cloneFrom;
          resultIsReadOnly = true;
        }

        /// <summary>
        /// The flag is cleared before MergeFrom(original), because MergeFrom calls PrepareBuilder
        /// again; with the flag still set, that nested call would start the copy over endlessly.
        /// Once the copy exists, later calls just return result.
        /// </summary>
        private Commodity PrepareBuilder() {
          if (resultIsReadOnly) {
            Commodity original = result;
            result = new Commodity();
            resultIsReadOnly = false;
            MergeFrom(original);
          }
          return result;
        }

        /// <summary>
        /// Reads result directly without forcing a copy.
        /// </summary>
        public override bool IsInitialized {
          get { return result.IsInitialized; }
        }

        /// <summary>
        /// Goes through PrepareBuilder, so base-class code that asks for the message always gets a
        /// writable instance.
        /// </summary>
        protected override Commodity MessageBeingBuilt {
          get { return PrepareBuilder(); }
        }

        /// <summary>
        /// Drops result without allocating; the next change copies the empty default.
        /// </summary>
        public override Builder Clear() {
          result = DefaultInstance;
          resultIsReadOnly = true;
          return this;
        }

        /// <summary>
        /// A read-only result can be shared by both builders. A writable result is merged into a
        /// new builder, so later edits on either side stay apart.
        /// </summary>
        public override Builder Clone() {
          if (resultIsReadOnly) {
            return new Builder(result);
          } else {
            return new Builder().MergeFrom(result);
          }
        }

        public override Commodity DefaultInstanceForType {
          get { return global::ChamberClient.PricePageResponse.Types.Commodity.DefaultInstance; }
        }
        
        /// <summary>
        /// Marks result read-only and returns it; IsInitialized is not checked here. If the builder
        /// is changed afterwards, PrepareBuilder copies first, so the returned message keeps its
        /// values. Two calls with no change in between return the same instance.
        /// </summary>
        public override Commodity BuildPartial() {
          if (resultIsReadOnly) {
            return result;
          }
          resultIsReadOnly = true;
          return result.MakeReadOnly();
        }

        /// <summary>
        /// A message of this type goes to the typed merge; any other message goes to the base
        /// class.
        /// </summary>
        public override Builder MergeFrom(pb::IMessageLite other) {
          if (other is Commodity) {
            return MergeFrom((Commodity) other);
          } else {
            base.MergeFrom(other);
            return this;
          }
        }

        /// <summary>
        /// Copies only the fields set in other, overwriting ours; fields unset in other keep their
        /// current values. Example: ours has price 10 and limit 5, other has only price 20, so the
        /// result is price 20 and limit 5.
        /// </summary>
        public override Builder MergeFrom(Commodity other) {
          if (other == global::ChamberClient.PricePageResponse.Types.Commodity.DefaultInstance) return this;
          PrepareBuilder();
          if (other.HasCommodityId) {
            CommodityId = other.CommodityId;
          }
          if (other.HasPrice) {
            Price = other.Price;
          }
          if (other.HasDailyLimit) {
            DailyLimit = other.DailyLimit;
          }
          return this;
        }

        override public Builder MergeFrom(pb::ICodedInputStream input) {
          return MergeFrom(input, pb::ExtensionRegistry.Empty);
        }
        /// <summary>
        /// Reads tags until the stream ends or an end-group tag appears, writing straight into
        /// result once PrepareBuilder has made it writable.
        /// </summary>
        override public Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          PrepareBuilder();
          uint tag;
          string field_name;
          while (input.ReadTag(out tag, out field_name)) {
            // Tag 0 with a name means the stream gave the field by name. The name is
            // binary-searched in the sorted table and replaced by its tag; unknown names go to
            // ParseUnknownField and the loop moves on.
            if(tag == 0 && field_name != null) {
              int field_ordinal = global::System.Array.BinarySearch(_commodityFieldNames, field_name, global::System.StringComparer.Ordinal);
              if(field_ordinal >= 0)
                tag = _commodityFieldTags[field_ordinal];
              else {
                ParseUnknownField(input, extensionRegistry, tag, field_name);
                continue;
              }
            }
            switch (tag) {
              // Tag 0 without a name is not a valid wire tag.
              case 0: {
                throw pb::InvalidProtocolBufferException.InvalidTag();
              }
              default: {
                // An end-group tag closes this message when it is read as a group inside another,
                // so it returns instead of being treated as unknown.
                if (pb::WireFormat.IsEndGroupTag(tag)) {
                  return this;
                }
                ParseUnknownField(input, extensionRegistry, tag, field_name);
                break;
              }
              case 8: {
                // The has-flag takes ReadInt32's return value. If a tag repeats, the last value
                // read wins.
                result.hasCommodityId = input.ReadInt32(ref result.commodityId_);
                break;
              }
              case 16: {
                result.hasPrice = input.ReadInt32(ref result.price_);
                break;
              }
              case 24: {
                result.hasDailyLimit = input.ReadInt32(ref result.dailyLimit_);
                break;
              }
            }
          }
          
          return this;
        }
        
        
        /// <summary>
        /// Builder getters read result without copying it.
        /// </summary>
        public bool HasCommodityId {
          get { return result.hasCommodityId; }
        }
        public int CommodityId {
          get { return result.CommodityId; }
          set { SetCommodityId(value); }
        }
        /// <summary>
        /// Each setter copies on first use through PrepareBuilder, then sets the value and its
        /// has-flag together.
        /// </summary>
        public Builder SetCommodityId(int value) {
          PrepareBuilder();
          result.hasCommodityId = true;
          result.commodityId_ = value;
          return this;
        }
        /// <summary>
        /// Resets both flag and value, so a cleared field matches the default in Equals and
        /// GetHashCode.
        /// </summary>
        public Builder ClearCommodityId() {
          PrepareBuilder();
          result.hasCommodityId = false;
          result.commodityId_ = 0;
          return this;
        }
        
        public bool HasPrice {
          get { return result.hasPrice; }
        }
        public int Price {
          get { return result.Price; }
          set { SetPrice(value); }
        }
        public Builder SetPrice(int value) {
          PrepareBuilder();
          result.hasPrice = true;
          result.price_ = value;
          return this;
        }
        public Builder ClearPrice() {
          PrepareBuilder();
          result.hasPrice = false;
          result.price_ = 0;
          return this;
        }
        
        public bool HasDailyLimit {
          get { return result.hasDailyLimit; }
        }
        public int DailyLimit {
          get { return result.DailyLimit; }
          set { SetDailyLimit(value); }
        }
        public Builder SetDailyLimit(int value) {
          PrepareBuilder();
          result.hasDailyLimit = true;
          result.dailyLimit_ = value;
          return this;
        }
        public Builder ClearDailyLimit() {
          PrepareBuilder();
          result.hasDailyLimit = false;
          result.dailyLimit_ = 0;
          return this;
        }
      }
    }
    
    }
    #endregion

    /// <summary>
    /// Stays writable while a builder owns the message; MakeReadOnly freezes it once the message is
    /// built.
    /// </summary>
    public const int CommoditiesFieldNumber = 1;
    private pbc::PopsicleList<global::ChamberClient.PricePageResponse.Types.Commodity> commodities_ = new pbc::PopsicleList<global::ChamberClient.PricePageResponse.Types.Commodity>();
    /// <summary>
    /// Returns the list itself, not a copy; after building, it is frozen.
    /// </summary>
    public scg::IList<global::ChamberClient.PricePageResponse.Types.Commodity> CommoditiesList {
      get { return commodities_; }
    }
    public int CommoditiesCount {
      get { return commodities_.Count; }
    }
    /// <summary>
    /// Index must lie in 0..CommoditiesCount-1; the list indexer handles anything else.
    /// </summary>
    public global::ChamberClient.PricePageResponse.Types.Commodity GetCommodities(int index) {
      return commodities_[index];
    }

    public const int MajorFieldNumber = 2;
    private bool hasMajor;
    private int major_;
    public bool HasMajor {
      get { return hasMajor; }
    }
    public int Major {
      get { return major_; }
    }

    public const int MinorFieldNumber = 3;
    private bool hasMinor;
    private int minor_;
    public bool HasMinor {
      get { return hasMinor; }
    }
    public int Minor {
      get { return minor_; }
    }

    public const int PageIndexFieldNumber = 4;
    private bool hasPageIndex;
    private int pageIndex_;
    public bool HasPageIndex {
      get { return hasPageIndex; }
    }
    public int PageIndex {
      get { return pageIndex_; }
    }

    /// <summary>
    /// No scalar field here is required, so only the list matters. One incomplete commodity makes
    /// the page incomplete, and an empty list passes.
    /// </summary>
    public override bool IsInitialized {
      get {
        foreach (global::ChamberClient.PricePageResponse.Types.Commodity element in CommoditiesList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }

    /// <summary>
    /// The list is written only when non-empty, each element as a length-delimited field 1. Scalars
    /// follow, each only when set.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      CalcSerializedSize();
      string[] field_names = _pricePageResponseFieldNames;
      if (commodities_.Count > 0) {
        output.WriteMessageArray(1, field_names[0], commodities_);
      }
      if (hasMajor) {
        output.WriteInt32(2, field_names[1], Major);
      }
      if (hasMinor) {
        output.WriteInt32(3, field_names[2], Minor);
      }
      if (hasPageIndex) {
        output.WriteInt32(4, field_names[3], PageIndex);
      }
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        return CalcSerializedSize();
      }
    }

    /// <summary>
    /// Each commodity adds its tag, length prefix and its own SerializedSize, which is also cached
    /// on the element. Example: two 6-byte commodities give 2 × (1 + 1 + 6) = 16, and a set major
    /// of 1 adds 2, for 18.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;

      size = 0;
      foreach (global::ChamberClient.PricePageResponse.Types.Commodity element in CommoditiesList) {
        size += pb::CodedOutputStream.ComputeMessageSize(1, element);
      }
      if (hasMajor) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Major);
      }
      if (hasMinor) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, Minor);
      }
      if (hasPageIndex) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, PageIndex);
      }
      memoizedSerializedSize = size;
      return size;
    }
    /// <summary>
    /// XOR makes the list's share of the hash independent of element order, while Equals compares
    /// elements by position.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(global::ChamberClient.PricePageResponse.Types.Commodity i in commodities_)
        hash ^= i.GetHashCode();
      if (hasMajor) hash ^= major_.GetHashCode();
      if (hasMinor) hash ^= minor_.GetHashCode();
      if (hasPageIndex) hash ^= pageIndex_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Lists must have the same length and equal elements at each index; scalars compare as in
    /// Commodity.
    /// </summary>
    public override bool Equals(object obj) {
      PricePageResponse other = obj as PricePageResponse;
      if (other == null) return false;
      if(commodities_.Count != other.commodities_.Count) return false; 
      for(int ix=0; ix < commodities_.Count; ix++)
        if(!commodities_[ix].Equals(other.commodities_[ix])) return false;
      if (hasMajor != other.hasMajor || (hasMajor && !major_.Equals(other.major_))) return false;
      if (hasMinor != other.hasMinor || (hasMinor && !minor_.Equals(other.minor_))) return false;
      if (hasPageIndex != other.hasPageIndex || (hasPageIndex && !pageIndex_.Equals(other.pageIndex_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodities", commodities_, writer);
      PrintField("major", hasMajor, major_, writer);
      PrintField("minor", hasMinor, minor_, writer);
      PrintField("page_index", hasPageIndex, pageIndex_, writer);
    }

    public static PricePageResponse ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PricePageResponse ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static PricePageResponse ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PricePageResponse ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static PricePageResponse ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static PricePageResponse ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static PricePageResponse ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static PricePageResponse ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static PricePageResponse ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static PricePageResponse ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Freezes the list so a built message cannot be changed through CommoditiesList; the scalars
    /// have no setters on the message.
    /// </summary>
    private PricePageResponse MakeReadOnly() {
      commodities_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(PricePageResponse prototype) {
      return new Builder(prototype);
    }

    /// <summary>
    /// Same initialization as in Commodity: the empty default first, then Kchamberproto's static
    /// initialization.
    /// </summary>
    static PricePageResponse() {
      defaultInstance = new PricePageResponse().MakeReadOnly();
      object.ReferenceEquals(Kchamberproto.Descriptor, null);
    }

    /// <summary>
    /// Same copy-on-write scheme as Commodity.Builder. Here the copy also gets a new list holding
    /// the original's elements.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<PricePageResponse, Builder> {
      private bool resultIsReadOnly;
      private PricePageResponse result;

      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(PricePageResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// The flag must be cleared before MergeFrom(original), which calls back into this method.
      /// The merge fills the fresh list of the new instance.
      /// </summary>
      private PricePageResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          PricePageResponse original = result;
          result = new PricePageResponse();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      protected override PricePageResponse MessageBeingBuilt {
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

      public override PricePageResponse DefaultInstanceForType {
        get { return global::ChamberClient.PricePageResponse.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezing the list here lets the built message be shared. A later change on this builder
      /// copies into a new message with a new list.
      /// </summary>
      public override PricePageResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is PricePageResponse) {
          return MergeFrom((PricePageResponse) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Commodities from other are appended after ours, not substituted; scalars set in other
      /// overwrite ours. Example: ours holds [A] with page 1 and other holds [B] with page 2,
      /// giving [A, B] and page 2.
      /// </summary>
      public override Builder MergeFrom(PricePageResponse other) {
        if (other == global::ChamberClient.PricePageResponse.DefaultInstance) return this;
        PrepareBuilder();
        if (other.commodities_.Count != 0) {
          result.commodities_.Add(other.commodities_);
        }
        if (other.HasMajor) {
          Major = other.Major;
        }
        if (other.HasMinor) {
          Minor = other.Minor;
        }
        if (other.HasPageIndex) {
          PageIndex = other.PageIndex;
        }
        return this;
      }

      override public Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      override public Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Names the stream supplies instead of tags are mapped through the sorted name table, as
          // in Commodity.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_pricePageResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _pricePageResponseFieldTags[field_ordinal];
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
            case 10: {
              // Each occurrence of tag 10 appends parsed commodities to the list, with the
              // Commodity default instance passed as the prototype for new elements. Repeated
              // occurrences accumulate rather than replace.
              input.ReadMessageArray(tag, field_name, result.commodities_, global::ChamberClient.PricePageResponse.Types.Commodity.DefaultInstance, extensionRegistry);
              break;
            }
            case 16: {
              // For scalars, a repeated tag overwrites, so the last value read wins.
              result.hasMajor = input.ReadInt32(ref result.major_);
              break;
            }
            case 24: {
              result.hasMinor = input.ReadInt32(ref result.minor_);
              break;
            }
            case 32: {
              result.hasPageIndex = input.ReadInt32(ref result.pageIndex_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Calls PrepareBuilder first, so the caller gets this builder's own writable list rather
      /// than the frozen list of a shared message.
      /// </summary>
      public pbc::IPopsicleList<global::ChamberClient.PricePageResponse.Types.Commodity> CommoditiesList {
        get { return PrepareBuilder().commodities_; }
      }
      /// <summary>
      /// Reads result without forcing a copy.
      /// </summary>
      public int CommoditiesCount {
        get { return result.CommoditiesCount; }
      }
      public global::ChamberClient.PricePageResponse.Types.Commodity GetCommodities(int index) {
        return result.GetCommodities(index);
      }
      /// <summary>
      /// Rejects null before copying. The index must already exist in the list.
      /// </summary>
      public Builder SetCommodities(int index, global::ChamberClient.PricePageResponse.Types.Commodity value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.commodities_[index] = value;
        return this;
      }
      /// <summary>
      /// The element is built at call time, and the built message is what the list stores.
      /// </summary>
      public Builder SetCommodities(int index, global::ChamberClient.PricePageResponse.Types.Commodity.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.commodities_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddCommodities(global::ChamberClient.PricePageResponse.Types.Commodity value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.commodities_.Add(value);
        return this;
      }
      public Builder AddCommodities(global::ChamberClient.PricePageResponse.Types.Commodity.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.commodities_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends the values in order after any existing entries.
      /// </summary>
      public Builder AddRangeCommodities(scg::IEnumerable<global::ChamberClient.PricePageResponse.Types.Commodity> values) {
        PrepareBuilder();
        result.commodities_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only this builder's copy; messages already built keep their lists.
      /// </summary>
      public Builder ClearCommodities() {
        PrepareBuilder();
        result.commodities_.Clear();
        return this;
      }
      
      public bool HasMajor {
        get { return result.hasMajor; }
      }
      public int Major {
        get { return result.Major; }
        set { SetMajor(value); }
      }
      /// <summary>
      /// Setting major marks it present, so WriteTo emits it even when the value is 0.
      /// </summary>
      public Builder SetMajor(int value) {
        PrepareBuilder();
        result.hasMajor = true;
        result.major_ = value;
        return this;
      }
      /// <summary>
      /// Clearing restores the unset state, so WriteTo omits it and Equals treats it as absent.
      /// </summary>
      public Builder ClearMajor() {
        PrepareBuilder();
        result.hasMajor = false;
        result.major_ = 0;
        return this;
      }
      
      public bool HasMinor {
        get { return result.hasMinor; }
      }
      public int Minor {
        get { return result.Minor; }
        set { SetMinor(value); }
      }
      public Builder SetMinor(int value) {
        PrepareBuilder();
        result.hasMinor = true;
        result.minor_ = value;
        return this;
      }
      public Builder ClearMinor() {
        PrepareBuilder();
        result.hasMinor = false;
        result.minor_ = 0;
        return this;
      }
      
      public bool HasPageIndex {
        get { return result.hasPageIndex; }
      }
      public int PageIndex {
        get { return result.PageIndex; }
        set { SetPageIndex(value); }
      }
      public Builder SetPageIndex(int value) {
        PrepareBuilder();
        result.hasPageIndex = true;
        result.pageIndex_ = value;
        return this;
      }
      public Builder ClearPageIndex() {
        PrepareBuilder();
        result.hasPageIndex = false;
        result.pageIndex_ = 0;
        return this;
      }
    }
  }
  #endregion
  
}

#endregion Designer generated code
