/*
 * Defines an immutable protocol-buffers "lite" message with three optional int32 fields, one
 * optional string field and one repeated int32 field, together with a mutable Builder that
 * assembles it. The Builder reaches the message's private fields directly and uses copy-on-write:
 * it shares a frozen instance until the first change, then copies it into a private one it can
 * edit. Parsing goes from the static ParseFrom methods through Builder.MergeFrom, which reads tags
 * into those fields, and ends in BuildParsed. Serialization goes from WriteTo and the cached
 * SerializedSize.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace TeamClient {
  /// <summary>
  /// Has no required fields, so every instance counts as initialized. Once built, a message can
  /// only be changed through a new Builder.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class TeamTargetInfo : pb::GeneratedMessageLite<TeamTargetInfo, TeamTargetInfo.Builder> {
    private TeamTargetInfo() {}
    #region Static Variables
    /// <summary>
    /// Shared empty instance. MakeReadOnly freezes its list, so builders that start from it must
    /// copy it before any change.
    /// </summary>
    private static readonly TeamTargetInfo defaultInstance = new TeamTargetInfo().MakeReadOnly();
    /// <summary>
    /// Kept in ordinal sorted order so MergeFrom can binary-search it. WriteTo uses the same sorted
    /// positions, so faction_needs is index 0 and target_description is index 4.
    /// </summary>
    private static readonly string[] _teamTargetInfoFieldNames = new string[] { "faction_needs", "level_ceiling", "level_floor", "predefined_target_id", "target_description" };
    /// <summary>
    /// Aligned by index with the names above. Each value is field number shifted left by three,
    /// ORed with the wire type, e.g. target_description is 4&lt;&lt;3|2 = 34 and
    /// predefined_target_id is 1&lt;&lt;3|0 = 8.
    /// </summary>
    private static readonly uint[] _teamTargetInfoFieldTags = new uint[] { 40, 24, 16, 8, 34 };
    #endregion
    
    public static TeamTargetInfo DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override TeamTargetInfo DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override TeamTargetInfo ThisMessage {
      get { return this; }
    }
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<TeamTargetInfo, Builder> {
      /// <summary>
      /// True while result may be shared with a built message or DefaultInstance; while true,
      /// result must not be written.
      /// </summary>
      private bool resultIsReadOnly;
      private TeamTargetInfo result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      /// <summary>
      /// Starts out sharing the default instance; nothing is allocated until a setter calls
      /// PrepareBuilder.
      /// </summary>
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      
      internal Builder(TeamTargetInfo cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step that every mutator calls first. It swaps in a fresh instance and clears
      /// the flag before MergeFrom, because MergeFrom itself calls PrepareBuilder and would
      /// otherwise loop.
      /// </summary>
      private TeamTargetInfo PrepareBuilder() {
        if (resultIsReadOnly) {
          TeamTargetInfo original = result;
          result = new TeamTargetInfo();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }

      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override TeamTargetInfo MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops any edits by pointing back at the shared default instead of clearing fields one by
      /// one.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result can be shared safely between both builders; an editable one must be
      /// copied so that the two builders do not change each other.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override TeamTargetInfo DefaultInstanceForType {
        get { return global::TeamClient.TeamTargetInfo.DefaultInstance; }
      }
      
      /// <summary>
      /// Hands out the current instance and marks it read-only, freezing its list. A later edit on
      /// this builder then copies it first, so the returned message is not changed.
      /// </summary>
      public override TeamTargetInfo BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is TeamTargetInfo) {
          return MergeFrom((TeamTargetInfo) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Reference comparison skips the work for the empty default. Set scalars in other overwrite
      /// ours and unset ones leave ours as they are. List items are appended, e.g. ours {1} merged
      /// with {2, 3} gives {1, 2, 3}.
      /// </summary>
      public override Builder MergeFrom(TeamTargetInfo other) {
        if (other == global::TeamClient.TeamTargetInfo.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasPredefinedTargetId) {
          PredefinedTargetId = other.PredefinedTargetId;
        }
        if (other.HasLevelFloor) {
          LevelFloor = other.LevelFloor;
        }
        if (other.HasLevelCeiling) {
          LevelCeiling = other.LevelCeiling;
        }
        if (other.HasTargetDescription) {
          TargetDescription = other.TargetDescription;
        }
        if (other.factionNeeds_.Count != 0) {
          result.factionNeeds_.Add(other.factionNeeds_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the stream ends or an end-group tag is reached, writing straight into
      /// result after a single PrepareBuilder call.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Tag 0 together with a field name comes from name-based input; the name is mapped back
          // to its numeric tag, and names that are not known are handed on as unknown fields.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_teamTargetInfoFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _teamTargetInfoFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag with no name is not a valid protocol-buffer tag, so parsing stops with
              // an exception.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // Ends parsing when this message is embedded as a group and its closing tag is
              // reached.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // The read call returns whether a value was read, and that result becomes the
              // presence flag.
              result.hasPredefinedTargetId = input.ReadInt32(ref result.predefinedTargetId_);
              break;
            }
            case 16: {
              result.hasLevelFloor = input.ReadInt32(ref result.levelFloor_);
              break;
            }
            case 24: {
              result.hasLevelCeiling = input.ReadInt32(ref result.levelCeiling_);
              break;
            }
            case 34: {
              result.hasTargetDescription = input.ReadString(ref result.targetDescription_);
              break;
            }
            // Accepts the repeated field both as separate varints (40, wire type 0) and as one
            // packed block (42, wire type 2).
            case 40:
            case 42: {
              input.ReadInt32Array(tag, field_name, result.factionNeeds_);
              break;
            }
          }
        }

        return this;
      }
      
      
      #region Properties
      public bool HasPredefinedTargetId {
        get { return result.hasPredefinedTargetId; }
      }
      public int PredefinedTargetId {
        get { return result.PredefinedTargetId; }
        set { SetPredefinedTargetId(value); }
      }
      public Builder SetPredefinedTargetId(int value) {
        PrepareBuilder();
        result.hasPredefinedTargetId = true;
        result.predefinedTargetId_ = value;
        return this;
      }
      public Builder ClearPredefinedTargetId() {
        PrepareBuilder();
        result.hasPredefinedTargetId = false;
        result.predefinedTargetId_ = 0;
        return this;
      }
      
      public bool HasLevelFloor {
        get { return result.hasLevelFloor; }
      }
      public int LevelFloor {
        get { return result.LevelFloor; }
        set { SetLevelFloor(value); }
      }
      public Builder SetLevelFloor(int value) {
        PrepareBuilder();
        result.hasLevelFloor = true;
        result.levelFloor_ = value;
        return this;
      }
      public Builder ClearLevelFloor() {
        PrepareBuilder();
        result.hasLevelFloor = false;
        result.levelFloor_ = 0;
        return this;
      }
      
      public bool HasLevelCeiling {
        get { return result.hasLevelCeiling; }
      }
      public int LevelCeiling {
        get { return result.LevelCeiling; }
        set { SetLevelCeiling(value); }
      }
      public Builder SetLevelCeiling(int value) {
        PrepareBuilder();
        result.hasLevelCeiling = true;
        result.levelCeiling_ = value;
        return this;
      }
      public Builder ClearLevelCeiling() {
        PrepareBuilder();
        result.hasLevelCeiling = false;
        result.levelCeiling_ = 0;
        return this;
      }
      
      public bool HasTargetDescription {
        get { return result.hasTargetDescription; }
      }
      public string TargetDescription {
        get { return result.TargetDescription; }
        set { SetTargetDescription(value); }
      }
      public Builder SetTargetDescription(string value) {
        // Null is refused here, so the stored description is never null; clearing it uses ""
        // instead.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTargetDescription = true;
        result.targetDescription_ = value;
        return this;
      }
      public Builder ClearTargetDescription() {
        PrepareBuilder();
        result.hasTargetDescription = false;
        result.targetDescription_ = "";
        return this;
      }
      
      /// <summary>
      /// Unlike the message's read-only view, this returns the builder's own editable list, so it
      /// calls PrepareBuilder first to avoid changing a shared instance.
      /// </summary>
      public pbc::IPopsicleList<int> FactionNeedsList {
        get { return PrepareBuilder().factionNeeds_; }
      }
      public int FactionNeedsCount {
        get { return result.FactionNeedsCount; }
      }
      public int GetFactionNeeds(int index) {
        return result.GetFactionNeeds(index);
      }
      /// <summary>
      /// Replaces an item that already exists; index must be within the current count.
      /// </summary>
      public Builder SetFactionNeeds(int index, int value) {
        PrepareBuilder();
        result.factionNeeds_[index] = value;
        return this;
      }
      public Builder AddFactionNeeds(int value) {
        PrepareBuilder();
        result.factionNeeds_.Add(value);
        return this;
      }
      public Builder AddRangeFactionNeeds(scg::IEnumerable<int> values) {
        PrepareBuilder();
        result.factionNeeds_.Add(values);
        return this;
      }
      public Builder ClearFactionNeeds() {
        PrepareBuilder();
        result.factionNeeds_.Clear();
        return this;
      }
      #endregion
      
    }
    #endregion
    
    #region Fields
    /// <summary>
    /// Each field's presence flag is kept apart from its value, so a field set to 0 or "" still
    /// counts as present and is written.
    /// </summary>
    public const int PredefinedTargetIdFieldNumber = 1;
    private bool hasPredefinedTargetId;
    private int predefinedTargetId_;
    
    public bool HasPredefinedTargetId {
      get { return hasPredefinedTargetId; }
    }
    public int PredefinedTargetId {
      get { return predefinedTargetId_; }
    }
    
    public const int LevelFloorFieldNumber = 2;
    private bool hasLevelFloor;
    private int levelFloor_;
    
    public bool HasLevelFloor {
      get { return hasLevelFloor; }
    }
    public int LevelFloor {
      get { return levelFloor_; }
    }
    
    public const int LevelCeilingFieldNumber = 3;
    private bool hasLevelCeiling;
    private int levelCeiling_;
    
    public bool HasLevelCeiling {
      get { return hasLevelCeiling; }
    }
    public int LevelCeiling {
      get { return levelCeiling_; }
    }
    
    public const int TargetDescriptionFieldNumber = 4;
    private bool hasTargetDescription;
    private string targetDescription_ = "";
    
    public bool HasTargetDescription {
      get { return hasTargetDescription; }
    }
    public string TargetDescription {
      get { return targetDescription_; }
    }
    
    public const int FactionNeedsFieldNumber = 5;
    /// <summary>
    /// Mutable until MakeReadOnly; only the Builder adds to it.
    /// </summary>
    private pbc::PopsicleList<int> factionNeeds_ = new pbc::PopsicleList<int>();
    /// <summary>
    /// Wraps the list so callers of a built message cannot change it.
    /// </summary>
    public scg::IList<int> FactionNeedsList {
      get { return pbc::Lists.AsReadOnly(factionNeeds_); }
    }
    public int FactionNeedsCount {
      get { return factionNeeds_.Count; }
    }
    public int GetFactionNeeds(int index) {
      return factionNeeds_[index];
    }
    #endregion
    
    /// <summary>
    /// -1 means not yet computed; set by CalcSerializedSize.
    /// </summary>
    private int memoizedSerializedSize = -1;
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Fields are written in field-number order and skipped when absent. The array indices follow
    /// the sorted name table, not the field numbers. Reading SerializedSize first fills the size
    /// cache.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _teamTargetInfoFieldNames;
      if (hasPredefinedTargetId) {
        output.WriteInt32(1, field_names[3], PredefinedTargetId);
      }
      if (hasLevelFloor) {
        output.WriteInt32(2, field_names[2], LevelFloor);
      }
      if (hasLevelCeiling) {
        output.WriteInt32(3, field_names[1], LevelCeiling);
      }
      if (hasTargetDescription) {
        output.WriteString(4, field_names[4], TargetDescription);
      }
      if (factionNeeds_.Count > 0) {
        output.WriteInt32Array(5, field_names[0], factionNeeds_);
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
    /// Sums each present field's tag plus its encoded value.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;

      size = 0;
      if (hasPredefinedTargetId) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, PredefinedTargetId);
      }
      if (hasLevelFloor) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, LevelFloor);
      }
      if (hasLevelCeiling) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, LevelCeiling);
      }
      if (hasTargetDescription) {
        size += pb::CodedOutputStream.ComputeStringSize(4, TargetDescription);
      }
      {
        // The list is counted as unpacked: each item adds its varint length plus a one-byte tag
        // (tag 40 fits in a single byte). For example, {1, 300} gives 1 + 2 data bytes plus 2 tag
        // bytes, 5 in total.
        int dataSize = 0;
        foreach (int element in FactionNeedsList) {
          dataSize += pb::CodedOutputStream.ComputeInt32SizeNoTag(element);
        }
        size += dataSize;
        size += factionNeeds_.Count;
      }
      memoizedSerializedSize = size;
      return size;
    }
    
    /// <summary>
    /// Hashes only present fields, so messages that are Equal hash the same. Because list items are
    /// XORed, their order has no effect on the hash, and an item that appears twice cancels out.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasPredefinedTargetId) hash ^= predefinedTargetId_.GetHashCode();
      if (hasLevelFloor) hash ^= levelFloor_.GetHashCode();
      if (hasLevelCeiling) hash ^= levelCeiling_.GetHashCode();
      if (hasTargetDescription) hash ^= targetDescription_.GetHashCode();
      foreach(int i in factionNeeds_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Presence flags must match before values are compared, and a value is compared only when
    /// present. The list must match item by item, in the same order.
    /// </summary>
    public override bool Equals(object obj) {
      TeamTargetInfo other = obj as TeamTargetInfo;
      if (other == null) return false;
      if (hasPredefinedTargetId != other.hasPredefinedTargetId || (hasPredefinedTargetId && !predefinedTargetId_.Equals(other.predefinedTargetId_))) return false;
      if (hasLevelFloor != other.hasLevelFloor || (hasLevelFloor && !levelFloor_.Equals(other.levelFloor_))) return false;
      if (hasLevelCeiling != other.hasLevelCeiling || (hasLevelCeiling && !levelCeiling_.Equals(other.levelCeiling_))) return false;
      if (hasTargetDescription != other.hasTargetDescription || (hasTargetDescription && !targetDescription_.Equals(other.targetDescription_))) return false;
      if(factionNeeds_.Count != other.factionNeeds_.Count) return false;
      for(int ix=0; ix < factionNeeds_.Count; ix++)
        if(!factionNeeds_[ix].Equals(other.factionNeeds_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("predefined_target_id", hasPredefinedTargetId, predefinedTargetId_, writer);
      PrintField("level_floor", hasLevelFloor, levelFloor_, writer);
      PrintField("level_ceiling", hasLevelCeiling, levelCeiling_, writer);
      PrintField("target_description", hasTargetDescription, targetDescription_, writer);
      PrintField("faction_needs", factionNeeds_, writer);
    }
    #region MessageLite methods
    
    /// <summary>
    /// Each overload creates a new builder, merges the input into it and builds a frozen message.
    /// </summary>
    public static TeamTargetInfo ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static TeamTargetInfo ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static TeamTargetInfo ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static TeamTargetInfo ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static TeamTargetInfo ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static TeamTargetInfo ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static TeamTargetInfo ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static TeamTargetInfo ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static TeamTargetInfo ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static TeamTargetInfo ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Only the list needs freezing; the message exposes no setters for its scalar fields.
    /// </summary>
    private TeamTargetInfo MakeReadOnly() {
      factionNeeds_.MakeReadOnly();
      return this;
    }
    
    #endregion
    
    #region Constructors
    /// <summary>
    /// Reading Kteamproto.Descriptor forces that type's static initialization to run before this
    /// message is first used.
    /// </summary>
    static TeamTargetInfo() {
      object.ReferenceEquals(global::TeamClient.Kteamproto.Descriptor, null);
    }
    #endregion
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this instance until its first change.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(TeamTargetInfo prototype) {
      return new Builder(prototype);
    }
  }
  
}
