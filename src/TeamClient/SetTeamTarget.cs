/*
 * Holds a team target request with a required target type, an optional predefined id, level floor,
 * level ceiling and description, and a repeated list of faction needs, and converts it to and from
 * the Protocol Buffers wire format. A built message is not changed again: all edits go through the
 * nested Builder, which copies the shared default or a prototype on its first write and marks its
 * result read-only when built. Parsing creates a Builder, feeds the tags read from the input
 * through MergeFrom into the builder's private instance, then builds it. The serialized size is
 * computed once and cached, which relies on the built instance no longer changing.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace TeamClient {

  #region Messages

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class SetTeamTarget : pb::GeneratedMessageLite<SetTeamTarget, SetTeamTarget.Builder> {
    private SetTeamTarget() { }
    /// <summary>
    /// One shared read-only empty instance; builders start from it and copy it before their first
    /// change.
    /// </summary>
    private static readonly SetTeamTarget defaultInstance = new SetTeamTarget().MakeReadOnly();
    /// <summary>
    /// Names are in ordinal sorted order so MergeFrom can binary-search them, and each tag sits at
    /// the same index as its name. A tag is field number times 8 plus the wire type, so 8 is field
    /// 1 as a varint and 50 is field 6 as length-delimited.
    /// </summary>
    private static readonly string[] _setTeamTargetFieldNames = new string[] { "faction_needs", "level_ceiling", "level_floor", "predefined_target_id", "target_description", "team_target_type" };
    private static readonly uint[] _setTeamTargetFieldTags = new uint[] { 40, 32, 24, 16, 50, 8 };
    /// <summary>
    /// -1 means the size has not been computed yet; any real size is zero or more.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public static SetTeamTarget DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override SetTeamTarget DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override SetTeamTarget ThisMessage {
      get { return this; }
    }
    

    public const int TeamTargetTypeFieldNumber = 1;
    private bool hasTeamTargetType;
    /// <summary>
    /// Returned when the field is absent, so HasTeamTargetType must be checked to tell an explicit
    /// Predefined from a missing value.
    /// </summary>
    private global::TeamClient.TeamTargetType teamTargetType_ = global::TeamClient.TeamTargetType.Predefined;
    public bool HasTeamTargetType {
      get { return hasTeamTargetType; }
    }
    public global::TeamClient.TeamTargetType TeamTargetType {
      get { return teamTargetType_; }
    }
    
    public const int PredefinedTargetIdFieldNumber = 2;
    private bool hasPredefinedTargetId;
    private int predefinedTargetId_;
    public bool HasPredefinedTargetId {
      get { return hasPredefinedTargetId; }
    }
    public int PredefinedTargetId {
      get { return predefinedTargetId_; }
    }
    
    public const int LevelFloorFieldNumber = 3;
    private bool hasLevelFloor;
    private int levelFloor_;
    public bool HasLevelFloor {
      get { return hasLevelFloor; }
    }
    public int LevelFloor {
      get { return levelFloor_; }
    }
    
    public const int LevelCeilingFieldNumber = 4;
    private bool hasLevelCeiling;
    private int levelCeiling_;
    public bool HasLevelCeiling {
      get { return hasLevelCeiling; }
    }
    public int LevelCeiling {
      get { return levelCeiling_; }
    }
    
    public const int FactionNeedsFieldNumber = 5;
    /// <summary>
    /// The repeated field has no presence flag: it counts as present when it holds at least one
    /// element.
    /// </summary>
    private pbc::PopsicleList<int> factionNeeds_ = new pbc::PopsicleList<int>();
    public scg::IList<int> FactionNeedsList {
      // Callers get a read-only view, so the list can only be changed through the Builder.
      get { return pbc::Lists.AsReadOnly(factionNeeds_); }
    }
    public int FactionNeedsCount {
      get { return factionNeeds_.Count; }
    }
    public int GetFactionNeeds(int index) {
      return factionNeeds_[index];
    }
    
    public const int TargetDescriptionFieldNumber = 6;
    private bool hasTargetDescription;
    private string targetDescription_ = "";
    public bool HasTargetDescription {
      get { return hasTargetDescription; }
    }
    public string TargetDescription {
      get { return targetDescription_; }
    }
    
    /// <summary>
    /// Only team_target_type is required; every other field may be absent.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasTeamTargetType) return false;
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize here computes and caches the size before any bytes are written.
      int size = SerializedSize;
      string[] field_names = _setTeamTargetFieldNames;
      if (hasTeamTargetType) {
        // Indexes point into the sorted name array, so 5 is team_target_type, 3
        // predefined_target_id, 2 level_floor, 1 level_ceiling, 0 faction_needs and 4
        // target_description.
        output.WriteEnum(1, field_names[5], (int) TeamTargetType, TeamTargetType);
      }
      if (hasPredefinedTargetId) {
        output.WriteInt32(2, field_names[3], PredefinedTargetId);
      }
      if (hasLevelFloor) {
        output.WriteInt32(3, field_names[2], LevelFloor);
      }
      if (hasLevelCeiling) {
        output.WriteInt32(4, field_names[1], LevelCeiling);
      }
      if (factionNeeds_.Count > 0) {
        // Faction needs are written under field 5 only when the list is non-empty, one tagged
        // entry per element.
        output.WriteInt32Array(5, field_names[0], factionNeeds_);
      }
      if (hasTargetDescription) {
        output.WriteString(6, field_names[4], TargetDescription);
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
    /// Adds the encoded size of each present field, matching exactly what WriteTo emits, then
    /// stores the total in memoizedSerializedSize.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasTeamTargetType) {
        size += pb::CodedOutputStream.ComputeEnumSize(1, (int) TeamTargetType);
      }
      if (hasPredefinedTargetId) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, PredefinedTargetId);
      }
      if (hasLevelFloor) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, LevelFloor);
      }
      if (hasLevelCeiling) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, LevelCeiling);
      }
      {
        int dataSize = 0;
        foreach (int element in FactionNeedsList) {
          dataSize += pb::CodedOutputStream.ComputeInt32SizeNoTag(element);
        }
        size += dataSize;
        // Each element carries its own tag, and tag 40 fits in one varint byte. For [3, 200] the
        // values take 1 + 2 bytes and the tags 2 bytes, giving 5.
        size += 1 * factionNeeds_.Count;
      }
      if (hasTargetDescription) {
        size += pb::CodedOutputStream.ComputeStringSize(6, TargetDescription);
      }
      memoizedSerializedSize = size;
      return size;
    }
    
    public override int GetHashCode() {
      // Starts from the type's hash and XORs in each present field, so absent fields leave the
      // hash unchanged.
      int hash = GetType().GetHashCode();
      if (hasTeamTargetType) hash ^= teamTargetType_.GetHashCode();
      if (hasPredefinedTargetId) hash ^= predefinedTargetId_.GetHashCode();
      if (hasLevelFloor) hash ^= levelFloor_.GetHashCode();
      if (hasLevelCeiling) hash ^= levelCeiling_.GetHashCode();
      // XOR ignores element order, so [1, 2] and [2, 1] hash alike; Equals still tells them apart
      // because it compares by position.
      foreach(int i in factionNeeds_)
        hash ^= i.GetHashCode();
      if (hasTargetDescription) hash ^= targetDescription_.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      SetTeamTarget other = obj as SetTeamTarget;
      if (other == null) return false;
      // Presence flags must match first; values are compared only when the field is present.
      if (hasTeamTargetType != other.hasTeamTargetType || (hasTeamTargetType && !teamTargetType_.Equals(other.teamTargetType_))) return false;
      if (hasPredefinedTargetId != other.hasPredefinedTargetId || (hasPredefinedTargetId && !predefinedTargetId_.Equals(other.predefinedTargetId_))) return false;
      if (hasLevelFloor != other.hasLevelFloor || (hasLevelFloor && !levelFloor_.Equals(other.levelFloor_))) return false;
      if (hasLevelCeiling != other.hasLevelCeiling || (hasLevelCeiling && !levelCeiling_.Equals(other.levelCeiling_))) return false;
      // Lists are equal only with the same length and the same value at every position.
      if(factionNeeds_.Count != other.factionNeeds_.Count) return false;
      for(int ix=0; ix < factionNeeds_.Count; ix++)
        if(!factionNeeds_[ix].Equals(other.factionNeeds_[ix])) return false;
      if (hasTargetDescription != other.hasTargetDescription || (hasTargetDescription && !targetDescription_.Equals(other.targetDescription_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("team_target_type", hasTeamTargetType, teamTargetType_, writer);
      PrintField("predefined_target_id", hasPredefinedTargetId, predefinedTargetId_, writer);
      PrintField("level_floor", hasLevelFloor, levelFloor_, writer);
      PrintField("level_ceiling", hasLevelCeiling, levelCeiling_, writer);
      PrintField("faction_needs", factionNeeds_, writer);
      PrintField("target_description", hasTargetDescription, targetDescription_, writer);
    }
    
    /// <summary>
    /// Every ParseFrom overload creates a fresh Builder, merges the input into it and finishes with
    /// BuildParsed.
    /// </summary>
    public static SetTeamTarget ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static SetTeamTarget ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static SetTeamTarget ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static SetTeamTarget ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static SetTeamTarget ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static SetTeamTarget ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// The delimited form reads a length prefix first and then only that many bytes.
    /// </summary>
    public static SetTeamTarget ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
    }
    public static SetTeamTarget ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static SetTeamTarget ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static SetTeamTarget ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezes the faction needs list; the scalar fields stay fixed because the Builder stops
    /// writing to an instance once it has built it.
    /// </summary>
    private SetTeamTarget MakeReadOnly() {
      factionNeeds_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SetTeamTarget prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<SetTeamTarget, Builder> {
      /// <summary>
      /// True while result may be shared with other owners, either the default instance or an
      /// already built message, so it must be copied before any write.
      /// </summary>
      private bool resultIsReadOnly;
      private SetTeamTarget result;

      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(SetTeamTarget cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step that every mutating Builder member calls first: a shared result is
      /// replaced by a new instance filled by MergeFrom, after which writes go to that private
      /// copy.
      /// </summary>
      private SetTeamTarget PrepareBuilder() {
        if (resultIsReadOnly) {
          SetTeamTarget original = result;
          result = new SetTeamTarget();
          resultIsReadOnly = false;
          // Merging the default instance returns at once, so a fresh builder copies nothing and
          // just receives an empty instance.
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Reading this forces the private copy, since the base builder may change the returned
      /// message.
      /// </summary>
      protected override SetTeamTarget MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        // Going back to the shared default avoids allocating until the next write.
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      public override Builder Clone() {
        // A read-only result can be shared by both builders; a private result is copied by merging
        // it so the clone's later edits stay separate.
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override SetTeamTarget DefaultInstanceForType {
        get { return global::TeamClient.SetTeamTarget.DefaultInstance; }
      }
      
      /// <summary>
      /// Marks the result read-only before handing it out, so any later edit through this builder
      /// copies it first and the returned message does not change.
      /// </summary>
      public override SetTeamTarget BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Messages of another type go to the base implementation.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is SetTeamTarget) {
          return MergeFrom((SetTeamTarget) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(SetTeamTarget other) {
        // The default instance is skipped by reference, because it contributes no fields.
        if (other == global::TeamClient.SetTeamTarget.DefaultInstance) return this;
        PrepareBuilder();
        // Scalars present in other overwrite this builder's values; absent ones leave them
        // untouched.
        if (other.HasTeamTargetType) {
          TeamTargetType = other.TeamTargetType;
        }
        if (other.HasPredefinedTargetId) {
          PredefinedTargetId = other.PredefinedTargetId;
        }
        if (other.HasLevelFloor) {
          LevelFloor = other.LevelFloor;
        }
        if (other.HasLevelCeiling) {
          LevelCeiling = other.LevelCeiling;
        }
        if (other.factionNeeds_.Count != 0) {
          // Repeated values are appended, not replaced: merging [2, 3] into [1] gives [1, 2, 3].
          result.factionNeeds_.Add(other.factionNeeds_);
        }
        if (other.HasTargetDescription) {
          TargetDescription = other.TargetDescription;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the input ends or an end-group tag appears, storing each known field
      /// straight into the private result and passing unknown ones to ParseUnknownField.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Inputs that report fields by name give tag 0 plus a name; the name is looked up in the
          // sorted array and turned into its numeric tag.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_setTeamTargetFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _setTeamTargetFieldTags[field_ordinal];
            else {
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // Tag 0 with no name is never valid on the wire.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is read as a group inside another
              // message.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              object unknown;
              // The presence flag is set only when ReadEnum returns true, meaning the number read
              // is a TeamTargetType value.
              if(input.ReadEnum(ref result.teamTargetType_, out unknown)) {
                result.hasTeamTargetType = true;
              } else if(unknown is int) {
              }
              break;
            }
            case 16: {
              // ReadInt32 reports success, which becomes the presence flag.
              result.hasPredefinedTargetId = input.ReadInt32(ref result.predefinedTargetId_);
              break;
            }
            case 24: {
              result.hasLevelFloor = input.ReadInt32(ref result.levelFloor_);
              break;
            }
            case 32: {
              result.hasLevelCeiling = input.ReadInt32(ref result.levelCeiling_);
              break;
            }
            // 40 is the unpacked form with one tag per element and 42 the packed form with one
            // length-prefixed block; both append to the same list.
            case 40:
            case 42: {
              input.ReadInt32Array(tag, field_name, result.factionNeeds_);
              break;
            }
            case 50: {
              // A later occurrence of the same scalar field overwrites the earlier value.
              result.hasTargetDescription = input.ReadString(ref result.targetDescription_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Builder getters read result directly, without copying it.
      /// </summary>
      public bool HasTeamTargetType {
        get { return result.hasTeamTargetType; }
      }
      public global::TeamClient.TeamTargetType TeamTargetType {
        get { return result.TeamTargetType; }
        set { SetTeamTargetType(value); }
      }
      /// <summary>
      /// Setters copy a shared result first, then set both the value and its presence flag.
      /// </summary>
      public Builder SetTeamTargetType(global::TeamClient.TeamTargetType value) {
        PrepareBuilder();
        result.hasTeamTargetType = true;
        result.teamTargetType_ = value;
        return this;
      }
      public Builder ClearTeamTargetType() {
        PrepareBuilder();
        result.hasTeamTargetType = false;
        // Clearing restores the same default the field has when absent, so a cleared field equals
        // one never set.
        result.teamTargetType_ = global::TeamClient.TeamTargetType.Predefined;
        return this;
      }
      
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
      
      public pbc::IPopsicleList<int> FactionNeedsList {
        // Returns the builder's own mutable list after the copy step, so changes to it go into the
        // message being built.
        get { return PrepareBuilder().factionNeeds_; }
      }
      public int FactionNeedsCount {
        get { return result.FactionNeedsCount; }
      }
      public int GetFactionNeeds(int index) {
        return result.GetFactionNeeds(index);
      }
      public Builder SetFactionNeeds(int index, int value) {
        PrepareBuilder();
        // Replaces an existing element; an index outside the list fails in the list itself.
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
        // Appends the values in order after any existing elements.
        result.factionNeeds_.Add(values);
        return this;
      }
      public Builder ClearFactionNeeds() {
        PrepareBuilder();
        result.factionNeeds_.Clear();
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
        // A null description is rejected before the copy step, so the builder's state is unchanged
        // when this throws.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasTargetDescription = true;
        result.targetDescription_ = value;
        return this;
      }
      public Builder ClearTargetDescription() {
        PrepareBuilder();
        result.hasTargetDescription = false;
        // Clearing restores the empty string that an absent description reports.
        result.targetDescription_ = "";
        return this;
      }
    }
    static SetTeamTarget() {
      // Referencing Kteamproto.Descriptor makes that type's static initialization run before this
      // type is first used.
      object.ReferenceEquals(global::TeamClient.Kteamproto.Descriptor, null);
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
