// Stands in for the game server, which is not rebuilt: the role's requests about its items, as
// the client's UseItem (room, x, y, count, target npc), ItemSwitch (pick room, x, y, drop room,
// x, y), ItemSwitchs and DealWithStackItems (a count, then that many switches) and
// PLAYER_SELL_ITEM_SYNC (id, count) and RoomSize (room, count) write them. The answers are
// SwitchItemResult 126 (success, pick and drop cells), UseItemResult 141 (result, cooldown type),
// RoomSizeRest 127 (room, rows opened; again for each room a batch of switches sorted), the item
// syncs of Bag.cs and s2c_switchitem_end 142 (no body) once a batch of switches is done.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>Till when each item cooldown type cools down.</summary>
    public readonly Dictionary<int, DateTime> CoolDowns = new Dictionary<int, DateTime>();
}

partial class Game
{
    // cdtype.txt: cooldown type 1 lasts 54 server frames (18 a second).
    const int CDSeconds = 3;
    const byte s2c_switchitem = 126;
    const byte s2c_useitem_result = 141;
    const byte s2c_switchitem_end = 142;
    const byte s2c_roomresize = 127;
    // A row of the bag (at most 10) or of the depot (at most 17) costs 5 Iron Ore, or 10 gold coins
    // for each one missing (the rows of the client's bagextend.txt).
    const int RowOre = 5;
    const int GoldPerOre = 10;
    // The equipment room's cell of a weapon (ItemManager.GetEquipPos: detail types 1 and 2).
    const byte EquipWeaponCell = 0;

    [Protocol(29)]
    void UseItem(PacketReader p)
    {
        byte room = p.Byte(), x = p.Byte(), y = p.Byte(), count = p.Byte();
        lock (mWorld.Lock)
        {
            BagItem i = mRole.ItemAt(room, x, y);
            bool usable = i != null && room == RoomBag && mRole.Level >= i.Kind.ReqLevel && (i.Kind.Equip || i.Kind.Genre == 17);
            if (!usable)
            {
                Console.WriteLine("[game] '{0}' can't use the item at {1} ({2},{3})", mRole.Name, room, x, y);
                Send(new PacketWriter(s2c_useitem_result).Byte(0).Int(0));
            }
            else if (i.Kind.Equip)
                Switch(room, x, y, RoomEquip, i.Kind.Detail <= 2 ? EquipWeaponCell : (byte)(i.Kind.Detail - 2), 0, true);
            else if (IsWelfareItem(i.Kind))
                UseWelfareItem(i);
            else if (IsDraught(i.Kind))
                UseDraught(i);
            else if (IsTreasureMap(i.Kind))
                UseTreasureMap(i);
            else if (IsSoulItem(i.Kind))
                UseSoulItem(i);
            else if (i.Kind.Life > 0)
                UsePotion(i);
            else
            {
                TakeItem(i.Id, Math.Max(1, Math.Min((int)count, (int)i.Count)));
                Send(new PacketWriter(s2c_useitem_result).Byte(1).Int(0));
            }
        }
    }

    /// <summary>A potion: one goes, the role gets its life back (at most its whole life, NPC_NORMAL_SYNC 80) and the answer names its
    /// cooldown type; refused while that type cools down (CDSeconds, the client's cdtype.txt).</summary>
    void UsePotion(BagItem i)
    {
        DateTime until;
        if (mRole.CoolDowns.TryGetValue(i.Kind.CDType, out until) && until > DateTime.UtcNow)
        {
            Console.WriteLine("[game] '{0}' drinks a {1}: cooling down", mRole.Name, i.Kind.Name);
            Send(new PacketWriter(s2c_useitem_result).Byte(0).Int(i.Kind.CDType));
            return;
        }
        mRole.CoolDowns[i.Kind.CDType] = DateTime.UtcNow.AddSeconds(CDSeconds);
        TakeItem(i.Id, 1);
        mRole.Life = Math.Min(mRole.MaxLife, Math.Max(0, mRole.Life) + i.Kind.Life);
        Console.WriteLine("[game] '{0}' drinks a {1}: life {2}", mRole.Name, i.Kind.Name, mRole.Life);
        Send(NormalSync(mRole.Id, mRole.X, mRole.Y, mRole.Camp, mRole.Life, mRole.MaxLife));
        Send(new PacketWriter(s2c_useitem_result).Byte(1).Int(i.Kind.CDType));
    }

    [Protocol(27)]
    void ItemSwitch(PacketReader p)
    {
        Switch(p.Byte(), p.Byte(), p.Byte(), p.Byte(), p.Byte(), p.Byte(), true);
    }

