/*
 * Connects the exchange feature to the network layer. Each Request method builds a MallProtoHeader
 * with ProtocolType 174 and module_id 2, fills a protobuf request through its builder, serializes
 * that request into header.data and sends it with KgNetAgent. Replies enter through the static
 * HandleExchangeProtocol, which maps the protocol byte to a handler. The handler parses the
 * matching protobuf response and passes it to the S2C method of the ExchangeMgr singleton. The Is
 * and Get helpers read a commodity's DataType and decode its raw Data bytes into a pet or item
 * view. Requests and replies are not matched to each other here.
 */
using static PlayerPets;
using Networking;

namespace Mall
{
    public class ExchangeManager
    {
        /// <summary>
        /// Created once when the class is first used; the static HandleExchangeProtocol sends every
        /// reply to this instance.
        /// </summary>
        public static ExchangeManager Instance = new ExchangeManager();

        /// <summary>
        /// Private, so outside code reaches the manager only through Instance.
        /// </summary>
        private ExchangeManager()
        {

        }
        /**
         * 排序选项
         * */
        public enum SortOption
        {
            /// <summary>
            /// Apart from Non, each value is a distinct power of two (1, 2, 4, 8, 16, 32), so each
            /// option has its own bit; requests carry the value as a plain int through the
            /// sortOption parameter.
            /// </summary>
            Non = 0,
            LowerPrice = 1,
            UpperPrice = 2,
            LowerTime = 4,
            UpperTime = 8,
            LowerTimeLeft = 16,
            UpperTimeLeft = 32,
        }
        /**
         * 足够公示节点的查询选项
         * */
        public enum QueryOption
        {
            /// <summary>
            /// Cast to int and sent as the item options' Option field in
            /// RequestQueryItemCommodities; None sends 0.
            /// </summary>
            None = 0,
            Valuable = 1,
            Valueless = 2,
        }

        /// <summary>
        /// protocolId is cast to ExchangeClientProtocol to pick a handler. An id with no case falls
        /// through the switch, and its data is dropped without error. Parsing happens synchronously
        /// inside the handler, so a malformed payload makes ParseFrom throw out of this method.
        /// </summary>
        public static void HandleExchangeProtocol(byte protocolId, byte[] data)
        {
            switch ((ExchangeClientProtocol)protocolId)
            {
                case ExchangeClientProtocol.PublishCommodity:
                    Instance.HandlePublishCommodity(data);
                    break;
                case ExchangeClientProtocol.RevokeCommodity:
                    Instance.HandleRevokeCommodity(data);
                    break;
                case ExchangeClientProtocol.BuyCommodity:
                    Instance.HandleBuyCommodity(data);
                    break;
                // Add and remove share one response type; the bool passed on to ExchangeMgr (true
                // here, false for remove) is the only thing that tells the two replies apart.
                case ExchangeClientProtocol.AddFavoriteCommodity:
                    Instance.HandleAddFavoriteCommodity(data);
                    break;
                case ExchangeClientProtocol.RemoveFavoriteCommodity:
                    Instance.HandleRemoveFavoriteCommodity(data);
                    break;
                case ExchangeClientProtocol.QueryCommodity:
                    Instance.HandleQueryCommodity(data);
                    break;
                case ExchangeClientProtocol.QueryCommodities:
                    Instance.HandleQueryCommodities(data);
                    break;
                case ExchangeClientProtocol.QuerySelfCommodities:
                    Instance.HandleQuerySelfCommodities(data);
                    break;
                case ExchangeClientProtocol.QuerySelfFavoriteCommodities:
                    Instance.HandleQuerySelfFavoriteCommodities(data);
                    break;
                case ExchangeClientProtocol.QuerySelfTransactions:
                    Instance.HandleQuerySelfTransactions(data);
                    break;
                case ExchangeClientProtocol.QueryPublishCommodityInfo:
                    Instance.HandleQueryPublishCommodityInfo(data);
                    break;
                case ExchangeClientProtocol.OpenOneBox:
                    Instance.HandleOpenOneBox(data);
                    break;
            }

        }

