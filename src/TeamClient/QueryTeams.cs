/*
 * Holds a protocol-buffer lite request with a required query-kind enum, an optional predefined
 * target id and a repeated list of integer team ids, and converts it to and from the wire format.
 * A built message is not changed afterwards; all changes go through the nested Builder. The
 * Builder copies its shared starting message on the first write and marks the result read-only on
 * build. Parsing runs through a new Builder's MergeFrom over a coded input stream and then
 * BuildParsed. Writing emits only the fields whose presence flags are set, and the size is cached
 * after it is first computed.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace TeamClient {
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed partial class QueryTeams : pb::GeneratedMessageLite<QueryTeams, QueryTeams.Builder> {
    /// <summary>
    /// Created once and frozen; every parameterless Builder starts from this shared instance, and
    /// MergeFrom treats a reference to it as having nothing to copy.
    /// </summary>
    private static readonly QueryTeams defaultInstance = new QueryTeams().MakeReadOnly();
    /// <summary>
    /// Names are kept in ordinal sorted order, not field-number order, because the parser
    /// binary-searches them; each entry lines up with the tag at the same index in
    /// _queryTeamsFieldTags.
    /// </summary>
    private static readonly string[] _queryTeamsFieldNames = new string[] { "predefined_target_id", "query_teams_type", "teams" };
    /// <summary>
    /// Each tag is the field number shifted left three bits plus varint wire type 0; for example,
    /// predefined_target_id is field 2, so its tag is 2 &lt;&lt; 3 = 16.
    /// </summary>
    private static readonly uint[] _queryTeamsFieldTags = new uint[] { 16, 8, 24 };
    
    /// <summary>
    /// -1 marks the size as not yet computed; CalcSerializedSize stores the total here so later
    /// calls reuse it.
    /// </summary>
    private int memoizedSerializedSize = -1;
    
    private QueryTeams() {
    }
    
    public static QueryTeams DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override QueryTeams DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override QueryTeams ThisMessage {
      get { return this; }
    }
    
    public const int QueryTeamsTypeFieldNumber = 1;
    private bool hasQueryTeamsType;
    private TeamClient.QueryTeamsType queryTeamsType_ = global::TeamClient.QueryTeamsType.SpecifyTeamIds;
    public bool HasQueryTeamsType {
      get { return hasQueryTeamsType; }
    }
    public global::TeamClient.QueryTeamsType QueryTeamsType {
      get { return queryTeamsType_; }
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
    
    public const int TeamsFieldNumber = 3;
    /// <summary>
    /// The builder appends to this list directly while building, and MakeReadOnly freezes it when
    /// the message is built.
    /// </summary>
    private pbc::PopsicleList<int> teams_ = new pbc::PopsicleList<int>();
    public scg::IList<int> TeamsList {
      // Callers get a read-only view, so the teams of a built message can only be changed by
      // copying them into a Builder.
      get { return pbc::Lists.AsReadOnly(teams_); }
    }
    public int TeamsCount {
      get { return teams_.Count; }
    }
    public int GetTeams(int index) {
      return teams_[index];
    }
    
    public override bool IsInitialized {
      get {
        // query_teams_type is the only field whose absence makes the message uninitialized; the
        // target id and the team list may be left empty.
        if (!hasQueryTeamsType) return false;
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Reading SerializedSize here fills the size cache before any bytes are written.
      int size = SerializedSize;
      // field_names follows the sorted name order, so field 1 (query_teams_type) uses entry 1 and
      // field 2 uses entry 0.
      string[] field_names = _queryTeamsFieldNames;
      if (hasQueryTeamsType) {
        output.WriteEnum(1, field_names[1], (int) QueryTeamsType, QueryTeamsType);
      }
      if (hasPredefinedTargetId) {
        output.WriteInt32(2, field_names[0], PredefinedTargetId);
      }
      if (teams_.Count > 0) {
        // Each team id is written with its own tag rather than as one packed block, which is why
        // the size calculation adds one tag byte per element.
        output.WriteInt32Array(3, field_names[2], teams_);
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
      if (hasQueryTeamsType) {
        size += pb::CodedOutputStream.ComputeEnumSize(1, (int) QueryTeamsType);
      }
      if (hasPredefinedTargetId) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, PredefinedTargetId);
      }
      {
        int dataSize = 0;
        // Example: teams [5, 300] have varint sizes 1 and 2, so dataSize is 3; the per-element tag
        // bytes below add 2 more, for 5 in total.
        foreach (int element in TeamsList) {
          dataSize += pb::CodedOutputStream.ComputeInt32SizeNoTag(element);
        }
        size += dataSize;
        // Tag 24 fits in a single varint byte, so each element costs exactly one extra byte.
        size += 1 * teams_.Count;
      }
      memoizedSerializedSize = size;
      return size;
    }
    public override int GetHashCode() {
      // A field contributes to the hash only when it is present, matching Equals, which ignores
      // values of absent fields.
      int hash = GetType().GetHashCode();
      if (hasQueryTeamsType) hash ^= queryTeamsType_.GetHashCode();
      if (hasPredefinedTargetId) hash ^= predefinedTargetId_.GetHashCode();
      // XOR ignores element order, so [1, 2] and [2, 1] hash alike while Equals still tells them
      // apart; equal messages always share a hash.
      foreach(int i in teams_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      QueryTeams other = obj as QueryTeams;
      if (other == null) return false;
      // Presence flags must match first, so an absent field never equals a present one even if the
      // stored values agree; values are compared only when present.
      if (hasQueryTeamsType != other.hasQueryTeamsType || (hasQueryTeamsType && !queryTeamsType_.Equals(other.queryTeamsType_))) return false;
      if (hasPredefinedTargetId != other.hasPredefinedTargetId || (hasPredefinedTargetId && !predefinedTargetId_.Equals(other.predefinedTargetId_))) return false;
      if(teams_.Count != other.teams_.Count) return false;
      for(int ix=0; ix < teams_.Count; ix++)
        if(!teams_[ix].Equals(other.teams_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("query_teams_type", hasQueryTeamsType, queryTeamsType_, writer);
      PrintField("predefined_target_id", hasPredefinedTargetId, predefinedTargetId_, writer);
      PrintField("teams", teams_, writer);
    }
    
    public static QueryTeams ParseFrom(pb::ByteString data) {
      // Each overload below follows the same route: a new Builder merges the input, then
      // BuildParsed produces the message.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryTeams ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryTeams ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static QueryTeams ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static QueryTeams ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryTeams ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited variants read a length prefix before the message, so several messages can
    /// follow one another in one stream.
    /// </summary>
    public static QueryTeams ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static QueryTeams ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static QueryTeams ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static QueryTeams ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Only teams_ needs freezing; scalar fields are written solely through the Builder, which
    /// stops writing to this instance once BuildPartial marks it read-only.
    /// </summary>
    private QueryTeams MakeReadOnly() {
      teams_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QueryTeams prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<QueryTeams, Builder> {
      /// <summary>
      /// True while result is shared (the default instance, a prototype or an already built
      /// message) and must be copied before any write.
      /// </summary>
      private bool resultIsReadOnly;
      private QueryTeams result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = QueryTeams.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(QueryTeams cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step: it replaces a shared result with a new message and merges the old
      /// contents in. The flag is cleared before MergeFrom, because MergeFrom calls PrepareBuilder
      /// again and would otherwise copy without end.
      /// </summary>
      private QueryTeams PrepareBuilder() {
        if (resultIsReadOnly) {
          QueryTeams original = result;
          result = new QueryTeams();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override QueryTeams MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Points back at the shared default without allocating; the next write copies it.
      /// </summary>
      public override Builder Clear() {
        result = QueryTeams.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      /// <summary>
      /// A read-only result can be shared by both builders; a writable one is copied so later edits
      /// to either builder stay separate.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override QueryTeams DefaultInstanceForType {
        get { return global::TeamClient.QueryTeams.DefaultInstance; }
      }
      
      /// <summary>
      /// Marks result read-only and freezes its list, so the returned message stays unchanged; any
      /// later write through this builder works on a new copy.
      /// </summary>
      public override QueryTeams BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is QueryTeams) {
          return MergeFrom((QueryTeams) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(QueryTeams other) {
        // This reference check means merging the shared default adds nothing, so the method
        // returns before forcing a copy.
        if (other == global::TeamClient.QueryTeams.DefaultInstance) return this;
        PrepareBuilder();
        // Scalars present in other overwrite this builder's values; absent ones leave them as they
        // are.
        if (other.HasQueryTeamsType) {
          QueryTeamsType = other.QueryTeamsType;
        }
        if (other.HasPredefinedTargetId) {
          PredefinedTargetId = other.PredefinedTargetId;
        }
        // Team ids are appended, not replaced; for example, [1] merged with [2, 3] gives [1, 2,
        // 3].
        if (other.teams_.Count != 0) {
          result.teams_.Add(other.teams_);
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
          // A zero tag with a name comes from input that identifies fields by name; the name is
          // mapped to its numeric tag by binary search, and an unknown name is skipped as an
          // unknown field.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_queryTeamsFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _queryTeamsFieldTags[field_ordinal];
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
              // An end-group tag ends this message inside an enclosing group, so parsing returns
              // here; other unrecognized tags are skipped by ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              object unknown;
              // The presence flag is set only when ReadEnum reports success; otherwise it keeps
              // its earlier value.
              if(input.ReadEnum(ref result.queryTeamsType_, out unknown)) {
                result.hasQueryTeamsType = true;
              } else if(unknown is int) {
              }
              break;
            }
            case 16: {
              // A target id that appears more than once on the wire overwrites the earlier value.
              result.hasPredefinedTargetId = input.ReadInt32(ref result.predefinedTargetId_);
              break;
            }
            // 26 is field 3 with wire type 2, the packed form; both it and the unpacked tag 24 go
            // to ReadInt32Array, which appends to the list.
            case 26:
            case 24: {
              input.ReadInt32Array(tag, field_name, result.teams_);
              break;
            }
          }
        }
        
        
        return this;
      }
      
      
      public bool HasQueryTeamsType {
        get { return result.hasQueryTeamsType; }
      }
      public global::TeamClient.QueryTeamsType QueryTeamsType {
        get { return result.QueryTeamsType; }
        set { SetQueryTeamsType(value); }
      }
      public Builder SetQueryTeamsType(global::TeamClient.QueryTeamsType value) {
        PrepareBuilder();
        result.hasQueryTeamsType = true;
        result.queryTeamsType_ = value;
        return this;
      }
      public Builder ClearQueryTeamsType() {
        PrepareBuilder();
        result.hasQueryTeamsType = false;
        // Resets to the same enum default the field starts with, so a cleared field matches a new
        // message.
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
      public Builder ClearPredefinedTargetId() {
        PrepareBuilder();
        result.hasPredefinedTargetId = false;
        result.predefinedTargetId_ = 0;
        return this;
      }
      
      public pbc::IPopsicleList<int> TeamsList {
        // Returns the builder's own mutable list after copying if needed, so edits made through it
        // go straight into the message being built.
        get { return PrepareBuilder().teams_; }
      }
      public int TeamsCount {
        get { return result.TeamsCount; }
      }
      public int GetTeams(int index) {
        return result.GetTeams(index);
      }
      public Builder SetTeams(int index, int value) {
        PrepareBuilder();
        result.teams_[index] = value;
        return this;
      }
      public Builder AddTeams(int value) {
        PrepareBuilder();
        result.teams_.Add(value);
        return this;
      }
      public Builder AddRangeTeams(scg::IEnumerable<int> values) {
        PrepareBuilder();
        result.teams_.Add(values);
        return this;
      }
      public Builder ClearTeams() {
        PrepareBuilder();
        result.teams_.Clear();
        return this;
      }
    }
    /// <summary>
    /// Reading Kteamproto.Descriptor forces that class's static initialization to run before this
    /// type is used; the comparison result is discarded.
    /// </summary>
    static QueryTeams() {
      object.ReferenceEquals(global::TeamClient.Kteamproto.Descriptor, null);
    }
  }
  
}

#endregion
