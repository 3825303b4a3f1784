// Stands in for the game server, which is not rebuilt: the auction house (s2c_auction 233 both
// ways: its size, the command (AUCTION_PROTO_TYPE), then the command's fields). The world keeps one
// lot of each good of the client's auction_good.txt, open for its duration; a bid must pass the
// lot's current price (or reach its base price when no one has bid), holds the bidder's money and
// gives the money of the bid it beats back; a buy-out pays the buy-now price, gives the item and
// puts a new lot of that good up, of which every role in the world is told (S2C_NEW).
using System;
using System.Collections.Generic;

/// <summary>A good of the auction house: a row of the client's auction_good.txt.</summary>
class AuctionGood
{
    public int Id, Kind, Count, Duration, BasePrice, OneTimePrice;
    public byte Genre, Level = 1, Currency = 3;
    public ushort Detail, Particular;
}

/// <summary>A lot put up: its good, guid, times (server seconds), and its best bid and bidder.</summary>
class AuctionLot
{
    static int sNext;
    public AuctionGood Good;
    public string Guid = "lot" + ++sNext;
    public long ShowTime, SellTime;
    public int CompetePrice;
    public Role Competer;
}

partial class World
{
    public readonly List<AuctionLot> Lots = new List<AuctionLot>();
}

partial class Game
{
    const byte s2c_auction = 233;
    // AUCTION_PROTO_TYPE.
    const byte AuctionGetList = 1, AuctionCompete = 2, AuctionOneTime = 3, AuctionList = 4, AuctionResult = 5, AuctionNew = 6;
    // byResult: refused, the bid is the best one, bought out.
    const byte AuctionRefused = 0, AuctionCompeteOk = 1, AuctionOneTimeOk = 2;
    /// <summary>The zone every lot is in (the filter's first group).</summary>
    const byte AuctionZone = 0;
    const int GuidSize = 39, NameSize = 32;

    public static readonly List<AuctionGood> AuctionGoods = new List<AuctionGood>
    {
        new AuctionGood { Id = 1, Kind = 1, Genre = 17, Detail = 1, Particular = 2, Count = 1, Duration = 3600, BasePrice = 50, OneTimePrice = 200 },
        new AuctionGood { Id = 2, Kind = 2, Genre = 22, Detail = 1, Particular = 1, Count = 10, Duration = 3600, BasePrice = 20, OneTimePrice = 100 },
    };

    static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

    AuctionLot PutUp(AuctionGood good)
    {
        var lot = new AuctionLot { Good = good, ShowTime = Now, SellTime = Now + good.Duration };
        mWorld.Lots.Add(lot);
        return lot;
    }

    /// <summary>The command (a writer begun with it) under the auction id and its size.</summary>
    static PacketWriter AuctionPacket(PacketWriter command)
    {
        return PacketWriter.Sized(s2c_auction, command);
    }

    /// <summary>byFlag of a lot for this role: 0 no bid, 2 its own bid, 1 another's.</summary>
    byte LotFlag(AuctionLot lot) { return (byte)(lot.Competer == null ? 0 : lot.Competer == mRole ? 2 : 1); }

    [Protocol(s2c_auction)]
    void Auction(PacketReader p)
    {
        p.UShort();
        byte cmd = p.Byte();
        lock (mWorld.Lock)
        {
            if (mWorld.Lots.Count == 0)
                foreach (AuctionGood g in AuctionGoods)
                    PutUp(g);
            mWorld.Lots.RemoveAll(l => l.SellTime <= Now);
            if (cmd == AuctionGetList)
            {
                byte zone = p.Byte(), kind = p.Byte(), want = p.Byte();
                var lots = mWorld.Lots.FindAll(l => zone == AuctionZone && l.Good.Kind == kind);
                if (lots.Count > want) lots.RemoveRange(want, lots.Count - want);
                var w = new PacketWriter(AuctionList).Byte(zone).Byte(kind).Byte((byte)lots.Count);
                foreach (AuctionLot l in lots)
                    w.Int(l.Good.Id).FixedString(l.Guid, GuidSize).Int(-1).Int((int)l.ShowTime).Int((int)l.SellTime).Byte(l.Good.Currency).Byte(LotFlag(l))
                        .Int(l.Good.BasePrice).Int(l.CompetePrice).FixedString(l.Competer == null ? "" : l.Competer.Name, NameSize);
                Send(AuctionPacket(w));
                return;
            }
            string guid = p.FixedString(GuidSize);
            int price = cmd == AuctionCompete ? p.Int() : 0;
            AuctionLot lot = mWorld.Lots.Find(l => l.Guid == guid);
            byte result = AuctionRefused;
            if (lot != null && cmd == AuctionCompete && price >= lot.Good.BasePrice && price > lot.CompetePrice && lot.Competer != mRole && ChangeMoney(-price))
            {
                Refund(lot);
                lot.CompetePrice = price;
                lot.Competer = mRole;
                result = AuctionCompeteOk;
            }
            else if (lot != null && cmd == AuctionOneTime && ChangeMoney(-lot.Good.OneTimePrice))
            {
                Refund(lot);
                mWorld.Lots.Remove(lot);
                AuctionGood g = lot.Good;
                GiveItem(g.Genre, g.Detail, g.Particular, g.Level, g.Count);
                result = AuctionOneTimeOk;
                PutUp(g);
                foreach (Game other in mWorld.Online)
                    other.Send(AuctionPacket(new PacketWriter(AuctionNew).Byte(AuctionZone).Byte((byte)g.Kind)));
            }
            Console.WriteLine("[game] '{0}' {1} lot {2} at {3}: result {4}", mRole.Name, cmd == AuctionCompete ? "bids on" : "buys out", guid, price, result);
            Send(AuctionPacket(new PacketWriter(AuctionResult).Byte(result).FixedString(guid, GuidSize).Int(-1)
                .Int(lot == null ? 0 : lot.CompetePrice).Byte(lot == null ? (byte)0 : LotFlag(lot))));
        }
    }

    /// <summary>The money of the lot's best bid goes back to its bidder.</summary>
    void Refund(AuctionLot lot)
    {
        if (lot.Competer == null) return;
        Game bidder = mWorld.Online.Find(g => g.Role == lot.Competer);
        if (bidder != null) bidder.ChangeMoney(lot.CompetePrice);
        else lot.Competer.Money += lot.CompetePrice;
    }
}
