/*
 * Defines a protocol-buffers lite message that carries a required follow-state code plus optional
 * player name, map id, x/y/z map coordinates and an auto-fight flag. Each field has a presence
 * flag, and serialization, size, equality, hashing and printing all skip fields whose flag is
 * clear. Instances are read-only to callers: all changes go through the nested Builder, which
 * shares a message until the first write and then copies it into a private instance. Parsing runs
 * ParseFrom to a new Builder, through MergeFrom over the input, and out through BuildParsed.
 */
using pb = global::Google.ProtocolBuffers;

namespace TeamClient {

  #region Messages

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class FollowBattleState : pb::GeneratedMessageLite<FollowBattleState, FollowBattleState.Builder>
  {
    private FollowBattleState() { }
    private static readonly FollowBattleState defaultInstance = new FollowBattleState().MakeReadOnly();
    /// <summary>
    /// Sorted alphabetically so MergeFrom can binary-search a field name, and kept index-aligned
    /// with the tag table below. That is why WriteTo uses index 6 for "state" and index 0 for
    /// "auto_fight".
    /// </summary>
    private static readonly string[] _followBattleStateFieldNames = new string[] { "auto_fight", "map_id", "map_x", "map_y", "map_z", "playername", "state" };
    /// <summary>
    /// Each tag is field number shifted left 3 bits OR'd with the wire type: state is 1&lt;&lt;3|0
    /// = 8 (varint) and playername is 2&lt;&lt;3|2 = 18 (length-delimited). Entry i must match name
    /// i above.
    /// </summary>
    private static readonly uint[] _followBattleStateFieldTags = new uint[] { 56, 24, 32, 40, 48, 18, 8 };
    public static FollowBattleState DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override FollowBattleState DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override FollowBattleState ThisMessage {
      get { return this; }
    }
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Numbering starts at 1, so the default state_ value FollowBattle is also the lowest defined
      /// code.
      /// </summary>
      public enum FollowState {
        FollowBattle = 1,
        CancelFollowBattle = 2,
        CaptainCall = 3,
        RefuseCaptainCall = 4,
        SyncPos = 5,
        OnAutoFight = 6,
        OnCancelAutoFight = 7,
      }
      
    }
    #endregion
    
    public const int StateFieldNumber = 1;
    private bool hasState;
    /// <summary>
    /// Holds FollowBattle until set, so State reads FollowBattle even when HasState is false; check
    /// HasState to tell the two apart.
    /// </summary>
    private global::TeamClient.FollowBattleState.Types.FollowState state_ = global::TeamClient.FollowBattleState.Types.FollowState.FollowBattle;
    public bool HasState {
      get { return hasState; }
    }
    public global::TeamClient.FollowBattleState.Types.FollowState State {
      get { return state_; }
    }
    
    public const int PlayernameFieldNumber = 2;
    private bool hasPlayername;
    private string playername_ = "";
    public bool HasPlayername {
      get { return hasPlayername; }
    }
    public string Playername {
      get { return playername_; }
    }
    
    public const int MapIdFieldNumber = 3;
    private bool hasMapId;
    private int mapId_;
    public bool HasMapId {
      get { return hasMapId; }
    }
    public int MapId {
      get { return mapId_; }
    }
    
    public const int MapXFieldNumber = 4;
    private bool hasMapX;
    private int mapX_;
    public bool HasMapX {
      get { return hasMapX; }
    }
    public int MapX {
      get { return mapX_; }
    }
    
    public const int MapYFieldNumber = 5;
    private bool hasMapY;
    private int mapY_;
    public bool HasMapY {
      get { return hasMapY; }
    }
    public int MapY {
      get { return mapY_; }
    }
    
    public const int MapZFieldNumber = 6;
    private bool hasMapZ;
    private int mapZ_;
    public bool HasMapZ {
      get { return hasMapZ; }
    }
    public int MapZ {
      get { return mapZ_; }
    }
    
    public const int AutoFightFieldNumber = 7;
    private bool hasAutoFight;
    private bool autoFight_;
    public bool HasAutoFight {
      get { return hasAutoFight; }
    }
    public bool AutoFight {
      get { return autoFight_; }
    }
    
