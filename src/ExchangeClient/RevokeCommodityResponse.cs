/*
 * Defines the reply message for revoking a commodity: one optional int32, result (field 1), with a
 * Builder used to create and parse it. Messages stay immutable once built. The Builder holds a
 * shared instance until it first changes something, and then PrepareBuilder copies it into a
 * private one. Serialization writes result only when its has-flag is set, and it caches the byte
 * size after the first computation. Input may tag fields by number or by name; the sorted name
 * array and the tag array beside it turn a name into its number.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  #region Messages
  /// <summary>
  /// Answer to RevokeCommodityRequest.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class RevokeCommodityResponse : pb::GeneratedMessageLite<RevokeCommodityResponse, RevokeCommodityResponse.Builder> {
    private RevokeCommodityResponse() { }
    /// <summary>
    /// The single empty reply, held as the starting result of each new Builder and skipped by
    /// MergeFrom.
    /// </summary>
    private static readonly RevokeCommodityResponse defaultInstance = new RevokeCommodityResponse().MakeReadOnly();
    /// <summary>
    /// Must stay sorted for the ordinal BinarySearch in MergeFrom, with the same index as the tag
    /// for that name in the next array.
    /// </summary>
    private static readonly string[] _revokeCommodityResponseFieldNames = new string[] { "result" };
    /// <summary>
    /// Tag 8 combines field number 1 with the varint wire type: 1 &lt;&lt; 3 = 8.
    /// </summary>
    private static readonly uint[] _revokeCommodityResponseFieldTags = new uint[] { 8 };
    public static RevokeCommodityResponse DefaultInstance {
      get { return defaultInstance; }
    }
    public override RevokeCommodityResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override RevokeCommodityResponse ThisMessage {
      get { return this; }
    }
    /// <summary>
    /// Touching Kexchangeproto.Descriptor forces that class's static constructor to run before this
    /// type is used; the boolean produced is discarded.
    /// </summary>
    static RevokeCommodityResponse() {
      object.ReferenceEquals(Kexchangeproto.Descriptor, null);
    }

    public const int ResultFieldNumber = 1;
    /// <summary>
    /// Separates a missing result from a result of 0; WriteTo and the size count it only when it is
    /// set.
    /// </summary>
    private bool hasResult;
    private int result_;
    public bool HasResult {
      get { return hasResult; }
    }
    public int Result {
      get { return result_; }
    }

    /// <summary>
    /// No field is required, so every reply counts as initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      // Computes and stores the size before output, so SerializedSize needs no second pass
      // afterwards.
      CalcSerializedSize();
      string[] field_names = _revokeCommodityResponseFieldNames;
      if (hasResult) {
        output.WriteInt32(1, field_names[0], Result);
      }
    }

    /// <summary>
    /// Starts at -1 for not yet known. It never goes stale, because builders edit a new instance
    /// rather than this one.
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
      if (hasResult) {
        // One tag byte plus the varint: a Result of 300 takes 1 + 2 = 3 bytes, and a negative
        // Result takes 1 + 10 = 11.
        size += pb::CodedOutputStream.ComputeInt32Size(1, Result);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("result", hasResult, result_, writer);
    }

    public static RevokeCommodityResponse ParseFrom(pb::ByteString data) {
      // Merges the bytes into a builder that starts from the default and builds it; an absent
      // result stays unset with HasResult false.
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static RevokeCommodityResponse ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    /// <summary>
    /// Hands back the same object; the read-only state lives in the Builder's resultIsReadOnly
    /// flag, not in the message.
    /// </summary>
    private RevokeCommodityResponse MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(RevokeCommodityResponse prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<RevokeCommodityResponse, Builder> {
      /// <summary>
      /// While true, result may be shared with other holders and is copied before the first write.
      /// </summary>
      private bool resultIsReadOnly;
      private RevokeCommodityResponse result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(RevokeCommodityResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Clearing the flag before MergeFrom(original) matters: MergeFrom calls PrepareBuilder,
      /// which would otherwise copy again without end.
      /// </summary>
      private RevokeCommodityResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          RevokeCommodityResponse original = result;
          result = new RevokeCommodityResponse();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override RevokeCommodityResponse MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      /// <summary>
      /// Re-shares the default instead of wiping the current result, which may already have been
      /// handed out by BuildPartial.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// Shares result when it is already read-only; otherwise it copies the values so the clone
      /// and this builder write to different instances.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override RevokeCommodityResponse DefaultInstanceForType {
        get { return RevokeCommodityResponse.DefaultInstance; }
      }
      /// <summary>
      /// Handing out result marks it read-only, so SetResult afterwards copies it first and leaves
      /// the returned message unchanged.
      /// </summary>
      public override RevokeCommodityResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      /// <summary>
      /// Only a set result in other is copied; an unset one keeps whatever this builder holds.
      /// </summary>
      public override Builder MergeFrom(RevokeCommodityResponse other) {
        if (other == RevokeCommodityResponse.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasResult) {
          Result = other.Result;
        }
        return this;
      }
      /// <summary>
      /// Loops over tags until the input runs out or an end-group tag ends an enclosing group; a
      /// second field 1 replaces the first.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a field name means the input is keyed by name; the name is mapped to
          // its tag, or sent to ParseUnknownField when it is not listed.
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_revokeCommodityResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _revokeCommodityResponseFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // Zero is never a valid field tag.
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
              // ReadInt32 writes the value through the ref, and its boolean return sets hasResult.
              result.hasResult = input.ReadInt32(ref result.result_);
              break;
            }
          }
        }
        return this;
      }

      public bool HasResult {
        get { return result.hasResult; }
      }
      public int Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      /// <summary>
      /// Calls PrepareBuilder before writing, so shared and built messages are never altered.
      /// </summary>
      public Builder SetResult(int value) {
        PrepareBuilder();
        result.hasResult = true;
        result.result_ = value;
        return this;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