    /// <summary>Sorting: the client moved the items itself, the server follows, then ends the batch;
    /// each room sorted is told its size again (RoomSizeRest), which redraws it.</summary>
    [Protocol(35)]
    void ItemSwitchs(PacketReader p)
    {
        int n = p.Byte();
        var rooms = new System.Collections.Generic.SortedSet<byte>();
        for (int k = 0; k < n; k++)
        {
            byte room = p.Byte();
            rooms.Add(room);
            Switch(room, p.Byte(), p.Byte(), p.Byte(), p.Byte(), p.Byte(), false);
        }
        foreach (byte room in rooms)
            if (room == RoomBag || room == RoomDepot)
                Send(new PacketWriter(s2c_roomresize).Int(room).Int(room == RoomBag ? mRole.BagExtend : mRole.DepotExtend));
        Send(new PacketWriter(s2c_switchitem_end));
    }

    /// <summary>Merging stacks: each picked stack goes onto the dropped one as far as it holds.</summary>
    [Protocol(31)]
    void StackItems(PacketReader p)
    {
        int n = p.Byte();
        lock (mWorld.Lock)
            for (int k = 0; k < n; k++)
            {
                BagItem from = mRole.ItemAt(p.Byte(), p.Byte(), p.Byte());
                BagItem to = mRole.ItemAt(p.Byte(), p.Byte(), p.Byte());
                if (from == null || to == null || from == to || from.Kind != to.Kind)
                    continue;
                int moved = Math.Min(from.Count, to.Kind.StackMax - to.Count);
                if (moved <= 0)
                    continue;
                to.Count += (ushort)moved;
                Send(new PacketWriter(s2c_itemcountsync).UInt(to.Id).UShort(to.Count).Byte(0));
                TakeItem(from.Id, moved);
            }
    }

    [Protocol(97)]
    void SellItem(PacketReader p)
    {
        uint id = p.UInt();
        ushort count = p.UShort();
        lock (mWorld.Lock)
        {
            BagItem i = mRole.FindItem(id);
            if (i == null || i.Room != RoomBag || i.Kind.Price <= 0 || !TakeItem(id, count))
            {
                Console.WriteLine("[game] '{0}' can't sell {1} of item {2}", mRole.Name, count, id);
                return;
            }
            ChangeMoney(i.Kind.Price * count, Currency.BindMoney);
        }
    }

    /// <summary>Opens one more row of the bag (room 2) or the depot (room 3), paid in ore and gold.</summary>
    [Protocol(28)]
    void RoomSize(PacketReader p)
    {
        int room = p.Int();
        lock (mWorld.Lock)
        {
            bool bag = room == RoomBag;
            if ((!bag && room != RoomDepot) || (bag ? mRole.BagExtend >= 10 : mRole.DepotExtend >= 17))
                return;
            ItemKind ore = Kinds.Find(k => k.Name == "Iron Ore");
            int have = 0;
            foreach (BagItem i in mRole.Items)
                if (i.Kind == ore && i.Room == RoomBag)
                    have += i.Count;
            int fromOre = Math.Min(have, RowOre);
            if (!ChangeMoney(-(RowOre - fromOre) * GoldPerOre, Currency.Gold))
            {
                Console.WriteLine("[game] '{0}' can't pay for a row", mRole.Name);
                return;
            }
            foreach (BagItem i in mRole.Items.FindAll(i => i.Kind == ore && i.Room == RoomBag))
            {
                int take = Math.Min(fromOre, i.Count);
                if (take > 0) TakeItem(i.Id, take);
                fromOre -= take;
            }
            int rows = bag ? ++mRole.BagExtend : ++mRole.DepotExtend;
            Send(new PacketWriter(s2c_roomresize).Int(room).Int(rows));
        }
    }

    /// <summary>
    /// Moves the item of one cell to another (swapping with what lies there); the bag, the depot and
    /// the equipment room only, and only equipment into the equipment room.
    /// </summary>
    void Switch(byte pickRoom, byte pickX, byte pickY, byte dropRoom, byte dropX, byte dropY, bool answer)
    {
        lock (mWorld.Lock)
        {
            BagItem picked = mRole.ItemAt(pickRoom, pickX, pickY);
            BagItem dropped = mRole.ItemAt(dropRoom, dropX, dropY);
            bool ok = picked != null && RoomTakes(dropRoom, picked) && (dropped == null || RoomTakes(pickRoom, dropped));
            if (ok)
            {
                picked.Room = dropRoom; picked.X = dropX; picked.Y = dropY;
                if (dropped != null)
                {
                    dropped.Room = pickRoom; dropped.X = pickX; dropped.Y = pickY;
                }
            }
            if (answer)
                Send(new PacketWriter(s2c_switchitem).Byte((byte)(ok ? 1 : 0)).Byte(pickRoom).Byte(pickX).Byte(pickY).Byte(dropRoom).Byte(dropX).Byte(dropY));
            if (ok && (pickRoom == RoomEquip || dropRoom == RoomEquip))
                SyncFightPower();
        }
    }

    bool RoomTakes(byte room, BagItem item)
    {
        return room == RoomBag || room == RoomDepot || (room == RoomEquip && item.Kind.Equip && mRole.Level >= item.Kind.ReqLevel);
    }
}
