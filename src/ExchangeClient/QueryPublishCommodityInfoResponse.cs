/*
 * Holds one response message of fourteen protocol buffer fields (thirteen scalar values, each
 * paired with a has-flag, plus a repeated list of Commodity messages) and converts it to and from
 * the wire format through the Google.ProtocolBuffers lite runtime. A built message does not change
 * afterwards: the nested Builder edits a private copy and freezes it when building. Parsing runs
 * from the static ParseFrom overloads into a new Builder, whose stream MergeFrom sends each tag to
 * its field, and then out through BuildParsed. Serialization pairs WriteTo with a size cached by
 * CalcSerializedSize. WriteTo and the stream parser both look up field names in the sorted table
 * at the end of the class, and the parser also uses the tag table that runs parallel to it.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class QueryPublishCommodityInfoResponse : pb::GeneratedMessageLite<QueryPublishCommodityInfoResponse, QueryPublishCommodityInfoResponse.Builder> {
    /// <summary>
    /// Private, so new instances come only from the default-instance initializer and from
    /// Builder.PrepareBuilder.
    /// </summary>
    private QueryPublishCommodityInfoResponse() { }
    /// <summary>
    /// Shared empty message, frozen when the type initializes; every has-flag is false, so
    /// IsInitialized is false for it, and new builders point at it without copying until their
    /// first write.
    /// </summary>
    private static readonly QueryPublishCommodityInfoResponse defaultInstance = new QueryPublishCommodityInfoResponse().MakeReadOnly();
    public static QueryPublishCommodityInfoResponse DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override QueryPublishCommodityInfoResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override QueryPublishCommodityInfoResponse ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Field number 1 on the wire; combined with varint wire type 0 it gives the tag 8 matched in
    /// the parser, since (1 &lt;&lt; 3) | 0 = 8.
    /// </summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Tells an explicit 0 apart from an absent field; it decides whether the value is written,
    /// counted in the size, hashed and compared.
    /// </summary>
    private bool hasId;
    private uint id_;
    public bool HasId {
      get { return hasId; }
    }
    /// <summary>
    /// The attribute is needed because uint is not a CLS-compliant type.
    /// </summary>
    [global::System.CLSCompliant(false)]
    public uint Id {
      get { return id_; }
    }
    
    public const int TypeFieldNumber = 2;
    private bool hasType;
    private int type_;
    public bool HasType {
      get { return hasType; }
    }
    public int Type {
      get { return type_; }
    }
    
    public const int CurrencyFieldNumber = 3;
    private bool hasCurrency;
    private int currency_;
    public bool HasCurrency {
      get { return hasCurrency; }
    }
    public int Currency {
      get { return currency_; }
    }
    
    public const int CurrencyTypeFieldNumber = 4;
    private bool hasCurrencyType;
    private int currencyType_;
    public bool HasCurrencyType {
      get { return hasCurrencyType; }
    }
    public int CurrencyType {
      get { return currencyType_; }
    }
    
    /// <summary>
    /// Float field, sent as a fixed 32-bit value (wire type 5), so its tag is (5 &lt;&lt; 3) | 5 =
    /// 45 and its payload is always 4 bytes, whatever the value.
    /// </summary>
    public const int CurrencyLowerPercentFieldNumber = 5;
    private bool hasCurrencyLowerPercent;
    private float currencyLowerPercent_;
    public bool HasCurrencyLowerPercent {
      get { return hasCurrencyLowerPercent; }
    }
    public float CurrencyLowerPercent {
      get { return currencyLowerPercent_; }
    }
    
    public const int CurrencyUpperPercentFieldNumber = 6;
    private bool hasCurrencyUpperPercent;
    private float currencyUpperPercent_;
    public bool HasCurrencyUpperPercent {
      get { return hasCurrencyUpperPercent; }
    }
    public float CurrencyUpperPercent {
      get { return currencyUpperPercent_; }
    }
    
    public const int TaxFieldNumber = 7;
    private bool hasTax;
    private float tax_;
    public bool HasTax {
      get { return hasTax; }
    }
    public float Tax {
      get { return tax_; }
    }
    
    public const int TaxTypeFieldNumber = 8;
    private bool hasTaxType;
    private int taxType_;
    public bool HasTaxType {
      get { return hasTaxType; }
    }
    public int TaxType {
      get { return taxType_; }
    }
    
    public const int FreeBoxNumFieldNumber = 9;
    private bool hasFreeBoxNum;
    private int freeBoxNum_;
    public bool HasFreeBoxNum {
      get { return hasFreeBoxNum; }
    }
    public int FreeBoxNum {
      get { return freeBoxNum_; }
    }
    
    public const int ValidTimeFieldNumber = 10;
    private bool hasValidTime;
    private int validTime_;
    public bool HasValidTime {
      get { return hasValidTime; }
    }
    public int ValidTime {
      get { return validTime_; }
    }
    
    public const int IsValuableFieldNumber = 11;
    private bool hasIsValuable;
    private int isValuable_;
    public bool HasIsValuable {
      get { return hasIsValuable; }
    }
    public int IsValuable {
      get { return isValuable_; }
    }
    
    public const int PublishCurrencyFieldNumber = 12;
    private bool hasPublishCurrency;
    private int publishCurrency_;
    public bool HasPublishCurrency {
      get { return hasPublishCurrency; }
    }
    public int PublishCurrency {
      get { return publishCurrency_; }
    }
    
    public const int PublishCurrencyTypeFieldNumber = 13;
    private bool hasPublishCurrencyType;
    private int publishCurrencyType_;
    public bool HasPublishCurrencyType {
      get { return hasPublishCurrencyType; }
    }
    public int PublishCurrencyType {
      get { return publishCurrencyType_; }
    }
    
    /// <summary>
    /// Repeated field 14; its elements are length-delimited messages (wire type 2), giving the tag
    /// (14 &lt;&lt; 3) | 2 = 114.
    /// </summary>
    public const int RecommendCommoditiesFieldNumber = 14;
    /// <summary>
    /// Never null: it starts empty and MakeReadOnly freezes it when the message is built.
    /// </summary>
    private pbc::PopsicleList<global::ExchangeClient.Commodity> recommendCommodities_ = new pbc::PopsicleList<global::ExchangeClient.Commodity>();
    /// <summary>
    /// Hands out the list field itself, not a copy; on a built message this is the frozen list.
    /// </summary>
    public scg::IList<global::ExchangeClient.Commodity> RecommendCommoditiesList {
      get { return recommendCommodities_; }
    }
    public int RecommendCommoditiesCount {
      get { return recommendCommodities_.Count; }
    }
    /// <summary>
    /// Plain indexer access, so an index outside 0..Count-1 throws from the list.
    /// </summary>
    public global::ExchangeClient.Commodity GetRecommendCommodities(int index) {
      return recommendCommodities_[index];
    }
    
    /// <summary>
    /// All thirteen scalar fields count as required: a single missing has-flag makes the message
    /// uninitialized, and each nested Commodity must itself be initialized. An empty commodity list
    /// passes the check.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasId) return false;
        if (!hasType) return false;
        if (!hasCurrency) return false;
        if (!hasCurrencyType) return false;
        if (!hasCurrencyLowerPercent) return false;
        if (!hasCurrencyUpperPercent) return false;
        if (!hasTax) return false;
        if (!hasTaxType) return false;
        if (!hasFreeBoxNum) return false;
        if (!hasValidTime) return false;
        if (!hasIsValuable) return false;
        if (!hasPublishCurrency) return false;
        if (!hasPublishCurrencyType) return false;
        foreach (Commodity element in RecommendCommoditiesList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    /// <summary>
    /// Writes the set fields in ascending field-number order. The name argument comes from the
    /// alphabetically sorted name table, so its index differs from the field number: field 1 "id"
    /// is entry 5 and field 2 "type" is entry 12.
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _queryPublishCommodityInfoResponseFieldNames;
      if (hasId) {
        output.WriteUInt32(1, field_names[5], Id);
      }
      if (hasType) {
        output.WriteInt32(2, field_names[12], Type);
      }
      if (hasCurrency) {
        output.WriteInt32(3, field_names[0], Currency);
      }
      if (hasCurrencyType) {
        output.WriteInt32(4, field_names[2], CurrencyType);
      }
      if (hasCurrencyLowerPercent) {
        output.WriteFloat(5, field_names[1], CurrencyLowerPercent);
      }
      if (hasCurrencyUpperPercent) {
        output.WriteFloat(6, field_names[3], CurrencyUpperPercent);
      }
      if (hasTax) {
        output.WriteFloat(7, field_names[10], Tax);
      }
      if (hasTaxType) {
        output.WriteInt32(8, field_names[11], TaxType);
      }
      if (hasFreeBoxNum) {
        output.WriteInt32(9, field_names[4], FreeBoxNum);
      }
      if (hasValidTime) {
        output.WriteInt32(10, field_names[13], ValidTime);
      }
      if (hasIsValuable) {
        output.WriteInt32(11, field_names[6], IsValuable);
      }
      if (hasPublishCurrency) {
        output.WriteInt32(12, field_names[7], PublishCurrency);
      }
      if (hasPublishCurrencyType) {
        output.WriteInt32(13, field_names[8], PublishCurrencyType);
      }
      // The repeated field is skipped when empty, so an empty list and a never-filled list give
      // the same bytes.
      if (recommendCommodities_.Count > 0) {
        output.WriteMessageArray(14, field_names[9], recommendCommodities_);
      }
    }
    
    /// <summary>
    /// -1 means the size has not been computed yet; after the first computation the cached number
    /// is returned without looking at the fields again, so it stays right only while the fields
    /// stay unchanged.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get { return CalcSerializedSize(); }
    }
    
    /// <summary>
    /// Adds up tag plus value bytes for each set field. For example, Type = 3 adds 1 tag byte and 1
    /// value byte, a negative int32 takes 10 value bytes, and each float field adds 1 tag byte plus
    /// 4.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      
      size = 0;
      if (hasId) {
        size += pb::CodedOutputStream.ComputeUInt32Size(1, Id);
      }
      if (hasType) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Type);
      }
      if (hasCurrency) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, Currency);
      }
      if (hasCurrencyType) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, CurrencyType);
      }
      if (hasCurrencyLowerPercent) {
        size += pb::CodedOutputStream.ComputeFloatSize(5, CurrencyLowerPercent);
      }
      if (hasCurrencyUpperPercent) {
        size += pb::CodedOutputStream.ComputeFloatSize(6, CurrencyUpperPercent);
      }
      if (hasTax) {
        size += pb::CodedOutputStream.ComputeFloatSize(7, Tax);
      }
      if (hasTaxType) {
        size += pb::CodedOutputStream.ComputeInt32Size(8, TaxType);
      }
      if (hasFreeBoxNum) {
        size += pb::CodedOutputStream.ComputeInt32Size(9, FreeBoxNum);
      }
      if (hasValidTime) {
        size += pb::CodedOutputStream.ComputeInt32Size(10, ValidTime);
      }
      if (hasIsValuable) {
        size += pb::CodedOutputStream.ComputeInt32Size(11, IsValuable);
      }
      if (hasPublishCurrency) {
        size += pb::CodedOutputStream.ComputeInt32Size(12, PublishCurrency);
      }
      if (hasPublishCurrencyType) {
        size += pb::CodedOutputStream.ComputeInt32Size(13, PublishCurrencyType);
      }
      // Each commodity adds its tag byte, its length prefix and its own serialized size.
      foreach (Commodity element in RecommendCommoditiesList) {
        size += pb::CodedOutputStream.ComputeMessageSize(14, element);
      }
      // Stores the total so later SerializedSize reads return it at once.
      memoizedSerializedSize = size;
      return size;
    }
    
    /// <summary>
    /// Starts from the type's hash and XORs in each set field, so unset fields add nothing. XOR
    /// ignores order, so two lists holding the same commodities in different order hash the same,
    /// though Equals tells them apart. Two equal commodities cancel each other out.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasCurrency) hash ^= currency_.GetHashCode();
      if (hasCurrencyType) hash ^= currencyType_.GetHashCode();
      if (hasCurrencyLowerPercent) hash ^= currencyLowerPercent_.GetHashCode();
      if (hasCurrencyUpperPercent) hash ^= currencyUpperPercent_.GetHashCode();
      if (hasTax) hash ^= tax_.GetHashCode();
      if (hasTaxType) hash ^= taxType_.GetHashCode();
      if (hasFreeBoxNum) hash ^= freeBoxNum_.GetHashCode();
      if (hasValidTime) hash ^= validTime_.GetHashCode();
      if (hasIsValuable) hash ^= isValuable_.GetHashCode();
      if (hasPublishCurrency) hash ^= publishCurrency_.GetHashCode();
      if (hasPublishCurrencyType) hash ^= publishCurrencyType_.GetHashCode();
      foreach(Commodity i in recommendCommodities_)
        hash ^= i.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Equal only when every has-flag matches and every set value matches; values of unset fields
    /// are not compared. Commodities are compared pairwise in list order.
    /// </summary>
    public override bool Equals(object obj) {
      QueryPublishCommodityInfoResponse other = obj as QueryPublishCommodityInfoResponse;
      if (other == null) return false;
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      if (hasCurrency != other.hasCurrency || (hasCurrency && !currency_.Equals(other.currency_))) return false;
      if (hasCurrencyType != other.hasCurrencyType || (hasCurrencyType && !currencyType_.Equals(other.currencyType_))) return false;
      // Single.Equals treats two NaN values as equal, unlike ==, so a NaN percent still compares
      // equal to itself.
      if (hasCurrencyLowerPercent != other.hasCurrencyLowerPercent || (hasCurrencyLowerPercent && !currencyLowerPercent_.Equals(other.currencyLowerPercent_))) return false;
      if (hasCurrencyUpperPercent != other.hasCurrencyUpperPercent || (hasCurrencyUpperPercent && !currencyUpperPercent_.Equals(other.currencyUpperPercent_))) return false;
      if (hasTax != other.hasTax || (hasTax && !tax_.Equals(other.tax_))) return false;
      if (hasTaxType != other.hasTaxType || (hasTaxType && !taxType_.Equals(other.taxType_))) return false;
      if (hasFreeBoxNum != other.hasFreeBoxNum || (hasFreeBoxNum && !freeBoxNum_.Equals(other.freeBoxNum_))) return false;
      if (hasValidTime != other.hasValidTime || (hasValidTime && !validTime_.Equals(other.validTime_))) return false;
      if (hasIsValuable != other.hasIsValuable || (hasIsValuable && !isValuable_.Equals(other.isValuable_))) return false;
      if (hasPublishCurrency != other.hasPublishCurrency || (hasPublishCurrency && !publishCurrency_.Equals(other.publishCurrency_))) return false;
      if (hasPublishCurrencyType != other.hasPublishCurrencyType || (hasPublishCurrencyType && !publishCurrencyType_.Equals(other.publishCurrencyType_))) return false;
      // Checking the counts first keeps the loop below from indexing past the end of the other
      // list.
      if(recommendCommodities_.Count != other.recommendCommodities_.Count) return false;
      for(int ix=0; ix < recommendCommodities_.Count; ix++) {
        if(!recommendCommodities_[ix].Equals(other.recommendCommodities_[ix])) return false;
      }
      return true;
    }
    
    /// <summary>
    /// Text dump using the snake_case field names; the base class PrintField takes each has-flag,
    /// and its list overload takes the whole commodity list.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("currency", hasCurrency, currency_, writer);
      PrintField("currency_type", hasCurrencyType, currencyType_, writer);
      PrintField("currency_lower_percent", hasCurrencyLowerPercent, currencyLowerPercent_, writer);
      PrintField("currency_upper_percent", hasCurrencyUpperPercent, currencyUpperPercent_, writer);
      PrintField("tax", hasTax, tax_, writer);
      PrintField("tax_type", hasTaxType, taxType_, writer);
      PrintField("free_box_num", hasFreeBoxNum, freeBoxNum_, writer);
      PrintField("valid_time", hasValidTime, validTime_, writer);
      PrintField("is_valuable", hasIsValuable, isValuable_, writer);
      PrintField("publish_currency", hasPublishCurrency, publishCurrency_, writer);
      PrintField("publish_currency_type", hasPublishCurrencyType, publishCurrencyType_, writer);
      PrintField("recommend_commodities", recommendCommodities_, writer);
    }
    #region MessageLite Methods
    /// <summary>
    /// Each ParseFrom overload starts a fresh builder, merges the input into it and finishes with
    /// the base builder's BuildParsed; they differ only in the input source and whether an
    /// extension registry is passed.
    /// </summary>
    public static QueryPublishCommodityInfoResponse ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static QueryPublishCommodityInfoResponse ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static QueryPublishCommodityInfoResponse ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static QueryPublishCommodityInfoResponse ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static QueryPublishCommodityInfoResponse ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static QueryPublishCommodityInfoResponse ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// The delimited form reads a length prefix before the message, so several messages can be read
    /// one after another from one stream.
    /// </summary>
    public static QueryPublishCommodityInfoResponse ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static QueryPublishCommodityInfoResponse ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static QueryPublishCommodityInfoResponse ParseFrom(pb::ICodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static QueryPublishCommodityInfoResponse ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezes the repeated list and returns this; the scalar fields have no public setters, so
    /// freezing the list is the step that stops a built message from changing.
    /// </summary>
    private QueryPublishCommodityInfoResponse MakeReadOnly() {
      recommendCommodities_.MakeReadOnly();
      return this;
    }
    
    /// <summary>
    /// Builders made here start read-only on the shared default instance or on the prototype, and
    /// copy only at their first change.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QueryPublishCommodityInfoResponse prototype) {
      return new Builder(prototype);
    }
    #endregion
    /// <summary>
    /// Reading Kexchangeproto.Descriptor runs that class's static initialization before this type
    /// is first used; the comparison result is thrown away.
    /// </summary>
    static QueryPublishCommodityInfoResponse() {
      object.ReferenceEquals(global::ExchangeClient.Kexchangeproto.Descriptor, null);
    }
  
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<QueryPublishCommodityInfoResponse, Builder> {
      private bool resultIsReadOnly;
      private QueryPublishCommodityInfoResponse result;
      
      protected override QueryPublishCommodityInfoResponse.Builder ThisBuilder {
        get { return this; }
      }
      /// <summary>
      /// Points at the shared default instance, flagged read-only, so the first write makes a
      /// private copy.
      /// </summary>
      public Builder() {
        result = QueryPublishCommodityInfoResponse.DefaultInstance;
        resultIsReadOnly = true;
      }
      /// <summary>
      /// Shares the prototype, so ToBuilder on a built message costs nothing until a setter runs.
      /// </summary>
      internal Builder(QueryPublishCommodityInfoResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write step that every mutator calls first. When result is shared, it swaps in a
      /// new instance and merges the old one into it. The flag must be cleared before MergeFrom,
      /// because MergeFrom calls this method again and would otherwise copy once more, without end.
      /// </summary>
      private QueryPublishCommodityInfoResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          QueryPublishCommodityInfoResponse original = result;
          result = new QueryPublishCommodityInfoResponse();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      /// <summary>
      /// Reads the current message without copying it.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      /// <summary>
      /// The base builder reaches the message through this property, so it always gets a private,
      /// writable copy.
      /// </summary>
      protected override QueryPublishCommodityInfoResponse MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Points back at the shared default instance instead of clearing fields one by one, so any
      /// message already built from this builder stays untouched.
      /// </summary>
      public override Builder Clear() {
        result = QueryPublishCommodityInfoResponse.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result can be shared by both builders. A writable one must be copied by
      /// merging it into a fresh builder, or edits through one builder would show up in the other.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override QueryPublishCommodityInfoResponse DefaultInstanceForType {
        get { return global::ExchangeClient.QueryPublishCommodityInfoResponse.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns the message without checking IsInitialized. It freezes result and marks it shared,
      /// so later edits on this builder copy first and never reach the returned message. Two calls
      /// with no edit between them return the same instance.
      /// </summary>
      public override QueryPublishCommodityInfoResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      /// <summary>
      /// Only messages of this exact type are merged field by field; any other message goes to the
      /// base implementation.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is QueryPublishCommodityInfoResponse) {
          return MergeFrom((QueryPublishCommodityInfoResponse) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Set scalars in other overwrite this builder's values and unset ones leave them alone,
      /// while commodities are appended: 2 existing plus 1 from other gives 3. The reference check
      /// on the default instance skips a merge that could change nothing and saves a needless copy.
      /// </summary>
      public override Builder MergeFrom(QueryPublishCommodityInfoResponse other) {
        if (other == global::ExchangeClient.QueryPublishCommodityInfoResponse.DefaultInstance) return this;
        PrepareBuilder();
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
        if (other.HasCurrencyLowerPercent) {
          CurrencyLowerPercent = other.CurrencyLowerPercent;
        }
        if (other.HasCurrencyUpperPercent) {
          CurrencyUpperPercent = other.CurrencyUpperPercent;
        }
        if (other.HasTax) {
          Tax = other.Tax;
        }
        if (other.HasTaxType) {
          TaxType = other.TaxType;
        }
        if (other.HasFreeBoxNum) {
          FreeBoxNum = other.FreeBoxNum;
        }
        if (other.HasValidTime) {
          ValidTime = other.ValidTime;
        }
        if (other.HasIsValuable) {
          IsValuable = other.IsValuable;
        }
        if (other.HasPublishCurrency) {
          PublishCurrency = other.PublishCurrency;
        }
        if (other.HasPublishCurrencyType) {
          PublishCurrencyType = other.PublishCurrencyType;
        }
        // Appends rather than replaces, keeping the existing elements first.
        if (other.recommendCommodities_.Count != 0) {
          result.recommendCommodities_.Add(other.recommendCommodities_);
        }
        return this;
      }
      
      /// <summary>
      /// Reads with an empty registry, so no extensions are recognized.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until ReadTag reports no more input or an end-group tag appears. Each known tag
      /// writes its value straight into result, and the has-flag takes the reader's return value. A
      /// scalar tag that repeats keeps the last value read, while field 14 appends.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Makes result writable first, because the cases below write its fields directly and skip
        // the setters.
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // Readers that identify fields by name return tag 0 with a name, which is mapped to its
          // tag by binary search. This needs the name table kept in ordinal sorted order, with the
          // tag table parallel to it: "tax" is at index 10 and maps to tag 61 = (7 << 3) | 5.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_queryPublishCommodityInfoResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _queryPublishCommodityInfoResponseFieldTags[field_ordinal];
            else {
              // A name missing from the table goes to the unknown-field handler, and the loop
              // moves on to the next tag.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            // Tag 0 with no usable name identifies no field, so parsing fails here.
            case 0: {
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is nested as a group; any other
              // unrecognized tag goes to ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            // Tag 8 is field 1 with varint wire type 0; the later varint cases follow the same
            // (field << 3) | 0 rule, e.g. field 8 gives 64.
            case 8: {
              result.hasId = input.ReadUInt32(ref result.id_);
              break;
            }
            case 16: {
              result.hasType = input.ReadInt32(ref result.type_);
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
            // Fixed 32-bit wire type 5: field 5 gives 45, field 6 gives 53 and field 7 gives 61.
            case 45: {
              result.hasCurrencyLowerPercent = input.ReadFloat(ref result.currencyLowerPercent_);
              break;
            }
            case 53: {
              result.hasCurrencyUpperPercent = input.ReadFloat(ref result.currencyUpperPercent_);
              break;
            }
            case 61: {
              result.hasTax = input.ReadFloat(ref result.tax_);
              break;
            }
            case 64: {
              result.hasTaxType = input.ReadInt32(ref result.taxType_);
              break;
            }
            case 72: {
              result.hasFreeBoxNum = input.ReadInt32(ref result.freeBoxNum_);
              break;
            }
            case 80: {
              result.hasValidTime = input.ReadInt32(ref result.validTime_);
              break;
            }
            case 88: {
              result.hasIsValuable = input.ReadInt32(ref result.isValuable_);
              break;
            }
            case 96: {
              result.hasPublishCurrency = input.ReadInt32(ref result.publishCurrency_);
              break;
            }
            case 104: {
              result.hasPublishCurrencyType = input.ReadInt32(ref result.publishCurrencyType_);
              break;
            }
            // Tag 114 is field 14, length-delimited. ReadMessageArray parses the Commodity items
            // into the list, using the default instance as the prototype for each element.
            case 114: {
              input.ReadMessageArray(tag, field_name, result.recommendCommodities_, global::ExchangeClient.Commodity.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        
        return this;
      }
      
      
      #region Getters and Setters
      
      /// <summary>
      /// Builder accessors read result directly; only writes go through PrepareBuilder.
      /// </summary>
      public bool HasId {
        get { return result.hasId; }
      }
      [global::System.CLSCompliant(false)]
      public uint Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetId(uint value) {
        PrepareBuilder();
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// Resets both the flag and the value to 0, so a cleared field is left out of the output and
      /// compares equal to one never set.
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
      public int Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      public Builder SetType(int value) {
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
      
      public bool HasCurrencyLowerPercent {
        get { return result.hasCurrencyLowerPercent; }
      }
      public float CurrencyLowerPercent {
        get { return result.CurrencyLowerPercent; }
        set { SetCurrencyLowerPercent(value); }
      }
      public Builder SetCurrencyLowerPercent(float value) {
        PrepareBuilder();
        result.hasCurrencyLowerPercent = true;
        result.currencyLowerPercent_ = value;
        return this;
      }
      /// <summary>
      /// Float fields clear to 0F the same way; the has-flag, not the value, decides whether the
      /// field is sent.
      /// </summary>
      public Builder ClearCurrencyLowerPercent() {
        PrepareBuilder();
        result.hasCurrencyLowerPercent = false;
        result.currencyLowerPercent_ = 0F;
        return this;
      }
      
      public bool HasCurrencyUpperPercent {
        get { return result.hasCurrencyUpperPercent; }
      }
      public float CurrencyUpperPercent {
        get { return result.CurrencyUpperPercent; }
        set { SetCurrencyUpperPercent(value); }
      }
      public Builder SetCurrencyUpperPercent(float value) {
        PrepareBuilder();
        result.hasCurrencyUpperPercent = true;
        result.currencyUpperPercent_ = value;
        return this;
      }
      public Builder ClearCurrencyUpperPercent() {
        PrepareBuilder();
        result.hasCurrencyUpperPercent = false;
        result.currencyUpperPercent_ = 0F;
        return this;
      }
      
      public bool HasTax {
        get { return result.hasTax; }
      }
      public float Tax {
        get { return result.Tax; }
        set { SetTax(value); }
      }
      public Builder SetTax(float value) {
        PrepareBuilder();
        result.hasTax = true;
        result.tax_ = value;
        return this;
      }
      public Builder ClearTax() {
        PrepareBuilder();
        result.hasTax = false;
        result.tax_ = 0F;
        return this;
      }
      
      public bool HasTaxType {
        get { return result.hasTaxType; }
      }
      public int TaxType {
        get { return result.TaxType; }
        set { SetTaxType(value); }
      }
      public Builder SetTaxType(int value) {
        PrepareBuilder();
        result.hasTaxType = true;
        result.taxType_ = value;
        return this;
      }
      public Builder ClearTaxType() {
        PrepareBuilder();
        result.hasTaxType = false;
        result.taxType_ = 0;
        return this;
      }
      
      public bool HasFreeBoxNum {
        get { return result.hasFreeBoxNum; }
      }
      public int FreeBoxNum {
        get { return result.FreeBoxNum; }
        set { SetFreeBoxNum(value); }
      }
      public Builder SetFreeBoxNum(int value) {
        PrepareBuilder();
        result.hasFreeBoxNum = true;
        result.freeBoxNum_ = value;
        return this;
      }
      public Builder ClearFreeBoxNum() {
        PrepareBuilder();
        result.hasFreeBoxNum = false;
        result.freeBoxNum_ = 0;
        return this;
      }
      
      public bool HasValidTime {
        get { return result.hasValidTime; }
      }
      public int ValidTime {
        get { return result.ValidTime; }
        set { SetValidTime(value); }
      }
      public Builder SetValidTime(int value) {
        PrepareBuilder();
        result.hasValidTime = true;
        result.validTime_ = value;
        return this;
      }
      public Builder ClearValidTime() {
        PrepareBuilder();
        result.hasValidTime = false;
        result.validTime_ = 0;
        return this;
      }
      
      public bool HasIsValuable {
        get { return result.hasIsValuable; }
      }
      public int IsValuable {
        get { return result.IsValuable; }
        set { SetIsValuable(value); }
      }
      public Builder SetIsValuable(int value) {
        PrepareBuilder();
        result.hasIsValuable = true;
        result.isValuable_ = value;
        return this;
      }
      public Builder ClearIsValuable() {
        PrepareBuilder();
        result.hasIsValuable = false;
        result.isValuable_ = 0;
        return this;
      }
      
      public bool HasPublishCurrency {
        get { return result.hasPublishCurrency; }
      }
      public int PublishCurrency {
        get { return result.PublishCurrency; }
        set { SetPublishCurrency(value); }
      }
      public Builder SetPublishCurrency(int value) {
        PrepareBuilder();
        result.hasPublishCurrency = true;
        result.publishCurrency_ = value;
        return this;
      }
      public Builder ClearPublishCurrency() {
        PrepareBuilder();
        result.hasPublishCurrency = false;
        result.publishCurrency_ = 0;
        return this;
      }
      
      public bool HasPublishCurrencyType {
        get { return result.hasPublishCurrencyType; }
      }
      public int PublishCurrencyType {
        get { return result.PublishCurrencyType; }
        set { SetPublishCurrencyType(value); }
      }
      public Builder SetPublishCurrencyType(int value) {
        PrepareBuilder();
        result.hasPublishCurrencyType = true;
        result.publishCurrencyType_ = value;
        return this;
      }
      public Builder ClearPublishCurrencyType() {
        PrepareBuilder();
        result.hasPublishCurrencyType = false;
        result.publishCurrencyType_ = 0;
        return this;
      }
      
      /// <summary>
      /// Returns the live list of a private copy, so changes made through it edit this builder's
      /// message directly; the list is not frozen until the next build.
      /// </summary>
      public pbc::IPopsicleList<global::ExchangeClient.Commodity> RecommendCommoditiesList {
        get { return PrepareBuilder().recommendCommodities_; }
      }
      /// <summary>
      /// Count and element reads use result as it is and never trigger a copy.
      /// </summary>
      public int RecommendCommoditiesCount {
        get { return result.RecommendCommoditiesCount; }
      }
      public global::ExchangeClient.Commodity GetRecommendCommodities(int index) {
        return result.GetRecommendCommodities(index);
      }
      /// <summary>
      /// Replaces the element at index; a null value is rejected before any copy is made, and an
      /// index outside the list throws from the list.
      /// </summary>
      public Builder SetRecommendCommodities(int index, global::ExchangeClient.Commodity value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.recommendCommodities_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the given builder now, so later changes to builderForValue do not reach this list.
      /// </summary>
      public Builder SetRecommendCommodities(int index, global::ExchangeClient.Commodity.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.recommendCommodities_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddRecommendCommodities(global::ExchangeClient.Commodity value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.recommendCommodities_.Add(value);
        return this;
      }
      public Builder AddRecommendCommodities(global::ExchangeClient.Commodity.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.recommendCommodities_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends the elements of values in their enumeration order after the existing ones.
      /// </summary>
      public Builder AddRangeRecommendCommodities(scg::IEnumerable<global::ExchangeClient.Commodity> values) {
        PrepareBuilder();
        result.recommendCommodities_.Add(values);
        return this;
      }
      /// <summary>
      /// Empties only the commodity list; the scalar fields keep their values and flags.
      /// </summary>
      public Builder ClearRecommendCommodities() {
        PrepareBuilder();
        result.recommendCommodities_.Clear();
        return this;
      }
      #endregion
    }
    /// <summary>
    /// Field names sorted in ordinal order, not by field number; the parser's binary search and the
    /// fixed indices in WriteTo both depend on this order.
    /// </summary>
    static readonly string[] _queryPublishCommodityInfoResponseFieldNames = new string[] { "currency", "currency_lower_percent", "currency_type", "currency_upper_percent", "free_box_num", "id", "is_valuable", "publish_currency", "publish_currency_type", "recommend_commodities", "tax", "tax_type", "type", "valid_time" };
    /// <summary>
    /// Wire tags parallel to the names above, so entry i is the tag for name i: "currency" maps to
    /// 24 = (3 &lt;&lt; 3) | 0 and "recommend_commodities" maps to 114.
    /// </summary>
    static readonly uint[] _queryPublishCommodityInfoResponseFieldTags = new uint[] { 24, 45, 32, 53, 72, 8, 88, 96, 104, 114, 61, 64, 16, 80 };
  }
  
  #endregion
  
}

#endregion Designer generated code
