// Stands in for the game server's mall (not rebuilt): enumCMD_IBSHOP 23 (IBSHOP_PROTO_CS_HEADER: size,
// nCmd) with nCmd 1 GETWARELIST (zone, page, count wanted, first id, param) lists the wares of a page
// on s2c_ibshop 218 nCmd 1 SYNWARELIST (zone, page, count, param, then each IB_WARE_PROTOCOL), and
// nCmd 2 BUY (count, currency, amount, then ware id and count) takes the price in the ware's
// currency and puts the item in the bag (Game.GiveItem), answered with nCmd 2 BUYSUCCESS (ware id,
// personal left, its refresh time, left, bought, refresh time) or nCmd 3 BUYFAILURE (error, param,
// ware id). The wares are the rows of the client's warelist.txt (ids, pages of MallStructure.txt,
// items, currency, price); there are no limits, so the left counts are the most a short holds.
using System;
using System.Collections.Generic;

/// <summary>One ware of the mall: its id, zone and page, item kind, currency (eCurrencyType) and price.</summary>
class Ware
{
    public int Id;
    public byte Zone;
    public byte Page;
    public byte Genre;
    public ushort Detail;
    public ushort Particular;
    public byte Level;
    public byte CurrencyType;
    public int Price;
}

partial class Game
{
    const byte s2c_ibshop = 218;
    const byte IBShopGetWareList = 1;
    const byte IBShopBuy = 2;
    const byte IBShopSynWareList = 1;
    const byte IBShopBuySuccess = 2;
    const byte IBShopBuyFailure = 3;
    // BUYFAILURE's byError (the client's IBShop_Error_Msg{n}): no such ware, not enough money, no room in the bag.
    const byte IBShopErrorWare = 1;
    const byte IBShopErrorMoney = 2;
    const byte IBShopErrorBag = 3;
    // eCurrencyType: 元寶 (gold coins), 綁元, 金幣 (money), 銀幣 (bound money).
    public const byte EcGold = 1;
    public const byte EcBindCoin = 2;
    public const byte EcMoney = 3;
    public const byte EcBindMoney = 4;

    public static readonly List<Ware> Wares = new List<Ware>
    {
        new Ware { Id = 1001, Zone = 1, Page = 1, Genre = 17, Detail = 1, Particular = 1, Level = 1, CurrencyType = EcMoney, Price = 20 },
        new Ware { Id = 1002, Zone = 1, Page = 1, Genre = 17, Detail = 1, Particular = 2, Level = 1, CurrencyType = EcMoney, Price = 200 },
        new Ware { Id = 1003, Zone = 1, Page = 2, Genre = 22, Detail = 1, Particular = 1, Level = 1, CurrencyType = EcGold, Price = 1 },
        new Ware { Id = 2001, Zone = 2, Page = 1, Genre = 1, Detail = 1, Particular = 2, Level = 1, CurrencyType = EcGold, Price = 100 },
        // The point shop (UITrading's MyRolePointShop tab, UIPointShop): zone 5, priced in 銀幣 (the quick buy's 雜貨商店).
        new Ware { Id = 3001, Zone = 5, Page = 1, Genre = 22, Detail = 1, Particular = 1, Level = 1, CurrencyType = EcBindMoney, Price = 5 },
        new Ware { Id = 3002, Zone = 5, Page = 1, Genre = 17, Detail = 1, Particular = 1, Level = 1, CurrencyType = EcBindMoney, Price = 15 },
        // A second Iron Sword, to hand a starred one's development on (equipment development's inherit).
        new Ware { Id = 1004, Zone = 1, Page = 2, Genre = 1, Detail = 1, Particular = 1, Level = 1, CurrencyType = EcMoney, Price = 100 },
        // The rename token (銀錢, for UIRename).
        new Ware { Id = 1005, Zone = 1, Page = 2, Genre = 18, Detail = 207, Particular = 1, Level = 1, CurrencyType = EcMoney, Price = 10 },
        // The family shop (zone 3, the quick buy's 家族商店; FamilyPages.cs): a Small Potion in 銀幣 once the family's shop is built.
        new Ware { Id = 5001, Zone = 3, Page = 1, Genre = 17, Detail = 1, Particular = 1, Level = 1, CurrencyType = EcBindMoney, Price = 10 },
    };

    /// <summary>The role's money of a currency (eCurrencyType) as the stand-in keeps it, or null when it keeps none.</summary>
    Currency? CurrencyOf(byte currencyType)
    {
        switch (currencyType)
        {
            case EcGold: return Currency.Gold;
            case EcBindCoin: return Currency.BindCoin;
            case EcMoney: return Currency.Money;
            case EcBindMoney: return Currency.BindMoney;
            default: return null;
        }
    }

    [Protocol(23)]
    void IBShop(PacketReader p)
    {
        p.UShort();
        byte cmd = p.Byte();
        if (cmd == IBShopGetWareList)
        {
            byte zone = p.Byte(), page = p.Byte();
            List<Ware> wares = Wares.FindAll(w => w.Zone == zone && w.Page == page);
            PacketWriter reply = IBShopReply(IBShopSynWareList).Byte(zone).Byte(page).Byte((byte)wares.Count).Int(0);
            foreach (Ware w in wares)
            {
                ItemKind k = FindKind(w.Genre, w.Detail, w.Particular, w.Level);
                reply.FixedString(k.Name, 32).Int(w.Genre | w.Detail << 8 | w.Particular << 20).Byte(w.Level).Byte(0)
                    .Int(0).Int(0).Int(0).Int(0).Int(0).Int(0)
                    .Int(w.Id).Byte(w.Page).Byte(w.CurrencyType).Int(w.Price).Int(w.Price).Int(0).Int(0)
                    .UShort((ushort)short.MaxValue).UShort((ushort)short.MaxValue).Long(0)
                    .UShort((ushort)short.MaxValue).UShort((ushort)short.MaxValue).Long(0)
                    .UShort(0).Long(0).Long(0).UShort(0).Int(0).UInt(0);
            }
            SendVariable(reply);
        }
        else if (cmd == IBShopBuy)
        {
            p.Byte();
            byte currencyType = p.Byte();
            p.Int();
            int id = p.Int();
            int count = p.UShort();
            Ware w = Wares.Find(x => x.Id == id);
            byte error = 0;
            lock (mWorld.Lock)
            {
                Currency? c = w == null ? null : CurrencyOf(w.CurrencyType);
                if (c == null || count <= 0 || !FamilyShopOpen(w) || currencyType != w.CurrencyType)
                    error = IBShopErrorWare;
                else if (!ChangeMoney(-w.Price * count, c.Value))
                    error = IBShopErrorMoney;
                else if (!GiveItem(w.Genre, w.Detail, w.Particular, w.Level, count))
                {
                    ChangeMoney(w.Price * count, c.Value);
                    error = IBShopErrorBag;
                }
            }
            Console.WriteLine("[game] '{0}' buys {1} of ware {2}: {3}", mRole.Name, count, id, error == 0 ? "sold" : "refused (" + error + ")");
            if (error != 0)
                SendVariable(IBShopReply(IBShopBuyFailure).Byte(error).Int(0).Int(id));
            else
                SendVariable(IBShopReply(IBShopBuySuccess).Int(id).UShort((ushort)short.MaxValue).Long(0).UShort((ushort)short.MaxValue).UShort((ushort)count).Long(0));
        }
    }

    /// <summary>A s2c_ibshop packet: its size is filled in by SendVariable.</summary>
    static PacketWriter IBShopReply(byte cmd) { return new PacketWriter(s2c_ibshop).UShort(0).Byte(cmd); }
}
