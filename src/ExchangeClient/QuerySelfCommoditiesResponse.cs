/*
 * Defines a protobuf-lite message with a result code, a repeated list of Commodity entries,
 * current and maximum box counts, and the cost and cost type of opening one box. A built message
 * is frozen; the nested Builder edits a message it owns and freezes it on BuildPartial. Its
 * copy-on-write step, PrepareBuilder, lets builders share the default instance or a prototype
 * until the first change. Parsing merges the input into a fresh Builder, whose MergeFrom maps wire
 * tags to fields, and WriteTo writes the fields back in field-number order. The static constructor
 * must run first, since it prepares the default instance and the sorted name and tag tables the
 * parser searches.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

namespace ExchangeClient
{
    /// <summary>
    /// Message type whose five int32 fields each pair a value with a has-flag, so an unset field
    /// reads as 0 but Equals, IsInitialized and serialization still tell it apart from an explicit
    /// 0.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class QuerySelfCommoditiesResponse : pb::GeneratedMessageLite<QuerySelfCommoditiesResponse, QuerySelfCommoditiesResponse.Builder>
    {
        /// <summary>
        /// Field numbers on the wire; a tag is the number shifted left by three plus the wire type,
        /// so field 1 as a varint gives 8 and field 2 as a length-delimited message gives 18,
        /// matching the tag table and the parser's cases.
        /// </summary>
        public const int ResultFieldNumber = 1;
        public const int CommoditiesFieldNumber = 2;
        public const int CurBoxNumFieldNumber = 3;
        public const int MaxBoxNumFieldNumber = 4;
        public const int OpenOneBoxCostFieldNumber = 5;
        public const int OpenOneBoxCostTypeFieldNumber = 6;
        /// <summary>
        /// Shared empty, read-only instance; builders start from it, and MergeFrom returns at once
        /// when given it as the source.
        /// </summary>
        private static readonly global::ExchangeClient.QuerySelfCommoditiesResponse defaultInstance;
        /// <summary>
        /// Names are in ordinal sort order, not field order, because the parser finds them by
        /// binary search; the tag array is parallel, so index 0 (commodities) pairs with tag 18 and
        /// index 5 (result) pairs with 8. Both arrays must change together when a field is added.
        /// </summary>
        private static readonly string[] _querySelfCommoditiesResponseFieldNames;
        private static readonly uint[] _querySelfCommoditiesResponseFieldTags;

        static QuerySelfCommoditiesResponse()
        {
            // Freezing the commodities list makes the default instance unchangeable; every builder
            // shares it until PrepareBuilder copies.
            defaultInstance = new QuerySelfCommoditiesResponse().MakeReadOnly();
            _querySelfCommoditiesResponseFieldNames = new string[] { "commodities", "cur_box_num", "max_box_num", "open_one_box_cost", "open_one_box_cost_type", "result" };
            _querySelfCommoditiesResponseFieldTags = new uint[] { 18, 24, 32, 40, 48, 8 };
            // Reading Kexchangeproto.Descriptor runs that type's static initialization before this
            // message is used; the comparison result is discarded.
            object.ReferenceEquals(Kexchangeproto.Descriptor, null);
        }

        /// <summary>
        /// The has-flags and values are written only by the Builder and by the parser, because the
        /// message itself has no public setters.
        /// </summary>
        private bool hasResult;
        private int result_;

        private bool hasCurBoxNum;
        private int curBoxNum_;

        private bool hasMaxBoxNum;
        private int maxBoxNum_;

        private bool hasOpenOneBoxCost;
        private int openOneBoxCost_;

        private bool hasOpenOneBoxCostType;
        private int openOneBoxCostType_;

        /// <summary>
        /// Repeated field that starts empty; MakeReadOnly freezes it when the message is built.
        /// </summary>
        private pbc::PopsicleList<global::ExchangeClient.Commodity> commodities_ = new pbc::PopsicleList<global::ExchangeClient.Commodity>();

        /// <summary>
        /// Private, so instances come only from the static default or from a Builder.
        /// </summary>
        private QuerySelfCommoditiesResponse()
        {
        }

        public static QuerySelfCommoditiesResponse DefaultInstance
        {
            get { return defaultInstance; }
        }

        public override QuerySelfCommoditiesResponse DefaultInstanceForType
        {
            get { return DefaultInstance; }
        }

        protected override QuerySelfCommoditiesResponse ThisMessage
        {
            get { return this; }
        }

        public bool HasResult { //1
            get { return hasResult; }
        }

        /// <summary>
        /// Returns 0 when the field was never set; check HasResult to tell that apart from an
        /// explicit 0.
        /// </summary>
        public int Result {
            get { return result_; }
        }

        /// <summary>
        /// Returns the list itself rather than a copy; once the message is built, the list is
        /// frozen.
        /// </summary>
        public scg::IList<global::ExchangeClient.Commodity> CommoditiesList { //2
            get { return commodities_; }
        }

        public int CommoditiesCount { //2
            get { return commodities_.Count; }
        }

        /// <summary>
        /// index must lie between 0 and CommoditiesCount minus 1.
        /// </summary>
        public global::ExchangeClient.Commodity GetCommodities(int index) { //2
            return commodities_[index];
        }

        public bool HasCurBoxNum { //3
            get { return hasCurBoxNum; }
        }

        public int CurBoxNum {
            get { return curBoxNum_; }
        }

        public bool HasMaxBoxNum {//4
            get { return hasMaxBoxNum; }
        }

        public int MaxBoxNum {
            get { return maxBoxNum_; }
        }

        public bool HasOpenOneBoxCost {//5
            get { return hasOpenOneBoxCost; }
        }

        public int OpenOneBoxCost {
            get { return openOneBoxCost_; }
        }

        public bool HasOpenOneBoxCostType {//6
            get { return hasOpenOneBoxCostType; }
        }

        public int OpenOneBoxCostType {
            get { return openOneBoxCostType_; }
        }

        /// <summary>
        /// The five scalar fields are required here, and every nested Commodity must itself be
        /// initialized; an empty commodities list passes. For example, a message with every field
        /// set except MaxBoxNum reports false.
        /// </summary>
        public override bool IsInitialized
        {
            get
            {
                if (!hasResult) return false;
                if (!hasCurBoxNum) return false;
                if (!hasMaxBoxNum) return false;
                if (!hasOpenOneBoxCost) return false;
                if (!hasOpenOneBoxCostType) return false;
                foreach (Commodity element in CommoditiesList)
                {
                    if (!element.IsInitialized) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Writes present fields in field-number order, and field_names indexes the sorted name
        /// table, so index 5 is result and index 0 is commodities. An unset field or an empty list
        /// produces no bytes.
        /// </summary>
        public override void WriteTo(pb::ICodedOutputStream output)
        {
            // Reading SerializedSize here fills the size cache before anything is written.
            int size = SerializedSize;
            string[] field_names = _querySelfCommoditiesResponseFieldNames;
            if (hasResult)
            {
                output.WriteInt32(1, field_names[5], Result);
            }
            if (commodities_.Count > 0)
            {
                // Each element is written as its own tag-18 length-delimited entry, not packed.
                output.WriteMessageArray(2, field_names[0], commodities_);
            }
            if (hasCurBoxNum)
            {
                output.WriteInt32(3, field_names[1], CurBoxNum);
            }
            if (hasMaxBoxNum)
            {
                output.WriteInt32(4, field_names[2], MaxBoxNum);
            }
            if (hasOpenOneBoxCost)
            {
                output.WriteInt32(5, field_names[3], OpenOneBoxCost);
            }
            if (hasOpenOneBoxCostType)
            {
                output.WriteInt32(6, field_names[4], OpenOneBoxCostType);
            }
        }

        /// <summary>
        /// -1 marks the size as not yet computed; this class never resets it, so it holds the field
        /// values seen at the first size query.
        /// </summary>
        private int memoizedSerializedSize = -1; //序列化之后，大小记录在这里

        /// <summary>
        /// Returns the cached size if there is one, and computes it otherwise.
        /// </summary>
        public override int SerializedSize
        {
            get
            {
                int size = memoizedSerializedSize;
                if (size != -1) return size;

                return CalcSerializedSize();
            }
        }

        /// <summary>
        /// Adds up each present field's tag and encoded value. For example, Result = 5 costs
        /// ComputeInt32Size(1, 5) = 2 bytes, one tag byte and one varint byte, while a negative
        /// int32 is sign-extended to a 10-byte varint and costs 11. Each commodity adds its tag, a
        /// length prefix and its own serialized size.
        /// </summary>
        private int CalcSerializedSize()
        {
            int size = memoizedSerializedSize;
            if (size != -1) return size;

            size = 0;
            if (hasResult)
            {
                size += pb::CodedOutputStream.ComputeInt32Size(1, Result);//1
            }
            foreach (ExchangeClient.Commodity element in CommoditiesList)//2
            {
                size += pb::CodedOutputStream.ComputeMessageSize(2, element);
            }
            if (hasCurBoxNum)
            {
                size += pb::CodedOutputStream.ComputeInt32Size(3, CurBoxNum);//3
            }
            if (hasMaxBoxNum)
            {
                size += pb::CodedOutputStream.ComputeInt32Size(4, MaxBoxNum);//4
            }
            if (hasOpenOneBoxCost)
            {
                size += pb::CodedOutputStream.ComputeInt32Size(5, OpenOneBoxCost);//5
            }
            if (hasOpenOneBoxCostType)
            {
                size += pb::CodedOutputStream.ComputeInt32Size(6, OpenOneBoxCostType);//6
            }

            memoizedSerializedSize = size;
            return size;
        }

        /// <summary>
        /// Starts from the type's hash and XORs in each present field and every commodity, so list
        /// order does not change the hash; this stays consistent with Equals, which compares the
        /// same fields.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = GetType().GetHashCode();
            if (hasResult) hash ^= result_.GetHashCode();
            foreach (ExchangeClient.Commodity i in commodities_)
                hash ^= i.GetHashCode();
            if (hasCurBoxNum) hash ^= curBoxNum_.GetHashCode();
            if (hasMaxBoxNum) hash ^= maxBoxNum_.GetHashCode();
            if (hasOpenOneBoxCost) hash ^= openOneBoxCost_.GetHashCode();
            if (hasOpenOneBoxCostType) hash ^= openOneBoxCostType_.GetHashCode();
            return hash;
        }

        /// <summary>
        /// A set field never equals an unset one, even when the set value is 0; the commodity lists
        /// must match in count and, element by element, in order.
        /// </summary>
        public override bool Equals(object obj)
        {
            QuerySelfCommoditiesResponse other = obj as QuerySelfCommoditiesResponse;
            if (other == null)
                return false;
            if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_)))
                return false;
            if (commodities_.Count != other.commodities_.Count) return false;
            for (int ix = 0; ix < commodities_.Count; ix++)
            {
                if (!commodities_[ix].Equals(other.commodities_[ix])) return false;
            }
            if (hasCurBoxNum != other.hasCurBoxNum || (hasCurBoxNum && !curBoxNum_.Equals(other.curBoxNum_)))
                return false;
            if (hasMaxBoxNum != other.hasMaxBoxNum || (hasMaxBoxNum && !maxBoxNum_.Equals(other.maxBoxNum_)))
                return false;
            if (hasOpenOneBoxCost != other.hasOpenOneBoxCost || (hasOpenOneBoxCost && !openOneBoxCost_.Equals(other.openOneBoxCost_)))
                return false;
            if (hasOpenOneBoxCostType != other.hasOpenOneBoxCostType || (hasOpenOneBoxCostType && !openOneBoxCostType_.Equals(other.openOneBoxCostType_)))
                return false;
            return true;
        }

        /// <summary>
        /// Prints fields under their wire names in field-number order, the same order WriteTo uses.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer)
        {
            PrintField("result", hasResult, result_, writer);
            PrintField("commodities", commodities_, writer);
            PrintField("cur_box_num", hasCurBoxNum, curBoxNum_, writer);
            PrintField("max_box_num", hasMaxBoxNum, maxBoxNum_, writer);
            PrintField("open_one_box_cost", hasOpenOneBoxCost, openOneBoxCost_, writer);
            PrintField("open_one_box_cost_type", hasOpenOneBoxCostType, openOneBoxCostType_, writer);
        }
        #region MessageLite methods

        /// <summary>
        /// Each ParseFrom overload merges the input into a new Builder, so no earlier builder state
        /// is carried in, and finishes with BuildParsed to return a frozen message.
        /// </summary>
        public static QuerySelfCommoditiesResponse ParseFrom(pb::ByteString data)
        {
            return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static QuerySelfCommoditiesResponse ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static QuerySelfCommoditiesResponse ParseFrom(byte[] data)
        {
            return CreateBuilder().MergeFrom(data).BuildParsed();
        }
        public static QuerySelfCommoditiesResponse ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
        }
        public static QuerySelfCommoditiesResponse ParseFrom(global::System.IO.Stream input)
        {
            return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static QuerySelfCommoditiesResponse ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// The delimited variants read a length prefix first, so several messages can follow each
        /// other in one stream.
        /// </summary>
        public static QuerySelfCommoditiesResponse ParseDelimitedFrom(global::System.IO.Stream input)
        {
            return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
        }
        public static QuerySelfCommoditiesResponse ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
        }
        public static QuerySelfCommoditiesResponse ParseFrom(pb::ICodedInputStream input)
        {
            return CreateBuilder().MergeFrom(input).BuildParsed();
        }
        public static QuerySelfCommoditiesResponse ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry)
        {
            return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
        }
        /// <summary>
        /// Only the list needs freezing, since scalar fields can be assigned only through the
        /// Builder.
        /// </summary>
        private QuerySelfCommoditiesResponse MakeReadOnly()
        {
            commodities_.MakeReadOnly();
            return this;
        }

        /// <summary>
        /// CreateBuilder() starts from the shared default; ToBuilder and CreateBuilder(prototype)
        /// start from an existing message, which is copied only on the first change.
        /// </summary>
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(global::ExchangeClient.QuerySelfCommoditiesResponse prototype)
        {
            return new Builder(prototype);
        }

        #endregion
    
        /// <summary>
        /// Mutable companion that edits a message in place and hands it out when built. result is
        /// the message under construction, and resultIsReadOnly tells whether it is still shared
        /// with a frozen instance and must be copied before any write.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public sealed class Builder : pb::GeneratedBuilderLite<global::ExchangeClient.QuerySelfCommoditiesResponse, Builder>
        {
            protected override Builder ThisBuilder
            {
                get {
                    return this;
                }
            }

            public Builder()
            {
                // No copy yet: the builder points at the shared default until a write calls
                // PrepareBuilder.
                this.result = global::ExchangeClient.QuerySelfCommoditiesResponse.DefaultInstance;
                this.resultIsReadOnly = true;
            }

            internal Builder(global::ExchangeClient.QuerySelfCommoditiesResponse cloneFrom)
            {
                // The prototype is shared, not copied; the read-only flag makes the first change
                // clone it, so cloneFrom stays untouched.
                this.result = cloneFrom;
                this.resultIsReadOnly = true;
            }

            private bool resultIsReadOnly;
            private global::ExchangeClient.QuerySelfCommoditiesResponse result;
            /// <summary>
            /// Copy-on-write: when result is shared, this creates a new message owned by the
            /// builder and merges the old one into it. The flag is cleared before MergeFrom runs,
            /// because MergeFrom calls PrepareBuilder again and would otherwise loop. Every
            /// mutating method calls this first.
            /// </summary>
            private global::ExchangeClient.QuerySelfCommoditiesResponse PrepareBuilder()
            {
                if (resultIsReadOnly)
                {
                    global::ExchangeClient.QuerySelfCommoditiesResponse original = result;
                    result = new global::ExchangeClient.QuerySelfCommoditiesResponse();
                    resultIsReadOnly = false;
                    MergeFrom(original);
                }
                return result;
            }
            public override bool IsInitialized
            {
                get { return result.IsInitialized; }
            }
            protected override global::ExchangeClient.QuerySelfCommoditiesResponse MessageBeingBuilt
            {
                get { return PrepareBuilder(); }
            }
            public override Builder Clear()
            {
                // Drops the builder's own copy and points back at the shared default without
                // allocating.
                result = global::ExchangeClient.QuerySelfCommoditiesResponse.DefaultInstance;
                resultIsReadOnly = true;
                return this;
            }
            public override Builder Clone()
            {
                // A shared result is shared again, while one the builder owns is copied through a
                // new builder, so the two builders stay independent.
                if (resultIsReadOnly)
                {
                    return new Builder(result);
                }
                else
                {
                    return new Builder().MergeFrom(result);
                }
            }

            public override global::ExchangeClient.QuerySelfCommoditiesResponse DefaultInstanceForType
            {
                get { return global::ExchangeClient.QuerySelfCommoditiesResponse.DefaultInstance; }
            }

            /// <summary>
            /// Freezes and returns the current message without checking IsInitialized. Later setter
            /// calls on this builder go through PrepareBuilder and copy first, so the returned
            /// message stays as it is.
            /// </summary>
            public override global::ExchangeClient.QuerySelfCommoditiesResponse BuildPartial()
            {
                if (resultIsReadOnly)
                {
                    return result;
                }
                resultIsReadOnly = true;
                return result.MakeReadOnly();
            }

            public override Builder MergeFrom(pb::IMessageLite other)
            {
                // Messages of this type take the typed merge; any other message goes to the base
                // class.
                if (other is global::ExchangeClient.QuerySelfCommoditiesResponse)
                {
                    return MergeFrom((global::ExchangeClient.QuerySelfCommoditiesResponse) other);
                }
                else
                {
                    base.MergeFrom(other);
                    return this;
                }
            }

            /// <summary>
            /// Scalars present in other overwrite this builder's values, while commodities are
            /// appended. For example, a builder with 2 commodities and Result = 1, merged with a
            /// message holding 3 commodities and Result = 4, ends with 5 commodities and Result =
            /// 4.
            /// </summary>
            public override Builder MergeFrom(global::ExchangeClient.QuerySelfCommoditiesResponse other)
            {
                if (other == global::ExchangeClient.QuerySelfCommoditiesResponse.DefaultInstance) return this;
                PrepareBuilder();
                if (other.HasResult)
                {
                    // Assigning through the property calls SetResult, which also sets the
                    // has-flag.
                    Result = other.Result;
                }
                if (other.commodities_.Count != 0)
                {
                    // This Add overload appends every element of other's list after the existing
                    // ones.
                    result.commodities_.Add(other.commodities_);
                }
                if (other.HasCurBoxNum)
                {
                    CurBoxNum = other.CurBoxNum;
                }
                if (other.HasMaxBoxNum)
                {
                    MaxBoxNum = other.MaxBoxNum;
                }
                if (other.HasOpenOneBoxCost)
                {
                    OpenOneBoxCost = other.OpenOneBoxCost;
                }
                if (other.HasOpenOneBoxCostType)
                {
                    OpenOneBoxCostType = other.OpenOneBoxCostType;
                }
                return this;
            }

            /// <summary>
            /// Reads binary input with no extensions registered.
            /// </summary>
            public override Builder MergeFrom(pb::ICodedInputStream input)
            {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
            }

            public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry)
            {
                PrepareBuilder();
                uint tag;
                string field_name;
                // Reads tags until the stream ends or an end-group tag appears; a scalar tag seen
                // twice keeps the last value, while each tag 18 adds another commodity.
                while (input.ReadTag(out tag, out field_name))
                {
                    // Input that names fields instead of numbering them reports tag 0 with a name.
                    // The name is looked up in the sorted table and mapped to its tag, and an
                    // unknown name is skipped as an unknown field.
                    if(tag == 0 && field_name != null)
                    {
                        int field_ordinal = global::System.Array.BinarySearch(_querySelfCommoditiesResponseFieldNames, field_name, global::System.StringComparer.Ordinal);
                        if(field_ordinal >= 0)
                            tag = _querySelfCommoditiesResponseFieldTags[field_ordinal];
                        else
                        {
                            ParseUnknownField(input, extensionRegistry, tag, field_name);
                            continue;
                        }
                    }
                    switch (tag)
                    {
                        // Tag 0 with no name is not a valid field.
                        case 0:
                            throw pb::InvalidProtocolBufferException.InvalidTag();
                        default:
                        {
                            // An end-group tag ends this message inside an enclosing group, so
                            // control returns to the caller; any other unrecognized tag is passed
                            // to ParseUnknownField.
                            if (pb::WireFormat.IsEndGroupTag(tag))
                            {
                                return this;
                            }
                            ParseUnknownField(input, extensionRegistry, tag, field_name);
                            break;
                        }
                        case 8: {
                            // ReadInt32 fills the field by reference, and its return value becomes
                            // the has-flag.
                            result.hasResult = input.ReadInt32(ref result.result_);//1
                            break;
                        }
                        case 18: {
                            // Reads one commodity and appends it to the list, using
                            // Commodity.DefaultInstance as the template to parse it.
                            input.ReadMessageArray(tag, field_name, result.commodities_, global::ExchangeClient.Commodity.DefaultInstance, extensionRegistry);//2
                            break;
                        }
                        case 24: {
                            result.hasCurBoxNum = input.ReadInt32(ref result.curBoxNum_);
                            break;
                        }
                        case 32: {
                            result.hasMaxBoxNum = input.ReadInt32(ref result.maxBoxNum_);
                            break;
                        }
                        case 40: {
                            result.hasOpenOneBoxCost = input.ReadInt32(ref result.openOneBoxCost_);//5
                            break;
                        }
                        case 48: {
                            result.hasOpenOneBoxCostType = input.ReadInt32(ref result.openOneBoxCostType_);//6
                            break;
                        }
                    }
                }

                
                return this;
            }

            /// <summary>
            /// Getters read result directly without PrepareBuilder, so inspecting a builder never
            /// forces a copy.
            /// </summary>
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
            /// <summary>
            /// Resets both the flag and the value to 0, so the field reads as absent and
            /// IsInitialized turns false.
            /// </summary>
            public Builder ClearResult() {
                PrepareBuilder();
                result.hasResult = false;
                result.result_ = 0;
                return this;
            }

            /// <summary>
            /// Calls PrepareBuilder first because the returned list can be edited, so edits land in
            /// this builder's own copy and not in a shared message.
            /// </summary>
            public pbc::IPopsicleList<global::ExchangeClient.Commodity> CommoditiesList {
                get { return PrepareBuilder().commodities_; }
            }
            public int CommoditiesCount {
                get { return result.CommoditiesCount; }
            }
            public global::ExchangeClient.Commodity GetCommodities(int index) {
                return result.GetCommodities(index);
            }
            /// <summary>
            /// index must address an existing element; a null value is rejected before any copy is
            /// made.
            /// </summary>
            public Builder SetCommodities(int index, global::ExchangeClient.Commodity value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.commodities_[index] = value;
                return this;
            }
            /// <summary>
            /// Build() takes a snapshot, so later changes to builderForValue do not reach the
            /// stored element.
            /// </summary>
            public Builder SetCommodities(int index, global::ExchangeClient.Commodity.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.commodities_[index] = builderForValue.Build();
                return this;
            }
            public Builder AddCommodities(global::ExchangeClient.Commodity value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                PrepareBuilder();
                result.commodities_.Add(value);
                return this;
            }
            public Builder AddCommodities(global::ExchangeClient.Commodity.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                PrepareBuilder();
                result.commodities_.Add(builderForValue.Build());
                return this;
            }
            /// <summary>
            /// Appends values after the existing elements instead of replacing the list.
            /// </summary>
            public Builder AddRangeCommodities(scg::IEnumerable<global::ExchangeClient.Commodity> values) {
                PrepareBuilder();
                result.commodities_.Add(values);
                return this;
            }
            /// <summary>
            /// Empties the list but leaves the scalar fields as they are; an empty list still
            /// passes IsInitialized.
            /// </summary>
            public Builder ClearCommodities() {
                PrepareBuilder();
                result.commodities_.Clear();
                return this;
            }

            public bool HasCurBoxNum {
                get { return result.hasCurBoxNum; }
            }
            public int CurBoxNum {
                get { return result.CurBoxNum; }
                set { SetCurBoxNum(value); }
            }
            /// <summary>
            /// Copies if the message is shared, then sets the flag and the value together so they
            /// always agree.
            /// </summary>
            public Builder SetCurBoxNum(int value) {
                PrepareBuilder();
                result.hasCurBoxNum = true;
                result.curBoxNum_ = value;
                return this;
            }
            public Builder ClearCurBoxNum() {
                PrepareBuilder();
                result.hasCurBoxNum = false;
                result.curBoxNum_ = 0;
                return this;
            }

            public bool HasMaxBoxNum {
                get { return result.hasMaxBoxNum; }
            }
            public int MaxBoxNum {
                get { return result.MaxBoxNum; }
                set { SetMaxBoxNum(value); }
            }
            public Builder SetMaxBoxNum(int value) {
                PrepareBuilder();
                result.hasMaxBoxNum = true;
                result.maxBoxNum_ = value;
                return this;
            }
            /// <summary>
            /// Clearing MaxBoxNum makes IsInitialized false until the field is set again.
            /// </summary>
            public Builder ClearMaxBoxNum() {
                PrepareBuilder();
                result.hasMaxBoxNum = false;
                result.maxBoxNum_ = 0;
                return this;
            }
            public bool HasOpenOneBoxCost {
                get { return result.hasOpenOneBoxCost; }
            }
            public int OpenOneBoxCost {
                get { return result.OpenOneBoxCost; }
                set { SetOpenOneBoxCost(value); }
            }
            public Builder SetOpenOneBoxCost(int value) {
                PrepareBuilder();
                result.hasOpenOneBoxCost = true;
                result.openOneBoxCost_ = value;
                return this;
            }
            public Builder ClearOpenOneBoxCost() {
                PrepareBuilder();
                result.hasOpenOneBoxCost = false;
                result.openOneBoxCost_ = 0;
                return this;
            }
            public bool HasOpenOneBoxCostType {
                get { return result.hasOpenOneBoxCostType; }
            }
            public int OpenOneBoxCostType {
                get { return result.OpenOneBoxCostType; }
                set { SetOpenOneBoxCostType(value); }
            }
            public Builder SetOpenOneBoxCostType(int value) {
                PrepareBuilder();
                result.hasOpenOneBoxCostType = true;
                result.openOneBoxCostType_ = value;
                return this;
            }
            /// <summary>
            /// After this call, a message from BuildPartial fails IsInitialized until
            /// OpenOneBoxCostType is set again.
            /// </summary>
            public Builder ClearOpenOneBoxCostType() {
                PrepareBuilder();
                result.hasOpenOneBoxCostType = false;
                result.openOneBoxCostType_ = 0;
                return this;
            }
        }
    }

}

#endregion Designer generated code