    /// <summary>
    /// Only state is required; every other field may be absent and the message still counts as
    /// initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasState) return false;
        return true;
      }
    }
    
    /// <summary>
    /// Writes set fields in field-number order, each with its number, its name from the sorted
    /// table and its value; unset fields produce no bytes.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Fills memoizedSerializedSize before writing; the returned size is not used here.
      CalcSerializedSize();
      string[] field_names = _followBattleStateFieldNames;
      if (hasState) {
        // The enum is passed both as its int wire value and as the enum itself.
        output.WriteEnum(1, field_names[6], (int) State, State);
      }
      if (hasPlayername) {
        output.WriteString(2, field_names[5], Playername);
      }
      if (hasMapId) {
        output.WriteInt32(3, field_names[1], MapId);
      }
      if (hasMapX) {
        output.WriteInt32(4, field_names[2], MapX);
      }
      if (hasMapY) {
        output.WriteInt32(5, field_names[3], MapY);
      }
      if (hasMapZ) {
        output.WriteInt32(6, field_names[4], MapZ);
      }
      if (hasAutoFight) {
        output.WriteBool(7, field_names[0], AutoFight);
      }
    }
    
    /// <summary>
    /// -1 is the "not yet computed" sentinel; any real size is zero or more, so an empty message
    /// caches 0.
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
    /// Sums the encoded size of each present field and caches it. The cache is never reset on this
    /// instance, which holds because Builder setters copy a read-only message before changing it
    /// instead of mutating it.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasState) {
        size += pb::CodedOutputStream.ComputeEnumSize(1, (int) State);
      }
      if (hasPlayername) {
        size += pb::CodedOutputStream.ComputeStringSize(2, Playername);
      }
      if (hasMapId) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, MapId);
      }
      if (hasMapX) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, MapX);
      }
      if (hasMapY) {
        size += pb::CodedOutputStream.ComputeInt32Size(5, MapY);
      }
      if (hasMapZ) {
        size += pb::CodedOutputStream.ComputeInt32Size(6, MapZ);
      }
      if (hasAutoFight) {
        size += pb::CodedOutputStream.ComputeBoolSize(7, AutoFight);
      }
      memoizedSerializedSize = size;
      return size;
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in each present field's value hash, so an absent field
    /// adds nothing.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasState) hash ^= state_.GetHashCode();
      if (hasPlayername) hash ^= playername_.GetHashCode();
      if (hasMapId) hash ^= mapId_.GetHashCode();
      if (hasMapX) hash ^= mapX_.GetHashCode();
      if (hasMapY) hash ^= mapY_.GetHashCode();
      if (hasMapZ) hash ^= mapZ_.GetHashCode();
      if (hasAutoFight) hash ^= autoFight_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Presence must match field by field, and values are compared only when present: a message
    /// with MapId set to 0 is not equal to one with MapId unset, even though both read 0.
    /// </summary>
    public override bool Equals(object obj) {
      FollowBattleState other = obj as FollowBattleState;
      if (other == null) return false;
      if (hasState != other.hasState || (hasState && !state_.Equals(other.state_))) return false;
      if (hasPlayername != other.hasPlayername || (hasPlayername && !playername_.Equals(other.playername_))) return false;
      if (hasMapId != other.hasMapId || (hasMapId && !mapId_.Equals(other.mapId_))) return false;
      if (hasMapX != other.hasMapX || (hasMapX && !mapX_.Equals(other.mapX_))) return false;
      if (hasMapY != other.hasMapY || (hasMapY && !mapY_.Equals(other.mapY_))) return false;
      if (hasMapZ != other.hasMapZ || (hasMapZ && !mapZ_.Equals(other.mapZ_))) return false;
      if (hasAutoFight != other.hasAutoFight || (hasAutoFight && !autoFight_.Equals(other.autoFight_))) return false;
      return true;
    }
    
    /// <summary>
    /// PrintField gets each presence flag, so the field list here follows proto field order, not
    /// the sorted name table.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("state", hasState, state_, writer);
      PrintField("playername", hasPlayername, playername_, writer);
      PrintField("map_id", hasMapId, mapId_, writer);
      PrintField("map_x", hasMapX, mapX_, writer);
      PrintField("map_y", hasMapY, mapY_, writer);
      PrintField("map_z", hasMapZ, mapZ_, writer);
      PrintField("auto_fight", hasAutoFight, autoFight_, writer);
    }
    
    /// <summary>
    /// Every ParseFrom and ParseDelimitedFrom overload follows the same path: a fresh Builder
    /// merges the input, then BuildParsed produces the message.
    /// </summary>
    public static FollowBattleState ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static FollowBattleState ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static FollowBattleState ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static FollowBattleState ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static FollowBattleState ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static FollowBattleState ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static FollowBattleState ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static FollowBattleState ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static FollowBattleState ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static FollowBattleState ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the same instance; read-only status is tracked by the Builder's resultIsReadOnly
    /// flag, not by anything stored in the message.
    /// </summary>
    private FollowBattleState MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this instance and copies it only on its first change, so ToBuilder
    /// itself allocates no field copy.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(FollowBattleState prototype) {
      return new Builder(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<FollowBattleState, Builder> {
      /// <summary>
      /// True while result is shared with a built message, the default instance or a clone source,
      /// and so must not be written to.
      /// </summary>
      private bool resultIsReadOnly;
      private FollowBattleState result;

      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        // Starts out sharing the default instance; nothing is allocated until the first setter or
        // merge calls PrepareBuilder.
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      
      internal Builder(FollowBattleState cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Makes result writable by copying a shared message into a fresh one. The flag is cleared
      /// before MergeFrom so the PrepareBuilder call inside MergeFrom does not copy again. Starting
      /// from the default instance, MergeFrom returns at its first check and leaves the fresh,
      /// empty message.
      /// </summary>
      private FollowBattleState PrepareBuilder() {
        if (resultIsReadOnly) {
          FollowBattleState original = result;
          result = new FollowBattleState();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Any access through the base class goes through PrepareBuilder, so it always sees a
      /// writable copy.
      /// </summary>
      protected override FollowBattleState MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops the current result rather than clearing its fields, so a message returned earlier by
      /// BuildPartial stays unchanged.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result can be shared by the clone too; a private one is copied field by field so
      /// the two builders do not change each other's message.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override FollowBattleState DefaultInstanceForType {
        get { return global::TeamClient.FollowBattleState.DefaultInstance; }
      }
      
      /// <summary>
      /// After building, the flag is set so the next setter copies instead of changing the message
      /// just returned. Calling it twice in a row returns the same instance.
      /// </summary>
      public override FollowBattleState BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Messages of any other type go to the base class's general merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is FollowBattleState) {
          return MergeFrom((FollowBattleState) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Copies only the fields that are set in other, overwriting this builder's values; fields
      /// unset in other keep their current value here. The default instance has nothing set, so it
      /// returns at once without making a copy.
      /// </summary>
      public override Builder MergeFrom(FollowBattleState other) {
        if (other == global::TeamClient.FollowBattleState.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasState) {
          State = other.State;
        }
        if (other.HasPlayername) {
          Playername = other.Playername;
        }
        if (other.HasMapId) {
          MapId = other.MapId;
        }
        if (other.HasMapX) {
          MapX = other.MapX;
        }
        if (other.HasMapY) {
          MapY = other.MapY;
        }
        if (other.HasMapZ) {
          MapZ = other.MapZ;
        }
        if (other.HasAutoFight) {
          AutoFight = other.AutoFight;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the stream reports none left. A field that appears more than once ends
      /// with its last value.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag that comes with a name identifies the field by name; the name is mapped to
          // its binary tag, so "map_x" is found at index 2 and becomes tag 32.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_followBattleStateFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _followBattleStateFieldTags[field_ordinal];
            else {
              // Names not in the table are handed to ParseUnknownField and the loop moves on to
              // the next tag.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag with no name cannot identify any field.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is nested inside a group, returning
              // control to the enclosing parse.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              object unknown;
              // Reads straight into the private result, which PrepareBuilder made writable above;
              // hasState is set only when ReadEnum reports success.
              if(input.ReadEnum(ref result.state_, out unknown)) {
                result.hasState = true;
              } else if(unknown is int) {
              }
              break;
            }
            case 18: {
              // Each presence flag takes the reader's return value instead of being set to true
              // outright.
              result.hasPlayername = input.ReadString(ref result.playername_);
              break;
            }
            case 24: {
              result.hasMapId = input.ReadInt32(ref result.mapId_);
              break;
            }
            case 32: {
              result.hasMapX = input.ReadInt32(ref result.mapX_);
              break;
            }
            case 40: {
              result.hasMapY = input.ReadInt32(ref result.mapY_);
              break;
            }
            case 48: {
              result.hasMapZ = input.ReadInt32(ref result.mapZ_);
              break;
            }
            case 56: {
              result.hasAutoFight = input.ReadBool(ref result.autoFight_);
              break;
            }
          }
        }
        
        return this;
      }
      
      public bool HasState {
        get { return result.hasState; }
      }
      public global::TeamClient.FollowBattleState.Types.FollowState State {
        get { return result.State; }
        set { SetState(value); }
      }
      /// <summary>
      /// Enum values are stored without a range check; every setter calls PrepareBuilder first so a
      /// shared message is never changed.
      /// </summary>
      public Builder SetState(global::TeamClient.FollowBattleState.Types.FollowState value) {
        PrepareBuilder();
        result.hasState = true;
        result.state_ = value;
        return this;
      }
      public Builder ClearState() {
        PrepareBuilder();
        result.hasState = false;
        // Resets to FollowBattle, so after clearing, State reads the same as in a message where
        // state was never set.
        result.state_ = global::TeamClient.FollowBattleState.Types.FollowState.FollowBattle;
        return this;
      }
      
      public bool HasPlayername {
        get { return result.hasPlayername; }
      }
      public string Playername {
        get { return result.Playername; }
        set { SetPlayername(value); }
      }
      public Builder SetPlayername(string value) {
        // Null is rejected before PrepareBuilder, so a failed call neither changes nor copies the
        // message.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasPlayername = true;
        result.playername_ = value;
        return this;
      }
      public Builder ClearPlayername() {
        PrepareBuilder();
        result.hasPlayername = false;
        // Cleared back to the empty string rather than null, so the Playername getter never
        // returns null after a clear.
        result.playername_ = "";
        return this;
      }
      
      public bool HasMapId {
        get { return result.hasMapId; }
      }
      public int MapId {
        get { return result.MapId; }
        set { SetMapId(value); }
      }
      public Builder SetMapId(int value) {
        PrepareBuilder();
        result.hasMapId = true;
        result.mapId_ = value;
        return this;
      }
      public Builder ClearMapId() {
        PrepareBuilder();
        result.hasMapId = false;
        result.mapId_ = 0;
        return this;
      }
      
      public bool HasMapX {
        get { return result.hasMapX; }
      }
      public int MapX {
        get { return result.MapX; }
        set { SetMapX(value); }
      }
      public Builder SetMapX(int value) {
        PrepareBuilder();
        result.hasMapX = true;
        result.mapX_ = value;
        return this;
      }
      public Builder ClearMapX() {
        PrepareBuilder();
        result.hasMapX = false;
        result.mapX_ = 0;
        return this;
      }
      
      public bool HasMapY {
        get { return result.hasMapY; }
      }
      public int MapY {
        get { return result.MapY; }
        set { SetMapY(value); }
      }
      public Builder SetMapY(int value) {
        PrepareBuilder();
        result.hasMapY = true;
        result.mapY_ = value;
        return this;
      }
      public Builder ClearMapY() {
        PrepareBuilder();
        result.hasMapY = false;
        result.mapY_ = 0;
        return this;
      }
      
      public bool HasMapZ {
        get { return result.hasMapZ; }
      }
      public int MapZ {
        get { return result.MapZ; }
        set { SetMapZ(value); }
      }
      public Builder SetMapZ(int value) {
        PrepareBuilder();
        result.hasMapZ = true;
        result.mapZ_ = value;
        return this;
      }
      public Builder ClearMapZ() {
        PrepareBuilder();
        result.hasMapZ = false;
        result.mapZ_ = 0;
        return this;
      }
      
      public bool HasAutoFight {
        get { return result.hasAutoFight; }
      }
      public bool AutoFight {
        get { return result.AutoFight; }
        set { SetAutoFight(value); }
      }
      public Builder SetAutoFight(bool value) {
        PrepareBuilder();
        result.hasAutoFight = true;
        result.autoFight_ = value;
        return this;
      }
      public Builder ClearAutoFight() {
        PrepareBuilder();
        result.hasAutoFight = false;
        result.autoFight_ = false;
        return this;
      }
    }
    /// <summary>
    /// Reading Kteamproto.Descriptor runs that type's static initialization before this message is
    /// first used; the comparison result itself is discarded.
    /// </summary>
    static FollowBattleState() {
      object.ReferenceEquals(global::TeamClient.Kteamproto.Descriptor, null);
    }
  }
  
  #endregion
  
}
