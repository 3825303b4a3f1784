using System.Collections.Generic;
using Networking;

/// <summary>
/// The auction house on the client: asks the game server for the lots of a zone and kind, bids
/// and buys, keeps the lots the server sent and the red dots of kinds with new lots. Lists come
/// back as Key_AuctionGoodList (zone, kind); a bid that went through as Key_AuctionCompeteResult,
/// a buy as key_AuctionOneTimeResult (the lot's guid).
/// </summary>
public class AuctionManager
{
    /// <summary>
    /// The game server takes the auction commands under the id it answers them with.
    /// </summary>
    const byte c2s_auction = (byte)S2CProto.s2c_auction;
    /// <summary>
    /// byResult of AUCTION_PROTO_S2C_RESULT: the bid is now the highest one.
    /// </summary>
    const byte RESULT_COMPETE_OK = 1;
    /// <summary>
    /// byResult of AUCTION_PROTO_S2C_RESULT: the lot was bought at its buy-now price and is gone.
    /// </summary>
    const byte RESULT_ONETIME_OK = 2;

    static AuctionManager mInstance;
    public static AuctionManager Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new AuctionManager();
            return mInstance;
        }
    }

    private Dictionary<int, List<AuctionGoodData>> mGoodLists = new Dictionary<int, List<AuctionGoodData>>();
    private Dictionary<string, AuctionGoodData> mGoods = new Dictionary<string, AuctionGoodData>();
    private HashSet<int> mNewGoodTips = new HashSet<int>();

    static int ListKey(int zoneType, int kindType)
    {
        return (zoneType << 8) | (kindType & 0xff);
    }

    public void RequireGoodList(int zoneType, int kindType, int wantCount)
    {
        if (mNewGoodTips.Remove(ListKey(zoneType, kindType)))
        {
            Messenger.Broadcast("Key_AuctionGroupRedTip");
            Messenger<bool>.Broadcast("Key_AuctionNewGoodNotify", GetAuctionSystemTip());
        }

        AUCTION_PROTO_C2S_GETGOODLIST proto = new AUCTION_PROTO_C2S_GETGOODLIST();
        proto.ProtocolType = c2s_auction;
        proto.nCmd = (byte)AUCTION_PROTO_TYPE.C2S_GETGOODLIST;
        proto.nZoneType = (byte)zoneType;
        proto.nGoodType = (byte)kindType;
        proto.wantCount = (byte)wantCount;
        KgNetAgent.Instance.Send(proto);
    }

    public void CompetePrice(string guid, int price)
    {
        AUCTION_PROTO_C2S_COMPETEPRICE proto = new AUCTION_PROTO_C2S_COMPETEPRICE();
        proto.ProtocolType = c2s_auction;
        proto.nCmd = (byte)AUCTION_PROTO_TYPE.C2S_COMPETEPRICE;
        proto.szGuid = guid;
        proto.nPrice = price;
        KgNetAgent.Instance.Send(proto);
    }

    public void OneTimePrice(string guid)
    {
        AUCTION_PROTO_C2S_ONETIMEPRICE proto = new AUCTION_PROTO_C2S_ONETIMEPRICE();
        proto.ProtocolType = c2s_auction;
        proto.nCmd = (byte)AUCTION_PROTO_TYPE.C2S_ONETIMEPRICE;
        proto.szGuid = guid;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// The lot, or null when it is not in a list the server sent (or guid is null).
    /// </summary>
    public AuctionGoodData GetItem(string guid)
    {
        AuctionGoodData data = null;
        if (guid != null)
            mGoods.TryGetValue(guid, out data);
        return data;
    }

    /// <summary>
    /// The lots last sent for the zone and kind, newest first; empty before any.
    /// </summary>
    public List<AuctionGoodData> GetGoodList(int zoneType, int kindType)
    {
        List<AuctionGoodData> list;
        if (!mGoodLists.TryGetValue(ListKey(zoneType, kindType), out list))
        {
            list = new List<AuctionGoodData>();
            mGoodLists[ListKey(zoneType, kindType)] = list;
        }
        return list;
    }

    public bool GetButtonTip(int zoneType, int kindType)
    {
        return mNewGoodTips.Contains(ListKey(zoneType, kindType));
    }

    public bool GetGroupTip(int zoneType)
    {
        foreach (int key in mNewGoodTips)
        {
            if ((key >> 8) == zoneType)
                return true;
        }
        return false;
    }

    public bool GetAuctionSystemTip()
    {
        return mNewGoodTips.Count > 0;
    }

    /// <summary>
    /// Handler of S2CProto.s2c_auction.
    /// </summary>
    public void OnAuction(byte[] packet, int offset)
    {
        AUCTION_PROTO_CS_HEADER header = Protocol.Parse<AUCTION_PROTO_CS_HEADER>(packet, offset);
        try
        {
            switch ((AUCTION_PROTO_TYPE)header.nCmd)
            {
                case AUCTION_PROTO_TYPE.S2C_SYNGOODLIST:
                    {
                        AUCTION_S2C_SYNGOODLIST proto = Protocol.Parse<AUCTION_S2C_SYNGOODLIST>(packet, offset);
                        try
                        {
                            OnGoodList(proto.nZoneType, proto.nGoodType, proto.anItem);
                        }
                        finally
                        {
                            Protocol.EndParse<AUCTION_S2C_SYNGOODLIST>(proto);
                        }
                    }
                    break;
                case AUCTION_PROTO_TYPE.S2C_RESULT:
                    {
                        AUCTION_PROTO_S2C_RESULT proto = Protocol.Parse<AUCTION_PROTO_S2C_RESULT>(packet, offset);
                        try
                        {
                            OnResult(proto.byResult, proto.szGuid, proto.nBeneficPrice, proto.nPrice, proto.byFlag);
                        }
                        finally
                        {
                            Protocol.EndParse<AUCTION_PROTO_S2C_RESULT>(proto);
                        }
                    }
                    break;
                case AUCTION_PROTO_TYPE.S2C_NEW:
                    {
                        AUCTION_PROTO_S2C_NEW proto = Protocol.Parse<AUCTION_PROTO_S2C_NEW>(packet, offset);
                        try
                        {
                            mNewGoodTips.Add(ListKey(proto.nZoneType, proto.nGoodType));
                        }
                        finally
                        {
                            Protocol.EndParse<AUCTION_PROTO_S2C_NEW>(proto);
                        }
                        Messenger.Broadcast("Key_AuctionGroupRedTip");
                        Messenger<bool>.Broadcast("Key_AuctionNewGoodNotify", true);
                    }
                    break;
            }
        }
        finally
        {
            Protocol.EndParse<AUCTION_PROTO_CS_HEADER>(header);
        }
    }

    private void OnGoodList(int zoneType, int kindType, AUCTION_ITEM_PROTOCOL[] items)
    {
        List<AuctionGoodData> list = GetGoodList(zoneType, kindType);
        for (int i = 0; i < list.Count; ++i)
            mGoods.Remove(list[i].szGuid);
        list.Clear();
        for (int i = 0; i < items.Length; ++i)
        {
            AuctionGoodData data = new AuctionGoodData(items[i], zoneType, kindType);
            list.Add(data);
            mGoods[data.szGuid] = data;
        }
        list.Sort(AuctionGoodData.comparer);
        Messenger<int, int>.Broadcast("Key_AuctionGoodList", zoneType, kindType);
    }

    private void OnResult(byte result, string guid, int beneficPrice, int price, byte flag)
    {
        AuctionGoodData data = GetItem(guid);
        if (data == null)
            return;
        if (result == RESULT_COMPETE_OK)
        {
            data.nBeneficPrice = beneficPrice;
            data.nCompetePrice = price;
            data.byFlag = flag;
            Messenger<string>.Broadcast("Key_AuctionCompeteResult", guid);
        }
        else if (result == RESULT_ONETIME_OK)
        {
            GetGoodList(data.zoneType, data.kindType).Remove(data);
            // Removed after the broadcast: the listeners look the lot up by guid.
            Messenger<string>.Broadcast("key_AuctionOneTimeResult", guid);
            mGoods.Remove(guid);
        }
    }
}
