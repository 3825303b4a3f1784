/*
 * Holds a fifteen-field record (integer codes, a 64-bit type value, a byte payload and a seller
 * name string) and converts it to and from the protocol buffer wire format. Commodity is immutable
 * from outside: each field is a value plus a presence flag, and serialization, size, equality,
 * hashing and printing only look at fields whose flag is set. Commodity.Builder is the only code
 * that writes those fields; it shares a read-only Commodity until the first change, then copies it
 * into a private instance that setters and the stream parser fill in place. Parsing runs
 * ParseFrom, then CreateBuilder, then Builder.MergeFrom, then BuildParsed. Writing runs WriteTo,
 * which first caches the encoded length through CalcSerializedSize.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  /// <summary>
  /// Message type with fifteen optional-or-required fields; instances are obtained only through
  /// DefaultInstance, the ParseFrom family or a Builder, because the constructor is private.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class Commodity : pb::GeneratedMessageLite<Commodity, Commodity.Builder> {
    /// <summary>
    /// Private so that outside code cannot create a Commodity whose fields are set without a
    /// Builder.
    /// </summary>
    private Commodity() { }
    /// <summary>
    /// Shared empty message with every presence flag false; builders start from it and MergeFrom
    /// treats it as a no-op by reference comparison.
    /// </summary>
    private static readonly Commodity defaultInstance = new Commodity().MakeReadOnly();
    /// <summary>
    /// Field names in ordinal sorted order, which MergeFrom relies on for Array.BinarySearch;
    /// WriteTo indexes this array by position, so inserting a name here shifts those indexes (for
    /// example "id" is index 7).
    /// </summary>
    private static readonly string[] _commodityFieldNames = new string[] { "ability_title", "currency", "currency_type", "data", "data_type", "faction", "favorite_count", "id", "is_my_favorite", "level", "seller_name", "status", "time_left", "type", "valuable" };
    /// <summary>
    /// Wire tags parallel to the names above, each equal to (field number &lt;&lt; 3) | wire type;
    /// for example "ability_title" is field 14, varint, so 14 &lt;&lt; 3 = 112, and "data" is field
    /// 10, length-delimited, so (10 &lt;&lt; 3) | 2 = 82.
    /// </summary>
    private static readonly uint[] _commodityFieldTags = new uint[] { 112, 24, 32, 82, 72, 104, 56, 8, 48, 120, 98, 40, 64, 16, 88 };
    public static Commodity DefaultInstance {
      get { return defaultInstance; }
    }

    public override Commodity DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override Commodity ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// Each field follows the same shape: a field-number constant, a presence flag, a backing value
    /// that defaults to 0, "" or ByteString.Empty, and read-only getters; a getter returns the
    /// default when the flag is false, so callers must check the Has property to tell "absent" from
    /// "zero".
    /// </summary>
    public const int IdFieldNumber = 1;
    private bool hasId;
    private int id_ = 0;
    public bool HasId {
      get { return hasId; }
    }
    public int Id {
      get { return id_; }
    }
    
    public const int TypeFieldNumber = 2;
    private bool hasType;
    /// <summary>
    /// Stored as unsigned 64-bit and written with WriteUInt64, so values above long.MaxValue
    /// round-trip unchanged.
    /// </summary>
    private ulong type_ = 0;
    public bool HasType {
      get { return hasType; }
    }
    /// <summary>
    /// Marked non-CLS-compliant because ulong is not a CLS type; callers in languages without
    /// unsigned types cannot use this property directly.
    /// </summary>
    [global::System.CLSCompliant(false)]
    public ulong Type {
      get { return type_; }
    }
    
    public const int CurrencyFieldNumber = 3;
    private bool hasCurrency;
    private int currency_ = 0;
    public bool HasCurrency {
      get { return hasCurrency; }
    }
    public int Currency {
      get { return currency_; }
    }
    
    public const int CurrencyTypeFieldNumber = 4;
    private bool hasCurrencyType;
    private int currencyType_ = 0;
    public bool HasCurrencyType {
      get { return hasCurrencyType; }
    }
    public int CurrencyType {
      get { return currencyType_; }
    }
    
    public const int StatusFieldNumber = 5;
    private bool hasStatus;
    private int status_ = 0;
    public bool HasStatus {
      get { return hasStatus; }
    }
    public int Status {
      get { return status_; }
    }
    
    public const int IsMyFavoriteFieldNumber = 6;
    private bool hasIsMyFavorite;
    private int isMyFavorite_ = 0;
    public bool HasIsMyFavorite {
      get { return hasIsMyFavorite; }
    }
    public int IsMyFavorite {
      get { return isMyFavorite_; }
    }
    
    public const int FavoriteCountFieldNumber = 7;
    private bool hasFavoriteCount;
    private int favoriteCount_ = 0;
    public bool HasFavoriteCount {
      get { return hasFavoriteCount; }
    }
    public int FavoriteCount {
      get { return favoriteCount_; }
    }
    
    public const int TimeLeftFieldNumber = 8;
    private bool hasTimeLeft;
    private int timeLeft_ = 0;
    public bool HasTimeLeft {
      get { return hasTimeLeft; }
    }
    public int TimeLeft {
      get { return timeLeft_; }
    }
    
    public const int DataTypeFieldNumber = 9;
    private bool hasDataType;
    private int dataType_ = 0;
    public bool HasDataType {
      get { return hasDataType; }
    }
    public int DataType {
      get { return dataType_; }
    }
    
    public const int DataFieldNumber = 10;
    private bool hasData;
    /// <summary>
    /// Starts as the empty byte string rather than null, so Data is never null even when HasData is
    /// false.
    /// </summary>
    private pb::ByteString data_ = pb::ByteString.Empty;
    public bool HasData {
      get { return hasData; }
    }
    public pb::ByteString Data {
      get { return data_; }
    }
    
    public const int ValuableFieldNumber = 11;
    private bool hasValuable;
    private int valuable_ = 0;
    public bool HasValuable {
      get { return hasValuable; }
    }
    public int Valuable {
      get { return valuable_; }
    }
    
    public const int SellerNameFieldNumber = 12;
    private bool hasSellerName;
    /// <summary>
    /// Defaults to the empty string, so SellerName never returns null when the field is absent.
    /// </summary>
    private string sellerName_ = "";
    public bool HasSellerName {
      get { return hasSellerName; }
    }
    public string SellerName {
      get { return sellerName_; }
    }
    
    public const int FactionFieldNumber = 13;
    private bool hasFaction;
    private int faction_ = 0;
    public bool HasFaction {
      get { return hasFaction; }
    }
    public int Faction {
      get { return faction_; }
    }
    
    public const int AbilityTitleFieldNumber = 14;
    private bool hasAbilityTitle;
    private int abilityTitle_ = 0;
    public bool HasAbilityTitle {
      get { return hasAbilityTitle; }
    }
    public int AbilityTitle {
      get { return abilityTitle_; }
    }
    
    public const int LevelFieldNumber = 15;
    private bool hasLevel;
    private int level_ = 0;
    public bool HasLevel {
      get { return hasLevel; }
    }
    public int Level {
      get { return level_; }
    }
    
    /// <summary>
    /// A message counts as complete only when the first eleven fields (id through valuable) are
    /// present; seller_name, faction, ability_title and level may be missing, and their values are
    /// not checked.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasId) return false;
        if (!hasType) return false;
        if (!hasCurrency) return false;
        if (!hasCurrencyType) return false;
        if (!hasStatus) return false;
        if (!hasIsMyFavorite) return false;
        if (!hasFavoriteCount) return false;
        if (!hasTimeLeft) return false;
        if (!hasDataType) return false;
        if (!hasData) return false;
        if (!hasValuable) return false;
        // Reached only when all eleven required flags are true; any one missing flag returns false
        // at its own check.
        return true;
      }
    }
    
    /// <summary>
    /// Emits present fields in ascending field-number order, skipping absent ones entirely, so an
    /// absent field and a field holding 0 produce different bytes.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      // Fills memoizedSerializedSize before writing; the result is discarded here but later
      // SerializedSize reads become a single field lookup.
      CalcSerializedSize();
      // Names are passed alongside tags so name-aware output streams can label each field; the
      // indexes below map field numbers to positions in the sorted name array.
      string[] field_names = _commodityFieldNames;
      if (hasId) {
        // Field 1 with value 5 becomes tag byte 8 followed by varint byte 5.
        output.WriteInt32(1, field_names[7], Id);
      }
      if (hasType) {
        output.WriteUInt64(2, field_names[13], Type);
      }
      if (hasCurrency) {
        output.WriteInt32(3, field_names[1], Currency);
      }
      if (hasCurrencyType) {
        output.WriteInt32(4, field_names[2], CurrencyType);
      }
      if (hasStatus) {
        output.WriteInt32(5, field_names[11], Status);
      }
      if (hasIsMyFavorite) {
        output.WriteInt32(6, field_names[8], IsMyFavorite);
      }
      if (hasFavoriteCount) {
        output.WriteInt32(7, field_names[6], FavoriteCount);
      }
      if (hasTimeLeft) {
        output.WriteInt32(8, field_names[12], TimeLeft);
      }
      if (hasDataType) {
        output.WriteInt32(9, field_names[4], DataType);
      }
      if (hasData) {
        // Written as a length-delimited field: tag 82, a varint length, then the raw bytes.
        output.WriteBytes(10, field_names[3], Data);
      }
      if (hasValuable) {
        output.WriteInt32(11, field_names[14], Valuable);
      }
      if (hasSellerName) {
        output.WriteString(12, field_names[10], SellerName);
      }
      if (hasFaction) {
        output.WriteInt32(13, field_names[5], Faction);
      }
      if (hasAbilityTitle) {
        output.WriteInt32(14, field_names[0], AbilityTitle);
      }
      if (hasLevel) {
        output.WriteInt32(15, field_names[9], Level);
      }
    }
    
    /// <summary>
    /// -1 marks "not yet computed"; 0 cannot serve as the sentinel because a message with no fields
    /// present really encodes to 0 bytes.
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
    /// Sums tag plus value bytes for each present field and stores the total; the cache is never
    /// reset, which holds because a Commodity is not modified after a Builder hands it out.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasId) {
        // Example: Id = 300 costs 1 tag byte plus 2 varint bytes, 3 in total; a negative Id such
        // as -1 is sign-extended to 64 bits and costs 1 + 10 = 11 bytes.
        size += pb::CodedOutputStream.ComputeInt32Size(1, Id);
      }
      if (hasType) {
        size += pb::CodedOutputStream.ComputeUInt64Size(2, Type);
      }
      if (hasCurrency) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, Currency);
      }
      if (hasCurrencyType) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, CurrencyType);
      }
      if (hasStatus) {
        size += pb::CodedOutputStream.ComputeInt32Size(5, Status);
      }
      if (hasIsMyFavorite) {
        size += pb::CodedOutputStream.ComputeInt32Size(6, IsMyFavorite);
      }
      if (hasFavoriteCount) {
        size += pb::CodedOutputStream.ComputeInt32Size(7, FavoriteCount);
      }
      if (hasTimeLeft) {
        size += pb::CodedOutputStream.ComputeInt32Size(8, TimeLeft);
      }
      if (hasDataType) {
        size += pb::CodedOutputStream.ComputeInt32Size(9, DataType);
      }
      if (hasData) {
        size += pb::CodedOutputStream.ComputeBytesSize(10, Data);
      }
      if (hasValuable) {
        size += pb::CodedOutputStream.ComputeInt32Size(11, Valuable);
      }
      if (hasSellerName) {
        size += pb::CodedOutputStream.ComputeStringSize(12, SellerName);
      }
      if (hasFaction) {
        size += pb::CodedOutputStream.ComputeInt32Size(13, Faction);
      }
      if (hasAbilityTitle) {
        size += pb::CodedOutputStream.ComputeInt32Size(14, AbilityTitle);
      }
      if (hasLevel) {
        size += pb::CodedOutputStream.ComputeInt32Size(15, Level);
      }
      // Cached here so WriteTo and SerializedSize do not repeat the per-field computation.
      memoizedSerializedSize = size;
      return size;
    }
    
    /// <summary>
    /// Starts from the runtime type's hash and XORs in each present field's hash; absent fields are
    /// skipped so that hashing agrees with Equals, which also ignores values of absent fields.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasCurrency) hash ^= currency_.GetHashCode();
      if (hasCurrencyType) hash ^= currencyType_.GetHashCode();
      if (hasStatus) hash ^= status_.GetHashCode();
      if (hasIsMyFavorite) hash ^= isMyFavorite_.GetHashCode();
      if (hasFavoriteCount) hash ^= favoriteCount_.GetHashCode();
      if (hasTimeLeft) hash ^= timeLeft_.GetHashCode();
      if (hasDataType) hash ^= dataType_.GetHashCode();
      if (hasData) hash ^= data_.GetHashCode();
      if (hasValuable) hash ^= valuable_.GetHashCode();
      if (hasSellerName) hash ^= sellerName_.GetHashCode();
      if (hasFaction) hash ^= faction_.GetHashCode();
      if (hasAbilityTitle) hash ^= abilityTitle_.GetHashCode();
      if (hasLevel) hash ^= level_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two messages are equal when every field has the same presence flag and, where present, the
    /// same value; a field absent in both compares equal even if backing values differ.
    /// </summary>
    public override bool Equals(object obj) {
      // A null argument or an object of another type both fail the cast and yield false.
      Commodity other = obj as Commodity;
      if (other == null) return false;
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      if (hasCurrency != other.hasCurrency || (hasCurrency && !currency_.Equals(other.currency_))) return false;
      if (hasCurrencyType != other.hasCurrencyType || (hasCurrencyType && !currencyType_.Equals(other.currencyType_))) return false;
      if (hasStatus != other.hasStatus || (hasStatus && !status_.Equals(other.status_))) return false;
      if (hasIsMyFavorite != other.hasIsMyFavorite || (hasIsMyFavorite && !isMyFavorite_.Equals(other.isMyFavorite_))) return false;
      if (hasFavoriteCount != other.hasFavoriteCount || (hasFavoriteCount && !favoriteCount_.Equals(other.favoriteCount_))) return false;
      if (hasTimeLeft != other.hasTimeLeft || (hasTimeLeft && !timeLeft_.Equals(other.timeLeft_))) return false;
      if (hasDataType != other.hasDataType || (hasDataType && !dataType_.Equals(other.dataType_))) return false;
      if (hasData != other.hasData || (hasData && !data_.Equals(other.data_))) return false;
      if (hasValuable != other.hasValuable || (hasValuable && !valuable_.Equals(other.valuable_))) return false;
      if (hasSellerName != other.hasSellerName || (hasSellerName && !sellerName_.Equals(other.sellerName_))) return false;
      if (hasFaction != other.hasFaction || (hasFaction && !faction_.Equals(other.faction_))) return false;
      if (hasAbilityTitle != other.hasAbilityTitle || (hasAbilityTitle && !abilityTitle_.Equals(other.abilityTitle_))) return false;
      if (hasLevel != other.hasLevel || (hasLevel && !level_.Equals(other.level_))) return false;
      return true;
    }
    
    /// <summary>
    /// Hands each field's name, presence flag and value to PrintField from the base class, in
    /// field-number order.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("currency", hasCurrency, currency_, writer);
      PrintField("currency_type", hasCurrencyType, currencyType_, writer);
      PrintField("status", hasStatus, status_, writer);
      PrintField("is_my_favorite", hasIsMyFavorite, isMyFavorite_, writer);
      PrintField("favorite_count", hasFavoriteCount, favoriteCount_, writer);
      PrintField("time_left", hasTimeLeft, timeLeft_, writer);
      PrintField("data_type", hasDataType, dataType_, writer);
      PrintField("data", hasData, data_, writer);
      PrintField("valuable", hasValuable, valuable_, writer);
      PrintField("seller_name", hasSellerName, sellerName_, writer);
      PrintField("faction", hasFaction, faction_, writer);
      PrintField("ability_title", hasAbilityTitle, abilityTitle_, writer);
      PrintField("level", hasLevel, level_, writer);
    }
    #region MergeFrom various methods
    /// <summary>
    /// Each overload builds a fresh Builder, merges the input into it and finishes with
    /// BuildParsed; the extensionRegistry overloads only forward the registry to MergeFrom.
    /// </summary>
    public static Commodity ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Commodity ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Commodity ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Commodity ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Commodity ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Commodity ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix first and then parses only that many bytes, so several messages
    /// can be read back-to-back from one stream.
    /// </summary>
    public static Commodity ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static Commodity ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Commodity ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Commodity ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    /// <summary>
    /// Returns the same instance; read-only state is tracked by the builder's resultIsReadOnly
    /// flag, not by the message.
    /// </summary>
    private Commodity MakeReadOnly() {
      return this;
    }
    
    /// <summary>
    /// New builders start sharing DefaultInstance and allocate a Commodity only on the first
    /// change.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// The builder shares the prototype until a setter or merge runs, so building from an unchanged
    /// prototype returns that same instance.
    /// </summary>
    public static Builder CreateBuilder(Commodity prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Copy-on-write builder: result may be a shared read-only message or a private one being
    /// filled, and resultIsReadOnly says which.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<Commodity, Builder> {
      /// <summary>
      /// True while result may be seen by others (DefaultInstance, a prototype, or a message
      /// already returned by BuildPartial); any write must first go through PrepareBuilder.
      /// </summary>
      private bool resultIsReadOnly;
      private Commodity result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      /// <summary>
      /// Starts from the shared default with no allocation.
      /// </summary>
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Shares cloneFrom without copying; the copy is deferred to the first write.
      /// </summary>
      internal Builder(Commodity cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Before the first write, replaces a shared result with a new Commodity and copies the old
      /// values into it; later calls return the private instance unchanged.
      /// </summary>
      private Commodity PrepareBuilder() {
        if (resultIsReadOnly) {
          Commodity original = result;
          result = new Commodity();
          resultIsReadOnly = false;
          // The flag is cleared before merging so that MergeFrom's own PrepareBuilder call returns
          // at once instead of copying again; when original is DefaultInstance, the merge returns
          // early and leaves the new instance empty.
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override Commodity MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops the current values by pointing back at the shared default; no fields are cleared one
      /// by one.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result can stay shared between both builders; a private one is copied into a
      /// fresh builder so later writes through either builder do not affect the other.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override Commodity DefaultInstanceForType {
        get { return global::ExchangeClient.Commodity.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns result without checking required fields and marks it shared, so a later setter on
      /// this builder copies first and the returned message stays unchanged.
      /// </summary>
      public override Commodity BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Commodity inputs take the field-by-field merge below; any other message type is left to
      /// the base class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Commodity) {
          return MergeFrom((Commodity) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(Commodity other) {
        // Reference comparison; the default has no fields present, so merging it would change
        // nothing.
        if (other == global::ExchangeClient.Commodity.DefaultInstance) return this;
        PrepareBuilder();
        // Only fields present in other overwrite this builder's values; fields absent in other
        // keep their current values, so merging is not a full replacement.
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasCurrency) {
          Currency = other.Currency;
        }
        if (other.HasCurrencyType) {
          CurrencyType = other.CurrencyType;
        }
        if (other.HasStatus) {
          Status = other.Status;
        }
        if (other.HasIsMyFavorite) {
          IsMyFavorite = other.IsMyFavorite;
        }
        if (other.HasFavoriteCount) {
          FavoriteCount = other.FavoriteCount;
        }
        if (other.HasTimeLeft) {
          TimeLeft = other.TimeLeft;
        }
        if (other.HasDataType) {
          DataType = other.DataType;
        }
        if (other.HasData) {
          Data = other.Data;
        }
        if (other.HasValuable) {
          Valuable = other.Valuable;
        }
        if (other.HasSellerName) {
          SellerName = other.SellerName;
        }
        if (other.HasFaction) {
          Faction = other.Faction;
        }
        if (other.HasAbilityTitle) {
          AbilityTitle = other.AbilityTitle;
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
      /// Reads tags until the input ends or an end-group tag appears, storing each known field
      /// straight into result's fields by reference.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Guarantees result is a private copy before the by-reference reads below write into it.
        PrepareBuilder();
        uint tag;
        string field_name;
        // ReadTag returns false at the end of the input, which ends the loop and returns this.
        while (input.ReadTag(out tag, out field_name)) {
          // Name-labelled input reports tag 0 with a field name; the name is mapped to its tag
          // through the sorted name table, for example "level" is found at index 9 and becomes tag
          // 120.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_commodityFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _commodityFieldTags[field_ordinal];
            else {
              // A name not in the table is handed to the unknown-field handler and the loop moves
              // on to the next field.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // Tag 0 without a name is not a valid field, so parsing stops with an exception.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag means this message was nested as a group inside another message;
              // returning here leaves the rest of the input to the outer reader.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // The read's return value becomes the presence flag; when a field occurs more than
              // once, the last value read replaces earlier ones.
              result.hasId = input.ReadInt32(ref result.id_);
              break;
            }
            case 16: {
              result.hasType = input.ReadUInt64(ref result.type_);
              break;
            }
            case 24: {
              result.hasCurrency = input.ReadInt32(ref result.currency_);
              break;
            }
            case 32: {
              result.hasCurrencyType = input.ReadInt32(ref result.currencyType_);
              break;
            }
            case 40: {
              result.hasStatus = input.ReadInt32(ref result.status_);
              break;
            }
            case 48: {
              result.hasIsMyFavorite = input.ReadInt32(ref result.isMyFavorite_);
              break;
            }
            case 56: {
              result.hasFavoriteCount = input.ReadInt32(ref result.favoriteCount_);
              break;
            }
            case 64: {
              result.hasTimeLeft = input.ReadInt32(ref result.timeLeft_);
              break;
            }
            case 72: {
              result.hasDataType = input.ReadInt32(ref result.dataType_);
              break;
            }
            case 82: {
              // A length-delimited read; a varint-coded field 10 would arrive with tag 80, fall to
              // the default branch and be treated as unknown.
              result.hasData = input.ReadBytes(ref result.data_);
              break;
            }
            case 88: {
              result.hasValuable = input.ReadInt32(ref result.valuable_);
              break;
            }
            case 98: {
              result.hasSellerName = input.ReadString(ref result.sellerName_);
              break;
            }
            case 104: {
              result.hasFaction = input.ReadInt32(ref result.faction_);
              break;
            }
            case 112: {
              result.hasAbilityTitle = input.ReadInt32(ref result.abilityTitle_);
              break;
            }
            case 120: {
              result.hasLevel = input.ReadInt32(ref result.level_);
              break;
            }
          }
        }
        
        return this;
      }

      
      public bool HasId {
        get { return result.hasId; }
      }
      public int Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      /// <summary>
      /// Every setter prepares a private result, sets the presence flag and stores the value, and
      /// returns the builder so calls can be chained.
      /// </summary>
      public Builder SetId(int value) {
        PrepareBuilder();
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// Every Clear method unsets the flag and restores the field's default value, so
      /// IsInitialized goes false again for a required field.
      /// </summary>
      public Builder ClearId() {
        PrepareBuilder();
        result.hasId = false;
        result.id_ = 0;
        return this;
      }
      
      public bool HasType {
        get { return result.hasType; }
      }
      [global::System.CLSCompliant(false)]
      public ulong Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetType(ulong value) {
        PrepareBuilder();
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      public Builder ClearType() {
        PrepareBuilder();
        result.hasType = false;
        result.type_ = 0;
        return this;
      }
      
      public bool HasCurrency {
        get { return result.hasCurrency; }
      }
      public int Currency {
        get { return result.Currency; }
        set { SetCurrency(value); }
      }
      public Builder SetCurrency(int value) {
        PrepareBuilder();
        result.hasCurrency = true;
        result.currency_ = value;
        return this;
      }
      public Builder ClearCurrency() {
        PrepareBuilder();
        result.hasCurrency = false;
        result.currency_ = 0;
        return this;
      }
      
      public bool HasCurrencyType {
        get { return result.hasCurrencyType; }
      }
      public int CurrencyType {
        get { return result.CurrencyType; }
        set { SetCurrencyType(value); }
      }
      public Builder SetCurrencyType(int value) {
        PrepareBuilder();
        result.hasCurrencyType = true;
        result.currencyType_ = value;
        return this;
      }
      public Builder ClearCurrencyType() {
        PrepareBuilder();
        result.hasCurrencyType = false;
        result.currencyType_ = 0;
        return this;
      }
      
      public bool HasStatus {
        get { return result.hasStatus; }
      }
      public int Status {
        get { return result.Status; }
        set { SetStatus(value); }
      }
      public Builder SetStatus(int value) {
        PrepareBuilder();
        result.hasStatus = true;
        result.status_ = value;
        return this;
      }
      public Builder ClearStatus() {
        PrepareBuilder();
        result.hasStatus = false;
        result.status_ = 0;
        return this;
      }
      
      public bool HasIsMyFavorite {
        get { return result.hasIsMyFavorite; }
      }
      public int IsMyFavorite {
        get { return result.IsMyFavorite; }
        set { SetIsMyFavorite(value); }
      }
      public Builder SetIsMyFavorite(int value) {
        PrepareBuilder();
        result.hasIsMyFavorite = true;
        result.isMyFavorite_ = value;
        return this;
      }
      public Builder ClearIsMyFavorite() {
        PrepareBuilder();
        result.hasIsMyFavorite = false;
        result.isMyFavorite_ = 0;
        return this;
      }
      
      public bool HasFavoriteCount {
        get { return result.hasFavoriteCount; }
      }
      public int FavoriteCount {
        get { return result.FavoriteCount; }
        set { SetFavoriteCount(value); }
      }
      public Builder SetFavoriteCount(int value) {
        PrepareBuilder();
        result.hasFavoriteCount = true;
        result.favoriteCount_ = value;
        return this;
      }
      public Builder ClearFavoriteCount() {
        PrepareBuilder();
        result.hasFavoriteCount = false;
        result.favoriteCount_ = 0;
        return this;
      }
      
      public bool HasTimeLeft {
        get { return result.hasTimeLeft; }
      }
      public int TimeLeft {
        get { return result.TimeLeft; }
        set { SetTimeLeft(value); }
      }
      public Builder SetTimeLeft(int value) {
        PrepareBuilder();
        result.hasTimeLeft = true;
        result.timeLeft_ = value;
        return this;
      }
      public Builder ClearTimeLeft() {
        PrepareBuilder();
        result.hasTimeLeft = false;
        result.timeLeft_ = 0;
        return this;
      }
      
      public bool HasDataType {
        get { return result.hasDataType; }
      }
      public int DataType {
        get { return result.DataType; }
        set { SetDataType(value); }
      }
      public Builder SetDataType(int value) {
        PrepareBuilder();
        result.hasDataType = true;
        result.dataType_ = value;
        return this;
      }
      public Builder ClearDataType() {
        PrepareBuilder();
        result.hasDataType = false;
        result.dataType_ = 0;
        return this;
      }
      
      public bool HasData {
        get { return result.hasData; }
      }
      public pb::ByteString Data {
        get { return result.Data; }
        set { SetData(value); }
      }
      public Builder SetData(pb::ByteString value) {
        // The null check runs before PrepareBuilder, so a rejected null leaves the builder exactly
        // as it was, still sharing its result.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasData = true;
        result.data_ = value;
        return this;
      }
      public Builder ClearData() {
        PrepareBuilder();
        result.hasData = false;
        result.data_ = pb::ByteString.Empty;
        return this;
      }
      
      public bool HasValuable {
        get { return result.hasValuable; }
      }
      public int Valuable {
        get { return result.Valuable; }
        set { SetValuable(value); }
      }
      public Builder SetValuable(int value) {
        PrepareBuilder();
        result.hasValuable = true;
        result.valuable_ = value;
        return this;
      }
      public Builder ClearValuable() {
        PrepareBuilder();
        result.hasValuable = false;
        result.valuable_ = 0;
        return this;
      }
      
      public bool HasSellerName {
        get { return result.hasSellerName; }
      }
      public string SellerName {
        get { return result.SellerName; }
        set { SetSellerName(value); }
      }
      /// <summary>
      /// Null is rejected; an empty string is accepted and marks the field present.
      /// </summary>
      public Builder SetSellerName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSellerName = true;
        result.sellerName_ = value;
        return this;
      }
      public Builder ClearSellerName() {
        PrepareBuilder();
        result.hasSellerName = false;
        // Resets to the empty string, matching the field's initial value, so a cleared builder and
        // a fresh one compare equal.
        result.sellerName_ = "";
        return this;
      }
      
      public bool HasFaction {
        get { return result.hasFaction; }
      }
      public int Faction {
        get { return result.Faction; }
        set { SetFaction(value); }
      }
      public Builder SetFaction(int value) {
        PrepareBuilder();
        result.hasFaction = true;
        result.faction_ = value;
        return this;
      }
      public Builder ClearFaction() {
        PrepareBuilder();
        result.hasFaction = false;
        result.faction_ = 0;
        return this;
      }
      
      public bool HasAbilityTitle {
        get { return result.hasAbilityTitle; }
      }
      public int AbilityTitle {
        get { return result.AbilityTitle; }
        set { SetAbilityTitle(value); }
      }
      public Builder SetAbilityTitle(int value) {
        PrepareBuilder();
        result.hasAbilityTitle = true;
        result.abilityTitle_ = value;
        return this;
      }
      public Builder ClearAbilityTitle() {
        PrepareBuilder();
        result.hasAbilityTitle = false;
        result.abilityTitle_ = 0;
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
    /// Reading Kexchangeproto.Descriptor forces that type's static initialization before Commodity
    /// is first used; the ReferenceEquals result is discarded.
    /// </summary>
    static Commodity() {
      object.ReferenceEquals(global::ExchangeClient.Kexchangeproto.Descriptor, null);
    }
  }
  
}
