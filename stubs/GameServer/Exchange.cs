// Stands in for the game server, which is not rebuilt: the exchange, the players' market (module 2
// of the mall, MallProtoHeader 174 / s2c_mall 216; ExchangeClientProtocol: 1 publish, 2 revoke,
// 3 buy, 7 query the commodities, 8 the role's own stalls, 10 the role's trades, 11 what publishing an item takes,
// 12 open one more stall). A
// role puts an item of its bag on sale at a unit price within the range around the kind's price
// (the item leaves the bag); another role buys it: the buyer pays, gets the item, and the seller is
// paid the price less the tax (at once when in the world, else in its money). A revoke gives an
// unsold commodity back. The kinds traded and their categories are those of the client's
// exchangecommodities.txt; everything is paid in money (eCurrencyType 3). Pets and the publicity: ExchangePublicity.cs; favourites (4, 5): ExchangeFavourite.cs.
using System;
using System.Collections.Generic;

/// <summary>A commodity on sale: its seller, the item's kind and count, the unit price.</summary>
partial class ExchangeLot
{
    static int sNext;
    public int Id = ++sNext;
    public Role Seller;
    public ItemKind Kind;
    public int Count, Price;
}

partial class World
{
    public readonly List<ExchangeLot> ExchangeLots = new List<ExchangeLot>();
    /// <summary>The trades made, each a commodity as it was bought (its count the count bought) with its buyer and tax.</summary>
    public readonly List<(ExchangeLot Lot, Role Buyer, int Tax)> ExchangeTrades = new List<(ExchangeLot, Role, int)>();
}

partial class Role
{
    /// <summary>The exchange stalls opened beyond the first ones.</summary>
    public int ExchangeBoxesOpened;
}

partial class Game
{
    const byte ExchangeModule = 2;
    const byte ExchangePublish = 1, ExchangeRevoke = 2, ExchangeBuy = 3, ExchangeQuery = 7, ExchangeSelf = 8, ExchangePublishInfo = 11, ExchangeOpenBox = 12, ExchangeTransactions = 10;
    const int ExchangeOk = 0, ExchangeRefused = 1;
    // eExchangeBuyType of the query: the equipment tab, a category of the table.
    const int BuyTypeEquipment = 3, BuyTypeCustom = 4;
    const int CommodityValid = 2;
    const int ExchangeCurrency = 3, ExchangeStalls = 4, ExchangeMaxStalls = 8, ExchangeBoxCost = 100, ExchangePageSize = 8;
    const int ExchangeValidSeconds = 86400;
    const float ExchangeLower = 0.5f, ExchangeUpper = 1f, ExchangeTax = 0.1f;

    /// <summary>The kinds the exchange trades, by item index, with their category (0: the equipment tab).</summary>
    static readonly Dictionary<(byte, ushort, ushort, byte), int> ExchangeKinds = new Dictionary<(byte, ushort, ushort, byte), int>
    {
        { (22, 1, 1, 1), 11 },
        { (17, 1, 1, 1), 12 },
        { (1, 1, 1, 1), 0 },
    };

    int Stalls { get { return ExchangeStalls + mRole.ExchangeBoxesOpened; } }

    static bool Traded(ItemKind k, out int category)
    {
        return ExchangeKinds.TryGetValue((k.Genre, k.Detail, k.Particular, k.Level), out category);
    }

    /// <summary>ExchangeMgr.ToServerCommodityType: genre &lt;&lt; 48 | detail &lt;&lt; 32 | particular &lt;&lt; 16 | level.</summary>
    static long ServerType(ItemKind k)
    {
        return ((long)k.Genre << 48) | ((long)k.Detail << 32) | ((long)k.Particular << 16) | k.Level;
    }

    /// <summary>A Commodity message: the item as a VIEWITEMINFO (id, genre, detail, particular, level, count).</summary>
    PbWriter CommodityMessage(ExchangeLot lot)
    {
        if (lot.Pet != null)
            return new PbWriter().Int(1, lot.Id).Int(2, lot.Pet.Template).Int(3, lot.Price).Int(4, ExchangeCurrency).Int(5, LotStatus(lot)).Int(6, lot.FavouredBy.Contains(mRole) ? 1 : 0).Int(7, lot.FavouredBy.Count)
                .Int(8, LotTimeLeft(lot)).Int(9, ExchangePetType).Bytes(10, PetView(lot.Pet)).Int(11, 1).Str(12, lot.Seller.Name).Int(13, lot.Seller.Faction).Int(14, 0).Int(15, lot.Seller.Level);
        byte[] view = new PacketWriter(0).UInt((uint)lot.Id).Byte(lot.Kind.Genre).UShort(lot.Kind.Detail)
            .UShort(lot.Kind.Particular).Byte(lot.Kind.Level).UShort((ushort)lot.Count).ToArray();
        return new PbWriter().Int(1, lot.Id).Int(2, ServerType(lot.Kind)).Int(3, lot.Price).Int(4, ExchangeCurrency)
            .Int(5, CommodityValid).Int(6, lot.FavouredBy.Contains(mRole) ? 1 : 0).Int(7, lot.FavouredBy.Count).Int(8, ExchangeValidSeconds).Int(9, 0).Bytes(10, view[1..]).Int(11, 0)
            .Str(12, lot.Seller.Name).Int(13, lot.Seller.Faction).Int(14, 0).Int(15, lot.Seller.Level);
    }

