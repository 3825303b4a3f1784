/*
 * Builds and reads a listing request with four optional values, an unsigned id plus a signed type,
 * price per unit and count, in protobuf wire format. Reading runs ParseFrom, a new Builder, the
 * stream MergeFrom, then BuildParsed. Writing runs WriteTo, which fills the cached size first and
 * then emits set fields in field-number order. The nested Builder shares a message until its first
 * change, edits a private copy after that, and BuildPartial returns the copy and marks the Builder
 * read-only again.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  #region Messages
  /// <summary>
  /// Puts an item (type 0, id its index) or a pet (type 1, id the pet) up for sale on the exchange.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class PublishCommodityRequest : pb::GeneratedMessageLite<PublishCommodityRequest, PublishCommodityRequest.Builder> {
    private PublishCommodityRequest() { }
    private static readonly PublishCommodityRequest defaultInstance = new PublishCommodityRequest().MakeReadOnly();
    /// <summary>
    /// Kept in ordinal order for binary search, so an index is not a field number. For example,
    /// "num" is index 1 but field 4, and "type" is index 3 but field 2. WriteTo picks names by
    /// these indexes.
    /// </summary>
    private static readonly string[] _publishCommodityRequestFieldNames = new string[] { "id", "num", "price_per_unit", "type" };
    /// <summary>
    /// Follows the name order: id→8, num→32, price_per_unit→24, type→16. Each tag is the field
    /// number times eight, with varint wire type 0.
    /// </summary>
    private static readonly uint[] _publishCommodityRequestFieldTags = new uint[] { 8, 32, 24, 16 };
    public static PublishCommodityRequest DefaultInstance {
      get { return defaultInstance; }
    }
    public override PublishCommodityRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override PublishCommodityRequest ThisMessage {
      get { return this; }
    }
    /// <summary>
    /// Reading Kexchangeproto.Descriptor forces that type's static initialisation before this
    /// message is first used, and the comparison result is discarded.
    /// </summary>
    static PublishCommodityRequest() {
      object.ReferenceEquals(Kexchangeproto.Descriptor, null);
    }

    public const int IdFieldNumber = 1;
    private bool hasId;
    /// <summary>
    /// The only unsigned field. It is sized and written as UInt32, so it never takes the ten-byte
    /// form negative ints get and needs at most five bytes.
    /// </summary>
    private uint id_;
    public bool HasId {
      get { return hasId; }
    }
    public uint Id {
      get { return id_; }
    }

    public const int TypeFieldNumber = 2;
    private bool hasType;
    /// <summary>
    /// Stored as any int the Builder or parser supplies. Nothing in this type checks it against
    /// particular values.
    /// </summary>
    private int type_;
    public bool HasType {
      get { return hasType; }
    }
    public int Type {
      get { return type_; }
    }

    public const int PricePerUnitFieldNumber = 3;
    private bool hasPricePerUnit;
    private int pricePerUnit_;
    public bool HasPricePerUnit {
      get { return hasPricePerUnit; }
    }
    public int PricePerUnit {
      get { return pricePerUnit_; }
    }

    public const int NumFieldNumber = 4;
    private bool hasNum;
    private int num_;
    public bool HasNum {
      get { return hasNum; }
    }
    public int Num {
      get { return num_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Emits fields in field-number order, id, type, price_per_unit, num, and looks up each name by
    /// its sorted index. Unset fields are skipped.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      CalcSerializedSize();
      string[] field_names = _publishCommodityRequestFieldNames;
      if (hasId) {
        output.WriteUInt32(1, field_names[0], Id);
      }
      if (hasType) {
        output.WriteInt32(2, field_names[3], Type);
      }
      if (hasPricePerUnit) {
        output.WriteInt32(3, field_names[2], PricePerUnit);
      }
      if (hasNum) {
        output.WriteInt32(4, field_names[1], Num);
      }
    }

    /// <summary>
    /// Byte size cache, holding -1 until it is computed.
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
    /// For example, with Id 3, Type 1, PricePerUnit 150 and Num 2 all set, the size is 2 + 2 +
    /// (1+2) + 2 = 9 bytes. A negative PricePerUnit would take 11 bytes instead of 3.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      size = 0;
      if (hasId) {
        size += pb::CodedOutputStream.ComputeUInt32Size(1, Id);
      }
      if (hasType) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Type);
      }
      if (hasPricePerUnit) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, PricePerUnit);
      }
      if (hasNum) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, Num);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("price_per_unit", hasPricePerUnit, pricePerUnit_, writer);
      PrintField("num", hasNum, num_, writer);
    }

    /// <summary>
    /// A zero tag in the data leads to InvalidProtocolBufferException. Absent fields stay unset,
    /// because IsInitialized is always true.
    /// </summary>
    public static PublishCommodityRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static PublishCommodityRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    private PublishCommodityRequest MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(PublishCommodityRequest prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<PublishCommodityRequest, Builder> {
      private bool resultIsReadOnly;
      private PublishCommodityRequest result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(PublishCommodityRequest cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// On the first change after construction, Clear or BuildPartial, swaps a shared message for
      /// a new one and merges its set fields in. The flag is cleared first so the setters used by
      /// MergeFrom do not copy again.
      /// </summary>
      private PublishCommodityRequest PrepareBuilder() {
        if (resultIsReadOnly) {
          PublishCommodityRequest original = result;
          result = new PublishCommodityRequest();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override PublishCommodityRequest MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// A read-only Builder can share its message with the clone. An editable one is copied, so
      /// the two Builders stay independent.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override PublishCommodityRequest DefaultInstanceForType {
        get { return PublishCommodityRequest.DefaultInstance; }
      }
      /// <summary>
      /// Returns the message and marks it shared. Any later setter on this Builder then works on a
      /// fresh copy and leaves the returned message as it was.
      /// </summary>
      public override PublishCommodityRequest BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      /// <summary>
      /// Each field set on other is copied through its property setter, overwriting this Builder's
      /// value. Unset fields in other leave existing values untouched.
      /// </summary>
      public override Builder MergeFrom(PublishCommodityRequest other) {
        if (other == PublishCommodityRequest.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasPricePerUnit) {
          PricePerUnit = other.PricePerUnit;
        }
        if (other.HasNum) {
          Num = other.Num;
        }
        return this;
      }
      /// <summary>
      /// Named fields with tag 0 are mapped through the sorted name array; for example
      /// "price_per_unit" is found at index 2, becomes tag 24 and is read into pricePerUnit_.
      /// Unknown names or numbers go to ParseUnknownField, an end-group tag returns early, and a
      /// bare 0 throws.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_publishCommodityRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _publishCommodityRequestFieldTags[field_ordinal];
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
              // Tag 8 is read as UInt32 to match the unsigned field. The return value becomes the
              // has flag, and a repeated field keeps the last value.
              result.hasId = input.ReadUInt32(ref result.id_);
              break;
            }
            case 16: {
              result.hasType = input.ReadInt32(ref result.type_);
              break;
            }
            case 24: {
              result.hasPricePerUnit = input.ReadInt32(ref result.pricePerUnit_);
              break;
            }
            case 32: {
              result.hasNum = input.ReadInt32(ref result.num_);
              break;
            }
          }
        }
        return this;
      }

      public bool HasId {
        get { return result.hasId; }
      }
      public uint Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      /// <summary>
      /// Marks id present even for 0, so that 0 is serialised, and returns this Builder for
      /// chaining.
      /// </summary>
      public Builder SetId(uint value) {
        PrepareBuilder();
        result.hasId = true;
        result.id_ = value;
        return this;
      }

      public bool HasType {
        get { return result.hasType; }
      }
      public int Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      public Builder SetType(int value) {
        PrepareBuilder();
        result.hasType = true;
        result.type_ = value;
        return this;
      }

      public bool HasPricePerUnit {
        get { return result.hasPricePerUnit; }
      }
      public int PricePerUnit {
        get { return result.PricePerUnit; }
        set { SetPricePerUnit(value); }
      }
      public Builder SetPricePerUnit(int value) {
        PrepareBuilder();
        result.hasPricePerUnit = true;
        result.pricePerUnit_ = value;
        return this;
      }

      public bool HasNum {
        get { return result.hasNum; }
      }
      public int Num {
        get { return result.Num; }
        set { SetNum(value); }
      }
      /// <summary>
      /// There is no range check: a Num of 0 or below is stored, marked present, and written like
      /// any other value.
      /// </summary>
      public Builder SetNum(int value) {
        PrepareBuilder();
        result.hasNum = true;
        result.num_ = value;
        return this;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
