    /*
     * Defines a protocol-buffer "lite" message with five int32 fields (major, minor,
     * last_commodity_id, max_count, page_index), together with its Builder. The message is
     * read-only in use, and all changes go through the Builder. The Builder shares an existing
     * message until the first change, then copies it into a private instance before writing.
     * Parsing creates a fresh Builder, merges wire data into it and builds the result.
     * Serialization writes only the fields whose has-flag is set, in field-number order, and
     * caches the byte size.
     */
    using System;
using System.IO;
using Google.ProtocolBuffers;
using pb = global::Google.ProtocolBuffers;
namespace ChamberClient {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class PricePageRequest : GeneratedMessageLite<PricePageRequest, PricePageRequest.Builder> {
    private PricePageRequest() { }
    /// <summary>
    /// The single shared empty message. Builders start from it and only copy it when a field is
    /// set, so it is never changed.
    /// </summary>
    private static readonly PricePageRequest defaultInstance = new PricePageRequest().MakeReadOnly();
    /// <summary>
    /// The names are in ordinal sorted order, which the BinarySearch in MergeFrom needs. Each entry
    /// lines up with the tag at the same index in the array below.
    /// </summary>
    private static readonly string[] _pricePageRequestFieldNames = new string[] { "last_commodity_id", "major", "max_count", "minor", "page_index" };
    /// <summary>
    /// Each tag is the field number shifted left three bits with wire type 0 (varint). For example,
    /// last_commodity_id is field 3, so 3&lt;&lt;3 = 24.
    /// </summary>
    private static readonly uint[] _pricePageRequestFieldTags = new uint[] { 24, 8, 32, 16, 40 };
    
    public static PricePageRequest DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override PricePageRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override PricePageRequest ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Reading Kchamberproto.Descriptor triggers that class's static initialization before this
    /// type is used, and the comparison result is discarded.
    /// </summary>
    static PricePageRequest() {
      object.ReferenceEquals(Kchamberproto.Descriptor, null);
    }
    
    public const int MajorFieldNumber = 1;
    /// <summary>
    /// Each field keeps a separate has-flag, so an explicit 0 can be told apart from an unset
    /// field. Serialization, equality and hashing all consult the flag.
    /// </summary>
    private bool hasMajor;
    private int major_;
    public bool HasMajor {
      get { return hasMajor; }
    }
    public int Major {
      get { return major_; }
    }
    
    public const int MinorFieldNumber = 2;
    private bool hasMinor;
    private int minor_;
    public bool HasMinor {
      get { return hasMinor; }
    }
    public int Minor {
      get { return minor_; }
    }
    
    public const int LastCommodityIdFieldNumber = 3;
    private bool hasLastCommodityId;
    private int lastCommodityId_;
    public bool HasLastCommodityId {
      get { return hasLastCommodityId; }
    }
    public int LastCommodityId {
      get { return lastCommodityId_; }
    }
    
    public const int MaxCountFieldNumber = 4;
    private bool hasMaxCount;
    private int maxCount_;
    public bool HasMaxCount {
      get { return hasMaxCount; }
    }
    public int MaxCount {
      get { return maxCount_; }
    }
    
    public const int PageIndexFieldNumber = 5;
    private bool hasPageIndex;
    private int pageIndex_;
    public bool HasPageIndex {
      get { return hasPageIndex; }
    }
    public int PageIndex {
      get { return pageIndex_; }
    }
    
    /// <summary>
    /// Major, minor, last_commodity_id and max_count must all be set, but page_index may be left
    /// unset.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasMajor) return false;
        if (!hasMinor) return false;
        if (!hasLastCommodityId) return false;
        if (!hasMaxCount) return false;
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Fills the size cache before any bytes are written.
      CalcSerializedSize();
      // The field_names array is sorted alphabetically, so the indices do not follow field
      // numbers. For example, index 1 is "major" and index 3 is "minor".
      string[] field_names = _pricePageRequestFieldNames;
      if (hasMajor) {
        output.WriteInt32(1, field_names[1], Major);
      }
      if (hasMinor) {
        output.WriteInt32(2, field_names[3], Minor);
      }
      if (hasLastCommodityId) {
        output.WriteInt32(3, field_names[0], LastCommodityId);
      }
      if (hasMaxCount) {
        output.WriteInt32(4, field_names[2], MaxCount);
      }
      if (hasPageIndex) {
        output.WriteInt32(5, field_names[4], PageIndex);
      }
    }
    
