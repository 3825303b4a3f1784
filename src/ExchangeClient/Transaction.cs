/*
 * Holds one trade record of nine fields (integer id, status, review time left, seller flag, tax
 * and tax type, seller and buyer names, and an embedded Commodity message) and converts it to and
 * from the Protocol Buffers wire format. Outside this class, fields change only through the nested
 * Builder, which shares its result until the first write, then copies it and hands it out again
 * from BuildPartial. Parsing runs from ParseFrom into Builder.MergeFrom, which switches on wire
 * tags and writes straight into the builder's result fields. Each field has a has-flag, and
 * serialization, sizing, equality, hashing and IsInitialized all test those flags, not the stored
 * values.
 */
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
namespace ExchangeClient {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class Transaction : pb::GeneratedMessageLite<Transaction, Transaction.Builder> {
    /// <summary>
    /// Every has-flag is false here. Builder uses this object by reference as its starting result
    /// and as the empty case that MergeFrom skips.
    /// </summary>
    private static readonly Transaction defaultInstance = new Transaction().MakeReadOnly();
    /// <summary>
    /// Kept in ordinal sorted order because Builder.MergeFrom looks names up with
    /// Array.BinarySearch. Each index pairs with the tag at the same index in
    /// _transactionFieldTags, so a new field must keep both the sort order and that alignment.
    /// </summary>
    private static readonly string[] _transactionFieldNames = new string[] { "buyer_name", "commodity", "id", "is_seller", "review_time_left", "seller_name", "status", "tax", "tax_type" };
    /// <summary>
    /// Each tag is field number shifted left three bits, ORed with the wire type. For example,
    /// buyer_name is field 6 and length-delimited (type 2), giving 6*8+2 = 50. id is field 1 and a
    /// varint (type 0), giving 8.
    /// </summary>
    private static readonly uint[] _transactionFieldTags = new uint[] { 50, 74, 8, 32, 24, 42, 16, 56, 64 };

    /// <summary>
    /// These numbers, not the names, identify fields on the wire, so changing one makes already
    /// encoded data decode into the wrong field.
    /// </summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// The flag is what separates an explicit 0 from an absent value, since id_ is 0 in both cases.
    /// </summary>
    private bool hasId;
    private int id_;

    public const int StatusFieldNumber = 2;
    private bool hasStatus;
    private int status_;

    public const int ReviewTimeLeftFieldNumber = 3;
    private bool hasReviewTimeLeft;
    private int reviewTimeLeft_;

    public const int IsSellerFieldNumber = 4;
    private bool hasIsSeller;
    private int isSeller_;

    public const int SellerNameFieldNumber = 5;
    private bool hasSellerName;
    /// <summary>
    /// Strings start empty rather than null, and the builder setters reject null, so these fields
    /// are never null.
    /// </summary>
    private string sellerName_ = "";

    public const int BuyerNameFieldNumber = 6;
    private bool hasBuyerName;
    private string buyerName_ = "";

    public const int TaxFieldNumber = 7;
    private bool hasTax;
    private int tax_;

    public const int TaxTypeFieldNumber = 8;
    private bool hasTaxType;
    private int taxType_;

    public const int CommodityFieldNumber = 9;
    private bool hasCommodity;
    /// <summary>
    /// Null until set, and null again after ClearCommodity. Read it through the Commodity property,
    /// which substitutes the default instance.
    /// </summary>
    private global::ExchangeClient.Commodity commodity_;

    /// <summary>
    /// Private, so the only instances are defaultInstance and the fresh copies made in
    /// Builder.PrepareBuilder.
    /// </summary>
    private Transaction() { }

    public static Transaction DefaultInstance {
      get { return defaultInstance; }
    }

    public override Transaction DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override Transaction ThisMessage {
      get { return this; }
    }

    public bool HasId {
      get { return hasId; }
    }
    public int Id {
      get { return id_; }
    }

    public bool HasStatus {
      get { return hasStatus; }
    }
    public int Status {
      get { return status_; }
    }

    public bool HasReviewTimeLeft {
      get { return hasReviewTimeLeft; }
    }
    public int ReviewTimeLeft {
      get { return reviewTimeLeft_; }
    }

    public bool HasIsSeller {
      get { return hasIsSeller; }
    }
    public int IsSeller {
      get { return isSeller_; }
    }

    public bool HasSellerName {
      get { return hasSellerName; }
    }
    public string SellerName {
      get { return sellerName_; }
    }

