// Stands in for the game's web side of recharge (not rebuilt; payment is the channel module's, which
// answers unpaid): what IAPManager fetches with WWW at Global.WebApiUrl (the server list's host).
//   /strengthen/commodities/{game}/{channel}/{pay type}/   the products on sale:
//        {"data":[{ProductId, InternalProductId, Price, Gems, ProductType, ProductName, ProductDesc}]}
//        (ProductType 1 the 元寶 packs UIRecharge lists, 2, 3 and 9 the week, month and lifelong cards)
//   /strengthen/orders/{game}/{channel}/?userId=..&productId=..   a new order for a product:
//        {"err":0,"errMsg":"","data":{"OrderSerial","ProductID"}}, or err 1 for an unknown product.
// An order stays unpaid: nothing here marks one paid.
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;

partial class Http
{
    /// <summary>Product id, type, price (NTD) and the 元寶 it gives; the ids of the client's rechargereturn.txt.</summary>
    static readonly (string Id, int Type, int Price, int Gems, string Name)[] Products =
    {
        ("com.allemex.gold60", 1, 30, 60, "60元寶"),
        ("com.allemex.gold300", 1, 150, 300, "300元寶"),
        ("com.allemex.gold980", 1, 490, 980, "980元寶"),
        ("com.allemex.zhouka", 2, 150, 1, "週卡"),
        ("com.allemex.yueka", 3, 490, 1, "月卡"),
        ("com.allemex.zhongshenka", 9, 990, 1, "終身卡"),
    };

    static int sOrders;
    /// <summary>The orders made (serial → product), all unpaid.</summary>
    public static readonly Dictionary<string, string> Orders = new Dictionary<string, string>();

    static string Commodities()
    {
        var data = new List<object>();
        foreach (var p in Products)
            data.Add(new Dictionary<string, string> { { "ProductId", p.Id }, { "InternalProductId", "" }, { "Price", p.Price.ToString() }, { "Gems", p.Gems.ToString() },
                { "ProductType", p.Type.ToString() }, { "ProductName", p.Name }, { "ProductDesc", "" } });
        return JsonSerializer.Serialize(new Dictionary<string, object> { { "data", data } });
    }

    static string Order(string productId)
    {
        if (System.Array.FindIndex(Products, p => p.Id == productId) < 0)
            return JsonSerializer.Serialize(new Dictionary<string, object> { { "err", 1 }, { "errMsg", "no such product" }, { "data", null } });
        string serial = "order" + Interlocked.Increment(ref sOrders);
        lock (Orders)
            Orders[serial] = productId;
        System.Console.WriteLine("[http] order {0} for {1}, unpaid", serial, productId);
        return JsonSerializer.Serialize(new Dictionary<string, object> { { "err", 0 }, { "errMsg", "" },
            { "data", new Dictionary<string, string> { { "OrderSerial", serial }, { "ProductID", productId } } } });
    }
}
