// Stands in for the game server, which is not rebuilt: the exchange's favourites. A role favourites
// (ExchangeClientProtocol 4) or unfavourites (5) a commodity on the exchange; each commodity keeps
// the roles that favour it, which its Commodity message tells (is_my_favorite for the asking role,
// favorite_count). The buy page's 關注 tab (eExchangeBuyType Attention) queries (7) the role's
// favourites of a status; a sold or revoked commodity is off the exchange and out of the list. A
// commodity no longer on the exchange is refused.
using System;
using System.Collections.Generic;

partial class ExchangeLot
{
    public readonly HashSet<Role> FavouredBy = new HashSet<Role>();
}

partial class Game
{
    const byte ExchangeFavourite = 4, ExchangeUnfavourite = 5;
    const int BuyTypeAttention = 1;

    /// <summary>AddOrRemoveFavoriteCommodityRequest: the commodity 1. The answer: the result 1, the commodity 2.</summary>
    void ExchangeFavouriteOperation(byte message, byte[] raw)
    {
        int id = new PbMessage(raw).Int(1);
        ExchangeLot lot = mWorld.ExchangeLots.Find(l => l.Id == id);
        if (lot != null && message == ExchangeFavourite)
            lot.FavouredBy.Add(mRole);
        else
            lot?.FavouredBy.Remove(mRole);
        Console.WriteLine("[game] '{0}' {1} commodity {2}: {3}", mRole.Name, message == ExchangeFavourite ? "favourites" : "unfavourites",
            id, lot != null ? lot.FavouredBy.Count + " favour it" : "refused, not on the exchange");
        SendMall(ExchangeModule, message, new PbWriter().Int(1, lot != null ? ExchangeOk : ExchangeRefused).Int(2, id));
    }
}
