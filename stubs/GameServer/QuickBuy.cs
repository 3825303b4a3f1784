// Stands in for the game server, which is not rebuilt: the quick buy's prices. The client's script
// call RequestQuickbuyCmd ("RequestMoney", the item "genre-detail-particular-level", its shop types
// and its ware ids, each "-"-joined in the same order) is answered by the server's script call
// UIManager.Instance.InitQuickBuy with the item and the price of each ware, "-"-joined: a mall
// ware's (Shop.cs), or a market commodity's for shop type 8 (Mall.cs). The buy itself is the mall's.
// A ware's shop type is its zone (warelist.txt), whose money UIQuickBuy shows: the Iron Ore's wares sit in
// the zones whose money is their currency (5 銀幣, 1 元寶), so a page shows what its buy takes.
using System;

partial class Game
{
    /// <summary>The trading market's shop type in the quick buy (the client's TrackKJShopData.ShopType.xunbaobiShop).</summary>
    const int QuickBuyMarketShop = 8;

    [Script("RequestQuickbuyCmd")]
    void RequestQuickbuyCmd(object[] args)
    {
        string[] types = ((string)args[2]).Split('-'), ids = ((string)args[3]).Split('-');
        var prices = new string[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            int id = int.Parse(ids[i]);
            int? price = int.Parse(types[i]) == QuickBuyMarketShop ? Commodities.Find(c => c.Id == id)?.Price : Wares.Find(w => w.Id == id)?.Price;
            if ((string)args[0] != "RequestMoney" || price == null)
            {
                Console.WriteLine("[game] '{0}' quick buy of {1}: refused (no ware {2})", mRole.Name, args[1], id);
                return;
            }
            prices[i] = price.ToString();
        }
        Console.WriteLine("[game] '{0}' quick buy of {1}: prices {2}", mRole.Name, args[1], string.Join("-", prices));
        SendScript("UIManager.Instance.InitQuickBuy", (string)args[1], string.Join("-", prices));
    }
}
