/*
 * Holds an unsigned id and an int32 type for a query about publishing a commodity, and reads and
 * writes them in the protocol buffer wire format. The message and its nested Builder share one
 * lifecycle. The builder works on a copy of the shared DefaultInstance, fills fields through
 * setters or parsing, and freezes the result on BuildPartial. Each field has its own has-flag, so
 * either may be absent. WriteTo, the size calculation, PrintTo and MergeFrom all skip a field
 * whose flag is clear.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  #region Messages
  /// <summary>
  /// Asks what publishing an item (type 0) or pet (type 1) would cost and fetch.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class QueryPublishCommodityInfoRequest : pb::GeneratedMessageLite<QueryPublishCommodityInfoRequest, QueryPublishCommodityInfoRequest.Builder> {
    private QueryPublishCommodityInfoRequest() { }
    private static readonly QueryPublishCommodityInfoRequest defaultInstance = new QueryPublishCommodityInfoRequest().MakeReadOnly();
    /// <summary>
    /// The names are sorted ordinally ("id" before "type"), with matching tags. 8 is field 1 and 16
    /// is field 2, both varints: field number times eight plus wire type 0.
    /// </summary>
    private static readonly string[] _queryPublishCommodityInfoRequestFieldNames = new string[] { "id", "type" };
    private static readonly uint[] _queryPublishCommodityInfoRequestFieldTags = new uint[] { 8, 16 };
    public static QueryPublishCommodityInfoRequest DefaultInstance {
      get { return defaultInstance; }
    }
    public override QueryPublishCommodityInfoRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override QueryPublishCommodityInfoRequest ThisMessage {
      get { return this; }
    }
    static QueryPublishCommodityInfoRequest() {
      object.ReferenceEquals(Kexchangeproto.Descriptor, null);
    }

    public const int IdFieldNumber = 1;
    private bool hasId;
    /// <summary>
    /// Stored as uint and written with WriteUInt32, so ids above int.MaxValue still encode in at
    /// most five bytes.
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
    private int type_;
    public bool HasType {
      get { return hasType; }
    }
    public int Type {
      get { return type_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      // Computes and caches the size before the fields go out. The fields are then written in
      // field-number order.
      CalcSerializedSize();
      string[] field_names = _queryPublishCommodityInfoRequestFieldNames;
      if (hasId) {
        output.WriteUInt32(1, field_names[0], Id);
      }
      if (hasType) {
        output.WriteInt32(2, field_names[1], Type);
      }
    }

    /// <summary>
    /// Cache for the encoded size. -1 marks it unset, and only CalcSerializedSize ever assigns it.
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
      if (hasId) {
        // Example: an Id of 300 needs a one-byte tag and a two-byte varint, 3 bytes. With a Type
        // of 1 adding 2 more, the cached size is 5.
        size += pb::CodedOutputStream.ComputeUInt32Size(1, Id);
      }
      if (hasType) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Type);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("type", hasType, type_, writer);
    }

    public static QueryPublishCommodityInfoRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static QueryPublishCommodityInfoRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    /// <summary>
    /// Nothing to freeze here, since there are no repeated fields. Immutability comes from the
    /// builder setting resultIsReadOnly and copying before any later change.
    /// </summary>
    private QueryPublishCommodityInfoRequest MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QueryPublishCommodityInfoRequest prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<QueryPublishCommodityInfoRequest, Builder> {
      private bool resultIsReadOnly;
      private QueryPublishCommodityInfoRequest result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Shares the given message without copying. Because the flag is true, the first change
      /// copies it, so the prototype passed to CreateBuilder or ToBuilder is never altered.
      /// </summary>
      internal Builder(QueryPublishCommodityInfoRequest cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      private QueryPublishCommodityInfoRequest PrepareBuilder() {
        if (resultIsReadOnly) {
          QueryPublishCommodityInfoRequest original = result;
          result = new QueryPublishCommodityInfoRequest();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override QueryPublishCommodityInfoRequest MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      /// <summary>
      /// Points back at the shared default without allocating. A later setter copies it before
      /// writing.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// A frozen result can be shared by both builders. An unfrozen one is copied through
      /// MergeFrom, so the two builders never write to the same instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override QueryPublishCommodityInfoRequest DefaultInstanceForType {
        get { return QueryPublishCommodityInfoRequest.DefaultInstance; }
      }
      public override QueryPublishCommodityInfoRequest BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(QueryPublishCommodityInfoRequest other) {
        if (other == QueryPublishCommodityInfoRequest.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasId) {
          // Assigning through the property calls SetId, which sets the has-flag. A copied field
          // therefore stays marked present even when its value is 0.
          Id = other.Id;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        return this;
      }
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_queryPublishCommodityInfoRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _queryPublishCommodityInfoRequestFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            // A zero tag with no field name cannot be a valid field key, so parsing stops with
            // InvalidTag.
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag returns control to a caller reading an enclosing group. Any other
              // unmatched tag, such as a field this type does not know, is handed to
              // ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              result.hasId = input.ReadUInt32(ref result.id_);
              break;
            }
            case 16: {
              // Only a successful read sets hasType. A later occurrence of tag 16 overwrites the
              // earlier value.
              result.hasType = input.ReadInt32(ref result.type_);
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
      /// <summary>
      /// Marks Type present even for 0, so WriteTo emits the field rather than skipping it.
      /// </summary>
      public Builder SetType(int value) {
        PrepareBuilder();
        result.hasType = true;
        result.type_ = value;
        return this;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
