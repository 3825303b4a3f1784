/*
 * Defines a lite protocol-buffers message carrying six optional 32-bit integer fields, plus the
 * builder that creates and parses it. Messages are read-only once built: values are set only
 * through the nested Builder, which edits a private instance. That instance starts out shared with
 * the default instance or a prototype and is copied on the first edit. The ParseFrom helpers all
 * create a fresh builder, merge input into it and build the result. WriteTo and CalcSerializedSize
 * emit set fields in field-number order, and a field counts as present only when its has-flag is
 * true, so a set zero differs from an unset field.
 */
using pb = global::Google.ProtocolBuffers;

namespace ExchangeClient {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class QueryCommodityOptionsItem : global::Google.ProtocolBuffers.GeneratedMessageLite<QueryCommodityOptionsItem, QueryCommodityOptionsItem.Builder> {
    private QueryCommodityOptionsItem() { }
    /// <summary>
    /// Shared empty message with every has-flag false; builders start from it and MergeFrom skips
    /// it by reference.
    /// </summary>
    private static readonly QueryCommodityOptionsItem defaultInstance = new QueryCommodityOptionsItem().MakeReadOnly();
    /// <summary>
    /// Kept in ordinal sort order so MergeFrom can binary-search it; each entry's position matches
    /// the tag at the same index in the array below.
    /// </summary>
    private static readonly string[] _queryCommodityOptionsItemFieldNames = new string[] { "detail_type", "enhance_level", "level", "option", "param_num", "quality" };
    /// <summary>
    /// Wire tags parallel to the sorted names, each computed as field number times 8 plus wire type
    /// 0 (varint). For example, "param_num" at index 4 maps to 24, which is field 3 times 8.
    /// </summary>
    private static readonly uint[] _queryCommodityOptionsItemFieldTags = new uint[] { 8, 40, 32, 48, 24, 16 };
    
    public static QueryCommodityOptionsItem DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override QueryCommodityOptionsItem DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override QueryCommodityOptionsItem ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Reading a static member of Kexchangeproto runs that class's static initialization before
    /// this type is first used; the comparison result itself is discarded.
    /// </summary>
    static QueryCommodityOptionsItem() {
      object.ReferenceEquals(global::ExchangeClient.Kexchangeproto.Descriptor, null);
    }
    
    public const int DetailTypeFieldNumber = 1;
    private bool hasDetailType;
    private int detailType_;
    public bool HasDetailType {
      get { return hasDetailType; }
    }
    public int DetailType {
      get { return detailType_; }
    }
    
    public const int QualityFieldNumber = 2;
    private bool hasQuality;
    private int quality_;
    public bool HasQuality {
      get { return hasQuality; }
    }
    public int Quality {
      get { return quality_; }
    }
    
    public const int ParamNumFieldNumber = 3;
    private bool hasParamNum;
    private int paramNum_;
    public bool HasParamNum {
      get { return hasParamNum; }
    }
    public int ParamNum {
      get { return paramNum_; }
    }
    
    public const int LevelFieldNumber = 4;
    private bool hasLevel;
    private int level_;
    public bool HasLevel {
      get { return hasLevel; }
    }
    public int Level {
      get { return level_; }
    }
    
    public const int EnhanceLevelFieldNumber = 5;
    private bool hasEnhanceLevel;
    private int enhanceLevel_;
    public bool HasEnhanceLevel {
      get { return hasEnhanceLevel; }
    }
    public int EnhanceLevel {
      get { return enhanceLevel_; }
    }
    
    public const int OptionFieldNumber = 6;
    private bool hasOption;
    private int option_;
    public bool HasOption {
      get { return hasOption; }
    }
    public int Option {
      get { return option_; }
    }
    
