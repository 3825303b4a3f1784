// Stands in for the game server's money exchange (not rebuilt; its server side is a script): the
// script call COrMExchange ("Exchange", source, target, amount; eCurrencyType numbers) takes the
// amount of the source currency and gives the target currency that amount times the rate, then calls
// the client's ClientProxy.ExchangeSuccessCallback. The rates are those of the client's Lua table
// ExchangeCoin (sc/lua/ExchangeCoin.lua): 金幣 from 元寶 ×100, 銀幣 from 金幣 ×10, 綁元 from 元寶 ×1.
using System;
using System.Collections.Generic;

partial class Game
{
    /// <summary>(target, source) → how much of the target one of the source buys.</summary>
    static readonly Dictionary<(int, int), int> ExchangeRates = new Dictionary<(int, int), int>
    {
        { (EcMoney, EcGold), 100 },
        { (EcBindMoney, EcMoney), 10 },
        { (EcBindCoin, EcGold), 1 },
    };

    [Script("COrMExchange")]
    void COrMExchange(object[] args)
    {
        int source = Convert.ToInt32(args[1]), target = Convert.ToInt32(args[2]), amount = Convert.ToInt32(args[3]);
        bool done = false;
        lock (mWorld.Lock)
        {
            if (args[0] as string == "Exchange" && amount > 0 && ExchangeRates.TryGetValue((target, source), out int rate)
                && ChangeMoney(-amount, CurrencyOf((byte)source).Value))
            {
                ChangeMoney(amount * rate, CurrencyOf((byte)target).Value);
                done = true;
            }
        }
        Console.WriteLine("[game] '{0}' exchanges {1} of currency {2} for currency {3}: {4}", mRole.Name, amount, source, target, done ? "done" : "refused");
        if (done)
            SendScript("ClientProxy.ExchangeSuccessCallback");
    }
}
