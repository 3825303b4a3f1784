// Stands in for the game server, which is not rebuilt: equipment development. The client's
// ITEM_ENHANCE_APPLY_SYNC 125 (length, mode, equipment id, two more ids, money type, item count,
// param, then that many item ids) stars up a piece (mode 1) or sets a gem in one of its slots
// (mode 19, param slot << 4 | option, option 1 attach, the gem's id second). A change is synced
// as the piece's ITEM_SYNC 98 again, which carries its enhance level and the gem of each slot;
// ITEM_ENHANCE_RESULT_SYNC 160 (mode, 1 done or 0 refused) answers each request. Mode 20 adds the
// next rune level, synced as ITEM_STATE_SYNC 244 after the item's sync. Mode 11 (the piece taken
// off, then the worn one as the second id) hands the star, rune and gems on to the worn piece; mode 18
// refines (Refine.cs), mode 21 feeds the god ride's equipment (RideEquip.cs). The break-up
// request 126 (length, count, the ids) breaks bag equipment into what it was made of (the
// enhanceinfo row of its star, mCycleMaterials: star + 1 Iron Ore) and its gems, answered with
// ITEM_S2C_BREAKUP_RESULT_SYNC 191 (1 done, 0 when any piece could not be broken).
// DirectCompose 24 makes a gem of a higher level from the bag's lower ones (3 of a level make one).
// Mode 19 also takes a slot's gem out (option 2) and raises a bag gem (4) or a slot's gem (5) from
// the bag's gems of its kind; the slot's up button asks QuickUpgradePrice 26 (answered by GemResponse
// 110, 2) and QuickDirectCompose 25, which raises the slot's gem the same way.
using System;

partial class BagItem
{
    public byte Enhance;
    /// <summary>The rune (suit) level: 0 none, 1 general, 2 perfect.</summary>
    public byte Rune;
    public readonly ItemKind[] Gems = new ItemKind[DevelopWire.GemSlots];
}

static class DevelopWire
{
    // VIEWITEMINFO.GEM_SLOTS.
    public const int GemSlots = 4;

    /// <summary>The enhance level, the random attributes (Refine.cs), then the index of the gem of each slot (zeros for none).</summary>
    public static PacketWriter Develop(this PacketWriter w, BagItem i)
    {
        w.Byte(i.Enhance).RandAtts(i);
        foreach (ItemKind g in i.Gems)
        {
            if (g == null)
                w.Zeros(6);
            else
                w.Byte(g.Genre).UShort(g.Detail).UShort(g.Particular).Byte(g.Level);
        }
        return w;
    }
}

partial class Game
{
    const byte s2c_enhance_result = 160;
    const byte s2c_breakup_result = 191;
    // PlayerItem.ENHANCE_MODE and eGemOption.
    const byte ModeEnhance = 1;
    const byte ModeMounting = 19;
    const byte ModeSuite = 20;
    const byte ModeInherit = 11;
    const byte s2c_syncitem_state = 244;
    // ITEM_STATE.IS_SUITEQUALITY; the rows of suitecost.txt: rune level n costs n Iron Ore.
    const byte StateSuiteQuality = 1;
    const int RuneLimit = 2;
    // eGemOption: 1 attach, 2 take out, 3 open a slot (a weapon's slots are all open: refused), 4 raise a bag gem, 5 a slot's.
    const int GemAttach = 1, GemUnAttach = 2, GemBagUpgrade = 4, GemSlotUpgrade = 5;
    const byte s2c_gem = 110;
    const byte GemQuickPrice = 2;
    const byte GenreGem = 26;
    // The rows of the client's enhanceinfo.txt: a weapon's star n costs n Iron Ore and 20 * n bound
    // money and always succeeds, up to its nEnhanceLimit (meleeweapon.txt), 10; its slotNum opens 2
    // gem slots.
    const int StarLimit = 10;
    const int StarMoney = 20;
    const int WeaponGemSlots = 2;