    /// <summary>
    /// A value of -1 means the size has not been computed yet. Once stored, the cached value is
    /// returned on every later call without rechecking the fields.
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
    /// Each set field costs a one-byte tag plus a varint value. For example, Major = 5 adds 2 bytes
    /// and Major = 300 adds 3, while a negative value is sign-extended to a 10-byte varint and adds
    /// 11.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasMajor) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Major);
      }
      if (hasMinor) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Minor);
      }
      if (hasLastCommodityId) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, LastCommodityId);
      }
      if (hasMaxCount) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, MaxCount);
      }
      if (hasPageIndex) {
        size += pb::CodedOutputStream.ComputeInt32Size(5, PageIndex);
      }
      memoizedSerializedSize = size;
      return size;
    }
    /// <summary>
    /// XORs the type's hash with the hash of each set field, so unset fields add nothing. Two
    /// messages that are Equals set the same fields to the same values and therefore hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasMajor) hash ^= major_.GetHashCode();
      if (hasMinor) hash ^= minor_.GetHashCode();
      if (hasLastCommodityId) hash ^= lastCommodityId_.GetHashCode();
      if (hasMaxCount) hash ^= maxCount_.GetHashCode();
      if (hasPageIndex) hash ^= pageIndex_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two messages are equal only if every field has the same has-flag and, where set, the same
    /// value. A field set to 0 is therefore not equal to an unset one.
    /// </summary>
    public override bool Equals(object obj) {
      PricePageRequest other = obj as PricePageRequest;
      if (other == null) return false;
      if (hasMajor != other.hasMajor || (hasMajor && !major_.Equals(other.major_))) return false;
      if (hasMinor != other.hasMinor || (hasMinor && !minor_.Equals(other.minor_))) return false;
      if (hasLastCommodityId != other.hasLastCommodityId || (hasLastCommodityId && !lastCommodityId_.Equals(other.lastCommodityId_))) return false;
      if (hasMaxCount != other.hasMaxCount || (hasMaxCount && !maxCount_.Equals(other.maxCount_))) return false;
      if (hasPageIndex != other.hasPageIndex || (hasPageIndex && !pageIndex_.Equals(other.pageIndex_))) return false;
      return true;
    }
    
    /// <summary>
    /// Passes each has-flag to PrintField along with the name and value.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("major", hasMajor, major_, writer);
      PrintField("minor", hasMinor, minor_, writer);
      PrintField("last_commodity_id", hasLastCommodityId, lastCommodityId_, writer);
      PrintField("max_count", hasMaxCount, maxCount_, writer);
      PrintField("page_index", hasPageIndex, pageIndex_, writer);
    }
    #region static Parse Methods
    
    /// <summary>
    /// Every overload creates a new Builder, merges the input into it and finishes with
    /// BuildParsed, so no parse ever changes DefaultInstance.
    /// </summary>
    public static PricePageRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static PricePageRequest ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static PricePageRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static PricePageRequest ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static PricePageRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static PricePageRequest ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// The delimited form reads a varint length prefix first and then merges only that many bytes,
    /// which lets several messages follow one another in a single stream.
    /// </summary>
    public static PricePageRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
    }
    public static PricePageRequest ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static PricePageRequest ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static PricePageRequest ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    #endregion
    
    /// <summary>
    /// Returns the same instance unchanged. Read-only status is tracked by the Builder's
    /// resultIsReadOnly flag, not by the message itself.
    /// </summary>
    private PricePageRequest MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(PricePageRequest prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : GeneratedBuilderLite<PricePageRequest, Builder> {
      /// <summary>
      /// When true, result may be shared (DefaultInstance, a prototype or an already built message)
      /// and must be copied before any write.
      /// </summary>
      private bool resultIsReadOnly;
      private PricePageRequest result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Shares the prototype without copying, and the first setter call makes the copy.
      /// </summary>
      internal Builder(PricePageRequest cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step that every mutating method calls first. It replaces a shared result
      /// with a new instance holding the same set fields.
      /// </summary>
      private PricePageRequest PrepareBuilder() {
        if (resultIsReadOnly) {
          PricePageRequest original = result;
          result = new PricePageRequest();
          // The flag is cleared before MergeFrom(original) runs. That MergeFrom calls
          // PrepareBuilder again, and with the flag still true the two would recurse endlessly.
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override PricePageRequest MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result can be shared by both builders. A mutable one is copied, so the two
      /// builders never write to the same instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override PricePageRequest DefaultInstanceForType {
        get { return global::ChamberClient.PricePageRequest.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns the current instance without checking IsInitialized. It marks the result
      /// read-only, so later setters on this builder copy it first instead of changing the returned
      /// message.
      /// </summary>
      public override PricePageRequest BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is PricePageRequest) {
          return MergeFrom((PricePageRequest) other);
        } else {
          // Messages of any other type are handed to the base class merge.
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(PricePageRequest other) {
        // Merging the empty default instance changes nothing, so the copy in PrepareBuilder is
        // skipped.
        if (other == global::ChamberClient.PricePageRequest.DefaultInstance) return this;
        PrepareBuilder();
        // Only fields set in other overwrite this builder's values, and unset fields leave the
        // current values as they are.
        if (other.HasMajor) {
          Major = other.Major;
        }
        if (other.HasMinor) {
          Minor = other.Minor;
        }
        if (other.HasLastCommodityId) {
          LastCommodityId = other.LastCommodityId;
        }
        if (other.HasMaxCount) {
          MaxCount = other.MaxCount;
        }
        if (other.HasPageIndex) {
          PageIndex = other.PageIndex;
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
        // Reads one field per pass until ReadTag reports the end of input.
        while (input.ReadTag(out tag, out field_name)) {
          // Input that names fields instead of numbering them arrives with tag 0 and a name. The
          // name is mapped to its numeric tag, for example "page_index" to 40. An unknown name is
          // passed to ParseUnknownField and skipped.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_pricePageRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _pricePageRequestFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            // A zero tag that could not be resolved from a name is never valid, so parsing stops
            // with an exception.
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message early and returns to the caller that is reading
              // the enclosing group.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            // For example, the bytes 0x08 0x05 give tag 8 (field 1, varint), so Major becomes 5.
            case 8: {
              // ReadInt32 writes the value into the field and returns whether it succeeded, and
              // that result becomes the has-flag.
              result.hasMajor = input.ReadInt32(ref result.major_);
              break;
            }
            case 16: {
              result.hasMinor = input.ReadInt32(ref result.minor_);
              break;
            }
            case 24: {
              result.hasLastCommodityId = input.ReadInt32(ref result.lastCommodityId_);
              break;
            }
            case 32: {
              result.hasMaxCount = input.ReadInt32(ref result.maxCount_);
              break;
            }
            case 40: {
              result.hasPageIndex = input.ReadInt32(ref result.pageIndex_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      public bool HasMajor {
        get { return result.hasMajor; }
      }
      public int Major {
        get { return result.Major; }
        set { SetMajor(value); }
      }
      /// <summary>
      /// Calls PrepareBuilder before writing, so a shared message is copied rather than changed.
      /// </summary>
      public Builder SetMajor(int value) {
        PrepareBuilder();
        result.hasMajor = true;
        result.major_ = value;
        return this;
      }
      /// <summary>
      /// Clearing resets both the has-flag and the value to 0, so the field is left out of
      /// serialization, Equals and GetHashCode.
      /// </summary>
      public Builder ClearMajor() {
        PrepareBuilder();
        result.hasMajor = false;
        result.major_ = 0;
        return this;
      }
      
      public bool HasMinor {
        get { return result.hasMinor; }
      }
      public int Minor {
        get { return result.Minor; }
        set { SetMinor(value); }
      }
      public Builder SetMinor(int value) {
        PrepareBuilder();
        result.hasMinor = true;
        result.minor_ = value;
        return this;
      }
      public Builder ClearMinor() {
        PrepareBuilder();
        result.hasMinor = false;
        result.minor_ = 0;
        return this;
      }
      
      public bool HasLastCommodityId {
        get { return result.hasLastCommodityId; }
      }
      public int LastCommodityId {
        get { return result.LastCommodityId; }
        set { SetLastCommodityId(value); }
      }
      public Builder SetLastCommodityId(int value) {
        PrepareBuilder();
        result.hasLastCommodityId = true;
        result.lastCommodityId_ = value;
        return this;
      }
      public Builder ClearLastCommodityId() {
        PrepareBuilder();
        result.hasLastCommodityId = false;
        result.lastCommodityId_ = 0;
        return this;
      }
      
      public bool HasMaxCount {
        get { return result.hasMaxCount; }
      }
      public int MaxCount {
        get { return result.MaxCount; }
        set { SetMaxCount(value); }
      }
      public Builder SetMaxCount(int value) {
        PrepareBuilder();
        result.hasMaxCount = true;
        result.maxCount_ = value;
        return this;
      }
      public Builder ClearMaxCount() {
        PrepareBuilder();
        result.hasMaxCount = false;
        result.maxCount_ = 0;
        return this;
      }
      
      /// <summary>
      /// page_index is the one optional field and does not affect IsInitialized.
      /// </summary>
      public bool HasPageIndex {
        get { return result.hasPageIndex; }
      }
      public int PageIndex {
        get { return result.PageIndex; }
        set { SetPageIndex(value); }
      }
      public Builder SetPageIndex(int value) {
        PrepareBuilder();
        result.hasPageIndex = true;
        result.pageIndex_ = value;
        return this;
      }
      public Builder ClearPageIndex() {
        PrepareBuilder();
        result.hasPageIndex = false;
        result.pageIndex_ = 0;
        return this;
      }
    }
  }
  
  #endregion
}
