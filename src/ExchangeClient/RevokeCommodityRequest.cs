/*
 * Defines the request message that carries one optional int32, commodity_id (field 1), along with
 * a Builder that creates and parses it. A finished message is never changed afterwards. The
 * Builder shares the default instance or a prototype until its first change, and at that point
 * PrepareBuilder copies the values into a new instance it can write to. Writing emits field 1 only
 * when it has been set. Reading takes either numeric tags or field names and maps each name to its
 * tag through two parallel arrays. Serialized size is computed once and then reused.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  #region Messages
  /// <summary>
  /// Takes a commodity of the player off the exchange.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class RevokeCommodityRequest : pb::GeneratedMessageLite<RevokeCommodityRequest, RevokeCommodityRequest.Builder> {
    private RevokeCommodityRequest() { }
    /// <summary>
    /// The shared empty message; every new Builder starts out pointing at it, and MergeFrom treats
    /// it as having nothing to copy.
    /// </summary>
    private static readonly RevokeCommodityRequest defaultInstance = new RevokeCommodityRequest().MakeReadOnly();
    /// <summary>
    /// Kept in ordinal order so that BinarySearch in MergeFrom works, and parallel to the tags
    /// array: entry 0 of each describes commodity_id.
    /// </summary>
    private static readonly string[] _revokeCommodityRequestFieldNames = new string[] { "commodity_id" };
    /// <summary>
    /// 8 is field 1 shifted left by three with wire type 0 (varint): (1 &lt;&lt; 3) | 0.
    /// </summary>
    private static readonly uint[] _revokeCommodityRequestFieldTags = new uint[] { 8 };
    public static RevokeCommodityRequest DefaultInstance {
      get { return defaultInstance; }
    }
    public override RevokeCommodityRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override RevokeCommodityRequest ThisMessage {
      get { return this; }
    }
    /// <summary>
    /// Reading Kexchangeproto.Descriptor runs that class's static initialization before this
    /// message is first used; the comparison result itself is thrown away.
    /// </summary>
    static RevokeCommodityRequest() {
      object.ReferenceEquals(Kexchangeproto.Descriptor, null);
    }

    public const int CommodityIdFieldNumber = 1;
    /// <summary>
    /// Tells an unset id apart from an id of 0; only a set id is written and counted in the size.
    /// </summary>
    private bool hasCommodityId;
    private int commodityId_;
    public bool HasCommodityId {
      get { return hasCommodityId; }
    }
    public int CommodityId {
      get { return commodityId_; }
    }

    /// <summary>
    /// Always true because the message has no required field to check.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      // Fills the memoized size before writing, so a later SerializedSize call returns it without
      // recomputing.
      CalcSerializedSize();
      string[] field_names = _revokeCommodityRequestFieldNames;
      if (hasCommodityId) {
        output.WriteInt32(1, field_names[0], CommodityId);
      }
    }

    /// <summary>
    /// -1 means not computed yet. A Builder changes only a fresh copy, never a built message, so
    /// the cached value stays correct.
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
        // Tag byte plus varint: CommodityId 5 gives 1 + 1 = 2 bytes, and a negative id takes 1 +
        // 10 = 11.
        size += pb::CodedOutputStream.ComputeInt32Size(1, CommodityId);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodity_id", hasCommodityId, commodityId_, writer);
    }

    public static RevokeCommodityRequest ParseFrom(pb::ByteString data) {
      // The fresh Builder first copies the empty default, merges the bytes into it and builds;
      // fields missing from the data stay unset.
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static RevokeCommodityRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    /// <summary>
    /// Returns the same instance unchanged; whether it may still change is tracked only by the
    /// owning Builder's resultIsReadOnly flag.
    /// </summary>
    private RevokeCommodityRequest MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(RevokeCommodityRequest prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<RevokeCommodityRequest, Builder> {
      /// <summary>
      /// True while result is shared (the default, a prototype or an already built message) and
      /// must be copied before any write.
      /// </summary>
      private bool resultIsReadOnly;
      private RevokeCommodityRequest result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(RevokeCommodityRequest cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Copy-on-write: the flag is cleared before MergeFrom(original), because MergeFrom calls
      /// PrepareBuilder again and would otherwise loop forever.
      /// </summary>
      private RevokeCommodityRequest PrepareBuilder() {
        if (resultIsReadOnly) {
          RevokeCommodityRequest original = result;
          result = new RevokeCommodityRequest();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override RevokeCommodityRequest MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      /// <summary>
      /// Points back at the shared default instead of clearing fields, so a message built earlier
      /// keeps its values.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// A shared result can be shared again; a result still being edited is copied into a new
      /// Builder so that the two builders don't write into one instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override RevokeCommodityRequest DefaultInstanceForType {
        get { return RevokeCommodityRequest.DefaultInstance; }
      }
      /// <summary>
      /// Marks result as shared again: after SetCommodityId(5), BuildPartial, then
      /// SetCommodityId(6), the built message still holds 5 because the second set works on a copy.
      /// </summary>
      public override RevokeCommodityRequest BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      /// <summary>
      /// Copies only the fields that other has set, so an unset commodity_id in other leaves this
      /// builder's value in place.
      /// </summary>
      public override Builder MergeFrom(RevokeCommodityRequest other) {
        if (other == RevokeCommodityRequest.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasCommodityId) {
          CommodityId = other.CommodityId;
        }
        return this;
      }
      /// <summary>
      /// Reads tags until the stream ends or an end-group tag closes an enclosing group; a repeated
      /// field 1 overwrites the earlier value.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name comes from a name-keyed input; a known name is turned into its
          // tag, and an unknown name goes to ParseUnknownField.
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_revokeCommodityRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _revokeCommodityRequestFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A real tag of zero is never valid on the wire.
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
              // ReadInt32 fills the field through the ref and returns whether it read a value,
              // which becomes the has-flag.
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
      /// PrepareBuilder must run first so the write never lands on a shared or already built
      /// message.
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
