// Stands in for the game server, which is not rebuilt: the mall (MallProtoHeader 174 from the
// client, s2c_mall 216 to it: its size, the module, the message id, then a protocol-buffer message,
// written and read here over the Google.Protobuf package's coded streams). Module 1 is the chamber
// (ChamberManager: 1 price page, 2 price list, 3 buy, 4 sell), whose commodities are the rows of
// the client's commodities.txt at their set prices, paid in money. Module 2 is the exchange
// (Exchange.cs).
using System.Collections.Generic;
using System.IO;
using Google.Protobuf;

/// <summary>A protocol-buffer message read into its fields: each field number with its values (varints as long, the rest as bytes).</summary>
class PbMessage
{
    readonly Dictionary<int, List<object>> mFields = new Dictionary<int, List<object>>();

    public PbMessage(byte[] data)
    {
        var s = new CodedInputStream(data);
        uint tag;
        while ((tag = s.ReadTag()) != 0)
        {
            int field = WireFormat.GetTagFieldNumber(tag);
            if (!mFields.ContainsKey(field)) mFields[field] = new List<object>();
            switch (WireFormat.GetTagWireType(tag))
            {
                case WireFormat.WireType.Varint: mFields[field].Add(s.ReadInt64()); break;
                case WireFormat.WireType.LengthDelimited: mFields[field].Add(s.ReadBytes().ToByteArray()); break;
                case WireFormat.WireType.Fixed32: mFields[field].Add((long)s.ReadFixed32()); break;
                case WireFormat.WireType.Fixed64: mFields[field].Add((long)s.ReadFixed64()); break;
                default: s.SkipLastField(); break;
            }
        }
    }

    public int Int(int field) { return mFields.TryGetValue(field, out var v) ? (int)(long)v[0] : 0; }
    public long Long(int field) { return mFields.TryGetValue(field, out var v) ? (long)v[0] : 0; }
    public string Str(int field) { return mFields.TryGetValue(field, out var v) ? System.Text.Encoding.UTF8.GetString((byte[])v[0]) : ""; }
    public PbMessage Msg(int field) { return new PbMessage(mFields.TryGetValue(field, out var v) ? (byte[])v[0] : new byte[0]); }

    /// <summary>The values of a repeated integer field, packed or not.</summary>
    public List<int> Ints(int field)
    {
        var list = new List<int>();
        if (mFields.TryGetValue(field, out var v))
            foreach (object o in v)
                if (o is long l) list.Add((int)l);
                else
                {
                    var s = new CodedInputStream((byte[])o);
                    while (!s.IsAtEnd) list.Add(s.ReadInt32());
                }
        return list;
    }
}

/// <summary>Writes a protocol-buffer message field by field.</summary>
class PbWriter
{
    readonly MemoryStream mBody = new MemoryStream();
    readonly CodedOutputStream mOut;

    public PbWriter() { mOut = new CodedOutputStream(mBody); }

    public PbWriter Int(int field, long v) { mOut.WriteTag(field, WireFormat.WireType.Varint); mOut.WriteInt64(v); return this; }
    public PbWriter Bytes(int field, byte[] v) { mOut.WriteTag(field, WireFormat.WireType.LengthDelimited); mOut.WriteBytes(ByteString.CopyFrom(v)); return this; }
    public PbWriter Float(int field, float v) { mOut.WriteTag(field, WireFormat.WireType.Fixed32); mOut.WriteFloat(v); return this; }
    public PbWriter Str(int field, string v) { mOut.WriteTag(field, WireFormat.WireType.LengthDelimited); mOut.WriteString(v ?? ""); return this; }
    public PbWriter Msg(int field, PbWriter v) { return Bytes(field, v.ToArray()); }
    public byte[] ToArray() { mOut.Flush(); return mBody.ToArray(); }
}

/// <summary>A commodity of the chamber: a row of the client's commodities.txt.</summary>
class Commodity
{
    public int Id, Major, Minor, Price, Stack = 1;
    public byte Genre, Level = 1;
    public ushort Detail, Particular;
}

partial class Game
{
    const byte c2s_mall = 174;
    const byte s2c_mall = 216;
    const byte ChamberModule = 1;
    // ChamberManager's message ids.
    const byte ChamberPricePage = 1, ChamberPriceList = 2, ChamberBuy = 3, ChamberSell = 4;
    // BuyResponse.BuyResult and SellResponse.SellResult.
    const int BuySucceed = 0, BuyCurrencyInsufficient = 2, BuyPackageFull = 3, BuyPriceChanged = 4, BuyCountInvalid = 8;
    const int SellSucceed = 1, SellInvalidItem = 2, SellPriceChanged = 3, SellStackInsufficient = 7;
    /// <summary>A daily limit of -1: no limit.</summary>
    const int NoDailyLimit = -1;

