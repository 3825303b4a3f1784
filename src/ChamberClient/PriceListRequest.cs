/*
 * Holds a request for prices as one repeated int32 field of commodity ids, and reads and writes it
 * in protobuf binary form. The ids live in a list that is frozen when the message is built. A
 * Builder copies a message into a fresh one before its first edit and appends ids to it. The byte
 * size is computed once and cached.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ChamberClient {

  #region Messages
  /// <summary>
  /// Asks the chamber (market) for the current price of the commodities listed.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class PriceListRequest : pb::GeneratedMessageLite<PriceListRequest, PriceListRequest.Builder> {
    private PriceListRequest() { }
    private static readonly PriceListRequest defaultInstance = new PriceListRequest().MakeReadOnly();
    /// <summary>
    /// With only one name the binary search is trivial; its tag 8 is field 1 shifted left three
    /// bits with varint wire type 0.
    /// </summary>
    private static readonly string[] _priceListRequestFieldNames = new string[] { "commodity_ids" };
    private static readonly uint[] _priceListRequestFieldTags = new uint[] { 8 };
    public static PriceListRequest DefaultInstance {
      get { return defaultInstance; }
    }
    public override PriceListRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override PriceListRequest ThisMessage {
      get { return this; }
    }
    static PriceListRequest() {
      // Touching Descriptor runs its type's static setup first; the result is unused.
      object.ReferenceEquals(Kchamberproto.Descriptor, null);
    }

    public const int CommodityIdsFieldNumber = 1;
    /// <summary>
    /// Starts empty; ids keep the order they were added or read in, and duplicates are kept.
    /// </summary>
    private pbc::PopsicleList<int> commodityIds_ = new pbc::PopsicleList<int>();
    public scg::IList<int> CommodityIdsList {
      get { return commodityIds_; }
    }
    public int CommodityIdsCount {
      get { return commodityIds_.Count; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      CalcSerializedSize();
      string[] field_names = _priceListRequestFieldNames;
      // An empty list writes nothing; otherwise each id is written with its own tag, which is what
      // the size below counts.
      if (commodityIds_.Count > 0) {
        output.WriteInt32Array(1, field_names[0], commodityIds_);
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
      // Each id costs a tag byte plus its varint: ids 3, 200 and 7 give 2 + 3 + 2 = 7 bytes. An
      // empty list sizes to 0, which is cached like any other value.
      foreach (int element in commodityIds_) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, element);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodity_ids", commodityIds_, writer);
    }

    public static PriceListRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static PriceListRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    private PriceListRequest MakeReadOnly() {
      // Freezing the list is what makes the built message immutable; the builder copies it before
      // any further change.
      commodityIds_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(PriceListRequest prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<PriceListRequest, Builder> {
      private bool resultIsReadOnly;
      private PriceListRequest result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(PriceListRequest cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      private PriceListRequest PrepareBuilder() {
        if (resultIsReadOnly) {
          PriceListRequest original = result;
          result = new PriceListRequest();
          // The flag is cleared before MergeFrom, which itself calls PrepareBuilder, so the nested
          // call returns at once.
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override PriceListRequest MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      public override Builder Clone() {
        // Only a result still being edited needs copying; a read-only one is shared.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override PriceListRequest DefaultInstanceForType {
        get { return PriceListRequest.DefaultInstance; }
      }
      public override PriceListRequest BuildPartial() {
        // Marks the result read-only and freezes its list; the builder keeps the reference, so a
        // later edit starts a new copy.
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(PriceListRequest other) {
        if (other == PriceListRequest.DefaultInstance) return this;
        PrepareBuilder();
        // Merging appends rather than replaces: a builder holding ids [1, 2] merged with [3] ends
        // with [1, 2, 3]. The default message is skipped because it has no ids.
        if (other.commodityIds_.Count != 0) {
          result.commodityIds_.Add(other.commodityIds_);
        }
        return this;
      }
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Name-keyed input arrives with tag 0; the name is turned into its tag, and unknown
          // names go to the unknown-field handler.
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_priceListRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _priceListRequestFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A bare tag 0 is malformed input.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // Ends parsing when this message is read as a group.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // Adds the values read for tag 8 after the ids already in the list.
              input.ReadInt32Array(tag, field_name, result.commodityIds_);
              break;
            }
          }
        }
        return this;
      }

      public int CommodityIdsCount {
        get { return result.CommodityIdsCount; }
      }
      public Builder AddCommodityIds(int value) {
        // Copies a read-only result first, then appends; nothing is deduplicated.
        PrepareBuilder();
        result.commodityIds_.Add(value);
        return this;
      }
      public Builder AddRangeCommodityIds(scg::IEnumerable<int> values) {
        PrepareBuilder();
        result.commodityIds_.Add(values);
        return this;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
