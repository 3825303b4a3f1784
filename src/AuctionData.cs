/*
 * Wraps one server auction record together with the zone and kind it was listed under, and
 * supplies a comparer that orders goods by show time descending, then sell time descending, then
 * good id ascending.
 */
using System.Collections.Generic;
using Networking;
using System;

/// <summary>
/// 只是存原始数据
/// </summary>

public class AuctionGoodData : AUCTION_ITEM_PROTOCOL
{
    public int zoneType;
    public int kindType;

    public AuctionGoodData(AUCTION_ITEM_PROTOCOL baseData, int zoneType, int kindType)
    {
        nGoodId = baseData.nGoodId;
        szGuid = baseData.szGuid;
        nBeneficPrice = baseData.nBeneficPrice;
        nShowTime = baseData.nShowTime;
        nSellTime = baseData.nSellTime;
        nCompetePrice = baseData.nCompetePrice;
        szCompetePlayer = baseData.szCompetePlayer;
        byFlag = baseData.byFlag;
        this.zoneType = zoneType;
        this.kindType = kindType;
    }

    /// <summary>
    /// A single static instance that sorts can share instead of creating a new comparer each time.
    /// </summary>
    public static AuctionGoodDataComparer comparer = new AuctionGoodDataComparer();
}

public class AuctionGoodDataComparer : IComparer<AuctionGoodData>
{
    /// <summary>
    /// For example, show times 100 and 90 give -1, so the 100 item comes first. If show and sell
    /// times are both equal, the ids decide, so id 3 sorts before id 7.
    /// </summary>
    public int Compare(AuctionGoodData x, AuctionGoodData y)
    {
        //按开始时间降序

        if (x.nShowTime > y.nShowTime)
        {
            return -1;
        }

        if (x.nShowTime < y.nShowTime)
        {
            return 1;
        }

        //按结束时间降序

        if (x.nSellTime > y.nSellTime)
        {
            return -1;
        }

        if (x.nSellTime < y.nSellTime)
        {
            return 1;
        }

        //按ID升序

        return x.nGoodId.CompareTo(y.nGoodId);
    }
}