    [Protocol(125)]
    void EnhanceApply(PacketReader p)
    {
        p.UShort();
        byte mode = p.Byte();
        uint equipId = p.UInt(), ex1 = p.UInt();
        p.UInt();
        p.Byte();
        byte count = p.Byte(), param = p.Byte();
        if (mode == ModeRide)
        {
            EnhanceRideEquip(param, p, count);
            return;
        }
        bool done;
        lock (mWorld.Lock)
        {
            BagItem equip = mRole.FindItem(equipId);
            if (mode == ModeMounting && (param & 0xF) == GemBagUpgrade)
                done = RaiseBagGem(equip);
            else if (equip == null || !equip.Kind.Equip)
                done = false;
            else if (mode == ModeEnhance)
                done = StarUp(equip);
            else if (mode == ModeSuite)
                done = AddRune(equip);
            else if (mode == ModeInherit)
                done = Inherit(equip, mRole.FindItem(ex1));
            else if (mode == ModeSuccinct)
                done = Refine(equip, mRole.FindItem(ex1), param >> 4, param & 0xF);
            else if (mode == ModeMounting && (param & 0xF) == GemAttach)
                done = AttachGem(equip, (param >> 4) - 1, mRole.FindItem(ex1));
            else if (mode == ModeMounting && (param & 0xF) == GemUnAttach)
                done = TakeGemOut(equip, (param >> 4) - 1);
            else if (mode == ModeMounting && (param & 0xF) == GemSlotUpgrade)
                done = RaiseSlotGem(equip, (param >> 4) - 1, 0);
            else
                done = false;
            if (done && equip.Kind.Equip)
                SendItem(equip, 0);
            else if (!done)
                Console.WriteLine("[game] '{0}' can't develop item {1} (mode {2})", mRole.Name, equipId, mode);
            Send(new PacketWriter(s2c_enhance_result).Byte(mode).Byte((byte)(done ? 1 : 0)));
        }
    }

    bool AddRune(BagItem equip)
    {
        int level = equip.Rune + 1;
        ItemKind ore = Kinds.Find(k => k.Name == "Iron Ore");
        if (level > RuneLimit || CountInBag(ore) < level)
            return false;
        TakeFromBag(ore, level);
        equip.Rune = (byte)level;
        return true;
    }

    /// <summary>The item's rune level (ITEM_STATE_SYNC 244: id, state, value), which ITEM_SYNC doesn't carry.</summary>
    void SendItemState(BagItem i)
    {
        if (i.Rune > 0)
            Send(new PacketWriter(s2c_syncitem_state).UInt(i.Id).Byte(StateSuiteQuality).UInt(i.Rune));
    }

    [Protocol(126)]
    void BreakUp(PacketReader p)
    {
        p.UShort();
        int count = p.Byte();
        bool done = count > 0;
        lock (mWorld.Lock)
        {
            for (int k = 0; k < count; k++)
            {
                BagItem equip = mRole.FindItem(p.UInt());
                if (equip == null || !equip.Kind.Equip || equip.Room != RoomBag)
                {
                    done = false;
                    continue;
                }
                TakeItem(equip.Id, 1);
                ItemKind ore = Kinds.Find(i => i.Name == "Iron Ore");
                GiveItem(ore.Genre, ore.Detail, ore.Particular, ore.Level, equip.Enhance + 1);
                foreach (ItemKind g in equip.Gems)
                    if (g != null)
                        GiveItem(g.Genre, g.Detail, g.Particular, g.Level, 1);
            }
            Send(new PacketWriter(s2c_breakup_result).Byte((byte)(done ? 1 : 0)));
        }
    }

    bool StarUp(BagItem equip)
    {
        int star = equip.Enhance + 1;
        ItemKind ore = Kinds.Find(k => k.Name == "Iron Ore");
        if (star > StarLimit || CountInBag(ore) < star || mRole.BindMoney < StarMoney * star)
            return false;
        TakeFromBag(ore, star);
        ChangeMoney(-StarMoney * star, Currency.BindMoney);
        equip.Enhance = (byte)star;
        return true;
    }

