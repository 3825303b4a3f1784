// Stands in for the game server, which is not rebuilt: the role's items and money. A new role is
// given a potion, a weapon, a stack of material and of gems, and money, synced (ITEM_SYNC 98) when it enters the world
// with its money (task value 164). The layouts follow the client's ITEM_SYNC (view: id, genre,
// detail, particular, level, count; way, room, x, y; the enhance level and gems of Develop.cs), ITEM_COUNT_SYNC 165 (id, count, way),
// ID_PROTO 99 (id), PLAYER_TASKVALUE_SYNC 164 (task id, value) and ITEM_JBCOIN_SYC 101 (change,
// total). Other jobs give and take items and money through GiveItem, TakeItem and ChangeMoney.
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>One kind of item the server knows (the rows of the client's item tables it gives).</summary>
class ItemKind
{
    public byte Genre;
    public ushort Detail;
    public ushort Particular;
    public byte Level;
    public string Name;
    public int Price;
    public ushort StackMax = 1;
    public ushort ReqLevel;
    /// <summary>A potion's life restored (medicine.txt's aryExtParam) and its cooldown type (nCDType).</summary>
    public int Life, CDType;
    /// <summary>Only made or bought (a synthesized gem, the rename token), never in a new role's bag.</summary>
    public bool Made;
    public bool Equip { get { return Genre >= 1 && Genre <= 6; } }

    public bool Is(byte genre, ushort detail, ushort particular, byte level)
    {
        return Genre == genre && Detail == detail && Particular == particular && Level == level;
    }
}

/// <summary>One item a role owns: its kind, count and cell (room, x, y).</summary>
partial class BagItem
{
    static int sNextId;

    public readonly uint Id = (uint)Interlocked.Increment(ref sNextId);
    public ItemKind Kind;
    public ushort Count;
    public byte Room;
    public byte X;
    public byte Y;
}

/// <summary>The role's money: gold coins (101), or the low half of the task value (GameDefine.TASKVALUE_*, MakeInt(n, 2025)) the client reads it from.</summary>
enum Currency { Gold = 0, BindCoin = 1, BindMoney = 3, Money = 4 }

partial class Role
{
    public readonly List<BagItem> Items = new List<BagItem>();
    /// <summary>Money (GameDefine.TASKVALUE_MONEY), bound money (TASKVALUE_BINDMONEY, what selling to the npc gives) and gold coins (101).</summary>
    public int Money;
    public int BindMoney;
    public int Gold;
    /// <summary>Bound coins (GameDefine.TASKVALUE_BINDCOIN, 綁元).</summary>
    public int BindCoin;
    /// <summary>The rows of the bag and of the depot opened beyond the first ones (RoomSize 28).</summary>
    public int BagExtend;
    public int DepotExtend;
    public bool BagGiven;

    public BagItem FindItem(uint id) { return Items.Find(i => i.Id == id); }
    public BagItem ItemAt(byte room, byte x, byte y) { return Items.Find(i => i.Room == room && i.X == x && i.Y == y); }
}

partial class Game
{
    // To the client.
    const byte s2c_syncitem = 98;
    const byte s2c_removeitem = 99;
    const byte s2c_syncjbcoin = 101;
    const byte s2c_syncplayertaskvalue = 164;
    const byte s2c_itemcountsync = 165;
    // PlayerItem.KE_ADD_ITEM_WAY: born (a new role's items), bought, by script.
    public const byte WayBorn = 20;
    public const byte WayBuy = 2;
    // ITEM_ROOM: equipment, main bag (5 wide, its first 20 rows open) and depot (5 wide, 3 rows open),
    // each with the rows the role opened.
    public const byte RoomEquip = 0;
    public const byte RoomBag = 2;
    public const byte RoomDepot = 3;
    const int BagWidth = 5;
    const int BagOpenRows = 20;
    const int DepotOpenRows = 3;
    // GameDefine.MakeInt(n, 2025) is n | 2025 << 16.
    const uint TaskValueGroup = 2025u << 16;
    const int StartMoney = 1000;

    /// <summary>The item kinds the server gives (each a row of the client's item tables).</summary>
    public static readonly List<ItemKind> Kinds = new List<ItemKind>
    {
        new ItemKind { Genre = 17, Detail = 1, Particular = 1, Level = 1, Name = "Small Potion", Price = 10, StackMax = 99, Life = 100, CDType = 1 },
        new ItemKind { Genre = 1, Detail = 1, Particular = 1, Level = 1, Name = "Iron Sword", Price = 100 },
        new ItemKind { Genre = 22, Detail = 1, Particular = 1, Level = 1, Name = "Iron Ore", Price = 5, StackMax = 999 },
        new ItemKind { Genre = 17, Detail = 1, Particular = 2, Level = 1, Name = "Great Potion", Price = 50, StackMax = 99, ReqLevel = 50, Life = 1000, CDType = 1 },
        new ItemKind { Genre = 1, Detail = 1, Particular = 2, Level = 1, Name = "Steel Blade", Price = 300, ReqLevel = 50 },
        new ItemKind { Genre = 26, Detail = 1, Particular = 1, Level = 1, Name = "Red Gem", Price = 20, StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 5, Particular = 1, Level = 1, Name = "Weal Box", StackMax = 99 },
        new ItemKind { Genre = 26, Detail = 1, Particular = 1, Level = 2, Name = "Red Gem (level 2)", Price = 60, StackMax = 99, Made = true },
        new ItemKind { Genre = 17, Detail = 6, Particular = 1, Level = 1, Name = "Lock Box", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 7, Particular = 1, Level = 1, Name = "Treasure Map", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 8, Particular = 1, Level = 1, Name = "Golden Hammer", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 37, Particular = 1, Level = 1, Name = "Love Knot", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 35, Particular = 1, Level = 1, Name = "God Equipment Stone", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 36, Particular = 1, Level = 1, Name = "Mount Stone", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 38, Particular = 1, Level = 1, Name = "Weapon Soul", StackMax = 99 },
        new ItemKind { Genre = 1, Detail = 30, Particular = 1, Level = 1, Name = "Saddle", Price = 50 },
        new ItemKind { Genre = 18, Detail = 207, Particular = 1, Level = 1, Name = "Rename Token", Price = 50, StackMax = 99, Made = true },
        new ItemKind { Genre = 17, Detail = 64, Particular = 1, Level = 1, Name = "Pet Flag", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 64, Particular = 2, Level = 1, Name = "Pet Flag (level 2)", StackMax = 99, Made = true },
        new ItemKind { Genre = 17, Detail = 64, Particular = 3, Level = 1, Name = "Pet Weapon Stone", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 64, Particular = 4, Level = 1, Name = "Pet Flag (type 2)", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 64, Particular = 5, Level = 1, Name = "Pet Flag (type 2, level 2)", StackMax = 99, Made = true },
        new ItemKind { Genre = 17, Detail = 64, Particular = 6, Level = 1, Name = "Pet Flag (type 3)", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 64, Particular = 7, Level = 1, Name = "Pet Flag (type 3, level 2)", StackMax = 99, Made = true },
        new ItemKind { Genre = 17, Detail = 64, Particular = 8, Level = 1, Name = "Pet Flag (type 4)", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 64, Particular = 9, Level = 1, Name = "Pet Flag (type 4, level 2)", StackMax = 99, Made = true },
        new ItemKind { Genre = 17, Detail = 64, Particular = 10, Level = 1, Name = "Pet Flag (type 5)", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 64, Particular = 11, Level = 1, Name = "Pet Flag (type 5, level 2)", StackMax = 99, Made = true },
        new ItemKind { Genre = 17, Detail = 963, Particular = 1, Level = 1, Name = "Claw Book", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 963, Particular = 2, Level = 1, Name = "Roar Book", StackMax = 99, Made = true },
        new ItemKind { Genre = 17, Detail = 963, Particular = 3, Level = 1, Name = "Aptitude Pill", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 963, Particular = 4, Level = 1, Name = "Refresh Stone", StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 65, Particular = 1, Level = 1, Name = "Repair Kit", Price = 10, StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 66, Particular = 1, Level = 1, Name = "Swordsman Card Chip", Price = 5, StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 67, Particular = 1, Level = 1, Name = "Soul Egg", Price = 5, StackMax = 99 },
        new ItemKind { Genre = 17, Detail = 68, Particular = 1, Level = 1, Name = "Map Piece", Price = 5, StackMax = 99 },
    };

    public static ItemKind FindKind(byte genre, ushort detail, ushort particular, byte level)
    {
        return Kinds.Find(k => k.Is(genre, detail, particular, level)) ?? Array.Find(Draughts, d => d.Kind.Is(genre, detail, particular, level)).Kind;
    }

    /// <summary>A new role's items, then every item and the money of the role, at its entry.</summary>
    void SyncBag()
    {
        lock (mWorld.Lock)
        {
            if (!mRole.BagGiven)
            {
                mRole.BagGiven = true;
                mRole.Money = StartMoney;
                mRole.BindMoney = StartMoney;
                foreach (ItemKind k in Kinds.FindAll(k => !k.Made))
                    Place(k, (ushort)(k.StackMax > 1 ? 5 : 1), RoomBag);
            }
            foreach (BagItem i in mRole.Items)
                SendItem(i, WayBorn);
            SendMoney(Currency.Money, mRole.Money);
            SendMoney(Currency.BindMoney, mRole.BindMoney);
            SendMoney(Currency.BindCoin, mRole.BindCoin);
            Send(new PacketWriter(s2c_syncjbcoin).Int(0).Int(mRole.Gold));
        }
    }

    /// <summary>A first free cell of the room, or false when it is full.</summary>
    bool FreeCell(byte room, out byte x, out byte y)
    {
        int rows = room == RoomDepot ? DepotOpenRows + mRole.DepotExtend : BagOpenRows + mRole.BagExtend;
        for (int cy = 0; cy < rows; cy++)
            for (int cx = 0; cx < BagWidth; cx++)
                if (mRole.ItemAt(room, (byte)cx, (byte)cy) == null)
                {
                    x = (byte)cx; y = (byte)cy;
                    return true;
                }
        x = y = 0;
        return false;
    }

    BagItem Place(ItemKind kind, ushort count, byte room)
    {
        if (!FreeCell(room, out byte x, out byte y))
            return null;
        var item = new BagItem { Kind = kind, Count = count, Room = room, X = x, Y = y };
        mRole.Items.Add(item);
        return item;
    }

    void SendItem(BagItem i, byte way)
    {
        ItemKind k = i.Kind;
        Send(new PacketWriter(s2c_syncitem).UInt(i.Id).Byte(k.Genre).UShort(k.Detail).UShort(k.Particular).Byte(k.Level)
            .UShort(i.Count).Byte(way).Byte(i.Room).Byte(i.X).Byte(i.Y).Develop(i));
        SendItemState(i);
        SendDurability(i);
    }

    void SendMoney(Currency c, int value)
    {
        Send(new PacketWriter(s2c_syncplayertaskvalue).UInt((uint)c | TaskValueGroup).Int(value));
    }

    /// <summary>
    /// Gives the role count items of a kind: onto its stacks first, the rest in free bag cells.
    /// False (and nothing given) when the kind is unknown or the bag has no room for them.
    /// </summary>
    public bool GiveItem(byte genre, ushort detail, ushort particular, byte level, int count, byte way = WayBuy)
    {
        lock (mWorld.Lock)
        {
            ItemKind kind = FindKind(genre, detail, particular, level);
            if (kind == null || count <= 0)
                return false;
            int room = 0;
            foreach (BagItem i in mRole.Items)
                if (i.Kind == kind && i.Room == RoomBag)
                    room += kind.StackMax - i.Count;
            for (int cy = 0; cy < BagOpenRows + mRole.BagExtend; cy++)
                for (int cx = 0; cx < BagWidth; cx++)
                    if (mRole.ItemAt(RoomBag, (byte)cx, (byte)cy) == null)
                        room += kind.StackMax;
            if (room < count)
                return false;
            foreach (BagItem i in mRole.Items)
                if (count > 0 && i.Kind == kind && i.Room == RoomBag && i.Count < kind.StackMax)
                {
                    int add = Math.Min(count, kind.StackMax - i.Count);
                    i.Count += (ushort)add;
                    count -= add;
                    Send(new PacketWriter(s2c_itemcountsync).UInt(i.Id).UShort(i.Count).Byte(way));
                }
            while (count > 0)
            {
                int n = Math.Min(count, kind.StackMax);
                SendItem(Place(kind, (ushort)n, RoomBag), way);
                count -= n;
            }
            return true;
        }
    }

    /// <summary>Takes count of the role's item: its count goes down, or it goes. False when it has fewer.</summary>
    public bool TakeItem(uint id, int count, byte way = 0)
    {
        lock (mWorld.Lock)
        {
            BagItem i = mRole.FindItem(id);
            if (i == null || count <= 0 || i.Count < count)
                return false;
            i.Count -= (ushort)count;
            if (i.Count > 0)
                Send(new PacketWriter(s2c_itemcountsync).UInt(i.Id).UShort(i.Count).Byte(way));
            else
            {
                mRole.Items.Remove(i);
                Send(new PacketWriter(s2c_removeitem).UInt(i.Id));
            }
            return true;
        }
    }

    /// <summary>Changes the role's money (or gold coins) by delta; false, and no change, when it would fall below 0.</summary>
    public bool ChangeMoney(int delta, bool gold = false)
    {
        return ChangeMoney(delta, gold ? Currency.Gold : Currency.Money);
    }

    /// <summary>Changes the role's money of that kind by delta; false, and no change, when it would fall below 0.</summary>
    public bool ChangeMoney(int delta, Currency c)
    {
        lock (mWorld.Lock)
        {
            ref int have = ref (c == Currency.Gold ? ref mRole.Gold : ref (c == Currency.BindMoney ? ref mRole.BindMoney : ref (c == Currency.BindCoin ? ref mRole.BindCoin : ref mRole.Money)));
            if (have + delta < 0)
                return false;
            have += delta;
            if (c == Currency.Gold)
                Send(new PacketWriter(s2c_syncjbcoin).Int(delta).Int(have));
            else
                SendMoney(c, have);
            return true;
        }
    }
}
