/*
 * Represents an answer with no fields: it serialises to zero bytes, prints nothing, and parsing
 * only steps past whatever the input contains. It keeps the same structure as the field-carrying
 * messages, a shared default instance plus a Builder that copies on its first change, so it is
 * built and parsed the same way.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  #region Messages
  /// <summary>
  /// Answer to opening a box bought on the exchange.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class OpenOneBoxResponse : pb::GeneratedMessageLite<OpenOneBoxResponse, OpenOneBoxResponse.Builder> {
    private OpenOneBoxResponse() { }
    private static readonly OpenOneBoxResponse defaultInstance = new OpenOneBoxResponse().MakeReadOnly();
    /// <summary>
    /// Empty, so the by-name lookup in the parser never matches: BinarySearch over zero entries
    /// returns -1, and every named field is handled as unknown.
    /// </summary>
    private static readonly string[] _openOneBoxResponseFieldNames = new string[] {  };
    private static readonly uint[] _openOneBoxResponseFieldTags = new uint[] {  };
    public static OpenOneBoxResponse DefaultInstance {
      get { return defaultInstance; }
    }
    public override OpenOneBoxResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override OpenOneBoxResponse ThisMessage {
      get { return this; }
    }
    /// <summary>
    /// Reading Kexchangeproto.Descriptor triggers that type's static initialisation before this
    /// message type is first used.
    /// </summary>
    static OpenOneBoxResponse() {
      object.ReferenceEquals(Kexchangeproto.Descriptor, null);
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Computes and caches the size, which is always 0, and then writes nothing because no fields
    /// exist.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      CalcSerializedSize();
      string[] field_names = _openOneBoxResponseFieldNames;
    }

    /// <summary>
    /// Holds -1 until the first computation and 0 afterwards.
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
    /// With no fields to count, the first call stores 0 and every later call returns it from the
    /// cache.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      size = 0;
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
    }

    /// <summary>
    /// Any field found in the data is handed to ParseUnknownField, and only a zero tag makes
    /// parsing fail.
    /// </summary>
    public static OpenOneBoxResponse ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static OpenOneBoxResponse ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    private OpenOneBoxResponse MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(OpenOneBoxResponse prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<OpenOneBoxResponse, Builder> {
      private bool resultIsReadOnly;
      private OpenOneBoxResponse result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(OpenOneBoxResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Still replaces a shared message with a new empty one on first use. As a result
      /// MessageBeingBuilt never returns the shared default instance itself.
      /// </summary>
      private OpenOneBoxResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          OpenOneBoxResponse original = result;
          result = new OpenOneBoxResponse();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override OpenOneBoxResponse MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// Shares the message when it is read-only and otherwise copies it, so that two Builders
      /// never edit the same instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      public override OpenOneBoxResponse DefaultInstanceForType {
        get { return OpenOneBoxResponse.DefaultInstance; }
      }
      /// <summary>
      /// Returns the message and marks it shared, so a later change on this Builder copies first.
      /// </summary>
      public override OpenOneBoxResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      /// <summary>
      /// There are no fields to copy: apart from skipping the default instance, this only makes
      /// sure the Builder owns a private message.
      /// </summary>
      public override Builder MergeFrom(OpenOneBoxResponse other) {
        if (other == OpenOneBoxResponse.DefaultInstance) return this;
        PrepareBuilder();
        return this;
      }
      /// <summary>
      /// Every tag other than 0 or an end-group tag goes to ParseUnknownField. An end-group tag
      /// returns early, and a bare 0 throws InvalidProtocolBufferException.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_openOneBoxResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _openOneBoxResponseFieldTags[field_ordinal];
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
          }
        }
        return this;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
