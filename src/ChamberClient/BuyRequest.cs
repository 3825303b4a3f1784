/*
 * Holds one buy order as three optional int32 fields: commodity id, price and count. Each field is
 * paired with a flag that records whether it was set, and the message reads and writes them in
 * protobuf binary form. A message is immutable once built, and all changes go through its Builder,
 * which copies a message before its first edit. Parsing runs through the Builder's stream
 * MergeFrom, and writing runs through WriteTo, whose byte size is computed once and cached.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ChamberClient {

  #region Messages
  /// <summary>
  /// Buys count stacks of a chamber commodity at the price the client was shown.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class BuyRequest : pb::GeneratedMessageLite<BuyRequest, BuyRequest.Builder> {
    private BuyRequest() { }
    private static readonly BuyRequest defaultInstance = new BuyRequest().MakeReadOnly();
    /// <summary>
    /// Names are sorted in ordinal order for the binary search in MergeFrom, and each tag sits at
    /// its name's index. A tag is the field number shifted left three bits with wire type 0 for
    /// varints, so price, field 2, is 16.
    /// </summary>
    private static readonly string[] _buyRequestFieldNames = new string[] { "commodity_id", "count", "price" };
    private static readonly uint[] _buyRequestFieldTags = new uint[] { 8, 24, 16 };
    public static BuyRequest DefaultInstance {
      get { return defaultInstance; }
    }
    public override BuyRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override BuyRequest ThisMessage {
      get { return this; }
    }
    static BuyRequest() {
      // Reading Descriptor runs the static setup of its type before any message of this class is
      // used; the comparison result is discarded.
      object.ReferenceEquals(Kchamberproto.Descriptor, null);
    }

    public const int CommodityIdFieldNumber = 1;
    /// <summary>
    /// Each has-flag marks its field as set; an unset field reads as 0 and is never written.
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

    public const int CountFieldNumber = 3;
    private bool hasCount;
    private int count_;
    public bool HasCount {
      get { return hasCount; }
    }
    public int Count {
      get { return count_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      // Fills the cached size before writing. Fields are written in field-number order, so their
      // names are picked by sorted index.
      CalcSerializedSize();
      string[] field_names = _buyRequestFieldNames;
      if (hasCommodityId) {
        output.WriteInt32(1, field_names[0], CommodityId);
      }
      if (hasPrice) {
        output.WriteInt32(2, field_names[2], Price);
      }
      if (hasCount) {
        output.WriteInt32(3, field_names[1], Count);
      }
    }

    /// <summary>
    /// -1 means not yet computed; 0 is a real size, for a message with nothing set.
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
      // Each set field costs one tag byte plus its varint: id 5, price 300 and count 2 give 2 + 3
      // + 2 = 7 bytes. A negative value takes ten varint bytes.
      if (hasCommodityId) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, CommodityId);
      }
      if (hasPrice) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Price);
      }
      if (hasCount) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, Count);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodity_id", hasCommodityId, commodityId_, writer);
      PrintField("price", hasPrice, price_, writer);
      PrintField("count", hasCount, count_, writer);
    }

    public static BuyRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static BuyRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    private BuyRequest MakeReadOnly() {
      // Scalar fields need no freezing, so the message is returned as is.
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(BuyRequest prototype) {
      return new Builder(prototype);
    }

    /// <summary>
    /// Builds messages copy-on-write: result starts as a shared read-only message, such as
    /// DefaultInstance, and is copied only when a change is first made.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<BuyRequest, Builder> {
      private bool resultIsReadOnly;
      private BuyRequest result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(BuyRequest cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      private BuyRequest PrepareBuilder() {
        if (resultIsReadOnly) {
          BuyRequest original = result;
          result = new BuyRequest();
          // The flag is cleared before MergeFrom because MergeFrom calls PrepareBuilder again; in
          // the other order that would copy again without end.
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override BuyRequest MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      public override Builder Clone() {
        // A read-only result can be shared by the clone; a result still being edited is copied so
        // the two builders stay apart.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override BuyRequest DefaultInstanceForType {
        get { return BuyRequest.DefaultInstance; }
      }
      public override BuyRequest BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        // The builder keeps the same reference but marks it read-only, so a later setter copies it
        // first and the built message stays unchanged.
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(BuyRequest other) {
        // Merging the empty default changes nothing; skipping it also ends the merge that
        // PrepareBuilder starts on a fresh builder.
        if (other == BuyRequest.DefaultInstance) return this;
        PrepareBuilder();
        // Only fields set in other overwrite: merging price 7 into a builder with price 5 and
        // count 2 gives price 7 and count 2.
        if (other.HasCommodityId) {
          CommodityId = other.CommodityId;
        }
        if (other.HasPrice) {
          Price = other.Price;
        }
        if (other.HasCount) {
          Count = other.Count;
        }
        return this;
      }
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Input that names fields instead of tagging them reports tag 0 plus a name. The name is
          // mapped to its tag, and unknown names are handed to the unknown-field handler.
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_buyRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _buyRequestFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // Tag 0 with no name is not a valid field.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is read as a group inside another.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // A repeated field number overwrites, so the last value read wins; the has-flag
              // comes from ReadInt32's result.
              result.hasCommodityId = input.ReadInt32(ref result.commodityId_);
              break;
            }
            case 16: {
              result.hasPrice = input.ReadInt32(ref result.price_);
              break;
            }
            case 24: {
              result.hasCount = input.ReadInt32(ref result.count_);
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
        // Each setter copies a read-only result first, so a built message is never changed.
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

      public bool HasCount {
        get { return result.hasCount; }
      }
      public int Count {
        get { return result.Count; }
        set { SetCount(value); }
      }
      public Builder SetCount(int value) {
        PrepareBuilder();
        result.hasCount = true;
        result.count_ = value;
        return this;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