        /// <summary>
        /// Every handler below takes the same two steps: it parses the bytes as the response type
        /// for its protocol, then hands the parsed message to the matching ExchangeMgr S2C method.
        /// None of them checks the result itself.
        /// </summary>
        private void HandlePublishCommodity(byte[] data)
        {
            var packet = ExchangeClient.PublishCommodityResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2CPublishCommodity(packet);
        }

        private void HandleRevokeCommodity(byte[] data)
        {
            var packet = ExchangeClient.RevokeCommodityResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2CRevokeCommodity(packet);
        }

        private void HandleBuyCommodity(byte[] data)
        {
            var packet = ExchangeClient.BuyCommodityResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2CBuyCommodity(packet);
        }

        private void HandleAddFavoriteCommodity(byte[] data)
        {
            var packet = ExchangeClient.AddOrRemoveFavoriteCommodityResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2CFavoriteCommodityOperation(packet.Result, packet.CommodityId, true);
        }

        private void HandleRemoveFavoriteCommodity(byte[] data)
        {
            var packet = ExchangeClient.AddOrRemoveFavoriteCommodityResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2CFavoriteCommodityOperation(packet.Result, packet.CommodityId, false);
        }

        private void HandleQueryCommodity(byte[] data)
        {
            var packet = ExchangeClient.QueryCommodityResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2CQueryCommodity(packet);
        }

        private void HandleQueryCommodities(byte[] data)
        {
            var packet = ExchangeClient.QueryCommoditiesResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2CQueryCommodities(packet);
        }

        private void HandleQuerySelfCommodities(byte[] data)
        {
            var packet = ExchangeClient.QuerySelfCommoditiesResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2CQuerySelfCommodities(packet);
        }

        private void HandleQuerySelfFavoriteCommodities(byte[] data)
        {
            var packet = ExchangeClient.QuerySelfFavoriteCommoditiesResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2CQuerySelfFavoriteCommodities(packet);
        }

        private void HandleQuerySelfTransactions(byte[] data)
        {
            var packet = ExchangeClient.QuerySelfTransactionsResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2CQuerySelfTransactions(packet);
        }

        private void HandleQueryPublishCommodityInfo(byte[] data)
        {
            var packet = ExchangeClient.QueryPublishCommodityInfoResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2CQueryPublishCommodityInfo(packet);
        }

        private void HandleOpenOneBox(byte[] data)
        {
            var packet = ExchangeClient.OpenOneBoxResponse.ParseFrom(data);
            Singleton<ExchangeMgr>.Instance.S2COpenOneBox(packet);
        }

        /// <summary>
        /// DataType 1 marks a pet and 0 an item; any other value, for example 2, makes both IsPet
        /// and IsItem return false.
        /// </summary>
        public bool IsPet(ExchangeClient.Commodity commodity)
        {
            return commodity.DataType == 1;
        }

        public bool IsItem(ExchangeClient.Commodity commodity)
        {
            return commodity.DataType == 0;
        }

        /// <summary>
        /// Decodes Data from offset 0 as a PetViewItem without looking at DataType, so callers
        /// should test IsPet first. A new PacketDecoder is made on each call, so calls share no
        /// decoder state.
        /// </summary>
        public PetViewItem GetPet(ExchangeClient.Commodity commodity)
        {
            var buf = commodity.Data.ToByteArray();
            PacketDecoder decoder = new PacketDecoder();
            decoder.Reset(buf, 0);
            PetViewItem pet = new PetViewItem();
            pet.Decode(decoder);
            return pet;
        }

        /// <summary>
        /// Works like GetPet for items: check IsItem before calling, because the bytes are decoded
        /// into VIEWITEMINFO whatever the DataType is.
        /// </summary>
        public VIEWITEMINFO GetItem(ExchangeClient.Commodity commodity)
        {
            var buf = commodity.Data.ToByteArray();
            PacketDecoder decoder = new PacketDecoder();
            decoder.Reset(buf, 0);
            VIEWITEMINFO item = new VIEWITEMINFO();
            item.Decode(decoder);
            return item;
        }