    /// <summary>
    /// Inherit (mode 11, the piece taken off first, the worn piece of its place second): the worn
    /// piece gets the star (up to its limit), the rune level and, in its empty slots, the gems of
    /// the other, whose own go back to none (gems with no slot free go to the bag). Free of cost.
    /// </summary>
    bool Inherit(BagItem from, BagItem to)
    {
        if (to == null || to == from || to.Room != RoomEquip || !to.Kind.Equip || to.Kind.Detail != from.Kind.Detail
            || (from.Enhance <= to.Enhance && from.Rune <= to.Rune && Array.TrueForAll(from.Gems, g => g == null)))
            return false;
        to.Enhance = Math.Max(to.Enhance, Math.Min(from.Enhance, (byte)StarLimit));
        to.Rune = Math.Max(to.Rune, from.Rune);
        for (int k = 0; k < from.Gems.Length; k++)
        {
            ItemKind g = from.Gems[k];
            if (g == null)
                continue;
            int free = Array.FindIndex(to.Gems, 0, WeaponGemSlots, e => e == null);
            if (free >= 0)
                to.Gems[free] = g;
            else
                GiveItem(g.Genre, g.Detail, g.Particular, g.Level, 1);
            from.Gems[k] = null;
        }
        Console.WriteLine("[game] '{0}' hands item {1}'s development on to item {2}: star {3}", mRole.Name, from.Id, to.Id, to.Enhance);
        from.Enhance = 0;
        from.Rune = 0;
        SendItem(to, 0);
        return true;
    }

    // gemuplevelcost.txt: a gem of level n is made of 3 of level n - 1 (so 3^(n-1) of level 1).
    const int GemsPerLevel = 3;

    /// <summary>
    /// DirectCompose 24: the target gem's particular and level, the counts of bag and shop
    /// materials, then each material (its level, or a shop's commodity id; count; price). The bag's
    /// gems named are taken and one gem of the target level given when they make it; the chamber's
    /// gems are not sold here, so a request that buys any is refused. Answered by the item syncs.
    /// </summary>
    [Protocol(24)]
    void DirectCompose(PacketReader p)
    {
        byte particular = p.Byte(), level = p.Byte();
        uint bagCount = p.UInt(), shopCount = p.UInt();
        lock (mWorld.Lock)
        {
            var take = new System.Collections.Generic.List<(ItemKind Kind, int Count)>();
            int units = 0;
            for (int k = 0; k < bagCount && units >= 0; k++)
            {
                int lvl = (int)p.UInt(), count = (int)p.UInt();
                p.Int();
                ItemKind g = Kinds.Find(x => x.Genre == GenreGem && x.Particular == particular && x.Level == lvl);
                if (g == null || lvl >= level || count <= 0 || CountInBag(g) < count)
                    units = -1;
                else
                {
                    take.Add((g, count));
                    units += count * (int)Math.Pow(GemsPerLevel, lvl - 1);
                }
            }
            ItemKind target = Kinds.Find(x => x.Genre == GenreGem && x.Particular == particular && x.Level == level);
            bool done = target != null && shopCount == 0 && units >= (int)Math.Pow(GemsPerLevel, level - 1);
            if (done)
            {
                foreach (var t in take)
                    TakeFromBag(t.Kind, t.Count);
                GiveItem(target.Genre, target.Detail, target.Particular, target.Level, 1);
            }
            Console.WriteLine("[game] '{0}' composes a level {1} gem: {2}", mRole.Name, level, done ? "made" : "refused");
        }
    }

    bool AttachGem(BagItem equip, int slot, BagItem gem)
    {
        if (slot < 0 || slot >= WeaponGemSlots || equip.Gems[slot] != null || gem == null || gem.Kind.Genre != GenreGem || gem.Room != RoomBag)
            return false;
        equip.Gems[slot] = gem.Kind;
        return TakeItem(gem.Id, 1);
    }

    /// <summary>Option 2: the slot's gem goes back to the bag.</summary>
    bool TakeGemOut(BagItem equip, int slot)
    {
        if (slot < 0 || slot >= WeaponGemSlots || equip.Gems[slot] == null)
            return false;
        ItemKind g = equip.Gems[slot];
        equip.Gems[slot] = null;
        GiveItem(g.Genre, g.Detail, g.Particular, g.Level, 1);
        return true;
    }

    /// <summary>The gem of the next level, null past the last of gem.txt.</summary>
    static ItemKind NextGem(ItemKind g)
    {
        return g == null || g.Genre != GenreGem ? null : Kinds.Find(x => x.Genre == GenreGem && x.Particular == g.Particular && x.Level == g.Level + 1);
    }

