/*
 * Defines the QueryTeamsResult protocol buffer message and its nested TeamInfo message, each an
 * immutable value paired with a Builder that edits by copy-on-write. A reply holds a repeated list
 * of TeamInfo entries, an optional query type enum and an optional predefined target id; each
 * TeamInfo carries five required and two optional int or string fields. Data comes in through the
 * static ParseFrom overloads, which feed bytes through a Builder's tag-switch MergeFrom loop and
 * then freeze the result. Data goes out through WriteTo, which first caches the byte size.
 * Builders share their source message until the first edit, then copy it; BuildPartial freezes the
 * current instance, so the next edit copies again.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace TeamClient {
  
  /// <summary>
  /// Top-level reply message. A caller never changes an instance it holds, because every change
  /// goes through Builder, which works on its own copy.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class QueryTeamsResult : pb::GeneratedMessageLite<QueryTeamsResult, QueryTeamsResult.Builder> {
    /// <summary>
    /// Shared empty message, frozen in the static constructor. Builders start from it, and both
    /// MergeFrom overloads compare against it by reference to skip merging it.
    /// </summary>
    private static readonly QueryTeamsResult defaultInstance;
    private QueryTeamsResult() {}
    public static QueryTeamsResult DefaultInstance {
      get { return defaultInstance; }
    }
    public override QueryTeamsResult DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override QueryTeamsResult ThisMessage {
      get { return this; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public sealed class TeamInfo : pb::GeneratedMessageLite<TeamInfo, TeamInfo.Builder> {
        private static readonly TeamInfo defaultInstance;
        private TeamInfo() {}
        public static TeamInfo DefaultInstance {
          get { return defaultInstance; }
        }
        public override TeamInfo DefaultInstanceForType {
          get { return DefaultInstance; }
        }
        protected override TeamInfo ThisMessage {
          get { return this; }
        }
        
        /// <summary>
        /// Each field has a field number, a presence flag and a backing value. The flag, not the
        /// value, decides whether the field counts as set, so a team id explicitly set to 0 differs
        /// from an absent one in Equals, hashing and serialization.
        /// </summary>
        public const int TeamIdFieldNumber = 1;
        private bool hasTeamId;
        private int teamId_;
        public bool HasTeamId {
          get { return hasTeamId; }
        }
        public int TeamId {
          get { return teamId_; }
        }
        
        public const int CaptainLevelFieldNumber = 2;
        private bool hasCaptainLevel;
        private int captainLevel_;
        public bool HasCaptainLevel {
          get { return hasCaptainLevel; }
        }
        public int CaptainLevel {
          get { return captainLevel_; }
        }
        
        public const int CaptainFactionFieldNumber = 3;
        private bool hasCaptainFaction;
        private int captainFaction_;
        public bool HasCaptainFaction {
          get { return hasCaptainFaction; }
        }
        public int CaptainFaction {
          get { return captainFaction_; }
        }
        
        public const int CaptainNameFieldNumber = 4;
        private bool hasCaptainName;
        /// <summary>
        /// Starts non-null, so the getter never returns null before a value is set; the builder's
        /// setter rejects null.
        /// </summary>
        private string captainName_ = "";
        public bool HasCaptainName {
          get { return hasCaptainName; }
        }
        public string CaptainName {
          get { return captainName_; }
        }
        
        public const int MemberCountFieldNumber = 5;
        private bool hasMemberCount;
        private int memberCount_;
        public bool HasMemberCount {
          get { return hasMemberCount; }
        }
        public int MemberCount {
          get { return memberCount_; }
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
        
        public const int TargetIdFieldNumber = 7;
        private bool hasTargetId;
        private int targetId_;
        public bool HasTargetId {
          get { return hasTargetId; }
        }
        public int TargetId {
          get { return targetId_; }
        }
        
        /// <summary>
        /// A message missing any of the first five fields reports false, whatever the other fields
        /// hold.
        /// </summary>
        public override bool IsInitialized {
          get {
            if (!hasTeamId) return false;
            if (!hasCaptainLevel) return false;
            if (!hasCaptainFaction) return false;
            if (!hasCaptainName) return false;
            if (!hasMemberCount) return false;
            return true;
          }
        }
        
        /// <summary>
        /// Writes only present fields, in field-number order. The name array is sorted
        /// alphabetically, so the index passed with each number is that field's position in the
        /// sorted list; for example, team_id is index 6 and captain_faction is index 0.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output) {
          // Fills the cached size before any bytes are written; the returned value is not used
          // here.
          CalcSerializedSize();
          string[] field_names = _teamInfoFieldNames;
          if (hasTeamId) {
            output.WriteInt32(1, field_names[6], TeamId);
          }
          if (hasCaptainLevel) {
            output.WriteInt32(2, field_names[1], CaptainLevel);
          }
          if (hasCaptainFaction) {
            output.WriteInt32(3, field_names[0], CaptainFaction);
          }
          if (hasCaptainName) {
            output.WriteString(4, field_names[2], CaptainName);
          }
          if (hasMemberCount) {
            output.WriteInt32(5, field_names[3], MemberCount);
          }
          if (hasTargetDescription) {
            output.WriteString(6, field_names[4], TargetDescription);
          }
          if (hasTargetId) {
            output.WriteInt32(7, field_names[5], TargetId);
          }
        }
        
        /// <summary>
        /// -1 means the size has not been computed yet. Caching is sound because a message a caller
        /// holds is not changed afterwards; builders edit a fresh copy instead.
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
        /// Sums the tag-plus-value size of each present field. For example, team id 5 as field 1
        /// takes one tag byte and one varint byte, so 2 bytes. A captain name "abc" as field 4
        /// takes a tag byte, a length byte and 3 data bytes, so 5 bytes. A negative int32 is
        /// written as a 10-byte varint.
        /// </summary>
        private int CalcSerializedSize() {
          int size = memoizedSerializedSize;
          if (size != -1) return size;
          
          size = 0;
          if (hasTeamId) {
            size += pb::CodedOutputStream.ComputeInt32Size(1, TeamId);
          }
          if (hasCaptainLevel) {
            size += pb::CodedOutputStream.ComputeInt32Size(2, CaptainLevel);
          }
          if (hasCaptainFaction) {
            size += pb::CodedOutputStream.ComputeInt32Size(3, CaptainFaction);
          }
          if (hasCaptainName) {
            size += pb::CodedOutputStream.ComputeStringSize(4, CaptainName);
          }
          if (hasMemberCount) {
            size += pb::CodedOutputStream.ComputeInt32Size(5, MemberCount);
          }
          if (hasTargetDescription) {
            size += pb::CodedOutputStream.ComputeStringSize(6, TargetDescription);
          }
          if (hasTargetId) {
            size += pb::CodedOutputStream.ComputeInt32Size(7, TargetId);
          }
          memoizedSerializedSize = size;
          return size;
        }
        /// <summary>
        /// XORs the type hash with the hash of each present field. Absent fields leave the hash
        /// unchanged, which keeps it consistent with Equals, since Equals also ignores the values
        /// of absent fields.
        /// </summary>
        public override int GetHashCode() {
          int hash = GetType().GetHashCode();
          if (hasTeamId) hash ^= teamId_.GetHashCode();
          if (hasCaptainLevel) hash ^= captainLevel_.GetHashCode();
          if (hasCaptainFaction) hash ^= captainFaction_.GetHashCode();
          if (hasCaptainName) hash ^= captainName_.GetHashCode();
          if (hasMemberCount) hash ^= memberCount_.GetHashCode();
          if (hasTargetDescription) hash ^= targetDescription_.GetHashCode();
          if (hasTargetId) hash ^= targetId_.GetHashCode();
          return hash;
        }
        
        /// <summary>
        /// Two entries are equal only when every field has the same presence flag and, where
        /// present, an equal value. Strings are compared with string.Equals, which is ordinal.
        /// </summary>
        public override bool Equals(object obj) {
          TeamInfo other = obj as TeamInfo;
          if (other == null) return false;
          if (hasTeamId != other.hasTeamId || (hasTeamId && !teamId_.Equals(other.teamId_))) return false;
          if (hasCaptainLevel != other.hasCaptainLevel || (hasCaptainLevel && !captainLevel_.Equals(other.captainLevel_))) return false;
          if (hasCaptainFaction != other.hasCaptainFaction || (hasCaptainFaction && !captainFaction_.Equals(other.captainFaction_))) return false;
          if (hasCaptainName != other.hasCaptainName || (hasCaptainName && !captainName_.Equals(other.captainName_))) return false;
          if (hasMemberCount != other.hasMemberCount || (hasMemberCount && !memberCount_.Equals(other.memberCount_))) return false;
          if (hasTargetDescription != other.hasTargetDescription || (hasTargetDescription && !targetDescription_.Equals(other.targetDescription_))) return false;
          if (hasTargetId != other.hasTargetId || (hasTargetId && !targetId_.Equals(other.targetId_))) return false;
          return true;
        }
        
        /// <summary>
        /// Writes a text form using the snake_case field names and passes each field's presence
        /// flag along with its value.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
          PrintField("team_id", hasTeamId, teamId_, writer);
          PrintField("captain_level", hasCaptainLevel, captainLevel_, writer);
          PrintField("captain_faction", hasCaptainFaction, captainFaction_, writer);
          PrintField("captain_name", hasCaptainName, captainName_, writer);
          PrintField("member_count", hasMemberCount, memberCount_, writer);
          PrintField("target_description", hasTargetDescription, targetDescription_, writer);
          PrintField("target_id", hasTargetId, targetId_, writer);
        }
        #region MessageLite Serialization Methods
        /// <summary>
        /// Each ParseFrom overload creates a fresh builder, merges the input into it and finishes
        /// with BuildParsed, so the caller receives a frozen message.
        /// </summary>
        public static TeamInfo ParseFrom(pb::ByteString data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static TeamInfo ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static TeamInfo ParseFrom(byte[] data) {
          return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static TeamInfo ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static TeamInfo ParseFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static TeamInfo ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads a varint length prefix and then that many bytes as one message. This lets several
        /// messages be read one after another from the same stream.
        /// </summary>
        public static TeamInfo ParseDelimitedFrom(global::System.IO.Stream input) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static TeamInfo ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static TeamInfo ParseFrom(pb::ICodedInputStream input) {
          return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static TeamInfo ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// TeamInfo has no collections to freeze, so it returns itself. The builder's
        /// resultIsReadOnly flag is what keeps this instance from later edits.
        /// </summary>
        private TeamInfo MakeReadOnly() {
          return this;
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new builder shares this instance until its first edit.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(TeamInfo prototype) {
          return new Builder(prototype);
        }
        
        /// <summary>
        /// Creates the shared default instance. It then reads Kteamproto.Descriptor only to run
        /// that class's static initialization; the comparison result is discarded.
        /// </summary>
        static TeamInfo() {
          defaultInstance = new TeamInfo().MakeReadOnly();
          object.ReferenceEquals(Kteamproto.Descriptor, null);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<TeamInfo, Builder> {
          private bool resultIsReadOnly;
          private TeamInfo result;
          
          protected override Builder ThisBuilder {
            get { return this; }
          }
          
          public Builder() {
            result = TeamInfo.DefaultInstance;
            resultIsReadOnly = true;
          }
          internal Builder(TeamInfo cloneFrom) {
            result = cloneFrom;
            resultIsReadOnly = true;
          }
          
          /// <summary>
          /// Copy-on-write step: it replaces a shared result with a new instance and merges the old
          /// one into it. The flag is cleared before MergeFrom because that merge calls setters,
          /// which call PrepareBuilder again; with the flag still set, this would recurse without
          /// end.
          /// </summary>
          private TeamInfo PrepareBuilder() {
            if (resultIsReadOnly) {
              TeamInfo original = result;
              result = new TeamInfo();
              resultIsReadOnly = false;
              MergeFrom(original);
            }
            return result;
          }
          
          public override bool IsInitialized {
            get { return result.IsInitialized; }
          }
          
          /// <summary>
          /// Goes through PrepareBuilder so the base class always sees a private, editable
          /// instance.
          /// </summary>
          protected override TeamInfo MessageBeingBuilt {
            get { return PrepareBuilder(); }
          }
          
          /// <summary>
          /// Points back at the shared default without allocating; the next edit copies it.
          /// </summary>
          public override Builder Clear() {
            result = TeamInfo.DefaultInstance;
            resultIsReadOnly = true;
            return this;
          }
          
          /// <summary>
          /// A frozen result can be shared by both builders. An editable one is copied by merging,
          /// so later edits on either builder stay separate.
          /// </summary>
          public override Builder Clone() {
            if (resultIsReadOnly) {
              return new Builder(result);
            } else {
              return new Builder().MergeFrom(result);
            }
          }
          
          public override TeamInfo DefaultInstanceForType {
            get { return global::TeamClient.QueryTeamsResult.Types.TeamInfo.DefaultInstance; }
          }
          
          /// <summary>
          /// Returns result without checking required fields and marks it frozen. The builder's
          /// next edit then works on a copy, so the returned message never changes. Calling it
          /// twice with no edits in between returns the same instance.
          /// </summary>
          public override TeamInfo BuildPartial() {
            if (resultIsReadOnly) {
              return result;
            }
            resultIsReadOnly = true;
            return result.MakeReadOnly();
          }
          
          /// <summary>
          /// A TeamInfo takes the field-by-field path below; any other message type is handed to
          /// the base class.
          /// </summary>
          public override Builder MergeFrom(pb::IMessageLite other) {
            if (other is TeamInfo) {
              return MergeFrom((TeamInfo) other);
            } else {
              base.MergeFrom(other);
              return this;
            }
          }
          
          /// <summary>
          /// Fields present in other overwrite the ones here, and fields absent in other are left
          /// alone. For example, if this builder has team id 3 and captain level 10 and other has
          /// only team id 7, the result has team id 7 and captain level 10.
          /// </summary>
          public override Builder MergeFrom(TeamInfo other) {
            if (other == global::TeamClient.QueryTeamsResult.Types.TeamInfo.DefaultInstance) return this;
            PrepareBuilder();
            if (other.HasTeamId) {
              TeamId = other.TeamId;
            }
            if (other.HasCaptainLevel) {
              CaptainLevel = other.CaptainLevel;
            }
            if (other.HasCaptainFaction) {
              CaptainFaction = other.CaptainFaction;
            }
            if (other.HasCaptainName) {
              CaptainName = other.CaptainName;
            }
            if (other.HasMemberCount) {
              MemberCount = other.MemberCount;
            }
            if (other.HasTargetDescription) {
              TargetDescription = other.TargetDescription;
            }
            if (other.HasTargetId) {
              TargetId = other.TargetId;
            }
            return this;
          }
          
          public override Builder MergeFrom(pb::ICodedInputStream input) {
            return MergeFrom(input, pb::ExtensionRegistry.Empty);
          }
          
          /// <summary>
          /// Reads tags until the input reports its end, storing each known field straight into
          /// result together with its presence flag. A tag is field number times 8 plus the wire
          /// type. So 8 is field 1 as a varint, and 34 is field 4 as a length-delimited value
          /// (4*8+2).
          /// </summary>
          public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            PrepareBuilder();
            uint tag;
            string field_name;
            while (input.ReadTag(out tag, out field_name)) {
              // An input that names fields instead of numbering them reports tag 0 together with a
              // name. The name is found by binary search in the sorted name array and mapped to
              // its tag; for example, "captain_level" sits at index 1 and becomes 16. Unknown
              // names go to ParseUnknownField.
              if(tag == 0 && field_name != null) {
                int field_ordinal = global::System.Array.BinarySearch(_teamInfoFieldNames, field_name, global::System.StringComparer.Ordinal);
                if(field_ordinal >= 0)
                  tag = _teamInfoFieldTags[field_ordinal];
                else {
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  continue;
                }
              }
              switch (tag) {
                // A zero tag with no name is not a valid field key, so parsing stops with an
                // exception.
                case 0: {
                  throw pb::InvalidProtocolBufferException.InvalidTag();
                }
                default: {
                  // An end-group tag means this message was embedded as a group, so reading stops
                  // and returns to the caller. Any other unrecognized tag is passed to
                  // ParseUnknownField.
                  if (pb::WireFormat.IsEndGroupTag(tag)) {
                    return this;
                  }
                  ParseUnknownField(input, extensionRegistry, tag, field_name);
                  break;
                }
                case 8: {
                  // ReadInt32 writes the field through ref and returns whether a value was read;
                  // that result becomes the presence flag. If the same field appears again later
                  // in the input, it overwrites the earlier value.
                  result.hasTeamId = input.ReadInt32(ref result.teamId_);
                  break;
                }
                case 16: {
                  result.hasCaptainLevel = input.ReadInt32(ref result.captainLevel_);
                  break;
                }
                case 24: {
                  result.hasCaptainFaction = input.ReadInt32(ref result.captainFaction_);
                  break;
                }
                case 34: {
                  result.hasCaptainName = input.ReadString(ref result.captainName_);
                  break;
                }
                case 40: {
                  result.hasMemberCount = input.ReadInt32(ref result.memberCount_);
                  break;
                }
                case 50: {
                  result.hasTargetDescription = input.ReadString(ref result.targetDescription_);
                  break;
                }
                case 56: {
                  result.hasTargetId = input.ReadInt32(ref result.targetId_);
                  break;
                }
              }
            }
            
            return this;
          }
          
          
          /// <summary>
          /// The builder's getters read result without calling PrepareBuilder, so reading never
          /// triggers a copy.
          /// </summary>
          public bool HasTeamId {
            get { return result.hasTeamId; }
          }
          public int TeamId {
            get { return result.TeamId; }
            set { SetTeamId(value); }
          }
          /// <summary>
          /// Each setter copies first if result is shared, then sets the flag and the value, and
          /// returns the builder so calls can be chained.
          /// </summary>
          public Builder SetTeamId(int value) {
            PrepareBuilder();
            result.hasTeamId = true;
            result.teamId_ = value;
            return this;
          }
          /// <summary>
          /// Clears the flag and resets the value to 0, so the field is left out of output and
          /// reads as 0.
          /// </summary>
          public Builder ClearTeamId() {
            PrepareBuilder();
            result.hasTeamId = false;
            result.teamId_ = 0;
            return this;
          }
          
          public bool HasCaptainLevel {
            get { return result.hasCaptainLevel; }
          }
          public int CaptainLevel {
            get { return result.CaptainLevel; }
            set { SetCaptainLevel(value); }
          }
          public Builder SetCaptainLevel(int value) {
            PrepareBuilder();
            result.hasCaptainLevel = true;
            result.captainLevel_ = value;
            return this;
          }
          public Builder ClearCaptainLevel() {
            PrepareBuilder();
            result.hasCaptainLevel = false;
            result.captainLevel_ = 0;
            return this;
          }
          
          public bool HasCaptainFaction {
            get { return result.hasCaptainFaction; }
          }
          public int CaptainFaction {
            get { return result.CaptainFaction; }
            set { SetCaptainFaction(value); }
          }
          public Builder SetCaptainFaction(int value) {
            PrepareBuilder();
            result.hasCaptainFaction = true;
            result.captainFaction_ = value;
            return this;
          }
          public Builder ClearCaptainFaction() {
            PrepareBuilder();
            result.hasCaptainFaction = false;
            result.captainFaction_ = 0;
            return this;
          }
          
          public bool HasCaptainName {
            get { return result.hasCaptainName; }
          }
          public string CaptainName {
            get { return result.CaptainName; }
            set { SetCaptainName(value); }
          }
          /// <summary>
          /// Null is rejected before any copy is made, so a failed call leaves the builder
          /// unchanged.
          /// </summary>
          public Builder SetCaptainName(string value) {
            pb::ThrowHelper.ThrowIfNull(value, "value");
            PrepareBuilder();
            result.hasCaptainName = true;
            result.captainName_ = value;
            return this;
          }
          public Builder ClearCaptainName() {
            PrepareBuilder();
            result.hasCaptainName = false;
            result.captainName_ = "";
            return this;
          }
          
          public bool HasMemberCount {
            get { return result.hasMemberCount; }
          }
          public int MemberCount {
            get { return result.MemberCount; }
            set { SetMemberCount(value); }
          }
          public Builder SetMemberCount(int value) {
            PrepareBuilder();
            result.hasMemberCount = true;
            result.memberCount_ = value;
            return this;
          }
          public Builder ClearMemberCount() {
            PrepareBuilder();
            result.hasMemberCount = false;
            result.memberCount_ = 0;
            return this;
          }
          
          public bool HasTargetDescription {
            get { return result.hasTargetDescription; }
          }
          public string TargetDescription {
            get { return result.TargetDescription; }
            set { SetTargetDescription(value); }
          }
          /// <summary>
          /// Same null check as the captain name setter, done before PrepareBuilder.
          /// </summary>
          public Builder SetTargetDescription(string value) {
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
          
          public bool HasTargetId {
            get { return result.hasTargetId; }
          }
          public int TargetId {
            get { return result.TargetId; }
            set { SetTargetId(value); }
          }
          public Builder SetTargetId(int value) {
            PrepareBuilder();
            result.hasTargetId = true;
            result.targetId_ = value;
            return this;
          }
          public Builder ClearTargetId() {
            PrepareBuilder();
            result.hasTargetId = false;
            result.targetId_ = 0;
            return this;
          }
        }
        
        /// <summary>
        /// Kept in ordinal sorted order, as Array.BinarySearch requires. _teamInfoFieldTags holds
        /// each name's tag at the same index, so a new field must have its name inserted in sorted
        /// position and its tag at that same position.
        /// </summary>
        private static readonly string[] _teamInfoFieldNames = new string[] { "captain_faction", "captain_level", "captain_name", "member_count", "target_description", "target_id", "team_id" };
        /// <summary>
        /// Parallel to the name array: index 6 (team_id) maps to tag 8, and index 2 (captain_name)
        /// maps to tag 34.
        /// </summary>
        private static readonly uint[] _teamInfoFieldTags = new uint[] { 24, 16, 34, 40, 50, 56, 8 };
        #endregion
        
      }
      
    }
    
    /// <summary>
    /// Repeated field 1. It has no presence flag; an empty list is not written at all.
    /// </summary>
    public const int TeamInfoesFieldNumber = 1;
    /// <summary>
    /// MakeReadOnly is called on this list when the owning message is frozen.
    /// </summary>
    private pbc::PopsicleList<QueryTeamsResult.Types.TeamInfo> teamInfoes_ = new pbc::PopsicleList<QueryTeamsResult.Types.TeamInfo>();
    /// <summary>
    /// Returns the backing list itself rather than a new list.
    /// </summary>
    public scg::IList<QueryTeamsResult.Types.TeamInfo> TeamInfoesList {
      get { return teamInfoes_; }
    }
    public int TeamInfoesCount {
      get { return teamInfoes_.Count; }
    }
    public QueryTeamsResult.Types.TeamInfo GetTeamInfoes(int index) {
      return teamInfoes_[index];
    }
    
    public const int QueryTeamsTypeFieldNumber = 2;
    private bool hasQueryTeamsType;
    /// <summary>
    /// Defaults to SpecifyTeamIds, so the getter returns that value when HasQueryTeamsType is
    /// false. Check the flag to tell an explicit SpecifyTeamIds from an absent field.
    /// </summary>
    private QueryTeamsType queryTeamsType_ = global::TeamClient.QueryTeamsType.SpecifyTeamIds;
    public bool HasQueryTeamsType {
      get { return hasQueryTeamsType; }
    }
    public QueryTeamsType QueryTeamsType {
      get { return queryTeamsType_; }
    }
    
    public const int PredefinedTargetIdFieldNumber = 3;
    private bool hasPredefinedTargetId;
    private int predefinedTargetId_;
    public bool HasPredefinedTargetId {
      get { return hasPredefinedTargetId; }
    }
    public int PredefinedTargetId {
      get { return predefinedTargetId_; }
    }
    
    /// <summary>
    /// The outer fields are all optional, so the message is initialized only when every TeamInfo in
    /// the list has its five required fields. An empty list counts as initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        foreach (QueryTeamsResult.Types.TeamInfo element in TeamInfoesList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    /// <summary>
    /// Writes the team entries as length-delimited field 1, then the enum and the target id if
    /// present. Field name indexes follow the sorted name array below.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Computes and caches the sizes first. Writing each nested entry needs its length prefix,
      // and ComputeMessageSize in CalcSerializedSize fills each entry's cached size along the way.
      CalcSerializedSize();
      string[] field_names = _queryTeamsResultFieldNames;
      if (teamInfoes_.Count > 0) {
        output.WriteMessageArray(1, field_names[2], teamInfoes_);
      }
      if (hasQueryTeamsType) {
        output.WriteEnum(2, field_names[1], (int) QueryTeamsType, QueryTeamsType);
      }
      if (hasPredefinedTargetId) {
        output.WriteInt32(3, field_names[0], PredefinedTargetId);
      }
    }
    
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        return CalcSerializedSize();
      }
    }
    
    /// <summary>
    /// Each entry adds its own size plus a tag and a length prefix. For example, a 12-byte entry
    /// adds 1 tag byte, 1 length byte and 12, so 14 bytes. The enum is sized as its integer value.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      foreach (QueryTeamsResult.Types.TeamInfo element in TeamInfoesList) {
        size += pb::CodedOutputStream.ComputeMessageSize(1, element);
      }
      if (hasQueryTeamsType) {
        size += pb::CodedOutputStream.ComputeEnumSize(2, (int) QueryTeamsType);
      }
      if (hasPredefinedTargetId) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, PredefinedTargetId);
      }
      memoizedSerializedSize = size;
      return size;
    }
    /// <summary>
    /// XOR makes the list part independent of order, while Equals compares in order; equal messages
    /// still produce equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach(QueryTeamsResult.Types.TeamInfo i in teamInfoes_)
        hash ^= i.GetHashCode();
      if (hasQueryTeamsType) hash ^= queryTeamsType_.GetHashCode();
      if (hasPredefinedTargetId) hash ^= predefinedTargetId_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// The lists must have the same length and equal entries at each index, so the same teams in a
    /// different order are not equal.
    /// </summary>
    public override bool Equals(object obj) {
      QueryTeamsResult other = obj as QueryTeamsResult;
      if (other == null) return false;
      if(teamInfoes_.Count != other.teamInfoes_.Count) return false;
      for(int ix=0; ix < teamInfoes_.Count; ix++)
        if(!teamInfoes_[ix].Equals(other.teamInfoes_[ix])) return false;
      if (hasQueryTeamsType != other.hasQueryTeamsType || (hasQueryTeamsType && !queryTeamsType_.Equals(other.queryTeamsType_))) return false;
      if (hasPredefinedTargetId != other.hasPredefinedTargetId || (hasPredefinedTargetId && !predefinedTargetId_.Equals(other.predefinedTargetId_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      // The repeated field is printed without a flag, since its presence is the list's own
      // contents.
      PrintField("team_infoes", teamInfoes_, writer);
      PrintField("query_teams_type", hasQueryTeamsType, queryTeamsType_, writer);
      PrintField("predefined_target_id", hasPredefinedTargetId, predefinedTargetId_, writer);
    }
    #region MessageLite Serialization Methods
    public static QueryTeamsResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryTeamsResult ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryTeamsResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryTeamsResult ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryTeamsResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryTeamsResult ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static QueryTeamsResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static QueryTeamsResult ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static QueryTeamsResult ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryTeamsResult ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Calls MakeReadOnly on the team list before returning itself. BuildPartial and the static
    /// constructor call this before the instance is handed out.
    /// </summary>
    private QueryTeamsResult MakeReadOnly() {
      teamInfoes_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QueryTeamsResult prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Freezes the shared default instance, then touches Kteamproto.Descriptor to run that class's
    /// static initialization.
    /// </summary>
    static QueryTeamsResult() {
      defaultInstance = new QueryTeamsResult().MakeReadOnly();
      object.ReferenceEquals(Kteamproto.Descriptor, null);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<QueryTeamsResult, Builder> {
      private bool resultIsReadOnly;
      private QueryTeamsResult result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = QueryTeamsResult.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(QueryTeamsResult cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// The new instance starts with its own empty list, and merging the original appends the
      /// original's entries. Later list edits therefore go to this private list, not to the shared
      /// message.
      /// </summary>
      private QueryTeamsResult PrepareBuilder() {
        if (resultIsReadOnly) {
          QueryTeamsResult original = result;
          result = new QueryTeamsResult();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override QueryTeamsResult MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
        result = QueryTeamsResult.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override QueryTeamsResult DefaultInstanceForType {
        get { return global::TeamClient.QueryTeamsResult.DefaultInstance; }
      }
      
      public override QueryTeamsResult BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is QueryTeamsResult) {
          return MergeFrom((QueryTeamsResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Repeated entries are appended rather than replaced: merging a message with two teams into
      /// a builder holding one leaves three. The enum and the target id overwrite only when present
      /// in other.
      /// </summary>
      public override Builder MergeFrom(QueryTeamsResult other) {
        if (other == global::TeamClient.QueryTeamsResult.DefaultInstance) return this;
        PrepareBuilder();
        if (other.teamInfoes_.Count != 0) {
          result.teamInfoes_.Add(other.teamInfoes_);
        }
        if (other.HasQueryTeamsType) {
          QueryTeamsType = other.QueryTeamsType;
        }
        if (other.HasPredefinedTargetId) {
          PredefinedTargetId = other.PredefinedTargetId;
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
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_queryTeamsResultFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _queryTeamsResultFieldTags[field_ordinal];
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
            // Field 1 with wire type 2. ReadMessageArray parses entries against the TeamInfo
            // default instance and appends them, so repeated occurrences of field 1 keep adding to
            // the list.
            case 10: {
              input.ReadMessageArray(tag, field_name, result.teamInfoes_, global::TeamClient.QueryTeamsResult.Types.TeamInfo.DefaultInstance, extensionRegistry);
              break;
            }
            // Field 2 as a varint. Only a number that maps to a known QueryTeamsType sets the
            // presence flag.
            case 16: {
              object unknown;
              if(input.ReadEnum(ref result.queryTeamsType_, out unknown)) {
                result.hasQueryTeamsType = true;
              } else if(unknown is int) {
              }
              break;
            }
            // Field 3 as a varint; the read result becomes the presence flag.
            case 24: {
              result.hasPredefinedTargetId = input.ReadInt32(ref result.predefinedTargetId_);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      /// <summary>
      /// Calls PrepareBuilder so the returned list belongs to this builder's private copy and can
      /// be edited directly. TeamInfoesCount and GetTeamInfoes below read without copying.
      /// </summary>
      public pbc::IPopsicleList<QueryTeamsResult.Types.TeamInfo> TeamInfoesList {
        get { return PrepareBuilder().teamInfoes_; }
      }
      public int TeamInfoesCount {
        get { return result.TeamInfoesCount; }
      }
      public QueryTeamsResult.Types.TeamInfo GetTeamInfoes(int index) {
        return result.GetTeamInfoes(index);
      }
      /// <summary>
      /// Replaces an existing entry, so the index must already be in the list. Null is rejected
      /// before any copy is made.
      /// </summary>
      public Builder SetTeamInfoes(int index, QueryTeamsResult.Types.TeamInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.teamInfoes_[index] = value;
        return this;
      }
      /// <summary>
      /// Stores the message built from builderForValue at call time, not the builder itself.
      /// </summary>
      public Builder SetTeamInfoes(int index, QueryTeamsResult.Types.TeamInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.teamInfoes_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends to the end of the list; null entries are rejected.
      /// </summary>
      public Builder AddTeamInfoes(QueryTeamsResult.Types.TeamInfo value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.teamInfoes_.Add(value);
        return this;
      }
      public Builder AddTeamInfoes(QueryTeamsResult.Types.TeamInfo.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.teamInfoes_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends each item of values in the order given.
      /// </summary>
      public Builder AddRangeTeamInfoes(scg::IEnumerable<QueryTeamsResult.Types.TeamInfo> values) {
        PrepareBuilder();
        result.teamInfoes_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties the private list; the shared message's list stays unchanged.
      /// </summary>
      public Builder ClearTeamInfoes() {
        PrepareBuilder();
        result.teamInfoes_.Clear();
        return this;
      }
      
      public bool HasQueryTeamsType {
        get { return result.hasQueryTeamsType; }
      }
      public QueryTeamsType QueryTeamsType {
        get { return result.QueryTeamsType; }
        set { SetQueryTeamsType(value); }
      }
      public Builder SetQueryTeamsType(QueryTeamsType value) {
        PrepareBuilder();
        result.hasQueryTeamsType = true;
        result.queryTeamsType_ = value;
        return this;
      }
      /// <summary>
      /// Clears the flag and restores the SpecifyTeamIds default.
      /// </summary>
      public Builder ClearQueryTeamsType() {
        PrepareBuilder();
        result.hasQueryTeamsType = false;
        result.queryTeamsType_ = global::TeamClient.QueryTeamsType.SpecifyTeamIds;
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
      /// <summary>
      /// Clears the flag and resets the value to 0.
      /// </summary>
      public Builder ClearPredefinedTargetId() {
        PrepareBuilder();
        result.hasPredefinedTargetId = false;
        result.predefinedTargetId_ = 0;
        return this;
      }
    }
    
    /// <summary>
    /// Sorted ordinally for the binary search in MergeFrom. _queryTeamsResultFieldTags is parallel
    /// to it: "team_infoes" at index 2 maps to tag 10, which is field 1 length-delimited.
    /// </summary>
    private static readonly string[] _queryTeamsResultFieldNames = new string[] { "predefined_target_id", "query_teams_type", "team_infoes" };
    private static readonly uint[] _queryTeamsResultFieldTags = new uint[] { 24, 16, 10 };
    #endregion
    
  }
  
}