        /// <summary>
        /// Every request in this class shares ProtocolType 174 and module_id 2, and only proto_id
        /// changes (1 here). The protobuf body is serialized into header.data before Send.
        /// </summary>
        public void RequestPublishCommodity(uint itemIndexOrPetId, int dataType, int pricePerUnit, int num)
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 1,
            };
            // itemIndexOrPetId goes into Id and dataType into Type, so the same call publishes
            // either an item or a pet depending on dataType. pricePerUnit and num are sent as
            // given, with no range check on this side.
            ExchangeClient.PublishCommodityRequest.Builder builder = ExchangeClient.PublishCommodityRequest.CreateBuilder();
            builder.Id = itemIndexOrPetId;
            builder.Type = dataType;
            builder.PricePerUnit = pricePerUnit;
            builder.Num = num;

            header.data = builder.Build().ToByteArray();
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// proto_id 2; only the commodity id is sent, and the outcome arrives later through
        /// HandleRevokeCommodity.
        /// </summary>
        public void RequestRevokeCommodity(int commodityId)
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 2,
            };
            ExchangeClient.RevokeCommodityRequest.Builder builder = ExchangeClient.RevokeCommodityRequest.CreateBuilder();
            builder.CommodityId = commodityId;

            header.data = builder.Build().ToByteArray();
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// proto_id 3; num is sent unchecked as CommodityNum next to the commodity id.
        /// </summary>
        public void RequestBuyCommodity(int commodityId, int num)
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 3,
            };
            ExchangeClient.BuyCommodityRequest.Builder builder = ExchangeClient.BuyCommodityRequest.CreateBuilder();
            builder.CommodityId = commodityId;
            builder.CommodityNum = num;

            header.data = builder.Build().ToByteArray();
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// Add (proto_id 4) and remove (proto_id 5) send the same request message holding only
        /// CommodityId, so the header's proto_id alone decides the operation.
        /// </summary>
        public void RequestAddFavoriteCommodity(int commodityId)
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 4,
            };
            ExchangeClient.AddOrRemoveFavoriteCommodityRequest.Builder builder = ExchangeClient.AddOrRemoveFavoriteCommodityRequest.CreateBuilder();
            builder.CommodityId = commodityId;

            header.data = builder.Build().ToByteArray();
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// proto_id 5; the body is the same as in RequestAddFavoriteCommodity.
        /// </summary>
        public void RequestRemoveFavoriteCommodity(int commodityId)
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 5,
            };
            ExchangeClient.AddOrRemoveFavoriteCommodityRequest.Builder builder = ExchangeClient.AddOrRemoveFavoriteCommodityRequest.CreateBuilder();
            builder.CommodityId = commodityId;

            header.data = builder.Build().ToByteArray();
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// proto_id 6; asks for a single commodity by id, and the reply is handled by
        /// HandleQueryCommodity.
        /// </summary>
        public void RequestQueryCommodity(int commodityId)
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 6,
            };
            ExchangeClient.QueryCommodityRequest.Builder builder = ExchangeClient.QueryCommodityRequest.CreateBuilder();
            builder.CommodityId = commodityId;

            header.data = builder.Build().ToByteArray();
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// Item and pet searches both use proto_id 7 and the same QueryCommoditiesRequest. They
        /// differ in Option (1 here, 2 for pets) and in which nested options message is serialized
        /// into Data.
        /// </summary>
        public void RequestQueryItemCommodities(int category, int subCategory, int status, int sortOption, int page,
            ulong commodityType, int detailType, int quality, int attrNum, int level, int enhanceLevel, QueryOption queryOption)
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 7,
            };
            ExchangeClient.QueryCommoditiesRequest.Builder builder = ExchangeClient.QueryCommoditiesRequest.CreateBuilder();
            builder.CommodityCategory = category;
            builder.CommoditySubcategory = subCategory;
            builder.CommodityStatus = status;
            builder.CommodityType = commodityType;
            builder.Sort = sortOption;
            builder.Page = page;
            // Option 1 goes with the QueryCommodityOptionsItem bytes placed in Data below.
            builder.Option = 1;
            ExchangeClient.QueryCommodityOptionsItem.Builder builderItemOption = ExchangeClient.QueryCommodityOptionsItem.CreateBuilder();
            builderItemOption.DetailType = detailType;
            builderItemOption.Quality = quality;
            builderItemOption.ParamNum = attrNum;
            builderItemOption.Level = level;
            builderItemOption.EnhanceLevel = enhanceLevel;
            // The QueryOption enum is sent as its numeric value: Valuable gives 1, Valueless 2.
            builderItemOption.Option = (int)queryOption;
            // The item filters are serialized to a ByteString and nested inside the outer request,
            // so the outer message carries them as plain bytes. attrNum is sent under the name
            // ParamNum.
            builder.Data = builderItemOption.Build().ToByteString();

            header.data = builder.Build().ToByteArray();
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// Pet search: the same outer fields as the item search, with Option 2 and pet filters in
        /// Data.
        /// </summary>
        public void RequestQueryPetCommodities(int category, int subCategory, int status, int sortOption, int page,
            int templateId, int series, int skillNum, int level)
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 7,
            };
            ExchangeClient.QueryCommoditiesRequest.Builder builder = ExchangeClient.QueryCommoditiesRequest.CreateBuilder();
            builder.CommodityCategory = category;
            builder.CommoditySubcategory = subCategory;
            builder.CommodityStatus = status;
            // templateId fills both the outer CommodityType, widened to ulong, and the pet
            // options' TemplateId, so this method takes no separate commodityType argument.
            builder.CommodityType = (ulong)templateId;
            builder.Sort = sortOption;
            builder.Page = page;
            builder.Option = 2;
            ExchangeClient.QueryCommodityOptionsPet.Builder builderPetOption = ExchangeClient.QueryCommodityOptionsPet.CreateBuilder();
            builderPetOption.TemplateId = templateId;
            builderPetOption.Series = series;
            builderPetOption.SkillNum = skillNum;
            builderPetOption.Level = level;
            // The pet filters are nested as bytes, as in the item search.
            builder.Data = builderPetOption.Build().ToByteString();

            header.data = builder.Build().ToByteArray();
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// proto_id 8 takes no parameters.
        /// </summary>
        public void RequestQuerySelfCommodities()
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 8,
            };
            // Instead of a serialized message, the body is a one-byte array holding zero.
            header.data = new byte[1];
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// proto_id 9; page and status are the only filters sent for the favorites list.
        /// </summary>
        public void RequestQuerySelfFavoriteCommodities(int page, int status)
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 9,
            };
            ExchangeClient.QuerySelfFavoriteCommoditiesRequest.Builder builder = ExchangeClient.QuerySelfFavoriteCommoditiesRequest.CreateBuilder();
            builder.Page = page;
            builder.CommodityStatus = status;
            header.data = builder.Build().ToByteArray();
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// proto_id 10 takes no parameters.
        /// </summary>
        public void RequestQuerySelfTransactions()
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 10,
            };
            // Uses the same one-byte zero body as RequestQuerySelfCommodities.
            header.data = new byte[1];
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// proto_id 11; it takes the same Id and Type pair as RequestPublishCommodity, but no price
        /// or count.
        /// </summary>
        public void RequestQueryPublishCommodityInfo(uint itemIndexOrPetId, int dataType)
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 11,
            };
            ExchangeClient.QueryPublishCommodityInfoRequest.Builder builder = ExchangeClient.QueryPublishCommodityInfoRequest.CreateBuilder();
            builder.Id = itemIndexOrPetId;
            builder.Type = dataType;
            header.data = builder.Build().ToByteArray();
            KgNetAgent.Instance.Send(header);
        }
        /// <summary>
        /// proto_id 12 takes no parameters, and the reply is handled by HandleOpenOneBox.
        /// </summary>
        public void RequestOpenOneBox()
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,//设置协议头的协议ID
                module_id = 2,
                proto_id = 12,
            };
            // Uses the same one-byte zero body as the other requests that take no parameters.
            header.data = new byte[1];
            KgNetAgent.Instance.Send(header);
        }
    }
}
