// Stands in for the game server's material dungeons (job 23; their floors are not rebuilt and give no entries of
// their own here, so a role's entries start used up). The entries left and the entries bought of a dungeon type are
// the task values 4425/enter and 4425/buy (UIMaterialInfo's ids: type 1, 神翼副本, 101 and 102), synced at the entry.
// The script call RequestMaterialCmd ApplyBuyTimes (type), which UIBuyTimes' BuyBtn sends, buys one entry: the
// purchases a day are the tiers of materialtype.txt that the role's VIP level reaches, the n-th costs tier n's price
// in 金幣 (eCurrencyType 3, the role's money); the bought count and the entries rise by one. The activity 7001's go
// (ActivityManagerCmd EnterMap, map 1102) takes an entry and the role to the map; with none left it is refused.
using System;
using System.Collections.Generic;

partial class Role
{
    public readonly Dictionary<int, int> MaterialEntries = new Dictionary<int, int>(), MaterialBought = new Dictionary<int, int>();
}

partial class Game
{
    const int MaterialGroup = 4425, MaterialActivity = 7001, MaterialActivityType = 1;
    // The stand-in's copy of materialtype.txt: type, its enter and buy task ids, then its tiers' VIP level and price.
    static readonly Dictionary<int, (int Enter, int Buy, (int Vip, int Cost)[] Tiers)> MaterialTypes =
        new Dictionary<int, (int, int, (int, int)[])> { { 1, (101, 102, new[] { (0, 20), (1, 40), (2, 60) }) } };

    void SyncMaterial()
    {
        foreach (var t in MaterialTypes)
        {
            SendTaskValue(MaterialGroup, t.Value.Enter, mRole.MaterialEntries.GetValueOrDefault(t.Key));
            SendTaskValue(MaterialGroup, t.Value.Buy, mRole.MaterialBought.GetValueOrDefault(t.Key));
        }
    }

    [Script("RequestMaterialCmd")]
    void RequestMaterialCmd(object[] args)
    {
        int type = Convert.ToInt32(args[1]);
        bool bought = false;
        lock (mWorld.Lock)
        {
            if ("ApplyBuyTimes".Equals(args[0]) && MaterialTypes.TryGetValue(type, out var t))
            {
                int count = mRole.MaterialBought.GetValueOrDefault(type);
                int allowed = Array.FindAll(t.Tiers, e => mRole.VipLevel >= e.Vip).Length;
                if (count < allowed && ChangeMoney(-t.Tiers[count].Cost, Currency.Money))
                {
                    bought = true;
                    mRole.MaterialBought[type] = count + 1;
                    mRole.MaterialEntries[type] = mRole.MaterialEntries.GetValueOrDefault(type) + 1;
                    SyncMaterial();
                }
            }
        }
        Console.WriteLine("[game] '{0}' RequestMaterialCmd {1} type {2}: {3}, 金幣 {4}", mRole.Name, args[0], type, bought ? "bought an entry" : "refused", mRole.Money);
    }

    /// <summary>The material activity's go: an entry taken and the role on the map, or refused with none left.</summary>
    void MaterialEnter(ushort map)
    {
        bool entered;
        lock (mWorld.Lock)
        {
            int left = mRole.MaterialEntries.GetValueOrDefault(MaterialActivityType);
            entered = left > 0;
            if (entered)
            {
                mRole.MaterialEntries[MaterialActivityType] = left - 1;
                SyncMaterial();
            }
        }
        Console.WriteLine("[game] '{0}' enters material dungeon {1}: {2}", mRole.Name, MaterialActivityType, entered ? "entered" : "refused, no entry left");
        if (entered)
            ChangeWorld(map, Role.BornX, Role.BornY);
    }
}
