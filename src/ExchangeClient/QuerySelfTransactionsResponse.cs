/*
 * Carries an int32 result code together with a repeated list of Transaction messages, and converts
 * both to and from the protocol buffer wire format. The list lives in a PopsicleList that the
 * builder fills and that BuildPartial freezes through MakeReadOnly, so a built message's list
 * cannot change afterwards. Merging and parsing append transactions rather than replacing them.
 * Completeness depends on every contained Transaction reporting IsInitialized. Serialization first
 * computes sizes, including those of the nested transactions, then writes the result followed by
 * the list.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace ExchangeClient {

  #region Messages
  /// <summary>
  /// The player's exchange transactions.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public sealed class QuerySelfTransactionsResponse : pb::GeneratedMessageLite<QuerySelfTransactionsResponse, QuerySelfTransactionsResponse.Builder> {
    private QuerySelfTransactionsResponse() { }
    private static readonly QuerySelfTransactionsResponse defaultInstance = new QuerySelfTransactionsResponse().MakeReadOnly();
    private static readonly string[] _querySelfTransactionsResponseFieldNames = new string[] { "result", "transactions" };
    /// <summary>
    /// Tag 18 is field 2 with wire type 2, the length-delimited form each embedded Transaction is
    /// written in. Tag 8 is field 1 as a varint.
    /// </summary>
    private static readonly uint[] _querySelfTransactionsResponseFieldTags = new uint[] { 8, 18 };
    public static QuerySelfTransactionsResponse DefaultInstance {
      get { return defaultInstance; }
    }
    public override QuerySelfTransactionsResponse DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    protected override QuerySelfTransactionsResponse ThisMessage {
      get { return this; }
    }
    static QuerySelfTransactionsResponse() {
      object.ReferenceEquals(Kexchangeproto.Descriptor, null);
    }

    public const int ResultFieldNumber = 1;
    private bool hasResult;
    private int result_;
    public bool HasResult {
      get { return hasResult; }
    }
    public int Result {
      get { return result_; }
    }

    public const int TransactionsFieldNumber = 2;
    /// <summary>
    /// Created empty with every instance, so the list is never null. An empty list is simply not
    /// written.
    /// </summary>
    private pbc::PopsicleList<global::ExchangeClient.Transaction> transactions_ = new pbc::PopsicleList<global::ExchangeClient.Transaction>();
    public scg::IList<global::ExchangeClient.Transaction> TransactionsList {
      get { return transactions_; }
    }
    public int TransactionsCount {
      get { return transactions_.Count; }
    }
    /// <summary>
    /// index must lie between 0 and TransactionsCount - 1.
    /// </summary>
    public global::ExchangeClient.Transaction GetTransactions(int index) {
      return transactions_[index];
    }

    public override bool IsInitialized {
      get {
        // A single incomplete Transaction makes the whole response incomplete. An empty list
        // counts as complete.
        foreach (global::ExchangeClient.Transaction element in TransactionsList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::ICodedOutputStream output) {
      // Sizes are worked out before writing because each embedded Transaction is written after a
      // length prefix.
      CalcSerializedSize();
      string[] field_names = _querySelfTransactionsResponseFieldNames;
      if (hasResult) {
        output.WriteInt32(1, field_names[0], Result);
      }
      if (transactions_.Count > 0) {
        // All transactions go out under field 2, one tag-and-length record per element, in list
        // order.
        output.WriteMessageArray(2, field_names[1], transactions_);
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

    private int CalcSerializedSize() {
      int size = memoizedSerializedSize;
      if (size != -1) return size;
      size = 0;
      // Result, when set, is counted first, matching the order WriteTo uses.
      if (hasResult) {
        size += pb::CodedOutputStream.ComputeInt32Size(1, Result);
      }
      foreach (global::ExchangeClient.Transaction element in TransactionsList) {
        // Example: a Transaction whose own encoding is 10 bytes adds 12 here: one tag byte, one
        // length byte and the 10 bytes of content.
        size += pb::CodedOutputStream.ComputeMessageSize(2, element);
      }
      memoizedSerializedSize = size;
      return size;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("result", hasResult, result_, writer);
      PrintField("transactions", transactions_, writer);
    }

    public static QuerySelfTransactionsResponse ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static QuerySelfTransactionsResponse ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    private QuerySelfTransactionsResponse MakeReadOnly() {
      // Freezing the list is what makes a built response immutable. Later changes go through a
      // builder that copies first.
      transactions_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(QuerySelfTransactionsResponse prototype) {
      return new Builder(prototype);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class Builder : pb::GeneratedBuilderLite<QuerySelfTransactionsResponse, Builder> {
      private bool resultIsReadOnly;
      private QuerySelfTransactionsResponse result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(QuerySelfTransactionsResponse cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      private QuerySelfTransactionsResponse PrepareBuilder() {
        if (resultIsReadOnly) {
          QuerySelfTransactionsResponse original = result;
          result = new QuerySelfTransactionsResponse();
          resultIsReadOnly = false;
          // Merging the original appends its transactions to the fresh instance's empty list. The
          // copy therefore holds its own list, and the frozen one stays untouched.
          MergeFrom(original);
        }
        return result;
      }
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      protected override QuerySelfTransactionsResponse MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      public override Builder Clear() {
        result = DefaultInstance;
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
      public override QuerySelfTransactionsResponse DefaultInstanceForType {
        get { return QuerySelfTransactionsResponse.DefaultInstance; }
      }
      public override QuerySelfTransactionsResponse BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        // Also freezes transactions_, so after this the list no longer accepts changes through the
        // built message.
        return result.MakeReadOnly();
      }
      public override Builder MergeFrom(QuerySelfTransactionsResponse other) {
        if (other == QuerySelfTransactionsResponse.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasResult) {
          Result = other.Result;
        }
        // Transactions from other are appended after the builder's own, while Result is replaced.
        // Merging the same response twice therefore lists its transactions twice.
        if (other.transactions_.Count != 0) {
          result.transactions_.Add(other.transactions_);
        }
        return this;
      }
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          if (tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_querySelfTransactionsResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
            if (field_ordinal >= 0)
              tag = _querySelfTransactionsResponseFieldTags[field_ordinal];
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
              result.hasResult = input.ReadInt32(ref result.result_);
              break;
            }
            case 18: {
              // Each tag 18 record adds to the list, with Transaction.DefaultInstance as the
              // starting point for the parsed element. Earlier entries are kept.
              input.ReadMessageArray(tag, field_name, result.transactions_, global::ExchangeClient.Transaction.DefaultInstance, extensionRegistry);
              break;
            }
          }
        }
        return this;
      }

      public bool HasResult {
        get { return result.hasResult; }
      }
      public int Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      public Builder SetResult(int value) {
        PrepareBuilder();
        result.hasResult = true;
        result.result_ = value;
        return this;
      }

      public pbc::IPopsicleList<global::ExchangeClient.Transaction> TransactionsList {
        // Returns the builder's writable list after PrepareBuilder has copied it. Changes made
        // through it go straight into the message under construction until BuildPartial freezes
        // it.
        get { return PrepareBuilder().transactions_; }
      }
      public int TransactionsCount {
        // Reads the current result without PrepareBuilder, so counting does not force a copy of a
        // frozen message.
        get { return result.TransactionsCount; }
      }
      public global::ExchangeClient.Transaction GetTransactions(int index) {
        return result.GetTransactions(index);
      }
      public Builder AddTransactions(global::ExchangeClient.Transaction value) {
        // The null check runs before PrepareBuilder, so a null value throws without copying or
        // changing the builder.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.transactions_.Add(value);
        return this;
      }
    }
  }
  #endregion

}

#endregion Designer generated code
