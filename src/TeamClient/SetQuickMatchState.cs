/*
 * Holds a protocol-buffer lite message with a single required boolean, is_open, and converts it to
 * and from the wire format. The nested Builder starts from a shared frozen instance and copies it
 * on the first write. On build it hands out the result and marks it read-only, so any further
 * change copies again first. Parsing goes through a new Builder's MergeFrom and BuildParsed, and
 * writing emits the field only when its presence flag is set.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace TeamClient {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class SetQuickMatchState : pb::GeneratedMessageLite<SetQuickMatchState, SetQuickMatchState.Builder> {
    /// <summary>
    /// This default is shared and frozen; new Builders start from it, and MergeFrom skips it by
    /// reference.
    /// </summary>
    private static readonly SetQuickMatchState defaultInstance = new SetQuickMatchState().MakeReadOnly();
    /// <summary>
    /// The single name is paired with tag 8 at the same index; the parser binary-searches this
    /// array when fields arrive by name.
    /// </summary>
    private static readonly string[] _setQuickMatchStateFieldNames = new string[] { "is_open" };
    /// <summary>
    /// Field 1 with varint wire type 0 gives 1 &lt;&lt; 3 = 8.
    /// </summary>
    private static readonly uint[] _setQuickMatchStateFieldTags = new uint[] { 8 };
    
    /// <summary>
    /// -1 means the size is not yet computed; CalcSerializedSize stores the result here for reuse.
    /// </summary>
    private int memoizedSerializedSize = -1;
    
    private SetQuickMatchState() {
    }
    
    public static SetQuickMatchState DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override SetQuickMatchState DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override SetQuickMatchState ThisMessage {
      get { return this; }
    }
    
    public const int IsOpenFieldNumber = 1;
    private bool hasIsOpen;
    private bool isOpen_;
    public bool HasIsOpen {
      get { return hasIsOpen; }
    }
    public bool IsOpen {
      get { return isOpen_; }
    }
    
    public override bool IsInitialized {
      get {
        // is_open must be set for the message to count as initialized, even when its value is
        // false.
        if (!hasIsOpen) return false;
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize fills the size cache before writing.
      int size = SerializedSize;
      string[] field_names = _setQuickMatchStateFieldNames;
      if (hasIsOpen) {
        output.WriteBool(1, field_names[0], IsOpen);
      }
    }
    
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
      // A present bool costs one tag byte plus one value byte, so the total is 2 when set and 0
      // when absent.
      if (hasIsOpen) {
        size += pb::CodedOutputStream.ComputeBoolSize(1, IsOpen);
      }
      memoizedSerializedSize = size;
      return size;
    }
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // When is_open is absent, the hash is just the type's hash.
      if (hasIsOpen) hash ^= isOpen_.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      SetQuickMatchState other = obj as SetQuickMatchState;
      if (other == null) return false;
      // A field that is present with value false differs from an absent one: both read IsOpen as
      // false, but the presence flags differ, so Equals returns false.
      if (hasIsOpen != other.hasIsOpen || (hasIsOpen && !isOpen_.Equals(other.isOpen_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("is_open", hasIsOpen, isOpen_, writer);
    }
    
    /// <summary>
    /// Every ParseFrom overload merges the input into a new Builder and finishes with BuildParsed.
    /// </summary>
    public static SetQuickMatchState ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SetQuickMatchState ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SetQuickMatchState ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SetQuickMatchState ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SetQuickMatchState ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SetQuickMatchState ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SetQuickMatchState ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static SetQuickMatchState ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SetQuickMatchState ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SetQuickMatchState ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// There is nothing to freeze because the message has no repeated field; the builder stops
    /// writing to the instance once it is marked read-only.
    /// </summary>
    private SetQuickMatchState MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SetQuickMatchState prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<SetQuickMatchState, Builder> {
      /// <summary>
      /// True while result is shared and must be copied before a write.
      /// </summary>
      private bool resultIsReadOnly;
      private SetQuickMatchState result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = SetQuickMatchState.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(SetQuickMatchState cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// The flag is cleared before calling MergeFrom, which itself calls PrepareBuilder; clearing
      /// it afterwards would recurse without end.
      /// </summary>
      private SetQuickMatchState PrepareBuilder() {
        if (resultIsReadOnly) {
          SetQuickMatchState original = result;
          result = new SetQuickMatchState();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override SetQuickMatchState MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = SetQuickMatchState.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// A shared result can back both builders; a writable one is copied so their later edits stay
      /// apart.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override SetQuickMatchState DefaultInstanceForType {
        get { return global::TeamClient.SetQuickMatchState.DefaultInstance; }
      }
      
      /// <summary>
      /// After this call the builder marks result read-only, so later setters copy first and the
      /// built message is not changed.
      /// </summary>
      public override SetQuickMatchState BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is SetQuickMatchState) {
          return MergeFrom((SetQuickMatchState) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(SetQuickMatchState other) {
        // Merging the default adds nothing, so the method returns before forcing a copy.
        if (other == global::TeamClient.SetQuickMatchState.DefaultInstance) return this;
        PrepareBuilder();
        // A present is_open in other overwrites this builder's value; an absent one leaves it
        // unchanged.
        if (other.HasIsOpen) {
          IsOpen = other.IsOpen;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A field that arrives by name only is mapped to its tag through a binary search; an
          // unknown name is skipped.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_setQuickMatchStateFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _setQuickMatchStateFieldTags[field_ordinal];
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
              // An end-group tag returns control to an enclosing group parse; other tags are
              // skipped as unknown fields.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // If is_open appears more than once on the wire, the last value read wins.
              result.hasIsOpen = input.ReadBool(ref result.isOpen_);
              break;
            }
          }
        }
        
        
        return this;
      }
      
      
      public bool HasIsOpen {
        get { return result.hasIsOpen; }
      }
      public bool IsOpen {
        get { return result.IsOpen; }
        set { SetIsOpen(value); }
      }
      public Builder SetIsOpen(bool value) {
        PrepareBuilder();
        result.hasIsOpen = true;
        result.isOpen_ = value;
        return this;
      }
      public Builder ClearIsOpen() {
        PrepareBuilder();
        // Clearing drops the presence flag as well as the value, which makes IsInitialized false
        // again.
        result.hasIsOpen = false;
        result.isOpen_ = false;
        return this;
      }
    }
    /// <summary>
    /// Reading Kteamproto.Descriptor forces that class's static initialization to run first; the
    /// comparison result is unused.
    /// </summary>
    static SetQuickMatchState() {
      object.ReferenceEquals(global::TeamClient.Kteamproto.Descriptor, null);
    }
  }
  
}

#endregion