    public bool HasBuyerName {
      get { return hasBuyerName; }
    }
    public string BuyerName {
      get { return buyerName_; }
    }

    public bool HasTax {
      get { return hasTax; }
    }
    public int Tax {
      get { return tax_; }
    }

    public bool HasTaxType {
      get { return hasTaxType; }
    }
    public int TaxType {
      get { return taxType_; }
    }

    public bool HasCommodity {
      get { return hasCommodity; }
    }
    public global::ExchangeClient.Commodity Commodity {
      // Never returns null, so callers can chain on it even when hasCommodity is false.
      get { return commodity_ ?? global::ExchangeClient.Commodity.DefaultInstance; }
    }

    /// <summary>
    /// Acts as the required-field check: all nine fields must be present and the nested Commodity
    /// must itself report initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasId) return false;
        if (!hasStatus) return false;
        if (!hasReviewTimeLeft) return false;
        if (!hasIsSeller) return false;
        if (!hasSellerName) return false;
        if (!hasBuyerName) return false;
        if (!hasTax) return false;
        if (!hasTaxType) return false;
        if (!hasCommodity) return false;
        // Reached only when hasCommodity is true, so this checks the stored message, not the
        // default substitute.
        if (!Commodity.IsInitialized) return false;
        return true;
      }
    }
    
    public override void WriteTo(pb::ICodedOutputStream output) {
      // The returned size is discarded. The call only fills memoizedSerializedSize, so later
      // SerializedSize reads hit the cache.
      CalcSerializedSize();
      // WriteTo writes fields in field-number order, but names are looked up by their alphabetical
      // index. For example, id sits at index 2 and status at index 6.
      string[] field_names = _transactionFieldNames;
      if (hasId) {
        output.WriteInt32(1, field_names[2], Id);
      }
      if (hasStatus) {
        output.WriteInt32(2, field_names[6], Status);
      }
      if (hasReviewTimeLeft) {
        output.WriteInt32(3, field_names[4], ReviewTimeLeft);
      }
      if (hasIsSeller) {
        output.WriteInt32(4, field_names[3], IsSeller);
      }
      if (hasSellerName) {
        output.WriteString(5, field_names[5], SellerName);
      }
      if (hasBuyerName) {
        output.WriteString(6, field_names[0], BuyerName);
      }
      if (hasTax) {
        output.WriteInt32(7, field_names[7], Tax);
      }
      if (hasTaxType) {
        output.WriteInt32(8, field_names[8], TaxType);
      }
      if (hasCommodity) {
        // Writes the nested message with a length prefix, which is why its size must be computable
        // first.
        output.WriteMessage(9, field_names[1], Commodity);
      }
    }

    /// <summary>
    /// -1 marks "not yet computed". A real encoded size is never negative, so the sentinel cannot
    /// collide with one.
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
    /// Sums tag bytes plus value bytes for each present field only. For example, id = 1 alone gives
    /// 1 tag byte plus 1 varint byte = 2. A negative int32 such as tax = -1 is encoded as a 10-byte
    /// varint, giving 11 bytes for that field.
    /// </summary>
    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;

      size = 0;
      if (hasId) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Id);
      }
      if (hasStatus) {
        size += pb::CodedOutputStream.ComputeInt32Size(2, Status);
      }
      if (hasReviewTimeLeft) {
        size += pb::CodedOutputStream.ComputeInt32Size(3, ReviewTimeLeft);
      }
      if (hasIsSeller) {
        size += pb::CodedOutputStream.ComputeInt32Size(4, IsSeller);
      }
      if (hasSellerName) {
        // String size is tag plus length varint plus UTF-8 bytes. For example, "Bob" takes 1 + 1 +
        // 3 = 5 bytes.
        size += pb::CodedOutputStream.ComputeStringSize(5, SellerName);
      }
      if (hasBuyerName) {
        size += pb::CodedOutputStream.ComputeStringSize(6, BuyerName);
      }
      if (hasTax) {
        size += pb::CodedOutputStream.ComputeInt32Size(7, Tax);
      }
      if (hasTaxType) {
        size += pb::CodedOutputStream.ComputeInt32Size(8, TaxType);
      }
      if (hasCommodity) {
        size += pb::CodedOutputStream.ComputeMessageSize(9, Commodity);
      }
      // Cached for the object's lifetime, so this value is only right for fields that do not
      // change after it is stored.
      memoizedSerializedSize = size;
      return size;
    }
    /// <summary>
    /// Mixes in only present fields, matching Equals, so equal messages hash equally. Because XOR
    /// is order-free, id = 3 with status = 5 hashes the same as id = 5 with status = 3.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasStatus) hash ^= status_.GetHashCode();
      if (hasReviewTimeLeft) hash ^= reviewTimeLeft_.GetHashCode();
      if (hasIsSeller) hash ^= isSeller_.GetHashCode();
      if (hasSellerName) hash ^= sellerName_.GetHashCode();
      if (hasBuyerName) hash ^= buyerName_.GetHashCode();
      if (hasTax) hash ^= tax_.GetHashCode();
      if (hasTaxType) hash ^= taxType_.GetHashCode();
      if (hasCommodity) hash ^= commodity_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      Transaction other = obj as Transaction;
      if (other == null) return false;
      // Presence must match first. Values are compared only when both sides have the field, so a
      // cleared field with a leftover value never makes two messages differ.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasStatus != other.hasStatus || (hasStatus && !status_.Equals(other.status_))) return false;
      if (hasReviewTimeLeft != other.hasReviewTimeLeft || (hasReviewTimeLeft && !reviewTimeLeft_.Equals(other.reviewTimeLeft_))) return false;
      if (hasIsSeller != other.hasIsSeller || (hasIsSeller && !isSeller_.Equals(other.isSeller_))) return false;
      if (hasSellerName != other.hasSellerName || (hasSellerName && !sellerName_.Equals(other.sellerName_))) return false;
      if (hasBuyerName != other.hasBuyerName || (hasBuyerName && !buyerName_.Equals(other.buyerName_))) return false;
      if (hasTax != other.hasTax || (hasTax && !tax_.Equals(other.tax_))) return false;
      if (hasTaxType != other.hasTaxType || (hasTaxType && !taxType_.Equals(other.taxType_))) return false;
      // Compares the nested Commodity messages with their own Equals. hasCommodity being true here
      // means commodity_ is not null.
      if (hasCommodity != other.hasCommodity || (hasCommodity && !commodity_.Equals(other.commodity_))) return false;
      return true;
    }

    /// <summary>
    /// Passes each field's text name, has-flag and raw value to the base PrintField in field-number
    /// order. commodity_ is passed raw and can be null when unset.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("status", hasStatus, status_, writer);
      PrintField("review_time_left", hasReviewTimeLeft, reviewTimeLeft_, writer);
      PrintField("is_seller", hasIsSeller, isSeller_, writer);
      PrintField("seller_name", hasSellerName, sellerName_, writer);
      PrintField("buyer_name", hasBuyerName, buyerName_, writer);
      PrintField("tax", hasTax, tax_, writer);
      PrintField("tax_type", hasTaxType, taxType_, writer);
      PrintField("commodity", hasCommodity, commodity_, writer);
    }

    /// <summary>
    /// Every ParseFrom overload follows the same pattern: make a fresh builder, merge the input
    /// into it, then call BuildParsed. The registry overloads only forward the registry into the
    /// merge.
    /// </summary>
    public static Transaction ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Transaction ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Transaction ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static Transaction ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static Transaction ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Transaction ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited form expects a length varint before the message, so several messages can be
    /// read back to back from one stream.
    /// </summary>
    public static Transaction ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static Transaction ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Transaction ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Transaction ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the same object unchanged. Read-only state is tracked by the builder's
    /// resultIsReadOnly flag, not by the message.
    /// </summary>
    private Transaction MakeReadOnly() {
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The builder starts out sharing this message and copies it only on its first write, so
    /// calling ToBuilder alone allocates one builder and no message.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Transaction prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<Transaction, Builder> {
      /// <summary>
      /// When true, result may be shared with the default instance, a prototype or an already built
      /// message, so it must not be written.
      /// </summary>
      private bool resultIsReadOnly;
      private Transaction result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      /// <summary>
      /// Starts on the shared default and allocates no message until something is written.
      /// </summary>
      public Builder() {
        result = Transaction.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(Transaction cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Copy-on-write step that every mutator calls before writing. The flag is cleared before
      /// MergeFrom so that the PrepareBuilder call inside MergeFrom does not copy a second time.
      /// </summary>
      private Transaction PrepareBuilder() {
        if (resultIsReadOnly) {
          Transaction original = result;
          result = new Transaction();
          resultIsReadOnly = false;
          // Copies only the present fields of the shared message into the fresh one, leaving the
          // shared one untouched.
          MergeFrom(original);
        }
        return result;
      }

      /// <summary>
      /// Reads result without copying it, since checking presence does not write.
      /// </summary>
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }

      /// <summary>
      /// Goes through PrepareBuilder because the base class may write into the returned object.
      /// </summary>
      protected override Transaction MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }

      /// <summary>
      /// Falls back to the shared default instead of clearing fields in place, so messages already
      /// returned by BuildPartial keep their values.
      /// </summary>
      public override Builder Clear() {
        result = Transaction.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }

      /// <summary>
      /// A shared result can be shared by the clone too. A private one is copied by merging, so the
      /// two builders never write the same Transaction.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override Transaction DefaultInstanceForType {
        get { return global::ExchangeClient.Transaction.DefaultInstance; }
      }

      /// <summary>
      /// Skips the required-field check. Setting the flag makes the next write copy first. For
      /// example, after b.SetId(1), m = b.BuildPartial(), then b.SetId(2), m.Id is still 1.
      /// </summary>
      public override Transaction BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }

      /// <summary>
      /// Messages of this type take the field-by-field merge below. Any other message type goes to
      /// the base implementation.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Transaction) {
          return MergeFrom((Transaction) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Present fields in other overwrite ours, absent ones leave ours as they are, and Commodity
      /// is merged into the existing one rather than replaced.
      /// </summary>
      public override Builder MergeFrom(Transaction other) {
        // A reference check against the default instance, which has no present fields, so the
        // merge is skipped without forcing a copy.
        if (other == global::ExchangeClient.Transaction.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasStatus) {
          Status = other.Status;
        }
        if (other.HasReviewTimeLeft) {
          ReviewTimeLeft = other.ReviewTimeLeft;
        }
        if (other.HasIsSeller) {
          IsSeller = other.IsSeller;
        }
        if (other.HasSellerName) {
          SellerName = other.SellerName;
        }
        if (other.HasBuyerName) {
          BuyerName = other.BuyerName;
        }
        if (other.HasTax) {
          Tax = other.Tax;
        }
        if (other.HasTaxType) {
          TaxType = other.TaxType;
        }
        if (other.HasCommodity) {
          MergeCommodity(other.Commodity);
        }
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tag by tag until ReadTag returns false at end of input. Repeated scalar fields keep
      /// the last value read.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name means the input named the field instead of numbering it. The
          // name is turned into its tag through the sorted name table.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_transactionFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _transactionFieldTags[field_ordinal];
            else {
              // An unknown name goes straight to ParseUnknownField, and the loop continues without
              // reaching the switch.
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // Tag 0 is not a valid field key, whether it came in raw or was left unmapped.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is being read as a group inside an
              // outer one, so the merge returns early.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // ReadInt32 fills the field by reference, and its return value becomes the has-flag.
              result.hasId = input.ReadInt32(ref result.id_);
              break;
            }
            case 16: {
              result.hasStatus = input.ReadInt32(ref result.status_);
              break;
            }
            case 24: {
              result.hasReviewTimeLeft = input.ReadInt32(ref result.reviewTimeLeft_);
              break;
            }
            case 32: {
              result.hasIsSeller = input.ReadInt32(ref result.isSeller_);
              break;
            }
            case 42: {
              result.hasSellerName = input.ReadString(ref result.sellerName_);
              break;
            }
            case 50: {
              result.hasBuyerName = input.ReadString(ref result.buyerName_);
              break;
            }
            case 56: {
              result.hasTax = input.ReadInt32(ref result.tax_);
              break;
            }
            case 64: {
              result.hasTaxType = input.ReadInt32(ref result.taxType_);
              break;
            }
            case 74: {
              // A second occurrence of the Commodity field is merged into the first rather than
              // replacing it.
              global::ExchangeClient.Commodity.Builder subBuilder = global::ExchangeClient.Commodity.CreateBuilder();
              if (result.hasCommodity) {
                subBuilder.MergeFrom(Commodity);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial accepts an incomplete Commodity here. The setter then calls
              // PrepareBuilder, which finds result already private.
              Commodity = subBuilder.BuildPartial();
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
      /// Every setter calls PrepareBuilder before writing, so a shared or already built message is
      /// never changed.
      /// </summary>
      public Builder SetId(int value) {
        PrepareBuilder();
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// Each Clear method resets the value to its default and drops the flag, so Equals, hashing
      /// and serialization treat the field as absent.
      /// </summary>
      public Builder ClearId() {
        PrepareBuilder();
        result.hasId = false;
        result.id_ = 0;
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

      public bool HasReviewTimeLeft {
        get { return result.hasReviewTimeLeft; }
      }
      public int ReviewTimeLeft {
        get { return result.ReviewTimeLeft; }
        set { SetReviewTimeLeft(value); }
      }
      public Builder SetReviewTimeLeft(int value) {
        PrepareBuilder();
        result.hasReviewTimeLeft = true;
        result.reviewTimeLeft_ = value;
        return this;
      }
      public Builder ClearReviewTimeLeft() {
        PrepareBuilder();
        result.hasReviewTimeLeft = false;
        result.reviewTimeLeft_ = 0;
        return this;
      }

      public bool HasIsSeller {
        get { return result.hasIsSeller; }
      }
      public int IsSeller {
        get { return result.IsSeller; }
        set { SetIsSeller(value); }
      }
      public Builder SetIsSeller(int value) {
        PrepareBuilder();
        result.hasIsSeller = true;
        result.isSeller_ = value;
        return this;
      }
      public Builder ClearIsSeller() {
        PrepareBuilder();
        result.hasIsSeller = false;
        result.isSeller_ = 0;
        return this;
      }

      public bool HasSellerName {
        get { return result.hasSellerName; }
      }
      public string SellerName {
        get { return result.SellerName; }
        set { SetSellerName(value); }
      }
      public Builder SetSellerName(string value) {
        // Null is rejected before PrepareBuilder runs, so a failed call neither copies nor changes
        // the builder.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasSellerName = true;
        result.sellerName_ = value;
        return this;
      }
      public Builder ClearSellerName() {
        PrepareBuilder();
        result.hasSellerName = false;
        result.sellerName_ = "";
        return this;
      }

      public bool HasBuyerName {
        get { return result.hasBuyerName; }
      }
      public string BuyerName {
        get { return result.BuyerName; }
        set { SetBuyerName(value); }
      }
      public Builder SetBuyerName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasBuyerName = true;
        result.buyerName_ = value;
        return this;
      }
      public Builder ClearBuyerName() {
        PrepareBuilder();
        result.hasBuyerName = false;
        result.buyerName_ = "";
        return this;
      }

      public bool HasTax {
        get { return result.hasTax; }
      }
      public int Tax {
        get { return result.Tax; }
        set { SetTax(value); }
      }
      public Builder SetTax(int value) {
        PrepareBuilder();
        result.hasTax = true;
        result.tax_ = value;
        return this;
      }
      public Builder ClearTax() {
        PrepareBuilder();
        result.hasTax = false;
        result.tax_ = 0;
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

      public bool HasCommodity {
        get { return result.hasCommodity; }
      }
      public global::ExchangeClient.Commodity Commodity {
        get { return result.Commodity; }
        set { SetCommodity(value); }
      }
      public Builder SetCommodity(global::ExchangeClient.Commodity value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasCommodity = true;
        result.commodity_ = value;
        return this;
      }
      public Builder SetCommodity(global::ExchangeClient.Commodity.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        PrepareBuilder();
        result.hasCommodity = true;
        // Calls Build on the given builder and stores the resulting message, not the builder.
        result.commodity_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Merges into a present, non-default Commodity by building a combined copy. Otherwise the
      /// given value is stored as is.
      /// </summary>
      public Builder MergeCommodity(global::ExchangeClient.Commodity value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        if (result.hasCommodity &&
            result.commodity_ != global::ExchangeClient.Commodity.DefaultInstance) {
            result.commodity_ = global::ExchangeClient.Commodity.CreateBuilder(result.commodity_).MergeFrom(value).BuildPartial();
        } else {
          result.commodity_ = value;
        }
        result.hasCommodity = true;
        return this;
      }
      public Builder ClearCommodity() {
        PrepareBuilder();
        result.hasCommodity = false;
        // Back to null. The Commodity getter then returns the default instance again.
        result.commodity_ = null;
        return this;
      }
    }
    static Transaction() {
      // Evaluating Descriptor makes Kexchangeproto's static initialization run before any
      // Transaction member is used. The comparison result is discarded.
      object.ReferenceEquals(global::ExchangeClient.Kexchangeproto.Descriptor, null);
    }
  }
  
  #endregion
  
}
#endregion Designer generated code