    /// <summary>Option 4: GemsPerLevel gems of the bag gem's kind (itself among them) make one of the next level.</summary>
    bool RaiseBagGem(BagItem gem)
    {
        ItemKind next = gem == null || gem.Room != RoomBag ? null : NextGem(gem.Kind);
        if (next == null || CountInBag(gem.Kind) < GemsPerLevel)
            return false;
        TakeFromBag(gem.Kind, GemsPerLevel);
        GiveItem(next.Genre, next.Detail, next.Particular, next.Level, 1);
        Console.WriteLine("[game] '{0}' raises a bag gem to level {1}", mRole.Name, next.Level);
        return true;
    }

    /// <summary>Option 5 and QuickDirectCompose: the slot's gem and GemsPerLevel - 1 of its kind from the bag make it one of the
    /// next level; refused when the client would buy any (missing > 0), as the chamber's gems are not sold here.</summary>
    bool RaiseSlotGem(BagItem equip, int slot, int missing)
    {
        ItemKind g = slot < 0 || slot >= WeaponGemSlots ? null : equip.Gems[slot], next = NextGem(g);
        if (next == null || missing > 0 || CountInBag(g) < GemsPerLevel - 1)
            return false;
        TakeFromBag(g, GemsPerLevel - 1);
        equip.Gems[slot] = next;
        Console.WriteLine("[game] '{0}' raises the gem of item {1}'s slot {2} to level {3}", mRole.Name, equip.Id, slot + 1, next.Level);
        return true;
    }

    BagItem WornAt(int equipPos)
    {
        return mRole.Items.Find(i => i.Room == RoomEquip && i.X == equipPos && i.Kind.Equip);
    }

    /// <summary>QuickUpgradePrice 26 (equipment place, slot from 0): the price of one gem of the slot's kind (GemResponse 110, 2:
    /// genre, detail, particular, price).</summary>
    [Protocol(26)]
    void QuickUpgradePrice(PacketReader p)
    {
        int equipPos = p.Int(), slot = p.Int();
        lock (mWorld.Lock)
        {
            BagItem equip = WornAt(equipPos);
            ItemKind g = equip == null || slot < 0 || slot >= WeaponGemSlots ? null : equip.Gems[slot];
            if (g == null)
            {
                Console.WriteLine("[game] '{0}' asks a gem price of place {1} slot {2}: no gem", mRole.Name, equipPos, slot);
                return;
            }
            Send(PacketWriter.Sized(s2c_gem, new PacketWriter(GemQuickPrice).Int(g.Genre).Int(g.Detail).Int(g.Particular).Int(g.Price)));
        }
    }

    /// <summary>QuickDirectCompose 25 (equipment place, slot from 0, gems missing, price): the slot's gem raised (RaiseSlotGem),
    /// answered by the piece's sync and 160 as mode 19 (done or refused).</summary>
    [Protocol(25)]
    void QuickDirectCompose(PacketReader p)
    {
        int equipPos = p.Int(), slot = p.Int(), missing = p.Int();
        p.Int();
        lock (mWorld.Lock)
        {
            BagItem equip = WornAt(equipPos);
            bool done = equip != null && RaiseSlotGem(equip, slot, missing);
            if (done)
                SendItem(equip, 0);
            else
                Console.WriteLine("[game] '{0}' quick-composes the gem of place {1} slot {2}: refused", mRole.Name, equipPos, slot);
            Send(new PacketWriter(s2c_enhance_result).Byte(ModeMounting).Byte((byte)(done ? 1 : 0)));
        }
    }

    int CountInBag(ItemKind kind)
    {
        int have = 0;
        foreach (BagItem i in mRole.Items)
            if (i.Kind == kind && i.Room == RoomBag)
                have += i.Count;
        return have;
    }

    /// <summary>Takes count items of a kind from the bag's stacks, as many as each holds.</summary>
    void TakeFromBag(ItemKind kind, int count)
    {
        foreach (BagItem i in mRole.Items.FindAll(i => i.Kind == kind && i.Room == RoomBag))
        {
            int take = Math.Min(count, i.Count);
            if (take > 0)
                TakeItem(i.Id, take);
            count -= take;
        }
    }
}
