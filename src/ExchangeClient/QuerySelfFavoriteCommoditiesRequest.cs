/*
 * Carries a page number and a commodity status as two optional int32 fields, and moves them
 * between objects and the protocol buffer wire format. Building, parsing and copying all go
 * through the nested Builder. It starts on the shared empty DefaultInstance and allocates its own
 * instance only when a field is first changed. Field names are kept in sorted order rather than
 * field-number order, so every use of the name and tag arrays must index them by that sorted
 * position, not by field number.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  #region Messages
  /// <summary>
  /// Asks for a page of the player's favorite commodities in a status.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class QuerySelfFavoriteCommoditiesRequest : pb::GeneratedMessageLite<QuerySelfFavoriteCommoditiesRequest, QuerySelfFavoriteCommoditiesRequest.Builder> {
    private QuerySelfFavoriteCommoditiesRequest() { }
    private static readonly QuerySelfFavoriteCommoditiesRequest defaultInstance = new QuerySelfFavoriteCommoditiesRequest().MakeReadOnly();
    /// <summary>
    /// Ordinal sorting puts "commodity_status" (field 2, tag 16) before "page" (field 1, tag 8).
    /// The tag array follows the same order, so an entry's index is not its field number minus one.
    /// </summary>
    private static readonly string[] _querySelfFavoriteCommoditiesRequestFieldNames = new string[] { "commodity_status", "page" };
    private static readonly uint[] _querySelfFavoriteCommoditiesRequestFieldTags = new uint[] { 16, 8 };
    public static QuerySelfFavoriteCommoditiesRequest DefaultInstance {
      get { return defaultInstance; }
    }
    public override QuerySelfFavoriteCommoditiesRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override QuerySelfFavoriteCommoditiesRequest ThisMessage {
      get { return this; }
    }
    static QuerySelfFavoriteCommoditiesRequest() {
      object.ReferenceEquals(Kexchangeproto.Descriptor, null);
    }

    public const int PageFieldNumber = 1;
    private bool hasPage;
    private int page_;
    public bool HasPage {
      get { return hasPage; }
    }
    public int Page {
      get { return page_; }
    }

    public const int CommodityStatusFieldNumber = 2;
    private bool hasCommodityStatus;
    private int commodityStatus_;
    public bool HasCommodityStatus {
      get { return hasCommodityStatus; }
    }
    public int CommodityStatus {
      get { return commodityStatus_; }
    }

    /// <summary>
    /// No field is required, so both the message and its builder report initialized even when
    /// empty.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      CalcSerializedSize();
      string[] field_names = _querySelfFavoriteCommoditiesRequestFieldNames;
      if (hasPage) {
        // Index 1 is "page" in the sorted names array, matching field 1 written here.
        output.WriteInt32(1, field_names[1], Page);
      }
      if (hasCommodityStatus) {
        output.WriteInt32(2, field_names[0], CommodityStatus);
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
      // A cached value, including 0 for a message with neither field set, is returned without
      // recomputing.
      if (size != -1) return size;
      size = 0;
      if (hasPage) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Page);
      }
      if (hasCommodityStatus) {
        // Example: a Page of 2 and a CommodityStatus of 1 each take a one-byte tag and a one-byte
        // value, so the total is 4.
        size += pb::CodedOutputStream.ComputeInt32Size(2, CommodityStatus);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("page", hasPage, page_, writer);
      PrintField("commodity_status", hasCommodityStatus, commodityStatus_, writer);
    }

    /// <summary>
    /// Parsing always starts from a new empty builder, so the bytes alone decide which has-flags
    /// end up set.
    /// </summary>
    public static QuerySelfFavoriteCommoditiesRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static QuerySelfFavoriteCommoditiesRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    private QuerySelfFavoriteCommoditiesRequest MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QuerySelfFavoriteCommoditiesRequest prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<QuerySelfFavoriteCommoditiesRequest, Builder> {
      private bool resultIsReadOnly;
      private QuerySelfFavoriteCommoditiesRequest result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(QuerySelfFavoriteCommoditiesRequest cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Returns the instance that setters and parsing write into. It copies the shared or frozen
      /// message first, so that message is never modified.
      /// </summary>
      private QuerySelfFavoriteCommoditiesRequest PrepareBuilder() {
        if (resultIsReadOnly) {
          QuerySelfFavoriteCommoditiesRequest original = result;
          result = new QuerySelfFavoriteCommoditiesRequest();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override QuerySelfFavoriteCommoditiesRequest MessageBeingBuilt {
        // Goes through PrepareBuilder, so reading it from a frozen builder triggers the copy.
        get { return PrepareBuilder(); }
      }
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      public override Builder Clone() {
        // Sharing happens only while the result is frozen. Otherwise the new builder gets its own
        // copy via MergeFrom.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override QuerySelfFavoriteCommoditiesRequest DefaultInstanceForType {
        get { return QuerySelfFavoriteCommoditiesRequest.DefaultInstance; }
      }
      /// <summary>
      /// A second call without changes returns the same instance. The flag returns to writable only
      /// when PrepareBuilder makes a new copy.
      /// </summary>
      public override QuerySelfFavoriteCommoditiesRequest BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(QuerySelfFavoriteCommoditiesRequest other) {
        if (other == QuerySelfFavoriteCommoditiesRequest.DefaultInstance) return this;
        PrepareBuilder();
        // When both messages set Page, the incoming value replaces the builder's. A field unset in
        // other leaves the builder's field as it was.
        if (other.HasPage) {
          Page = other.Page;
        }
        if (other.HasCommodityStatus) {
          CommodityStatus = other.CommodityStatus;
        }
        return this;
      }
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if (tag == 0 && field_name != null) {
            // Example: a named field "page" is found at ordinal 1, so the loop continues as if tag
            // 8 had been read. The search needs the array sorted with this same ordinal comparer.
            int field_ordinal = global::System.Array.BinarySearch(_querySelfFavoriteCommoditiesRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _querySelfFavoriteCommoditiesRequestFieldTags[field_ordinal];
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
              // Field 1 arrives under tag 8 even though it sits second in the name arrays.
              result.hasPage = input.ReadInt32(ref result.page_);
              break;
            }
            case 16: {
              // The parsed status is stored as read, with no range check on it in this message.
              result.hasCommodityStatus = input.ReadInt32(ref result.commodityStatus_);
              break;
            }
          }
        }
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

      public bool HasCommodityStatus {
        get { return result.hasCommodityStatus; }
      }
      public int CommodityStatus {
        get { return result.CommodityStatus; }
        set { SetCommodityStatus(value); }
      }
      /// <summary>
      /// The value goes into the builder's private copy made by PrepareBuilder, never into
      /// DefaultInstance or an already built message.
      /// </summary>
      public Builder SetCommodityStatus(int value) {
        PrepareBuilder();
        result.hasCommodityStatus = true;
        result.commodityStatus_ = value;
        return this;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