    /// <summary>
    /// No field is required, so any combination of set and unset fields counts as complete.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Fills the cached size, then writes present fields in ascending field number. The name index
    /// is the field's sorted position, not its number; for example, quality (field 2) uses
    /// field_names[5].
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      CalcSerializedSize();
      string[] field_names = _queryCommodityOptionsItemFieldNames;
      if (hasDetailType) {
        output.WriteInt32(1, field_names[0], DetailType);
      }
      if (hasQuality) {
        output.WriteInt32(2, field_names[5], Quality);
      }
      if (hasParamNum) {
        output.WriteInt32(3, field_names[4], ParamNum);
      }
      if (hasLevel) {
        output.WriteInt32(4, field_names[2], Level);
      }
      if (hasEnhanceLevel) {
        output.WriteInt32(5, field_names[1], EnhanceLevel);
      }
      if (hasOption) {
        output.WriteInt32(6, field_names[3], Option);
      }
    }
    
    /// <summary>
    /// -1 means the size has not been computed yet; any other value is the cached byte count.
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
    /// Sums the encoded size of each present field and caches the total, so later calls return the
    /// stored value without recomputing. An instance with no fields set yields 0.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasDetailType) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, DetailType);
      }
      if (hasQuality) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Quality);
      }
      if (hasParamNum) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, ParamNum);
      }
      if (hasLevel) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, Level);
      }
      if (hasEnhanceLevel) {
        size += pb::CodedOutputStream.ComputeInt32Size(5, EnhanceLevel);
      }
      if (hasOption) {
        size += pb::CodedOutputStream.ComputeInt32Size(6, Option);
      }
      memoizedSerializedSize = size;
      return size;
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in each present field's value, so unset fields leave
    /// the hash unchanged.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasDetailType) hash ^= detailType_.GetHashCode();
      if (hasQuality) hash ^= quality_.GetHashCode();
      if (hasParamNum) hash ^= paramNum_.GetHashCode();
      if (hasLevel) hash ^= level_.GetHashCode();
      if (hasEnhanceLevel) hash ^= enhanceLevel_.GetHashCode();
      if (hasOption) hash ^= option_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two messages are equal only if every field has the same presence and, where present, the
    /// same value. A field explicitly set to 0 is therefore not equal to the same field left unset.
    /// </summary>
    public override bool Equals(object obj) {
      QueryCommodityOptionsItem other = obj as QueryCommodityOptionsItem;
      if (other == null) return false;
      if (hasDetailType != other.hasDetailType || hasDetailType && !detailType_.Equals(other.detailType_)) return false;
      if (hasQuality != other.hasQuality || hasQuality && !quality_.Equals(other.quality_)) return false;
      if (hasParamNum != other.hasParamNum || hasParamNum && !paramNum_.Equals(other.paramNum_)) return false;
      if (hasLevel != other.hasLevel || hasLevel && !level_.Equals(other.level_)) return false;
      if (hasEnhanceLevel != other.hasEnhanceLevel || hasEnhanceLevel && !enhanceLevel_.Equals(other.enhanceLevel_)) return false;
      if (hasOption != other.hasOption || hasOption && !option_.Equals(other.option_)) return false;
      return true;
    }
    
    /// <summary>
    /// Passes each field's presence flag along with its value, so PrintField can decide whether to
    /// write it; fields print in field-number order.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("detail_type", hasDetailType, detailType_, writer);
      PrintField("quality", hasQuality, quality_, writer);
      PrintField("param_num", hasParamNum, paramNum_, writer);
      PrintField("level", hasLevel, level_, writer);
      PrintField("enhance_level", hasEnhanceLevel, enhanceLevel_, writer);
      PrintField("option", hasOption, option_, writer);
    }
    #region MessageLite methods
    /// <summary>
    /// Each overload creates a new builder, merges the input into it and returns the built message;
    /// the cast is needed because the inherited MergeFrom overloads return the base builder type.
    /// </summary>
    public static QueryCommodityOptionsItem ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryCommodityOptionsItem ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityOptionsItem ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryCommodityOptionsItem ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityOptionsItem ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryCommodityOptionsItem ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityOptionsItem ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static QueryCommodityOptionsItem ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static QueryCommodityOptionsItem ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryCommodityOptionsItem ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Nothing needs freezing on the message itself; the builder's resultIsReadOnly flag alone
    /// stops further edits to a built instance.
    /// </summary>
    private QueryCommodityOptionsItem MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QueryCommodityOptionsItem prototype) {
      return new Builder(prototype);
    }
    #endregion
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : global::Google.ProtocolBuffers.GeneratedBuilderLite<QueryCommodityOptionsItem, Builder> {
      private bool resultIsReadOnly;
      private QueryCommodityOptionsItem result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Shares the prototype rather than copying it; the copy happens only when an edit is made.
      /// </summary>
      internal Builder(QueryCommodityOptionsItem cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// On the first edit after construction, Clear or a build, this replaces the shared instance
      /// with a fresh one and merges the old values into it. That merge runs only after the flag is
      /// cleared, so its setters write into the new copy.
      /// </summary>
      private QueryCommodityOptionsItem PrepareBuilder() {
        if (resultIsReadOnly) {
          QueryCommodityOptionsItem original = result;
          result = new QueryCommodityOptionsItem();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override QueryCommodityOptionsItem MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Points back at the shared default instead of clearing fields in place, because result may
      /// be a message already handed out by a build.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result can be shared by both builders. A private result is copied through
      /// MergeFrom so the two builders never edit the same instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override QueryCommodityOptionsItem DefaultInstanceForType {
        get { return global::ExchangeClient.QueryCommodityOptionsItem.DefaultInstance; }
      }
      
      /// <summary>
      /// Marks result read-only before returning it, so the caller's message is not changed by
      /// later edits on this builder; those edits first make a new copy.
      /// </summary>
      public override QueryCommodityOptionsItem BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Same-type messages take the typed field-by-field path; any other message type is left to
      /// the base builder.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is QueryCommodityOptionsItem) {
          return MergeFrom((QueryCommodityOptionsItem) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Copies only the fields present in other, overwriting this builder's values for those
      /// fields and leaving the rest as they are. The default instance has nothing set, so it is
      /// skipped without forcing a copy.
      /// </summary>
      public override Builder MergeFrom(QueryCommodityOptionsItem other) {
        if (other == global::ExchangeClient.QueryCommodityOptionsItem.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasDetailType) {
          DetailType = other.DetailType;
        }
        if (other.HasQuality) {
          Quality = other.Quality;
        }
        if (other.HasParamNum) {
          ParamNum = other.ParamNum;
        }
        if (other.HasLevel) {
          Level = other.Level;
        }
        if (other.HasEnhanceLevel) {
          EnhanceLevel = other.EnhanceLevel;
        }
        if (other.HasOption) {
          Option = other.Option;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the input ends or an end-group tag appears, storing each known field and
      /// passing anything else to ParseUnknownField. Repeated occurrences of a field overwrite, so
      /// the last value read wins.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag that comes with a field name comes from a name-based input. The name is
          // looked up in the sorted name array and mapped to its binary tag; for example, "level"
          // maps to 32. Unknown names are handed to ParseUnknownField.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_queryCommodityOptionsItemFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _queryCommodityOptionsItemFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag without a recognised name is not a valid field number, so parsing
              // fails.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is nested as a group, returning what
              // has been read so far.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // ReadInt32 writes straight into the private copy and its return value becomes the
              // presence flag. Tags 8 to 48 in steps of 8 are fields 1 to 6.
              result.hasDetailType = input.ReadInt32(ref result.detailType_);
              break;
            }
            case 16: {
              result.hasQuality = input.ReadInt32(ref result.quality_);
              break;
            }
            case 24: {
              result.hasParamNum = input.ReadInt32(ref result.paramNum_);
              break;
            }
            case 32: {
              result.hasLevel = input.ReadInt32(ref result.level_);
              break;
            }
            case 40: {
              result.hasEnhanceLevel = input.ReadInt32(ref result.enhanceLevel_);
              break;
            }
            case 48: {
              result.hasOption = input.ReadInt32(ref result.option_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// The builder's getters read result directly without calling PrepareBuilder, so reading
      /// never forces a copy.
      /// </summary>
      public bool HasDetailType {
        get { return result.hasDetailType; }
      }
      public int DetailType {
        get { return result.DetailType; }
        set { SetDetailType(value); }
      }
      public Builder SetDetailType(int value) {
        PrepareBuilder();
        result.hasDetailType = true;
        result.detailType_ = value;
        return this;
      }
      /// <summary>
      /// Resets presence and restores the value to 0, so the cleared builder matches one where the
      /// field was never set for equality and hashing.
      /// </summary>
      public Builder ClearDetailType() {
        PrepareBuilder();
        result.hasDetailType = false;
        result.detailType_ = 0;
        return this;
      }
      
      public bool HasQuality {
        get { return result.hasQuality; }
      }
      public int Quality {
        get { return result.Quality; }
        set { SetQuality(value); }
      }
      /// <summary>
      /// Like every setter here, it copies the shared instance if needed, then sets both the flag
      /// and the value and returns the builder for chaining.
      /// </summary>
      public Builder SetQuality(int value) {
        PrepareBuilder();
        result.hasQuality = true;
        result.quality_ = value;
        return this;
      }
      public Builder ClearQuality() {
        PrepareBuilder();
        result.hasQuality = false;
        result.quality_ = 0;
        return this;
      }
      
      public bool HasParamNum {
        get { return result.hasParamNum; }
      }
      public int ParamNum {
        get { return result.ParamNum; }
        set { SetParamNum(value); }
      }
      public Builder SetParamNum(int value) {
        PrepareBuilder();
        result.hasParamNum = true;
        result.paramNum_ = value;
        return this;
      }
      /// <summary>
      /// Marks param_num absent, so WriteTo and CalcSerializedSize omit it.
      /// </summary>
      public Builder ClearParamNum() {
        PrepareBuilder();
        result.hasParamNum = false;
        result.paramNum_ = 0;
        return this;
      }
      
      public bool HasLevel {
        get { return result.hasLevel; }
      }
      public int Level {
        get { return result.Level; }
        set { SetLevel(value); }
      }
      public Builder SetLevel(int value) {
        PrepareBuilder();
        result.hasLevel = true;
        result.level_ = value;
        return this;
      }
      /// <summary>
      /// Resetting level_ to 0 keeps a cleared field equal in value to an unset one, even though
      /// Equals checks only the presence flag.
      /// </summary>
      public Builder ClearLevel() {
        PrepareBuilder();
        result.hasLevel = false;
        result.level_ = 0;
        return this;
      }
      
      public bool HasEnhanceLevel {
        get { return result.hasEnhanceLevel; }
      }
      public int EnhanceLevel {
        get { return result.EnhanceLevel; }
        set { SetEnhanceLevel(value); }
      }
      public Builder SetEnhanceLevel(int value) {
        PrepareBuilder();
        result.hasEnhanceLevel = true;
        result.enhanceLevel_ = value;
        return this;
      }
      /// <summary>
      /// Like the other Clear methods, this forces a private copy even when the field was already
      /// unset.
      /// </summary>
      public Builder ClearEnhanceLevel() {
        PrepareBuilder();
        result.hasEnhanceLevel = false;
        result.enhanceLevel_ = 0;
        return this;
      }
      
      public bool HasOption {
        get { return result.hasOption; }
      }
      public int Option {
        get { return result.Option; }
        set { SetOption(value); }
      }
      public Builder SetOption(int value) {
        PrepareBuilder();
        result.hasOption = true;
        result.option_ = value;
        return this;
      }
      /// <summary>
      /// Last of the six clear methods; after it, option is no longer carried across by MergeFrom
      /// into other builders.
      /// </summary>
      public Builder ClearOption() {
        PrepareBuilder();
        result.hasOption = false;
        result.option_ = 0;
        return this;
      }
      
    }
  }
  
}
