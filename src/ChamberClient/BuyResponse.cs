/*
 * Holds a purchase reply as a protocol-buffers lite message: a required commodity id and BuyResult
 * status, plus optional price, client price and client count, each paired with a presence flag.
 * Messages are read-only once built, so all changes go through the nested Builder. The Builder
 * shares its current message until the first write, when PrepareBuilder copies it. Parsing runs
 * static ParseFrom, then Builder.MergeFrom reading tags into the fields, then BuildParsed. WriteTo
 * emits only the present fields in field-number order, and SerializedSize caches the byte count it
 * computes.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ChamberClient {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class BuyResponse : pb::GeneratedMessageLite<BuyResponse, BuyResponse.Builder> {
    /// <summary>
    /// Shared empty message that new and cleared builders start from; the typed MergeFrom
    /// recognises it by reference and skips it.
    /// </summary>
    private static readonly BuyResponse defaultInstance = new BuyResponse().MakeReadOnly();
    
    // Field numbers
    public const int CommodityIdFieldNumber = 1;
    public const int BuyResultFieldNumber = 2;
    public const int PriceFieldNumber = 3;
    public const int ClientPriceFieldNumber = 4;
    public const int ClientCountFieldNumber = 5;
    
    /// <summary>
    /// Each value field has a flag beside it, and a field counts as set only while its flag is
    /// true, so a stored 0 alone cannot tell "sent as zero" from "never sent".
    /// </summary>
    private bool hasCommodityId;
    private int commodityId_;
    private bool hasBuyResult;
    private global::ChamberClient.BuyResponse.Types.BuyResult buyResult_;
    private bool hasPrice;
    private int price_;
    private bool hasClientPrice;
    private int clientPrice_;
    private bool hasClientCount;
    private int clientCount_;

    /// <summary>
    /// -1 means the size has not been computed yet; a real encoded size is never negative, so the
    /// marker cannot be mistaken for one.
    /// </summary>
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Private so instances come only from the default instance or from Builder.PrepareBuilder.
    /// </summary>
    private BuyResponse() { }
    
    public static BuyResponse DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override BuyResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override BuyResponse ThisMessage {
      get { return this; }
    }
    
    public bool HasCommodityId {
      get { return hasCommodityId; }
    }
    public int CommodityId {
      get { return commodityId_; }
    }
    
    public bool HasBuyResult {
      get { return hasBuyResult; }
    }
    public global::ChamberClient.BuyResponse.Types.BuyResult BuyResult {
      get { return buyResult_; }
    }
    
    public bool HasPrice {
      get { return hasPrice; }
    }
    public int Price {
      get { return price_; }
    }
    
    public bool HasClientPrice {
      get { return hasClientPrice; }
    }
    public int ClientPrice {
      get { return clientPrice_; }
    }
    
    public bool HasClientCount {
      get { return hasClientCount; }
    }
    public int ClientCount {
      get { return clientCount_; }
    }
    
    /// <summary>
    /// Only commodity id and buy result are required; a message missing either reports false,
    /// whatever the three optional fields hold.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasCommodityId) return false;
        if (!hasBuyResult) return false;
        return true;
      }
    }
    
    /// <summary>
    /// Reading SerializedSize first fills the size cache. The field_names indexes point into the
    /// alphabetically sorted names array, so commodity_id is index 3 and buy_result is index 0,
    /// while fields are still written in number order 1 to 5.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _buyResponseFieldNames;
      if (hasCommodityId) {
        output.WriteInt32(1, field_names[3], CommodityId);
      }
      if (hasBuyResult) {
        output.WriteEnum(2, field_names[0], (int) BuyResult, BuyResult);
      }
      if (hasPrice) {
        output.WriteInt32(3, field_names[4], Price);
      }
      if (hasClientPrice) {
        output.WriteInt32(4, field_names[2], ClientPrice);
      }
      if (hasClientCount) {
        output.WriteInt32(5, field_names[1], ClientCount);
      }
    }
    
    /// <summary>
    /// Returns the cached size when present, otherwise computes and caches it through
    /// CalcSerializedSize.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        return CalcSerializedSize();
      }
    }

    /// <summary>
    /// Adds, for each present field, the size of its tag plus its varint value. For example,
    /// commodity id 5 costs 1 tag byte plus 1 value byte, 2 in all. A negative int32 is encoded as
    /// a ten-byte varint.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasCommodityId) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, CommodityId);
      }
      if (hasBuyResult) {
        size += pb::CodedOutputStream.ComputeEnumSize(2, (int) BuyResult);
      }
      if (hasPrice) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, Price);
      }
      if (hasClientPrice) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, ClientPrice);
      }
      if (hasClientCount) {
        size += pb::CodedOutputStream.ComputeInt32Size(5, ClientCount);
      }
      memoizedSerializedSize = size;
      return size;
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in only the present fields, matching Equals, which
    /// ignores the values of absent fields.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasCommodityId) hash ^= commodityId_.GetHashCode();
      if (hasBuyResult) hash ^= buyResult_.GetHashCode();
      if (hasPrice) hash ^= price_.GetHashCode();
      if (hasClientPrice) hash ^= clientPrice_.GetHashCode();
      if (hasClientCount) hash ^= clientCount_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two messages are equal only when every field has the same presence flag and every present
    /// field has the same value; null or another type gives false.
    /// </summary>
    public override bool Equals(object obj) {
      BuyResponse other = obj as BuyResponse;
      if (other == null) return false;
      if (hasCommodityId != other.hasCommodityId || (hasCommodityId && !commodityId_.Equals(other.commodityId_))) return false;
      if (hasBuyResult != other.hasBuyResult || (hasBuyResult && !buyResult_.Equals(other.buyResult_))) return false;
      if (hasPrice != other.hasPrice || (hasPrice && !price_.Equals(other.price_))) return false;
      if (hasClientPrice != other.hasClientPrice || (hasClientPrice && !clientPrice_.Equals(other.clientPrice_))) return false;
      if (hasClientCount != other.hasClientCount || (hasClientCount && !clientCount_.Equals(other.clientCount_))) return false;
      return true;
    }
    
    /// <summary>
    /// Each field is printed under its wire-format name, with its presence flag passed along with
    /// the value.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodity_id", hasCommodityId, commodityId_, writer);
      PrintField("buy_result", hasBuyResult, buyResult_, writer);
      PrintField("price", hasPrice, price_, writer);
      PrintField("client_price", hasClientPrice, clientPrice_, writer);
      PrintField("client_count", hasClientCount, clientCount_, writer);
    }
    #region MessageLite Methods
    /// <summary>
    /// Every ParseFrom overload builds a fresh Builder, merges the whole input into it, and
    /// finishes with BuildParsed; the overloads taking a registry pass it on to unknown-field
    /// parsing.
    /// </summary>
    public static BuyResponse ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static BuyResponse ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static BuyResponse ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static BuyResponse ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static BuyResponse ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static BuyResponse ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads one length-prefixed message from the stream instead of consuming the stream to its
    /// end.
    /// </summary>
    public static BuyResponse ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static BuyResponse ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static BuyResponse ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static BuyResponse ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    
    /// <summary>
    /// Returns the same object unchanged; read-only state is tracked by the Builder's
    /// resultIsReadOnly flag, not by the message itself.
    /// </summary>
    private BuyResponse MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Wraps this message in a builder without copying it; the copy happens on the builder's first
    /// change.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(BuyResponse prototype) {
      return new Builder(prototype);
    }

    /// <summary>
    /// Builds messages copy-on-write: while resultIsReadOnly is true, result may be the default
    /// instance, a prototype or an already built message, so every mutating member calls
    /// PrepareBuilder before touching it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<BuyResponse, Builder> {
      private bool resultIsReadOnly;
      private BuyResponse result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(BuyResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Swaps a shared result for a private copy. The flag is cleared before MergeFrom(original)
      /// because that merge calls PrepareBuilder again, and with the flag false the inner call
      /// returns at once instead of copying again. When original is the default instance, the merge
      /// returns early and the copy stays empty.
      /// </summary>
      private BuyResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          BuyResponse original = result;
          result = new BuyResponse();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      /// <summary>
      /// Reads the current result without forcing a copy.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Forces a private copy, because callers of this property may change the returned message.
      /// </summary>
      protected override BuyResponse MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Goes back to the shared default without allocating anything; the next setter makes the
      /// copy.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// A read-only result can be shared by both builders, since each one copies before writing. A
      /// private result is copied field by field, so the two builders never mutate one message.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override BuyResponse DefaultInstanceForType {
        get { return global::ChamberClient.BuyResponse.DefaultInstance; }
      }
      
      /// <summary>
      /// Does not check IsInitialized. Setting the flag makes any later setter on this builder copy
      /// first, so the returned message stays unchanged; calling again without changes returns the
      /// same instance.
      /// </summary>
      public override BuyResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// A BuyResponse goes to the typed merge below; any other message type is handed to the base
      /// class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is BuyResponse) {
          return MergeFrom((BuyResponse) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Copies only the fields present in other, overwriting what the builder holds; absent fields
      /// keep their builder values. For example, if the builder has price 10 and other has only
      /// client price 12, the result has price 10 and client price 12.
      /// </summary>
      public override Builder MergeFrom(BuyResponse other) {
        if (other == global::ChamberClient.BuyResponse.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasCommodityId) {
          CommodityId = other.CommodityId;
        }
        if (other.HasBuyResult) {
          BuyResult = other.BuyResult;
        }
        if (other.HasPrice) {
          Price = other.Price;
        }
        if (other.HasClientPrice) {
          ClientPrice = other.ClientPrice;
        }
        if (other.HasClientCount) {
          ClientCount = other.ClientCount;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until ReadTag returns false at the end of input. A zero tag with a field name
      /// comes from name-keyed input and is mapped to its numeric tag; a zero tag with no name is
      /// rejected as invalid. An end-group tag stops the merge early.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if(tag == 0 && field_name != null) {
            // BinarySearch needs _buyResponseFieldNames sorted by ordinal comparison, and the
            // index found is used in _buyResponseFieldTags, so both arrays must stay sorted and
            // aligned.
            int field_ordinal = global::System.Array.BinarySearch(_buyResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _buyResponseFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          // Each tag is the field number times 8 plus wire type 0 (varint): field 1 is 8, field 2
          // is 16, and so on up to field 5 at 40.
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
              // ReadInt32 reports whether a value was read, and that result becomes the presence
              // flag directly.
              result.hasCommodityId = input.ReadInt32(ref result.commodityId_);
              break;
            }
            case 16: {
              object unknown;
              // The presence flag is set only when ReadEnum reports a recognised BuyResult number;
              // otherwise hasBuyResult is left as it was.
              if(input.ReadEnum(ref result.buyResult_, out unknown)) {
                result.hasBuyResult = true;
              } else if(unknown is int) {
              }
              break;
            }
            case 24: {
              result.hasPrice = input.ReadInt32(ref result.price_);
              break;
            }
            case 32: {
              result.hasClientPrice = input.ReadInt32(ref result.clientPrice_);
              break;
            }
            case 40: {
              result.hasClientCount = input.ReadInt32(ref result.clientCount_);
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
      /// <summary>
      /// Each setter and clear method calls PrepareBuilder first, so a shared message is never
      /// written, and returns the builder so calls can be chained.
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
      
      public bool HasBuyResult {
        get { return result.hasBuyResult; }
      }
      public global::ChamberClient.BuyResponse.Types.BuyResult BuyResult {
        get { return result.BuyResult; }
        set { SetBuyResult(value); }
      }
      public Builder SetBuyResult(global::ChamberClient.BuyResponse.Types.BuyResult value) {
        PrepareBuilder();
        result.hasBuyResult = true;
        result.buyResult_ = value;
        return this;
      }
      public Builder ClearBuyResult() {
        PrepareBuilder();
        result.hasBuyResult = false;
        // Succeed is the enum's zero value, so after clearing, only HasBuyResult can tell an unset
        // result from a successful one.
        result.buyResult_ = global::ChamberClient.BuyResponse.Types.BuyResult.Succeed;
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
      
      public bool HasClientPrice {
        get { return result.hasClientPrice; }
      }
      public int ClientPrice {
        get { return result.ClientPrice; }
        set { SetClientPrice(value); }
      }
      public Builder SetClientPrice(int value) {
        PrepareBuilder();
        result.hasClientPrice = true;
        result.clientPrice_ = value;
        return this;
      }
      public Builder ClearClientPrice() {
        PrepareBuilder();
        result.hasClientPrice = false;
        result.clientPrice_ = 0;
        return this;
      }
      
      public bool HasClientCount {
        get { return result.hasClientCount; }
      }
      public int ClientCount {
        get { return result.ClientCount; }
        set { SetClientCount(value); }
      }
      public Builder SetClientCount(int value) {
        PrepareBuilder();
        result.hasClientCount = true;
        result.clientCount_ = value;
        return this;
      }
      public Builder ClearClientCount() {
        PrepareBuilder();
        result.hasClientCount = false;
        result.clientCount_ = 0;
        return this;
      }
    }
    /// <summary>
    /// Reading Kchamberproto.Descriptor runs that class's static initialisation before BuyResponse
    /// is first used; the comparison result itself is discarded.
    /// </summary>
    static BuyResponse() {
      object.ReferenceEquals(global::ChamberClient.Kchamberproto.Descriptor, null);
    }
    
    /// <summary>
    /// Kept in ordinal order for the binary search in MergeFrom; WriteTo also relies on these
    /// positions.
    /// </summary>
    private static readonly string[] _buyResponseFieldNames = new string[] { "buy_result", "client_count", "client_price", "commodity_id", "price" };
    /// <summary>
    /// Parallel to the names array: buy_result is 16, client_count is 40, client_price is 32,
    /// commodity_id is 8, and price is 24.
    /// </summary>
    private static readonly uint[] _buyResponseFieldTags = new uint[] { 16, 40, 32, 8, 24 };

    /// <summary>
    /// Holds the BuyResult status values; the first one, numbered 0, is what a cleared or never-set
    /// result reads as.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>购买结果</summary>
      public enum BuyResult {
        /// <summary>
        /// 成功
        /// </summary>
        Succeed = 0,
        /// <summary>
        /// 超出物品每日购买限制
        /// </summary>
        DailyLimit = 1,
        /// <summary>
        /// 所需货币不足
        /// </summary>
        CurrencyInsufficient = 2,
        /// <summary>
        /// 背包剩余容量不足
        /// </summary>
        PackageFull = 3,
        /// <summary>
        /// 物品价格发生变化
        /// </summary>
        PriceChanged = 4,
        /// <summary>
        /// 物品过期，没有值
        /// </summary>
        PriceTimeout = 5,
        /// <summary>
        /// 服务器配置错误
        /// </summary>
        PriceInvalid = 6,
        /// <summary>
        /// 发送新邮件失败
        /// </summary>
        AddItemFailed = 7,
        /// <summary>
        /// 数量非法
        /// </summary>
        CountInvalid = 8,
      }
    }
  }
  
}

#endregion
