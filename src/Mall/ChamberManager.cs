/*
 * Builds protobuf requests for the chamber's price and trade calls and wraps each in a
 * MallProtoHeader tagged with protocol type 174, module 1 and a sub-id, then sends it through
 * KgNetAgent. Replies come back through the mall dispatcher into HandleChamberProtocol under the
 * same sub-ids. There they are parsed and raised as GameMessage events, and a buy or sell reply
 * becomes either a success message or a price-change message. The sub-id constants therefore have
 * to agree in both directions.
 */
using System.Collections.Generic;
using ChamberClient;
using ITrading;
using Networking;

namespace Mall
{
    /// <summary>
    /// The chamber (the market that buys and sells at set prices), module 1 of the mall protocol.
    /// Sends the price and trade requests and hands the answers on as game messages.
    /// </summary>
    public class ChamberManager
    {
        /// <summary>
        /// Public because MallProtoDispatcher switches on it to route replies here.
        /// </summary>
        public const byte ChamberModule = 1;

        /// <summary>
        /// Each sub-id is used both to send a request and to recognise its reply.
        /// </summary>
        private const byte PricePage = 1;
        private const byte PriceList = 2;
        private const byte Buy = 3;
        private const byte Sell = 4;

        /// <summary>
        /// The single instance, created when the type is first used; the constructor is private.
        /// </summary>
        public static ChamberManager Instance = new ChamberManager();

        private ChamberManager()
        {
        }

        #region send

        /// <summary>
        /// All five values go to the server unchanged, and the reply is raised as a
        /// PricePageResponse message.
        /// </summary>
        public void RequestPricePage(int major, int minor, int pageIndex, int lastCommodityId, int maxCount)
        {
            var builder = PricePageRequest.CreateBuilder();
            builder.SetMajor(major);
            builder.SetMinor(minor);
            builder.SetPageIndex(pageIndex);
            builder.SetLastCommodityId(lastCommodityId);
            builder.SetMaxCount(maxCount);
            Send(PricePage, builder.Build().ToByteArray());
        }

        public void RequestPriceList(int commodityId)
        {
            // Single-id form; it sends the same request type as the list overload.
            Send(PriceList, PriceListRequest.CreateBuilder().AddCommodityIds(commodityId).Build().ToByteArray());
        }

        public void RequestPriceList(List<int> commodityIds)
        {
            // All the ids travel in one request, so one reply covers them.
            Send(PriceList, PriceListRequest.CreateBuilder().AddRangeCommodityIds(commodityIds).Build().ToByteArray());
        }

        public void RequestBuyCommodity(int commodityId, int price, int count)
        {
            var builder = BuyRequest.CreateBuilder();
            builder.SetCommodityId(commodityId);
            // The server echoes this price back as ClientPrice. If its own price differs, the
            // reply becomes a price-change message instead of a purchase.
            builder.SetPrice(price);
            builder.SetCount(count);
            Send(Buy, builder.Build().ToByteArray());
        }

        public void RequestSellCommodity(int commodityId, int price, int count)
        {
            var builder = SellRequest.CreateBuilder();
            builder.SetCommodityId(commodityId);
            builder.SetPrice(price);
            builder.SetCount(count);
            Send(Sell, builder.Build().ToByteArray());
        }

        /// <summary>
        /// Every chamber request shares protocol type 174 and module 1; only proto_id and the
        /// payload differ.
        /// </summary>
        private void Send(byte protoId, byte[] data)
        {
            MallProtoHeader header = new MallProtoHeader()
            {
                ProtocolType = 174,
                module_id = ChamberModule,
                proto_id = protoId,
                data = data,
            };
            KgNetAgent.Instance.Send(header);
        }

        #endregion

        #region receive

        public void HandleChamberProtocol(byte protoId, byte[] data)
        {
            // An unknown sub-id is ignored without parsing.
            switch (protoId)
            {
                case PricePage:
                    GameMessage<PricePageResponse>.Call(PricePageResponse.ParseFrom(data));
                    break;
                case PriceList:
                    GameMessage<PriceListResponse>.Call(PriceListResponse.ParseFrom(data));
                    break;
                case Buy:
                    {
                        BuyResponse response = BuyResponse.ParseFrom(data);
                        // Result values other than Succeed and PriceChanged raise no message.
                        if (response.BuyResult == BuyResponse.Types.BuyResult.Succeed)
                        {
                            // CommodityStack is filled from ClientCount, the count the client
                            // asked for.
                            GameMessage<MSG_BuyCommoditySucceed>.Call(new MSG_BuyCommoditySucceed
                            {
                                CommodityId = response.CommodityId,
                                CommodityStack = response.ClientCount
                            });
                        }
                        else if (response.BuyResult == BuyResponse.Types.BuyResult.PriceChanged)
                        {
                            GameMessage<MSG_CommodityPriceChange>.Call(new MSG_CommodityPriceChange
                            {
                                CommodityId = response.CommodityId,
                                OldPrice = response.ClientPrice,
                                NewPrice = response.Price,
                                type = 1,
                                Count = response.ClientCount
                            });
                        }
                    }
                    break;
                case Sell:
                    {
                        SellResponse response = SellResponse.ParseFrom(data);
                        if (response.SellResult == SellResponse.Types.SellResult.Succeed)
                        {
                            GameMessage<MSG_SellCommoditySucceed>.Call(new MSG_SellCommoditySucceed
                            {
                                CommodityId = response.CommodityId,
                                CommodityStack = response.ClientCount
                            });
                        }
                        else if (response.SellResult == SellResponse.Types.SellResult.PriceChanged)
                        {
                            GameMessage<MSG_CommodityPriceChange>.Call(new MSG_CommodityPriceChange
                            {
                                CommodityId = response.CommodityId,
                                OldPrice = response.ClientPrice,
                                NewPrice = response.Price,
                                type = 2,
                                Count = response.ClientCount
                            });
                        }
                    }
                    break;
            }
        }

        #endregion
    }
}