    public static readonly List<Commodity> Commodities = new List<Commodity>
    {
        new Commodity { Id = 1001, Major = 1, Genre = 17, Detail = 1, Particular = 1, Price = 20 },
        new Commodity { Id = 1002, Major = 1, Genre = 17, Detail = 1, Particular = 2, Price = 80 },
        new Commodity { Id = 1003, Major = 2, Genre = 1, Detail = 1, Particular = 2, Price = 300 },
    };

    public void SendMall(byte module, byte message, PbWriter body)
    {
        byte[] b = body.ToArray();
        Send(new PacketWriter(s2c_mall).UShort((ushort)(b.Length + 4)).Byte(module).Byte(message).Bytes(b));
    }

    [Protocol(c2s_mall)]
    void Mall(PacketReader p)
    {
        int size = p.UShort();
        byte module = p.Byte();
        byte message = p.Byte();
        byte[] raw = p.Bytes(size - 4);
        lock (mWorld.Lock)
        {
            if (module == ChamberModule)
                Chamber(message, new PbMessage(raw));
            else if (module == ExchangeModule)
                Exchange(message, raw);
            else
                System.Console.WriteLine("[game] mall module {0} message {1} not handled", module, message);
        }
    }

    static PbWriter PriceInfo(Commodity c)
    {
        return new PbWriter().Int(1, c.Id).Int(2, c.Price).Int(3, NoDailyLimit);
    }

    void Chamber(byte message, PbMessage body)
    {
        switch (message)
        {
            case ChamberPricePage:
            {
                // PricePageRequest: major 1, minor 2, last commodity id 3, max count 4, page 5.
                int major = body.Int(1), minor = body.Int(2), last = body.Int(3), max = body.Int(4);
                var page = new PbWriter();
                var list = Commodities.FindAll(c => c.Major == major && c.Minor == minor);
                int start = last == 0 ? 0 : list.FindIndex(c => c.Id == last) + 1;
                for (int i = start; i < list.Count && i < start + max; i++)
                    page.Msg(1, PriceInfo(list[i]));
                SendMall(ChamberModule, ChamberPricePage, page.Int(2, major).Int(3, minor).Int(4, body.Int(5)));
                break;
            }
            case ChamberPriceList:
            {
                var prices = new PbWriter();
                foreach (int id in body.Ints(1))
                {
                    Commodity c = Commodities.Find(x => x.Id == id);
                    if (c != null) prices.Msg(1, PriceInfo(c));
                }
                SendMall(ChamberModule, ChamberPriceList, prices);
                break;
            }
            case ChamberBuy:
            {
                // BuyRequest: commodity 1, price 2, stacks 3. The answer: commodity 1, result 2, price 3, the client's price 4 and stacks 5.
                int id = body.Int(1), price = body.Int(2), count = body.Int(3);
                Commodity c = Commodities.Find(x => x.Id == id);
                int result = c == null || count <= 0 ? BuyCountInvalid
                    : price != c.Price ? BuyPriceChanged
                    : mRole.Money < c.Price * count ? BuyCurrencyInsufficient
                    : !GiveItem(c.Genre, c.Detail, c.Particular, c.Level, c.Stack * count) ? BuyPackageFull
                    : BuySucceed;
                if (result == BuySucceed)
                    ChangeMoney(-c.Price * count);
                System.Console.WriteLine("[game] '{0}' buys {1} x{2} in the chamber: result {3}", mRole.Name, id, count, result);
                SendMall(ChamberModule, ChamberBuy, new PbWriter().Int(1, id).Int(2, result).Int(3, c == null ? 0 : c.Price).Int(4, price).Int(5, count));
                break;
            }
            case ChamberSell:
            {
                // SellRequest: commodity 1, price 3, stacks 4. The answer: commodity 1, result 3, price 4, the client's price 5 and stacks 6.
                int id = body.Int(1), price = body.Int(3), count = body.Int(4);
                Commodity c = Commodities.Find(x => x.Id == id);
                BagItem item = c == null ? null : mRole.Items.Find(i => i.Room == RoomBag && i.Kind.Is(c.Genre, c.Detail, c.Particular, c.Level));
                int result = item == null || count <= 0 ? SellInvalidItem
                    : price != c.Price ? SellPriceChanged
                    : !TakeItem(item.Id, c.Stack * count) ? SellStackInsufficient
                    : SellSucceed;
                if (result == SellSucceed)
                    ChangeMoney(c.Price * count);
                System.Console.WriteLine("[game] '{0}' sells {1} x{2} to the chamber: result {3}", mRole.Name, id, count, result);
                SendMall(ChamberModule, ChamberSell, new PbWriter().Int(1, id).Int(3, result).Int(4, c == null ? 0 : c.Price).Int(5, price).Int(6, count));
                break;
            }
        }
    }
}
