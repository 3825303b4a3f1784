// Stands in for the game server's souls (not rebuilt): the Weapon Soul item (17,38,1,1) feeds
// soul 1, the client's ghostegg row (a weapon soul of WeaponSoulMaxLevel levels). Using the item
// (UseItem 29, from the soul window's use button) raises the soul a level, synced as the task value
// 3174/1 (GhostSoulManager.GhostSoulTaskGroup, the soul's id), and takes the item; at the top level
// the use is refused. The level is synced at log-in.
using System;

partial class Role
{
    public int WeaponSoulLevel;
}

partial class Game
{
    const uint WeaponSoulTask = (3174u << 16) | 1;
    const int WeaponSoulMaxLevel = 5;

    static bool IsSoulItem(ItemKind k)
    {
        return k.Is(17, 38, 1, 1);
    }

    void UseSoulItem(BagItem i)
    {
        // The level syncs before the item goes: the soul window redraws on the bag's change.
        bool raised = mRole.WeaponSoulLevel < WeaponSoulMaxLevel;
        if (raised)
        {
            mRole.WeaponSoulLevel++;
            SyncWeaponSoul();
            TakeItem(i.Id, 1);
        }
        Console.WriteLine("[game] '{0}' feeds the weapon soul: {1}, level {2}", mRole.Name, raised ? "raised" : "refused", mRole.WeaponSoulLevel);
        Send(new PacketWriter(s2c_useitem_result).Byte((byte)(raised ? 1 : 0)).Int(0));
    }

    /// <summary>The role's weapon soul level (task value 3174/1), at log-in and when it rises.</summary>
    void SyncWeaponSoul()
    {
        if (mRole.WeaponSoulLevel > 0)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(WeaponSoulTask).Int(mRole.WeaponSoulLevel));
    }
}