    void Exchange(byte message, byte[] raw)
    {
        switch (message)
        {
            case ExchangePublishInfo:
            {
                // Id 1 (the bag item), type 2. The answer: the reference price and its range, tax, stalls free, time, fee, the same kind on sale.
                var body = new PbMessage(raw);
                if (body.Int(2) == ExchangePetType)
                {
                    ExchangePetInfo(body.Int(1));
                    return;
                }
                BagItem item = mRole.FindItem((uint)body.Int(1));
                if (item == null || !Traded(item.Kind, out _))
                    return;
                var info = new PbWriter().Int(1, item.Id).Int(2, body.Int(2)).Int(3, Math.Max(1, item.Kind.Price)).Int(4, ExchangeCurrency)
                    .Float(5, ExchangeLower).Float(6, ExchangeUpper).Float(7, ExchangeTax).Int(8, ExchangeCurrency)
                    .Int(9, Stalls - mWorld.ExchangeLots.FindAll(l => l.Seller == mRole).Count).Int(10, ExchangeValidSeconds)
                    .Int(11, 0).Int(12, 0).Int(13, ExchangeCurrency);
                foreach (ExchangeLot lot in mWorld.ExchangeLots.FindAll(l => l.Kind == item.Kind))
                    info.Msg(14, CommodityMessage(lot));
                SendMall(ExchangeModule, message, info);
                break;
            }
            case ExchangePublish:
            {
                // Id 1, type 2, unit price 3, count 4.
                var body = new PbMessage(raw);
                BagItem item = mRole.FindItem((uint)body.Int(1));
                int price = body.Int(3), count = body.Int(4);
                if (body.Int(2) == ExchangePetType)
                {
                    ExchangePublishPet(body.Int(1), price, count);
                    return;
                }
                int reference = item == null ? 0 : Math.Max(1, item.Kind.Price);
                bool ok = item != null && Traded(item.Kind, out _) && item.Room == RoomBag && count > 0 && count <= item.Count
                    && price >= Math.Max(1, (int)(reference * (1 - ExchangeLower))) && price <= (int)(reference * (1 + ExchangeUpper))
                    && mWorld.ExchangeLots.FindAll(l => l.Seller == mRole).Count < Stalls;
                ItemKind kind = item?.Kind;
                if (ok && TakeItem(item.Id, count))
                    mWorld.ExchangeLots.Add(new ExchangeLot { Seller = mRole, Kind = kind, Count = count, Price = price });
                else
                    ok = false;
                Console.WriteLine("[game] '{0}' puts {1} x{2} on the exchange at {3}: {4}", mRole.Name, kind?.Name, count, price, ok ? "on sale" : "refused");
                SendMall(ExchangeModule, message, new PbWriter().Int(1, ok ? ExchangeOk : ExchangeRefused));
                break;
            }
            case ExchangeRevoke:
            {
                ExchangeLot lot = mWorld.ExchangeLots.Find(l => l.Id == new PbMessage(raw).Int(1) && l.Seller == mRole);
                if (lot?.Pet != null)
                    GivePet(lot.Pet);
                bool ok = lot != null && (lot.Pet != null || GiveItem(lot.Kind.Genre, lot.Kind.Detail, lot.Kind.Particular, lot.Kind.Level, lot.Count));
                if (ok)
                    mWorld.ExchangeLots.Remove(lot);
                Console.WriteLine("[game] '{0}' takes commodity {1} off the exchange: {2}", mRole.Name, lot?.Id, ok ? "back in the bag" : "refused");
                SendMall(ExchangeModule, message, new PbWriter().Int(1, ok ? ExchangeOk : ExchangeRefused));
                break;
            }
            case ExchangeBuy:
            {
                // Commodity 1, count 2. A role does not buy its own; the price is paid before the item is given, and given back when it can't be.
                var body = new PbMessage(raw);
                int count = body.Int(2);
                ExchangeLot lot = mWorld.ExchangeLots.Find(l => l.Id == body.Int(1));
                bool ok = lot != null && lot.Seller != mRole && LotStatus(lot) == CommodityValid && count > 0 && count <= lot.Count && ChangeMoney(-lot.Price * count);
                if (ok && lot.Pet != null)
                    GivePet(lot.Pet);
                else if (ok && !GiveItem(lot.Kind.Genre, lot.Kind.Detail, lot.Kind.Particular, lot.Kind.Level, count))
                {
                    ChangeMoney(lot.Price * count);
                    ok = false;
                }
                if (ok)
                {
                    lot.Count -= count;
                    if (lot.Count == 0)
                        mWorld.ExchangeLots.Remove(lot);
                    int tax = (int)(lot.Price * count * ExchangeTax), pay = lot.Price * count - tax;
                    mWorld.ExchangeTrades.Add((new ExchangeLot { Seller = lot.Seller, Kind = lot.Kind, Pet = lot.Pet, Count = count, Price = lot.Price }, mRole, tax));
                    Game seller = mWorld.FindOnline(lot.Seller.Name);
                    if (seller != null)
                        seller.ChangeMoney(pay);
                    else
                        lot.Seller.Money += pay;
                }
                Console.WriteLine("[game] '{0}' buys commodity {1} x{2} on the exchange: {3}", mRole.Name, lot?.Id, count, ok ? "bought" : "refused");
                SendMall(ExchangeModule, message, new PbWriter().Int(1, ok ? ExchangeOk : ExchangeRefused).Int(2, 0));
                break;
            }
            case ExchangeQuery:
            {
                // Category 1, sub category 2, status 3, kind 4, option 5, sort 6 (1 lower price first, 2 upper; then 16 less
                // time left first, 32 more), page 7, the options 8 (a pet's: QueryCommodityOptionsPet).
                var body = new PbMessage(raw);
                int category = body.Int(1), sub = body.Int(2), status = body.Int(3), sort = body.Int(6), page = Math.Max(1, body.Int(7));
                long kind = body.Long(4);
                var list = mWorld.ExchangeLots.FindAll(l => LotStatus(l) == status && (category == BuyTypeAttention ? l.FavouredBy.Contains(mRole) : category == BuyTypePet ? PetMatches(l, kind, body.Msg(8))
                    : l.Kind != null && Traded(l.Kind, out int c) && (category == BuyTypeCustom ? c == sub : category == BuyTypeEquipment && l.Kind.Equip)
                    && (kind == 0 || ServerType(l.Kind) == kind)));
                list.Sort((a, b) =>
                {
                    int byPrice = (sort & 2) != 0 ? b.Price - a.Price : (sort & 1) != 0 ? a.Price - b.Price : 0;
                    return byPrice != 0 ? byPrice : (sort & 32) != 0 ? LotTimeLeft(b) - LotTimeLeft(a) : LotTimeLeft(a) - LotTimeLeft(b);
                });
                int maxPage = Math.Max(1, (list.Count + ExchangePageSize - 1) / ExchangePageSize);
                var answer = new PbWriter().Int(1, ExchangeOk).Int(2, category).Int(3, sub).Int(4, status).Int(5, kind).Int(6, body.Int(5))
                    .Int(7, sort).Int(8, page).Int(9, maxPage);
                for (int i = (page - 1) * ExchangePageSize; i < list.Count && i < page * ExchangePageSize; i++)
                    answer.Msg(11, CommodityMessage(list[i]));
                SendMall(ExchangeModule, message, answer);
                break;
            }
            case ExchangeSelf:
            {
                var answer = new PbWriter().Int(1, ExchangeOk);
                foreach (ExchangeLot lot in mWorld.ExchangeLots.FindAll(l => l.Seller == mRole))
                    answer.Msg(2, CommodityMessage(lot));
                SendMall(ExchangeModule, message, answer.Int(3, Stalls).Int(4, ExchangeMaxStalls).Int(5, ExchangeBoxCost).Int(6, ExchangeCurrency));
                break;
            }
            case ExchangeTransactions:
            {
                // Transaction: id 1, status 2, review time left 3, seller or not 4, seller 5, buyer 6, tax 7, its currency 8, the commodity 9.
                var answer = new PbWriter().Int(1, ExchangeOk);
                foreach (var t in mWorld.ExchangeTrades.FindAll(t => t.Lot.Seller == mRole || t.Buyer == mRole))
                    answer.Msg(2, new PbWriter().Int(1, t.Lot.Id).Int(2, 0).Int(3, 0).Int(4, t.Lot.Seller == mRole ? 1 : 0).Str(5, t.Lot.Seller.Name)
                        .Str(6, t.Buyer.Name).Int(7, t.Tax).Int(8, ExchangeCurrency).Msg(9, CommodityMessage(t.Lot)));
                SendMall(ExchangeModule, message, answer);
                break;
            }
            case ExchangeOpenBox:
            {
                // One more stall for its cost in money, up to the most there are.
                bool ok = Stalls < ExchangeMaxStalls && ChangeMoney(-ExchangeBoxCost);
                if (ok)
                    mRole.ExchangeBoxesOpened++;
                Console.WriteLine("[game] '{0}' opens an exchange stall: {1}", mRole.Name, ok ? Stalls + " open" : "refused");
                // OpenOneBoxResponse has no fields: the client asks for its stalls again.
                SendMall(ExchangeModule, message, new PbWriter());
                break;
            }
            case ExchangeFavourite:
            case ExchangeUnfavourite:
                ExchangeFavouriteOperation(message, raw);
                break;
            default:
                Console.WriteLine("[game] exchange message {0} not handled", message);
                break;
        }
    }
}
