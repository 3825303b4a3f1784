/*
 * Holds the price reply as a repeated field of nested PriceInfo messages. Each PriceInfo carries a
 * commodity id, a price and a daily limit as optional int32 fields with has-flags. Both message
 * types are immutable once built and change only through Builders, which copy a message before its
 * first edit. Parsing reads each length-delimited entry of field 1 into a PriceInfo, using its
 * default instance as the template. Writing emits the entries in list order, and each message
 * caches its computed byte size.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ChamberClient {

  #region Messages
  /// <summary>
  /// The chamber's answer to PriceListRequest: one PriceInfo for each commodity asked.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class PriceListResponse : pb::GeneratedMessageLite<PriceListResponse, PriceListResponse.Builder> {
    private PriceListResponse() { }
    #region Nested types
    /// <summary>
    /// Holds the nested message types, so they are named PriceListResponse.Types.PriceInfo.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Price and daily buy limit of one commodity.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class PriceInfo : pb::GeneratedMessageLite<PriceInfo, PriceInfo.Builder> {
        private PriceInfo() { }
        private static readonly PriceInfo defaultInstance = new PriceInfo().MakeReadOnly();
        /// <summary>
        /// Names are kept in ordinal order for the binary search in MergeFrom, and each tag sits at
        /// its name's index. daily_limit is field 3, so its tag is 3 shifted left three bits, 24,
        /// with varint wire type 0.
        /// </summary>
        private static readonly string[] _priceInfoFieldNames = new string[] { "commodity_id", "daily_limit", "price" };
        private static readonly uint[] _priceInfoFieldTags = new uint[] { 8, 24, 16 };
        public static PriceInfo DefaultInstance {
          get { return defaultInstance; }
        }
        public override PriceInfo DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        protected override PriceInfo ThisMessage {
          get { return this; }
        }
        static PriceInfo() {
          // Reading Descriptor forces its type's static setup before this class is used; the
          // result is thrown away.
          object.ReferenceEquals(Kchamberproto.Descriptor, null);
        }

        public const int CommodityIdFieldNumber = 1;
        /// <summary>
        /// Each has-flag records whether its field was set; an unset field reads as 0 and is not
        /// written.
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

        public override bool IsInitialized {
          get {
            return true;
          }
        }

        public override void WriteTo(pb::ICodedOutputStream output) {
          // Fills the cached size first. Fields go out in number order, so their names are picked
          // by sorted index: price is index 2 and daily_limit is index 1.
          CalcSerializedSize();
          string[] field_names = _priceInfoFieldNames;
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
        /// -1 marks the size as not computed; a message with nothing set has a real size of 0.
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
          // A set field costs one tag byte plus its varint: id 5, price 100 and limit 10 give 2 +
          // 2 + 2 = 6 bytes. A price of 300 needs two varint bytes, and any negative value needs
          // ten.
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

        public override void PrintTo(global::System.IO.TextWriter writer) {
          // Prints fields in field-number order, passing each has-flag along.
          PrintField("commodity_id", hasCommodityId, commodityId_, writer);
          PrintField("price", hasPrice, price_, writer);
          PrintField("daily_limit", hasDailyLimit, dailyLimit_, writer);
        }

        public static PriceInfo ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        public static PriceInfo ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
        }
        private PriceInfo MakeReadOnly() {
          // Holds only scalar fields, so there is nothing to freeze.
          return this;
        }

        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(PriceInfo prototype) {
          return new Builder(prototype);
        }

        /// <summary>
        /// Copy-on-write builder: result begins as a shared read-only message and is replaced by a
        /// fresh copy only when the first change is made.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<PriceInfo, Builder> {
          private bool resultIsReadOnly;
          private PriceInfo result;
          protected override Builder ThisBuilder {
            get { return this; }
          }
          public Builder() {
            result = DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(PriceInfo cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          private PriceInfo PrepareBuilder() {
            if (resultIsReadOnly) {
              PriceInfo original = result;
              result = new PriceInfo();
              // The flag is cleared before MergeFrom, because MergeFrom calls PrepareBuilder again
              // and would otherwise copy again without end.
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          protected override PriceInfo MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          public override Builder Clear() {
            result = DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          public override Builder Clone() {
            // A read-only result is shared with the clone; one still being edited is copied so the
            // builders do not affect each other.
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          public override PriceInfo DefaultInstanceForType {
            get { return PriceInfo.DefaultInstance; }
          }
          public override PriceInfo BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            // Hands out the result and marks it read-only; the next setter makes a new copy, so
            // what was built never changes.
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          public override Builder MergeFrom(PriceInfo other) {
            // The default has no fields set, so merging it is skipped; this also ends the merge
            // PrepareBuilder does for a new builder.
            if (other == PriceInfo.DefaultInstance) return this;
            PrepareBuilder();
            // Only fields set in other are copied: merging daily limit 50 into a builder with
            // price 9 gives price 9 and limit 50.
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
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // Name-keyed input reports tag 0 with a field name. A known name is mapped to its
              // tag, and an unknown one is passed to the unknown-field handler and skipped.
              if (tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_priceInfoFieldNames, field_name, global::System.StringComparer.Ordinal);
                if (field_ordinal >= 0)
                  tag = _priceInfoFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                case 0: {
                  // Tag 0 without a name is invalid.
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag closes this message when it was read as a group.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 8: {
                  // A field seen twice keeps its last value; ReadInt32's result sets the has-flag.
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

          public bool HasDailyLimit {
            get { return result.hasDailyLimit; }
          }
          public int DailyLimit {
            get { return result.DailyLimit; }
            set { SetDailyLimit(value); }
          }
          public Builder SetDailyLimit(int value) {
            // Copies a read-only result before setting the field and its flag.
            PrepareBuilder();
            result.hasDailyLimit = true;
            result.dailyLimit_ = value;
            return this;
          }
        }
      }
    }
    #endregion

    private static readonly PriceListResponse defaultInstance = new PriceListResponse().MakeReadOnly();
    /// <summary>
    /// The single field holds messages, so its tag 10 is field 1 shifted left three bits with wire
    /// type 2, length-delimited.
    /// </summary>
    private static readonly string[] _priceListResponseFieldNames = new string[] { "price_list" };
    private static readonly uint[] _priceListResponseFieldTags = new uint[] { 10 };
    public static PriceListResponse DefaultInstance {
      get { return defaultInstance; }
    }
    public override PriceListResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override PriceListResponse ThisMessage {
      get { return this; }
    }
    static PriceListResponse() {
      // Forces the static setup behind Descriptor before this class is used.
      object.ReferenceEquals(Kchamberproto.Descriptor, null);
    }

    public const int PriceListFieldNumber = 1;
    /// <summary>
    /// Starts empty and keeps entries in the order they were added or parsed; several entries may
    /// share a commodity id.
    /// </summary>
    private pbc::PopsicleList<global::ChamberClient.PriceListResponse.Types.PriceInfo> priceList_ = new pbc::PopsicleList<global::ChamberClient.PriceListResponse.Types.PriceInfo>();
    public scg::IList<global::ChamberClient.PriceListResponse.Types.PriceInfo> PriceListList {
      get { return priceList_; }
    }
    public int PriceListCount {
      get { return priceList_.Count; }
    }
    public global::ChamberClient.PriceListResponse.Types.PriceInfo GetPriceList(int index) {
      // Indexes the list directly; an index outside 0 to PriceListCount - 1 is not checked here.
      return priceList_[index];
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      CalcSerializedSize();
      string[] field_names = _priceListResponseFieldNames;
      // An empty list writes nothing; otherwise each entry is written as its own tagged,
      // length-prefixed message.
      if (priceList_.Count > 0) {
        output.WriteMessageArray(1, field_names[0], priceList_);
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

    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      size = 0;
      foreach (global::ChamberClient.PriceListResponse.Types.PriceInfo element in priceList_) {
        // Each entry costs a tag byte, a length varint and its own size: two entries of 6 bytes
        // each give 2 × (1 + 1 + 6) = 16 bytes. An empty list sizes to 0.
        size += pb::CodedOutputStream.ComputeMessageSize(1, element);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("price_list", priceList_, writer);
    }

    public static PriceListResponse ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static PriceListResponse ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    private PriceListResponse MakeReadOnly() {
      // Freezing the list is what makes the built message immutable.
      priceList_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(PriceListResponse prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<PriceListResponse, Builder> {
      private bool resultIsReadOnly;
      private PriceListResponse result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(PriceListResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      private PriceListResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          PriceListResponse original = result;
          result = new PriceListResponse();
          // The flag is cleared first, so the nested PrepareBuilder in MergeFrom returns at once
          // instead of copying again.
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override PriceListResponse MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      public override Builder Clone() {
        // Only a result under edit must be copied; a read-only one is shared.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override PriceListResponse DefaultInstanceForType {
        get { return PriceListResponse.DefaultInstance; }
      }
      public override PriceListResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        // Freezes the list and marks the result read-only; a later edit on this builder makes a
        // new copy.
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(PriceListResponse other) {
        if (other == PriceListResponse.DefaultInstance) return this;
        PrepareBuilder();
        // Entries are appended, not replaced: a builder with entries for ids 1 and 2, merged with
        // one for id 3, holds three entries in that order.
        if (other.priceList_.Count != 0) {
          result.priceList_.Add(other.priceList_);
        }
        return this;
      }
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Maps a field name given in place of a tag, as the nested type does.
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_priceListResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _priceListResponseFieldTags[field_ordinal];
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
              // Stops at an end-group tag.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 10: {
              // Parses each length-delimited entry into a new PriceInfo, using its default
              // instance as the template, and appends it after those already in the list.
              input.ReadMessageArray(tag, field_name, result.priceList_, global::ChamberClient.PriceListResponse.Types.PriceInfo.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        return this;
      }

      public scg::IList<global::ChamberClient.PriceListResponse.Types.PriceInfo> PriceListList {
        // Calls PrepareBuilder first, so the list returned belongs to this builder's own copy and
        // editing it does not change any built message.
        get { return PrepareBuilder().priceList_; }
      }
      public int PriceListCount {
        // Reads the current result without copying it.
        get { return result.PriceListCount; }
      }
      public global::ChamberClient.PriceListResponse.Types.PriceInfo GetPriceList(int index) {
        return result.GetPriceList(index);
      }
      public Builder AddPriceList(global::ChamberClient.PriceListResponse.Types.PriceInfo value) {
        // Copies a read-only result first, then appends the entry at the end.
        PrepareBuilder();
        result.priceList_.Add(value);
        return this;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
