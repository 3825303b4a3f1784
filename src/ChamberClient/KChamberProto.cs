/*
 * Defines two protocol-buffer messages for a sell exchange, SellRequest and SellResponse, and
 * pairs each immutable message class with a nested mutable Builder. Callers either set fields on a
 * Builder and build it, or parse input through the static ParseFrom overloads, which create a
 * Builder, merge the input into it and finish with BuildParsed. Each Builder shares a read-only
 * message at first and copies it into a fresh private instance before its first change, so later
 * builder calls do not alter a message that has already been built. Every field keeps a presence
 * flag next to its value, and serialization, size, hashing and equality skip any field whose flag
 * is false.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ChamberClient {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class SellRequest : pb::GeneratedMessageLite<SellRequest, SellRequest.Builder> {
    /// <summary>
    /// Shared empty instance. A new Builder starts from it, Clear returns to it, and merging it
    /// into a Builder does nothing. MakeReadOnly hands back the same object.
    /// </summary>
    private static readonly SellRequest defaultInstance = new SellRequest().MakeReadOnly();
    /// <summary>
    /// The names are sorted in ordinal order so the stream parser can run Array.BinarySearch on
    /// them; this is not field-number order. Each tag is the field number shifted left 3 with wire
    /// type 0 (varint): for example, count is field 4, so its tag is 4&lt;&lt;3 = 32.
    /// </summary>
    private static readonly string[] _sellRequestFieldNames = new string[] { "commodity_id", "count", "price" };
    /// <summary>
    /// Must stay index-aligned with the name array above; reordering either one would map names to
    /// the wrong field.
    /// </summary>
    private static readonly uint[] _sellRequestFieldTags = new uint[] { 8, 32, 24 };
    public static SellRequest DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override SellRequest DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override SellRequest ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Presence flag: a field counts as set only when this is true, whatever its value, so an
    /// explicit 0 can be told apart from an absent field.
    /// </summary>
    private bool hasCommodityId;
    private int commodityId_;
    /// <summary>
    /// Field 1, which appears on the wire as tag 8.
    /// </summary>
    public const int CommodityIdFieldNumber = 1;
    public bool HasCommodityId {
      get { return hasCommodityId; }
    }
    public int CommodityId {
      get { return commodityId_; }
    }
    
    private bool hasPrice;
    private int price_;
    /// <summary>
    /// Field 3 (tag 24). IsInitialized does not check it, so a request may leave price out.
    /// </summary>
    public const int PriceFieldNumber = 3;
    public bool HasPrice {
      get { return hasPrice; }
    }
    public int Price {
      get { return price_; }
    }
    
    private bool hasCount;
    private int count_;
    /// <summary>
    /// Field 4 (tag 32). It sorts before price in the name array and is required by IsInitialized.
    /// </summary>
    public const int CountFieldNumber = 4;
    public bool HasCount {
      get { return hasCount; }
    }
    public int Count {
      get { return count_; }
    }
    
    /// <summary>
    /// Cached serialized size, where -1 means not yet computed. Once set it is returned unchanged,
    /// so it reflects the fields as they were at the first size request.
    /// </summary>
    private int memoizedSerializedSize = -1;

    /// <summary>
    /// Private, so instances come only from the default instance or from a Builder.
    /// </summary>
    private SellRequest() { }
    
    /// <summary>
    /// A request is complete only when commodity_id and count are set; price is optional. The
    /// Builder's IsInitialized forwards here.
    /// </summary>
    public override bool IsInitialized {
      get {
	if (!hasCommodityId) return false;
	if (!hasCount) return false;
	return true;
      }
    }
    
    /// <summary>
    /// Writes the set fields in field-number order 1, 3, 4. The name indexes follow the sorted
    /// array, so Price uses index 2 and Count uses index 1. Reading SerializedSize first fills the
    /// size cache.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _sellRequestFieldNames;
      if (hasCommodityId) {
        output.WriteInt32(1, field_names[0], CommodityId);
      }
      if (hasPrice) {
        output.WriteInt32(3, field_names[2], Price);
      }
      if (hasCount) {
        output.WriteInt32(4, field_names[1], Count);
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
    /// Adds the encoded size of each set field. For example, commodity_id = 5 alone needs one tag
    /// byte plus one varint byte, giving 2, while a negative int32 takes ten varint bytes. The
    /// cache test is repeated at the top so direct calls reuse it too.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasCommodityId) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, CommodityId);
      }
      if (hasPrice) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, Price);
      }
      if (hasCount) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, Count);
      }
      memoizedSerializedSize = size;
      return size;
    }
    /// <summary>
    /// Starts from the type's hash and XORs in each set value, so unset fields add nothing.
    /// Messages that Equals accepts have the same flags and values, so they hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasCommodityId) hash ^= commodityId_.GetHashCode();
      if (hasPrice) hash ^= price_.GetHashCode();
      if (hasCount) hash ^= count_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two messages match only when every presence flag agrees and each set field holds an equal
    /// value; the values of unset fields are ignored.
    /// </summary>
    public override bool Equals(object obj) {
      SellRequest other = obj as SellRequest;
      if (other == null) return false;
      if (hasCommodityId != other.hasCommodityId || (hasCommodityId && !commodityId_.Equals(other.commodityId_))) return false;
      if (hasPrice != other.hasPrice || (hasPrice && !price_.Equals(other.price_))) return false;
      if (hasCount != other.hasCount || (hasCount && !count_.Equals(other.count_))) return false;
      return true;
    }
    
    /// <summary>
    /// Passes each schema name, presence flag and value to PrintField, in field-number order.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodity_id", hasCommodityId, commodityId_, writer);
      PrintField("price", hasPrice, price_, writer);
      PrintField("count", hasCount, count_, writer);
    }
    /// <summary>
    /// Each ParseFrom overload makes a fresh Builder, merges the input into it and finishes with
    /// BuildParsed. The cast turns the merge result back into this Builder type.
    /// </summary>
    public static SellRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SellRequest ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SellRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SellRequest ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SellRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SellRequest ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Delimited variants read one message preceded by its length, so several messages can follow
    /// one another on a single stream.
    /// </summary>
    public static SellRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static SellRequest ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SellRequest ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SellRequest ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the same object. Read-only status is tracked by the Builder's flag, not by the
    /// message.
    /// </summary>
    private SellRequest MakeReadOnly() {
      return this;
    }
    
    /// <summary>
    /// ToBuilder and CreateBuilder(prototype) share the given message until the first change, when
    /// PrepareBuilder copies it.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SellRequest prototype) {
      return new Builder(prototype);
    }

    /// <summary>
    /// Copy-on-write builder. result may be a shared read-only message (the default instance, a
    /// prototype or one already built) until a change is made.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<SellRequest, Builder> {
      /// <summary>
      /// True while result may be visible outside this Builder. Every setter, clear and merge must
      /// go through PrepareBuilder to copy it first.
      /// </summary>
      private bool resultIsReadOnly;
      private SellRequest result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
	result = DefaultInstance;
	resultIsReadOnly = true;
      }
      internal Builder(SellRequest cloneFrom) {
	result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copies a shared result into a new private instance before the first change. The flag is
      /// lowered before MergeFrom(original), so that merge's own PrepareBuilder call does not copy
      /// again and recurse.
      /// </summary>
      private SellRequest PrepareBuilder() {
	if (resultIsReadOnly) {
	  SellRequest original = result;
	  result = new SellRequest();
	  resultIsReadOnly = false;
	  MergeFrom(original);
	}
	return result;
      }
      
      public override bool IsInitialized {
	get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// Base builder code reaches the message through here, so it always gets a writable copy.
      /// </summary>
      protected override SellRequest MessageBeingBuilt {
	get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Drops all values by pointing back at the shared default instance; no copy is made until
      /// the next change.
      /// </summary>
      public override Builder Clear() {
	result = DefaultInstance;
	resultIsReadOnly = true;
	return this;
      }
      
      /// <summary>
      /// A read-only result can be shared by both builders. A writable one is copied field by
      /// field, so the two builders cannot affect each other.
      /// </summary>
      public override Builder Clone() {
	if (resultIsReadOnly) {
	  return new Builder(result);
	} else {
	  return new Builder().MergeFrom(result);
	}
      }
      
      public override SellRequest DefaultInstanceForType {
	get { return global::ChamberClient.SellRequest.DefaultInstance; }
      }
      
      /// <summary>
      /// Marks result read-only and returns it, so the next change on this Builder starts from a
      /// fresh copy. Required fields are not checked here, so an incomplete request can be
      /// returned.
      /// </summary>
      public override SellRequest BuildPartial() {
	if (resultIsReadOnly) {
	  return result;
	}
	resultIsReadOnly = true;
	return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Uses the typed merge when other is a SellRequest and hands any other message to the base
      /// implementation.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
	if (other is SellRequest) {
	  return MergeFrom((SellRequest) other);
	} else {
	  base.MergeFrom(other);
	  return this;
	}
      }
      
      /// <summary>
      /// Copies only the fields set in other, overwriting them here and keeping the rest. For
      /// example, merging {price=7} into {commodity_id=2, price=5} gives {commodity_id=2, price=7}.
      /// Merging the default instance itself returns early.
      /// </summary>
      public override Builder MergeFrom(SellRequest other) {
	if (other == global::ChamberClient.SellRequest.DefaultInstance) return this;
	PrepareBuilder();
	if (other.HasCommodityId) {
	  CommodityId = other.CommodityId;
	}
	if (other.HasPrice) {
	  Price = other.Price;
	}
	if (other.HasCount) {
	  Count = other.Count;
	}
	return this;
      }
      
      /// <summary>
      /// Reads with an empty extension registry.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input) {
	return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the stream has none left or an end-group tag appears, writing each known
      /// field straight into result once PrepareBuilder has made it writable. If a field number
      /// repeats, the later value overwrites the earlier one.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
	PrepareBuilder();
	uint tag;
	string field_name;
	while (input.ReadTag(out tag, out field_name)) {
	  // A zero tag with a name means the input identifies fields by name. The name is looked up in
	  // the sorted array and turned into its wire tag, and unknown names go to ParseUnknownField
	  // and are skipped.
	  if(tag == 0 && field_name != null) {
	    int field_ordinal = global::System.Array.BinarySearch(_sellRequestFieldNames, field_name, global::System.StringComparer.Ordinal);
	    if(field_ordinal >= 0)
	      tag = _sellRequestFieldTags[field_ordinal];
	    else {
	      ParseUnknownField(input, extensionRegistry, tag, field_name);
	      continue;
	    }
	  }
	  // A zero tag without a name is rejected with InvalidTag. An end-group tag ends this message
	  // when it is nested as a group, and any other unknown tag goes to ParseUnknownField.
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
	    case 8: {
	      // ReadInt32 writes into the field, and its return value becomes the presence flag.
	      result.hasCommodityId = input.ReadInt32(ref result.commodityId_);
	      break;
	    }
	    case 24: {
	      result.hasPrice = input.ReadInt32(ref result.price_);
	      break;
	    }
	    // Tag 32 is field 4, count. The order of fields on the wire does not matter here.
	    case 32: {
	      result.hasCount = input.ReadInt32(ref result.count_);
	      break;
	    }
	  }
	}
	return this;
      }

      /// <summary>
      /// Builder getters read result directly. Setters go through PrepareBuilder, so a shared
      /// message is copied before it changes.
      /// </summary>
      public bool HasCommodityId {
	get { return result.hasCommodityId; }
      }
      public int CommodityId {
	get { return result.CommodityId; }
        set { SetCommodityId(value); }
      }
      /// <summary>
      /// Sets the value and its flag together and returns this so calls can be chained.
      /// </summary>
      public Builder SetCommodityId(int value) {
        PrepareBuilder();
        result.hasCommodityId = true;
        result.commodityId_ = value;
        return this;
      }
      /// <summary>
      /// Lowers the flag and zeroes the value, so the field is left out of output and IsInitialized
      /// fails until it is set again.
      /// </summary>
      public Builder ClearCommodityId() {
	PrepareBuilder();
        result.hasCommodityId = false;
        result.commodityId_ = 0;
        return this;
      }
      
      public bool HasPrice {
	get { return result.hasPrice; }
      }
      public int Price {
	get { return result.Price; }
        set { SetPrice(value); }
      }
      public Builder SetPrice(int value) {
        PrepareBuilder();
        result.hasPrice = true;
        result.price_ = value;
        return this;
      }
      /// <summary>
      /// Price is optional, so clearing it leaves an otherwise complete request complete.
      /// </summary>
      public Builder ClearPrice() {
	PrepareBuilder();
        result.hasPrice = false;
        result.price_ = 0;
        return this;
      }
      
      public bool HasCount {
	get { return result.hasCount; }
      }
      public int Count {
	get { return result.Count; }
        set { SetCount(value); }
      }
      public Builder SetCount(int value) {
        PrepareBuilder();
        result.hasCount = true;
        result.count_ = value;
        return this;
      }
      /// <summary>
      /// Count is required, so clearing it makes the request incomplete again.
      /// </summary>
      public Builder ClearCount() {
	PrepareBuilder();
        result.hasCount = false;
        result.count_ = 0;
        return this;
      }
    }
    /// <summary>
    /// Reading Kchamberproto.Descriptor makes that class run its static initialization before this
    /// type is first used; the comparison result is discarded.
    /// </summary>
    static SellRequest() {
      object.ReferenceEquals(Kchamberproto.Descriptor, null);
    }
  }
  
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class SellResponse : pb::GeneratedMessageLite<SellResponse, SellResponse.Builder> {
    /// <summary>
    /// Shared empty instance, used the same way as in SellRequest.
    /// </summary>
    private static readonly SellResponse defaultInstance = new SellResponse().MakeReadOnly();
    /// <summary>
    /// Sorted in ordinal order for the parser's binary search. Each parallel tag is the field
    /// number shifted left 3, e.g. client_count is field 6, so 48, and sell_result is field 3, so
    /// 24. Enums are sent as varints, hence wire type 0.
    /// </summary>
    private static readonly string[] _sellResponseFieldNames = new string[] { "client_count", "client_price", "commodity_id", "price", "sell_result" };
    private static readonly uint[] _sellResponseFieldTags = new uint[] { 48, 40, 8, 32, 24 };
    public static SellResponse DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override SellResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override SellResponse ThisMessage {
      get { return this; }
    }
    
    #region Nested types
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static class Types {
      /// <summary>
      /// Outcome codes carried in sell_result. They start at 1, and Succeed is the field's default.
      /// </summary>
      public enum SellResult {
        Succeed = 1,
        InvalidItem = 2,
        PriceChanged = 3,
        PriceTimeout = 4,
        PriceInvalid = 5,
        RemoveItemFailed = 6,
        StackInsufficient = 7,
      }
      
    }
    #endregion
    
    private bool hasCommodityId;
    private int commodityId_;
    public const int CommodityIdFieldNumber = 1;
    public bool HasCommodityId {
      get { return hasCommodityId; }
    }
    public int CommodityId {
      get { return commodityId_; }
    }
    
    private bool hasSellResult;
    /// <summary>
    /// Because the default is Succeed, an unset result still reads as Succeed; check HasSellResult
    /// to tell a real success from a missing field.
    /// </summary>
    private global::ChamberClient.SellResponse.Types.SellResult sellResult_ = global::ChamberClient.SellResponse.Types.SellResult.Succeed;
    public const int SellResultFieldNumber = 3;
    public bool HasSellResult {
      get { return hasSellResult; }
    }
    public global::ChamberClient.SellResponse.Types.SellResult SellResult {
      get { return sellResult_; }
    }
    
    private bool hasPrice;
    private int price_;
    public const int PriceFieldNumber = 4;
    public bool HasPrice {
      get { return hasPrice; }
    }
    public int Price {
      get { return price_; }
    }
    
    /// <summary>
    /// client_price and client_count, fields 5 and 6, are optional like price.
    /// </summary>
    private bool hasClientPrice;
    private int clientPrice_;
    public const int ClientPriceFieldNumber = 5;
    public bool HasClientPrice {
      get { return hasClientPrice; }
    }
    public int ClientPrice {
      get { return clientPrice_; }
    }
    
    private bool hasClientCount;
    private int clientCount_;
    public const int ClientCountFieldNumber = 6;
    public bool HasClientCount {
      get { return hasClientCount; }
    }
    public int ClientCount {
      get { return clientCount_; }
    }
    
    private int memoizedSerializedSize = -1;

    private SellResponse() { }
    
    /// <summary>
    /// A response needs commodity_id and sell_result; price, client_price and client_count are
    /// optional.
    /// </summary>
    public override bool IsInitialized {
      get {
	if (!hasCommodityId) return false;
	if (!hasSellResult) return false;
	return true;
      }
    }
    
    /// <summary>
    /// Writes in field-number order 1, 3, 4, 5, 6, taking name indexes from the sorted array
    /// (sell_result is index 4). The enum is written as its integer value.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _sellResponseFieldNames;
      if (hasCommodityId) {
        output.WriteInt32(1, field_names[2], CommodityId);
      }
      if (hasSellResult) {
        output.WriteEnum(3, field_names[4], (int) SellResult, SellResult);
      }
      if (hasPrice) {
        output.WriteInt32(4, field_names[3], Price);
      }
      if (hasClientPrice) {
        output.WriteInt32(5, field_names[1], ClientPrice);
      }
      if (hasClientCount) {
        output.WriteInt32(6, field_names[0], ClientCount);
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
    /// Sums the encoded sizes of the set fields, sizing the enum by its integer value, and caches
    /// the total.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasCommodityId) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, CommodityId);
      }
      if (hasSellResult) {
        size += pb::CodedOutputStream.ComputeEnumSize(3, (int) SellResult);
      }
      if (hasPrice) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, Price);
      }
      if (hasClientPrice) {
        size += pb::CodedOutputStream.ComputeInt32Size(5, ClientPrice);
      }
      if (hasClientCount) {
        size += pb::CodedOutputStream.ComputeInt32Size(6, ClientCount);
      }
      memoizedSerializedSize = size;
      return size;
    }
    /// <summary>
    /// Type hash XORed with each set value, so unset fields add nothing.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasCommodityId) hash ^= commodityId_.GetHashCode();
      if (hasSellResult) hash ^= sellResult_.GetHashCode();
      if (hasPrice) hash ^= price_.GetHashCode();
      if (hasClientPrice) hash ^= clientPrice_.GetHashCode();
      if (hasClientCount) hash ^= clientCount_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Fields match when their flags agree and their set values are equal, the enum included.
    /// </summary>
    public override bool Equals(object obj) {
      SellResponse other = obj as SellResponse;
      if (other == null) return false;
      if (hasCommodityId != other.hasCommodityId || (hasCommodityId && !commodityId_.Equals(other.commodityId_))) return false;
      if (hasSellResult != other.hasSellResult || (hasSellResult && !sellResult_.Equals(other.sellResult_))) return false;
      if (hasPrice != other.hasPrice || (hasPrice && !price_.Equals(other.price_))) return false;
      if (hasClientPrice != other.hasClientPrice || (hasClientPrice && !clientPrice_.Equals(other.clientPrice_))) return false;
      if (hasClientCount != other.hasClientCount || (hasClientCount && !clientCount_.Equals(other.clientCount_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("commodity_id", hasCommodityId, commodityId_, writer);
      PrintField("sell_result", hasSellResult, sellResult_, writer);
      PrintField("price", hasPrice, price_, writer);
      PrintField("client_price", hasClientPrice, clientPrice_, writer);
      PrintField("client_count", hasClientCount, clientCount_, writer);
    }
    /// <summary>
    /// Parses through a new Builder, merging the input and finishing with BuildParsed.
    /// </summary>
    public static SellResponse ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SellResponse ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SellResponse ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SellResponse ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SellResponse ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SellResponse ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SellResponse ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static SellResponse ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SellResponse ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SellResponse ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the same object; the Builder's flag keeps it from later edits.
    /// </summary>
    private SellResponse MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SellResponse prototype) {
      return new Builder(prototype);
    }

    /// <summary>
    /// Copy-on-write builder over five fields, working the same way as SellRequest.Builder.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<SellResponse, Builder> {
      private bool resultIsReadOnly;
      private SellResponse result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
	result = DefaultInstance;
	resultIsReadOnly = true;
      }
      internal Builder(SellResponse cloneFrom) {
	result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copies a shared result before the first edit. Lowering the flag before MergeFrom stops
      /// that merge from copying again.
      /// </summary>
      private SellResponse PrepareBuilder() {
	if (resultIsReadOnly) {
	  SellResponse original = result;
	  result = new SellResponse();
	  resultIsReadOnly = false;
	  MergeFrom(original);
	}
	return result;
      }
      
      public override bool IsInitialized {
	get { return result.IsInitialized; }
      }
      
      protected override SellResponse MessageBeingBuilt {
	get { return PrepareBuilder(); }
      }
      
      public override Builder Clear() {
	result = DefaultInstance;
	resultIsReadOnly = true;
	return this;
      }
      
      /// <summary>
      /// Shares a read-only result, or makes an independent copy of a writable one.
      /// </summary>
      public override Builder Clone() {
	if (resultIsReadOnly) {
	  return new Builder(result);
	} else {
	  return new Builder().MergeFrom(result);
	}
      }
      
      public override SellResponse DefaultInstanceForType {
	get { return global::ChamberClient.SellResponse.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns result and marks it read-only; required fields are not checked here.
      /// </summary>
      public override SellResponse BuildPartial() {
	if (resultIsReadOnly) {
	  return result;
	}
	resultIsReadOnly = true;
	return result.MakeReadOnly();
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
	if (other is SellResponse) {
	  return MergeFrom((SellResponse) other);
	} else {
	  base.MergeFrom(other);
	  return this;
	}
      }
      
      /// <summary>
      /// Overwrites only the fields set in other, sell_result included, and leaves the rest.
      /// Merging the default instance itself is skipped.
      /// </summary>
      public override Builder MergeFrom(SellResponse other) {
	if (other == global::ChamberClient.SellResponse.DefaultInstance) return this;
	PrepareBuilder();
	if (other.HasCommodityId) {
	  CommodityId = other.CommodityId;
	}
	if (other.HasSellResult) {
	  SellResult = other.SellResult;
	}
	if (other.HasPrice) {
	  Price = other.Price;
	}
	if (other.HasClientPrice) {
	  ClientPrice = other.ClientPrice;
	}
	if (other.HasClientCount) {
	  ClientCount = other.ClientCount;
	}
	return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
	return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Runs the same tag loop as the request parser, adding an enum case and two extra integer
      /// fields.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
	PrepareBuilder();
	uint tag;
	string field_name;
	while (input.ReadTag(out tag, out field_name)) {
	  // Turns a field name into its wire tag through the sorted name array; unknown names are
	  // skipped through ParseUnknownField.
	  if(tag == 0 && field_name != null) {
	    int field_ordinal = global::System.Array.BinarySearch(_sellResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
	    if(field_ordinal >= 0)
	      tag = _sellResponseFieldTags[field_ordinal];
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
	    case 8: {
	      result.hasCommodityId = input.ReadInt32(ref result.commodityId_);
	      break;
	    }
	    // Tag 24 is sell_result. The presence flag is set only when ReadEnum reports success;
	    // otherwise HasSellResult keeps its earlier state.
	    case 24: {
	      object unknown;
	      if(input.ReadEnum(ref result.sellResult_, out unknown)) {
		result.hasSellResult = true;
	      } else if(unknown is int) {
	      }
	      break;
	    }
	    case 32: {
	      result.hasPrice = input.ReadInt32(ref result.price_);
	      break;
	    }
	    // Tags 40 and 48 carry client_price (field 5) and client_count (field 6).
	    case 40: {
	      result.hasClientPrice = input.ReadInt32(ref result.clientPrice_);
	      break;
	    }
	    case 48: {
	      result.hasClientCount = input.ReadInt32(ref result.clientCount_);
	      break;
	    }
	  }
	}
	return this;
      }

      public bool HasCommodityId {
	get { return result.hasCommodityId; }
      }
      public int CommodityId {
	get { return result.CommodityId; }
        set { SetCommodityId(value); }
      }
      /// <summary>
      /// Sets the value and flag together after making result writable.
      /// </summary>
      public Builder SetCommodityId(int value) {
        PrepareBuilder();
        result.hasCommodityId = true;
        result.commodityId_ = value;
        return this;
      }
      public Builder ClearCommodityId() {
	PrepareBuilder();
        result.hasCommodityId = false;
        result.commodityId_ = 0;
        return this;
      }
      
      public bool HasSellResult {
	get { return result.hasSellResult; }
      }
      public global::ChamberClient.SellResponse.Types.SellResult SellResult {
	get { return result.SellResult; }
        set { SetSellResult(value); }
      }
      public Builder SetSellResult(global::ChamberClient.SellResponse.Types.SellResult value) {
        PrepareBuilder();
        result.hasSellResult = true;
        result.sellResult_ = value;
        return this;
      }
      /// <summary>
      /// Restores Succeed as the value and lowers the flag, so IsInitialized fails until a result
      /// is set again.
      /// </summary>
      public Builder ClearSellResult() {
	PrepareBuilder();
        result.hasSellResult = false;
        result.sellResult_ = global::ChamberClient.SellResponse.Types.SellResult.Succeed;
        return this;
      }
      
      public bool HasPrice {
	get { return result.hasPrice; }
      }
      public int Price {
	get { return result.Price; }
        set { SetPrice(value); }
      }
      public Builder SetPrice(int value) {
        PrepareBuilder();
        result.hasPrice = true;
        result.price_ = value;
        return this;
      }
      public Builder ClearPrice() {
	PrepareBuilder();
        result.hasPrice = false;
        result.price_ = 0;
        return this;
      }
      
      public bool HasClientPrice {
	get { return result.hasClientPrice; }
      }
      public int ClientPrice {
	get { return result.ClientPrice; }
        set { SetClientPrice(value); }
      }
      public Builder SetClientPrice(int value) {
        PrepareBuilder();
        result.hasClientPrice = true;
        result.clientPrice_ = value;
        return this;
      }
      public Builder ClearClientPrice() {
	PrepareBuilder();
        result.hasClientPrice = false;
        result.clientPrice_ = 0;
        return this;
      }
      
      public bool HasClientCount {
	get { return result.hasClientCount; }
      }
      public int ClientCount {
	get { return result.ClientCount; }
        set { SetClientCount(value); }
      }
      /// <summary>
      /// Returns this so calls can be chained, like the other setters.
      /// </summary>
      public Builder SetClientCount(int value) {
        PrepareBuilder();
        result.hasClientCount = true;
        result.clientCount_ = value;
        return this;
      }
      public Builder ClearClientCount() {
	PrepareBuilder();
        result.hasClientCount = false;
        result.clientCount_ = 0;
        return this;
      }
    }
    /// <summary>
    /// Forces Kchamberproto's static initialization before SellResponse is first used; the
    /// comparison result is discarded.
    /// </summary>
    static SellResponse() {
      object.ReferenceEquals(Kchamberproto.Descriptor, null);
    }
  }
  #endregion
  
}

#endregion Designer generated code
