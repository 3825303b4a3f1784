// Stands in for the game server's skins of limited time (not rebuilt): a skin whose row gives a
// TimeOut (days) and a TimeExpendStuff (the client's wbweapon row 301 青鋒劍: 7 days, 1 Small Potion)
// is activated for that many days; the renewal (wardrobe request 5, emWARDROBE_SYNC_TIMEOUT, of the
// tab's ContinueTimeTip) takes the item and adds the days to the later of now and the time-out. The
// time-out is sent as WARDROBE_PROTOCOL_TIMEOUT (time-out type 0, the absolute time in seconds)
// after the activation, after each renewal and at log-in; a renewal without the item is refused.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The time-outs of the wardrobe pieces of limited time, by wardrobe type and id.</summary>
    public readonly Dictionary<(byte, uint), uint> WardrobeTimeouts = new Dictionary<(byte, uint), uint>();
}

partial class Game
{
    const byte WardrobeWeapon = 3, WardrobeTimeout = 5;
    static readonly Dictionary<(byte, uint), (int Days, string Item, int Count)> SkinTimes = new Dictionary<(byte, uint), (int, string, int)>
    {
        [(WardrobeWeapon, 301)] = (7, "Small Potion", 1),
    };

    /// <summary>A piece of limited time just activated: its time-out, days from now.</summary>
    void StartSkinTime((byte, uint) key)
    {
        if (SkinTimes.TryGetValue(key, out var time))
            mRole.WardrobeTimeouts[key] = (uint)DateTimeOffset.UtcNow.AddDays(time.Days).ToUnixTimeSeconds();
    }

    /// <summary>Renews a piece of limited time for its item: false when it has none or the bag lacks it.</summary>
    bool RenewSkin((byte, uint) key)
    {
        if (!SkinTimes.TryGetValue(key, out var time) || !mRole.WardrobeTimeouts.TryGetValue(key, out uint timeout))
            return false;
        BagItem item = mRole.Items.Find(i => i.Kind.Name == time.Item && i.Room == RoomBag && i.Count >= time.Count);
        if (item == null || !TakeItem(item.Id, time.Count))
            return false;
        long from = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), timeout);
        mRole.WardrobeTimeouts[key] = (uint)(from + time.Days * 86400L);
        return true;
    }

    /// <summary>The time-out sync of a piece (WARDROBE_PROTOCOL_TIMEOUT), or null for a piece without one.</summary>
    PacketWriter SkinTimeout((byte, uint) key)
    {
        return mRole.WardrobeTimeouts.TryGetValue(key, out uint timeout)
            ? PlayerExtendReply(PlayerS2CWardrobe).Byte(WardrobeTimeout).Byte(key.Item1).UInt(key.Item2).Byte(0).UInt(timeout) : null;
    }
}
