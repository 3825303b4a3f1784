/*
 * Protocol Buffers message for the exchange client that carries one optional int32, commodity_id,
 * as field 1, with a nested Builder that creates and fills instances. A built message is not
 * changed again. Parsing and setters work through the Builder, which shares a prototype until its
 * first change and then copies it into a private instance. Serialization writes only fields whose
 * has-flag is set and caches the computed byte size. Parsing accepts both numeric wire tags and
 * field names, and maps names to tags through a sorted name table.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  #region Messages
  /// <summary>
  /// Adds a commodity to the favorites or removes it (the message id tells which).
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class AddOrRemoveFavoriteCommodityRequest : pb::GeneratedMessageLite<AddOrRemoveFavoriteCommodityRequest, AddOrRemoveFavoriteCommodityRequest.Builder> {
    private AddOrRemoveFavoriteCommodityRequest() { }
    /// <summary>
    /// Shared empty message that every new Builder starts from and that MergeFrom treats as having
    /// nothing to copy.
    /// </summary>
    private static readonly AddOrRemoveFavoriteCommodityRequest defaultInstance = new AddOrRemoveFavoriteCommodityRequest().MakeReadOnly();
    /// <summary>
    /// Names are kept in ordinal order because MergeFrom looks them up with Array.BinarySearch, and
    /// each position matches the tag at the same position in the tag array.
    /// </summary>
    private static readonly string[] _addOrRemoveFavoriteCommodityRequestFieldNames = new string[] { "commodity_id" };
    /// <summary>
    /// Tag 8 is (1 &lt;&lt; 3) | 0: field number 1 shifted left by three, combined with wire type 0
    /// (varint).
    /// </summary>
    private static readonly uint[] _addOrRemoveFavoriteCommodityRequestFieldTags = new uint[] { 8 };
    public static AddOrRemoveFavoriteCommodityRequest DefaultInstance {
      get { return defaultInstance; }
    }
    public override AddOrRemoveFavoriteCommodityRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override AddOrRemoveFavoriteCommodityRequest ThisMessage {
      get { return this; }
    }
    static AddOrRemoveFavoriteCommodityRequest() {
      // Reading Kexchangeproto.Descriptor makes that type's initializer run before this message is
      // first used; the comparison result is discarded.
      object.ReferenceEquals(Kexchangeproto.Descriptor, null);
    }

    public const int CommodityIdFieldNumber = 1;
    /// <summary>
    /// The has-flag separates an unset field from one set to 0; only set fields are written,
    /// counted, printed as present and merged.
    /// </summary>
    private bool hasCommodityId;
    private int commodityId_;
    public bool HasCommodityId {
      get { return hasCommodityId; }
    }
    public int CommodityId {
      get { return commodityId_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      // Called to fill memoizedSerializedSize; the returned size is not needed for writing.
      CalcSerializedSize();
      string[] field_names = _addOrRemoveFavoriteCommodityRequestFieldNames;
      if (hasCommodityId) {
        output.WriteInt32(1, field_names[0], CommodityId);
      }
    }

    /// <summary>
    /// -1 marks the size as not yet computed; any other value is returned unchanged by later calls.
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
      if (hasCommodityId) {
        // Example: commodity id 300 takes one tag byte plus a two-byte varint, so the size is 3; a
        // negative id takes ten bytes for the value.
        size += pb::CodedOutputStream.ComputeInt32Size(1, CommodityId);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodity_id", hasCommodityId, commodityId_, writer);
    }

    public static AddOrRemoveFavoriteCommodityRequest ParseFrom(pb::ByteString data) {
      // Both overloads merge the bytes into a new Builder and build from it, so a field missing
      // from the input keeps its default with its has-flag false.
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static AddOrRemoveFavoriteCommodityRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    private AddOrRemoveFavoriteCommodityRequest MakeReadOnly() {
      // Nothing is frozen here; read-only behaviour comes from the Builder's resultIsReadOnly
      // flag, not from the message.
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(AddOrRemoveFavoriteCommodityRequest prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<AddOrRemoveFavoriteCommodityRequest, Builder> {
      /// <summary>
      /// True while result may be shared (the default instance, a prototype or an already built
      /// message), in which case it must not be written to.
      /// </summary>
      private bool resultIsReadOnly;
      private AddOrRemoveFavoriteCommodityRequest result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(AddOrRemoveFavoriteCommodityRequest cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Copy-on-write: the first change replaces a shared result with a new instance and copies
      /// the old one's set fields into it, so messages already handed out stay unchanged.
      /// </summary>
      private AddOrRemoveFavoriteCommodityRequest PrepareBuilder() {
        if (resultIsReadOnly) {
          AddOrRemoveFavoriteCommodityRequest original = result;
          result = new AddOrRemoveFavoriteCommodityRequest();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override AddOrRemoveFavoriteCommodityRequest MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      public override Builder Clone() {
        // A read-only result can be shared by the clone, but a private one must be copied so the
        // two builders never change the same object.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override AddOrRemoveFavoriteCommodityRequest DefaultInstanceForType {
        get { return AddOrRemoveFavoriteCommodityRequest.DefaultInstance; }
      }
      /// <summary>
      /// Marks result as shared and returns it, so a later change on this builder copies it first
      /// instead of altering the returned message.
      /// </summary>
      public override AddOrRemoveFavoriteCommodityRequest BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(AddOrRemoveFavoriteCommodityRequest other) {
        // Reference comparison skips the default instance, which has no fields set.
        if (other == AddOrRemoveFavoriteCommodityRequest.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasCommodityId) {
          CommodityId = other.CommodityId;
        }
        return this;
      }
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        // ReadTag returns false at the end of input, which ends the loop normally.
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name comes from name-based input: the name is mapped to its numeric
          // tag, and an unknown name is handed to ParseUnknownField and skipped.
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_addOrRemoveFavoriteCommodityRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _addOrRemoveFavoriteCommodityRequestFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag without a name cannot be a field, so parsing stops with an exception.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is nested as a group; any other
              // unrecognised tag is consumed by ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // ReadInt32 fills the field through ref, and its return value becomes the has-flag.
              result.hasCommodityId = input.ReadInt32(ref result.commodityId_);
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
      /// Marks the field present even when value is 0, so 0 is still written on the wire.
      /// </summary>
      public Builder SetCommodityId(int value) {
        PrepareBuilder();
        result.hasCommodityId = true;
        result.commodityId_ = value;
        return this;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
