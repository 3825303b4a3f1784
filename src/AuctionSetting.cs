using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The auction house tables. Tables (tab separated, column names in row 1, data from row 3):
///   auction_kind  Kind Name
///   auction_good  GoodId Kind Name Genre DetailType Particular Level Count Duration BasePrice
///                 OneTimePrice CurrencyType
/// </summary>
public class AuctionSetting : Singleton<AuctionSetting>
{
    private Dictionary<int, string> mKinds = new Dictionary<int, string>();
    private Dictionary<int, AuctionGoodSetting> mGoods = new Dictionary<int, AuctionGoodSetting>();

    public void StartLoad(Dictionary<string, TextAsset> dataDic)
    {
        TextAsset tex;
        if (dataDic.TryGetValue("auction_kind", out tex))
        {
            mKinds.Clear();
            TabFileEx file = new TabFileEx(tex.bytes);
            for (int i = 3; i <= file.rows; ++i)
            {
                mKinds[file.GetInteger(i, "Kind")] = file.GetString(i, "Name");
            }
        }
        if (dataDic.TryGetValue("auction_good", out tex))
        {
            mGoods.Clear();
            TabFileEx file = new TabFileEx(tex.bytes);
            for (int i = 3; i <= file.rows; ++i)
            {
                AuctionGoodSetting good = new AuctionGoodSetting();
                good.goodId = file.GetInteger(i, "GoodId");
                good.kind = file.GetInteger(i, "Kind");
                good.goodName = file.GetString(i, "Name");
                good.genre = file.GetInteger(i, "Genre");
                good.detailType = file.GetInteger(i, "DetailType");
                good.particular = file.GetInteger(i, "Particular");
                good.level = file.GetInteger(i, "Level");
                good.count = file.GetInteger(i, "Count");
                good.duration = file.GetInteger(i, "Duration");
                good.basePrice = file.GetInteger(i, "BasePrice");
                good.oneTimePrice = file.GetInteger(i, "OneTimePrice");
                good.currentType = file.GetInteger(i, "CurrencyType");
                mGoods[good.goodId] = good;
            }
        }
    }

    /// <summary>
    /// The kinds of goods, by kind id, with their names; every zone lists all of them.
    /// </summary>
    public Dictionary<int, string> GetKinds()
    {
        return mKinds;
    }

    public AuctionGoodSetting GetGoodSetting(int goodId)
    {
        AuctionGoodSetting good;
        mGoods.TryGetValue(goodId, out good);
        return good;
    }
}
