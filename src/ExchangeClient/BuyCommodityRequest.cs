/*
 * Holds a purchase request made of two optional 32-bit integers, a commodity id and a count, and
 * converts it to and from the protobuf wire format. Instances expose only getters, and every
 * change goes through the nested Builder. The Builder starts out sharing an existing message and
 * copies it into a private instance on its first write. BuildPartial hands that instance back and
 * marks the Builder read-only again. Parsing runs ParseFrom, then a new Builder, then the stream
 * MergeFrom, then BuildParsed. Writing runs WriteTo, which computes and caches the size before
 * emitting the set fields.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  #region Messages
  /// <summary>
  /// Buys a number of a commodity on the exchange.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class BuyCommodityRequest : pb::GeneratedMessageLite<BuyCommodityRequest, BuyCommodityRequest.Builder> {
    private BuyCommodityRequest() { }
    /// <summary>
    /// Shared empty message with both has flags false, so it serialises to zero bytes. Every new or
    /// cleared Builder starts from it, and MergeFrom treats it as having nothing to copy.
    /// </summary>
    private static readonly BuyCommodityRequest defaultInstance = new BuyCommodityRequest().MakeReadOnly();
    /// <summary>
    /// Kept in ordinal sorted order because the parser binary-searches it. The tag array below sits
    /// index for index beside these names.
    /// </summary>
    private static readonly string[] _buyCommodityRequestFieldNames = new string[] { "commodity_id", "commodity_num" };
    /// <summary>
    /// Each tag is the field number shifted left three bits, with varint wire type 0: field 1 gives
    /// 8 and field 2 gives 16.
    /// </summary>
    private static readonly uint[] _buyCommodityRequestFieldTags = new uint[] { 8, 16 };
    public static BuyCommodityRequest DefaultInstance {
      get { return defaultInstance; }
    }
    public override BuyCommodityRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override BuyCommodityRequest ThisMessage {
      get { return this; }
    }
    /// <summary>
    /// Reading Kexchangeproto.Descriptor forces that type's static initialisation before this
    /// message type is first used. The comparison result itself is discarded.
    /// </summary>
    static BuyCommodityRequest() {
      object.ReferenceEquals(Kexchangeproto.Descriptor, null);
    }

    public const int CommodityIdFieldNumber = 1;
    /// <summary>
    /// Presence flag, set only by the Builder or the parser. It decides whether the field is
    /// written, counted in the size, printed or merged, so a field left unset is never written even
    /// though its value reads as 0.
    /// </summary>
    private bool hasCommodityId;
    private int commodityId_;
    public bool HasCommodityId {
      get { return hasCommodityId; }
    }
    public int CommodityId {
      get { return commodityId_; }
    }

    public const int CommodityNumFieldNumber = 2;
    private bool hasCommodityNum;
    private int commodityNum_;
    public bool HasCommodityNum {
      get { return hasCommodityNum; }
    }
    public int CommodityNum {
      get { return commodityNum_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Writes only fields whose has flag is set, in ascending field number. The name is passed
    /// alongside each number to the output stream.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      CalcSerializedSize();
      string[] field_names = _buyCommodityRequestFieldNames;
      if (hasCommodityId) {
        output.WriteInt32(1, field_names[0], CommodityId);
      }
      if (hasCommodityNum) {
        output.WriteInt32(2, field_names[1], CommodityNum);
      }
    }

    /// <summary>
    /// A value of -1 means the size has not been computed yet. A computed 0 is a real size for a
    /// message with no fields set.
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
    /// Each set field costs one tag byte plus its varint. CommodityId 5 adds 2 bytes and 300 adds
    /// 3. A negative value adds 11, because negative int32 values are sign-extended to ten bytes.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      size = 0;
      if (hasCommodityId) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, CommodityId);
      }
      if (hasCommodityNum) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, CommodityNum);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodity_id", hasCommodityId, commodityId_, writer);
      PrintField("commodity_num", hasCommodityNum, commodityNum_, writer);
    }

    /// <summary>
    /// A zero tag in the data ends in InvalidProtocolBufferException. Absent fields simply stay
    /// unset, since IsInitialized always returns true.
    /// </summary>
    public static BuyCommodityRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static BuyCommodityRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    /// <summary>
    /// Returns the same instance unchanged. Whether a message may still change is tracked only by
    /// the Builder's resultIsReadOnly flag.
    /// </summary>
    private BuyCommodityRequest MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(BuyCommodityRequest prototype) {
      return new Builder(prototype);
    }

    /// <summary>
    /// Holds either a shared read-only message (resultIsReadOnly true) or its own private copy
    /// under edit. Every setter and merge goes through PrepareBuilder, so a shared message is not
    /// written to.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<BuyCommodityRequest, Builder> {
      private bool resultIsReadOnly;
      private BuyCommodityRequest result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(BuyCommodityRequest cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Copy-on-write step: the first change after construction, Clear or BuildPartial swaps in a
      /// new message and merges the old one's set fields into it. resultIsReadOnly is cleared
      /// before MergeFrom so that MergeFrom's own PrepareBuilder call, and the setters it uses, do
      /// not start a second copy.
      /// </summary>
      private BuyCommodityRequest PrepareBuilder() {
        if (resultIsReadOnly) {
          BuyCommodityRequest original = result;
          result = new BuyCommodityRequest();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override BuyCommodityRequest MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// A read-only Builder can let the clone share its message. An editable one must copy,
      /// otherwise both Builders would write into the same instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override BuyCommodityRequest DefaultInstanceForType {
        get { return BuyCommodityRequest.DefaultInstance; }
      }
      /// <summary>
      /// Returns the current message and switches back to read-only. The next setter on this
      /// Builder therefore copies first instead of changing the message just returned.
      /// </summary>
      public override BuyCommodityRequest BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      /// <summary>
      /// Copies only fields set on other, overwriting this Builder's values, and leaves fields
      /// other lacks untouched. The default instance has nothing set, so that case returns at once.
      /// </summary>
      public override Builder MergeFrom(BuyCommodityRequest other) {
        if (other == BuyCommodityRequest.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasCommodityId) {
          CommodityId = other.CommodityId;
        }
        if (other.HasCommodityNum) {
          CommodityNum = other.CommodityNum;
        }
        return this;
      }
      /// <summary>
      /// Loops until ReadTag returns false at the end of input. A field named with tag 0 is mapped
      /// through the sorted name array; for example "commodity_num" is index 1 and becomes tag 16.
      /// Unknown names and numbers go to ParseUnknownField, an end-group tag returns early, and a
      /// bare tag 0 throws.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_buyCommodityRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _buyCommodityRequestFieldTags[field_ordinal];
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
              // ReadInt32 fills the field and returns whether it read a value, which becomes the
              // has flag. If the same field appears twice, the later value wins.
              result.hasCommodityId = input.ReadInt32(ref result.commodityId_);
              break;
            }
            case 16: {
              result.hasCommodityNum = input.ReadInt32(ref result.commodityNum_);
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
      /// Marks the field present even when value is 0, so that 0 is then written out, unlike a
      /// field never set.
      /// </summary>
      public Builder SetCommodityId(int value) {
        PrepareBuilder();
        result.hasCommodityId = true;
        result.commodityId_ = value;
        return this;
      }

      public bool HasCommodityNum {
        get { return result.hasCommodityNum; }
      }
      public int CommodityNum {
        get { return result.CommodityNum; }
        set { SetCommodityNum(value); }
      }
      public Builder SetCommodityNum(int value) {
        PrepareBuilder();
        result.hasCommodityNum = true;
        result.commodityNum_ = value;
        return this;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
