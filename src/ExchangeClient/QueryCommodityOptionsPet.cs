/*
 * Defines a protocol buffers lite message holding four optional int32 fields (template id, series,
 * skill num, level), each paired with a presence flag, along with its builder. Reads go through
 * the static ParseFrom methods, which create a builder, merge the input into it and build the
 * message. Writes go through WriteTo, which emits only the present fields in field-number order
 * and uses a cached size. The builder mutates a private result instance with copy-on-write: while
 * the result is shared with a built message or the default instance, the first change copies it.
 * Template id, series and skill num must be set for IsInitialized to hold.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class QueryCommodityOptionsPet : pb::GeneratedMessageLite<QueryCommodityOptionsPet, QueryCommodityOptionsPet.Builder> {
    /// <summary>
    /// Shared empty message with no field present. Builders start from it, and MergeFrom skips it
    /// by reference comparison.
    /// </summary>
    private static readonly QueryCommodityOptionsPet defaultInstance = new QueryCommodityOptionsPet().MakeReadOnly();
    /// <summary>
    /// Names are sorted ordinally so the parser can BinarySearch them. Each entry lines up with the
    /// tag at the same index in the next array.
    /// </summary>
    private static readonly string[] _queryCommodityOptionsPetFieldNames = new string[] { "level", "series", "skill_num", "template_id" };
    /// <summary>
    /// Each tag is the field number times eight plus varint wire type 0. For example, template_id
    /// is field 2, so its tag is 2*8+0 = 16, and level is field 5, so its tag is 40.
    /// </summary>
    private static readonly uint[] _queryCommodityOptionsPetFieldTags = new uint[] { 40, 24, 32, 16 };
    /// <summary>
    /// A value of -1 means the size has not been computed yet. CalcSerializedSize replaces it with
    /// the real byte count on first use.
    /// </summary>
    private int memoizedSerializedSize = -1;

    private QueryCommodityOptionsPet() { }
    
    public static QueryCommodityOptionsPet DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override QueryCommodityOptionsPet DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override QueryCommodityOptionsPet ThisMessage {
      get { return this; }
    }

    public const int TemplateIdFieldNumber = 2;
    private bool hasTemplateId;
    private int templateId_;
    public bool HasTemplateId {
      get { return hasTemplateId; }
    }
    public int TemplateId {
      get { return templateId_; }
    }
    
    public const int SeriesFieldNumber = 3;
    private bool hasSeries;
    private int series_;
    public bool HasSeries {
      get { return hasSeries; }
    }
    public int Series {
      get { return series_; }
    }
    
    public const int SkillNumFieldNumber = 4;
    private bool hasSkillNum;
    private int skillNum_;
    public bool HasSkillNum {
      get { return hasSkillNum; }
    }
    public int SkillNum {
      get { return skillNum_; }
    }
    
    public const int LevelFieldNumber = 5;
    private bool hasLevel;
    private int level_;
    public bool HasLevel {
      get { return hasLevel; }
    }
    public int Level {
      get { return level_; }
    }
    
    /// <summary>
    /// Level is the only field allowed to be absent. A message lacking any of the other three
    /// reports false.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasTemplateId) return false;
        if (!hasSeries) return false;
        if (!hasSkillNum) return false;
        return true;
      }
    }
    
    /// <summary>
    /// The size is computed first so the cache is filled before writing. The field_names indexes
    /// point into the sorted name array: index 3 is template_id and index 0 is level.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      CalcSerializedSize();
      string[] field_names = _queryCommodityOptionsPetFieldNames;
      if (hasTemplateId) {
        output.WriteInt32(2, field_names[3], TemplateId);
      }
      if (hasSeries) {
        output.WriteInt32(3, field_names[1], Series);
      }
      if (hasSkillNum) {
        output.WriteInt32(4, field_names[2], SkillNum);
      }
      if (hasLevel) {
        output.WriteInt32(5, field_names[0], Level);
      }
    }
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        return CalcSerializedSize();
      }
    }
    
    /// <summary>
    /// Each present field adds its tag plus its varint value. For example, template id 5 costs one
    /// tag byte plus one value byte, 2 bytes in all. A negative int32 takes ten value bytes.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasTemplateId) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, TemplateId);
      }
      if (hasSeries) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, Series);
      }
      if (hasSkillNum) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, SkillNum);
      }
      if (hasLevel) {
        size += pb::CodedOutputStream.ComputeInt32Size(5, Level);
      }
      memoizedSerializedSize = size;
      return size;
    }
    /// <summary>
    /// Starts from the type's hash and XORs in only the present values. Two messages that Equals
    /// treats as equal therefore get the same hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasTemplateId) hash ^= templateId_.GetHashCode();
      if (hasSeries) hash ^= series_.GetHashCode();
      if (hasSkillNum) hash ^= skillNum_.GetHashCode();
      if (hasLevel) hash ^= level_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Presence must match field by field. Stored values are compared only for present fields, so a
    /// leftover value behind a cleared flag does not affect equality.
    /// </summary>
    public override bool Equals(object obj) {
      QueryCommodityOptionsPet other = obj as QueryCommodityOptionsPet;
      if (other == null) return false;
      if (hasTemplateId != other.hasTemplateId || (hasTemplateId && !templateId_.Equals(other.templateId_))) return false;
      if (hasSeries != other.hasSeries || (hasSeries && !series_.Equals(other.series_))) return false;
      if (hasSkillNum != other.hasSkillNum || (hasSkillNum && !skillNum_.Equals(other.skillNum_))) return false;
      if (hasLevel != other.hasLevel || (hasLevel && !level_.Equals(other.level_))) return false;
      return true;
    }
    
    /// <summary>
    /// Prints in field-number order. PrintField receives the presence flag along with the value.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("template_id", hasTemplateId, templateId_, writer);
      PrintField("series", hasSeries, series_, writer);
      PrintField("skill_num", hasSkillNum, skillNum_, writer);
      PrintField("level", hasLevel, level_, writer);
    }

    /// <summary>
    /// Every ParseFrom overload follows the same path: new builder, MergeFrom the input, then
    /// BuildParsed. The result is a fresh message, never the shared default.
    /// </summary>
    public static QueryCommodityOptionsPet ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static QueryCommodityOptionsPet ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static QueryCommodityOptionsPet ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static QueryCommodityOptionsPet ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static QueryCommodityOptionsPet ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static QueryCommodityOptionsPet ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a length-prefixed message from the stream rather than consuming the stream to its end.
    /// </summary>
    public static QueryCommodityOptionsPet ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static QueryCommodityOptionsPet ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static QueryCommodityOptionsPet ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static QueryCommodityOptionsPet ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Returns the same instance. Read-only state is tracked by the builder's resultIsReadOnly
    /// flag, not by the message itself.
    /// </summary>
    private QueryCommodityOptionsPet MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QueryCommodityOptionsPet prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<QueryCommodityOptionsPet, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      /// <summary>
      /// When true, result may be referenced elsewhere, such as the default instance, a built
      /// message or a clone source. In that case it must not be changed in place.
      /// </summary>
      private bool resultIsReadOnly;
      private QueryCommodityOptionsPet result;
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      
      internal Builder(QueryCommodityOptionsPet cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step that every mutator calls first. It allocates a new message and copies
      /// the present fields from the shared one via MergeFrom. The flag is cleared before MergeFrom
      /// runs, so the nested PrepareBuilder call returns at once instead of recursing.
      /// </summary>
      private QueryCommodityOptionsPet PrepareBuilder() {
        if (resultIsReadOnly) {
          QueryCommodityOptionsPet original = result;
          result = new QueryCommodityOptionsPet();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override QueryCommodityOptionsPet MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Points back at the shared default instance instead of clearing fields, so the next setter
      /// starts from a fresh copy.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result can be shared by the clone. A mutable one is copied field by field, so
      /// the two builders never modify the same instance.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override QueryCommodityOptionsPet DefaultInstanceForType {
        get { return global::ExchangeClient.QueryCommodityOptionsPet.DefaultInstance; }
      }
      
      /// <summary>
      /// Does not check IsInitialized. It marks the result read-only so later setters copy it
      /// instead of altering the message just handed out.
      /// </summary>
      public override QueryCommodityOptionsPet BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Messages of another type fall through to the base class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is QueryCommodityOptionsPet) {
          return MergeFrom((QueryCommodityOptionsPet) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Only present fields are copied, so fields absent in other keep this builder's values. For
      /// example, merging {series=7} into {template id=3, series=1} gives {template id=3,
      /// series=7}.
      /// </summary>
      public override Builder MergeFrom(QueryCommodityOptionsPet other) {
        if (other == global::ExchangeClient.QueryCommodityOptionsPet.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasTemplateId) {
          TemplateId = other.TemplateId;
        }
        if (other.HasSeries) {
          Series = other.Series;
        }
        if (other.HasSkillNum) {
          SkillNum = other.SkillNum;
        }
        if (other.HasLevel) {
          Level = other.Level;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the input ends or an end-group tag appears. A repeated field overwrites
      /// the earlier value, so the last occurrence wins.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Inputs that identify fields by name report tag 0 with a name. The name is mapped to
          // its numeric tag through the sorted arrays, and unknown names are handed to
          // ParseUnknownField.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_queryCommodityOptionsPetFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _queryCommodityOptionsPetFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // Tag 0 with no name is not a valid field key.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag means this message is nested in a group. Parsing stops here and
              // leaves the rest of the input to the caller.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 16: {
              // ReadInt32 fills the field through the ref argument and returns whether it read a
              // value. That result becomes the presence flag.
              result.hasTemplateId = input.ReadInt32(ref result.templateId_);
              break;
            }
            case 24: {
              result.hasSeries = input.ReadInt32(ref result.series_);
              break;
            }
            case 32: {
              result.hasSkillNum = input.ReadInt32(ref result.skillNum_);
              break;
            }
            case 40: {
              result.hasLevel = input.ReadInt32(ref result.level_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      public bool HasTemplateId {
        get { return result.hasTemplateId; }
      }
      public int TemplateId {
        get { return result.TemplateId; }
        set { SetTemplateId(value); }
      }
      /// <summary>
      /// PrepareBuilder runs before the write so a built or shared message is never altered. Each
      /// setter returns the builder so calls can be chained.
      /// </summary>
      public Builder SetTemplateId(int value) {
        PrepareBuilder();
        result.hasTemplateId = true;
        result.templateId_ = value;
        return this;
      }
      /// <summary>
      /// Clears the flag and resets the value to 0, so the getter reads 0 afterward.
      /// </summary>
      public Builder ClearTemplateId() {
        PrepareBuilder();
        result.hasTemplateId = false;
        result.templateId_ = 0;
        return this;
      }
      
      public bool HasSeries {
        get { return result.hasSeries; }
      }
      public int Series {
        get { return result.Series; }
        set { SetSeries(value); }
      }
      public Builder SetSeries(int value) {
        PrepareBuilder();
        result.hasSeries = true;
        result.series_ = value;
        return this;
      }
      public Builder ClearSeries() {
        PrepareBuilder();
        result.hasSeries = false;
        result.series_ = 0;
        return this;
      }
      
      public bool HasSkillNum {
        get { return result.hasSkillNum; }
      }
      public int SkillNum {
        get { return result.SkillNum; }
        set { SetSkillNum(value); }
      }
      public Builder SetSkillNum(int value) {
        PrepareBuilder();
        result.hasSkillNum = true;
        result.skillNum_ = value;
        return this;
      }
      public Builder ClearSkillNum() {
        PrepareBuilder();
        result.hasSkillNum = false;
        result.skillNum_ = 0;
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
      public Builder ClearLevel() {
        PrepareBuilder();
        result.hasLevel = false;
        result.level_ = 0;
        return this;
      }
    }
    /// <summary>
    /// Reading Kexchangeproto.Descriptor makes that class's static initialization run before this
    /// type is used. The comparison result itself is discarded.
    /// </summary>
    static QueryCommodityOptionsPet() {
      object.ReferenceEquals(global::ExchangeClient.Kexchangeproto.Descriptor, null);
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
