// Stands in for the game server, which is not rebuilt: the durability of equipment and its repair.
// A piece of equipment has 100 durability; each hit the role lands wears its worn weapon by 1. The
// client's ITEM_REPAIR 11 (item id, mode) repairs a worn piece below its maximum for the bound money of
// the client's repairequip.txt (10 for a level-1 piece); ITEM_DURABILITY_CHANGE 154 (id, current,
// maximum) tells the client a piece's durability, with its ITEM_SYNC and on each change.
using System;

partial class BagItem
{
    public int Durability = Game.MaxDurability;
}

partial class Game
{
    const byte s2c_itemdurabilitychange = 154;
    const byte C2S_ITEM_REPAIR = 11;
    public const int MaxDurability = 100;
    const int RepairCost = 10;

    void SendDurability(BagItem i)
    {
        if (i.Kind.Equip)
            Send(new PacketWriter(s2c_itemdurabilitychange).UInt(i.Id).Int(i.Durability).Int(MaxDurability));
    }

    /// <summary>A hit the role lands wears its worn weapon by 1.</summary>
    void WearWeapon()
    {
        lock (mWorld.Lock)
        {
            BagItem weapon = mRole.Items.Find(i => i.Room == RoomEquip && i.Kind.Genre == 1);
            if (weapon == null || weapon.Durability <= 0)
                return;
            weapon.Durability--;
            SendDurability(weapon);
        }
    }

    [Protocol(C2S_ITEM_REPAIR)]
    void Repair(PacketReader p)
    {
        uint id = p.UInt();
        p.Byte();
        lock (mWorld.Lock)
        {
            BagItem i = mRole.FindItem(id);
            if (i == null || i.Room != RoomEquip || !i.Kind.Equip || i.Durability >= MaxDurability)
            {
                Console.WriteLine("[game] '{0}' repairs item {1}: nothing to repair", mRole.Name, id);
                return;
            }
            if (!ChangeMoney(-RepairCost, Currency.BindMoney))
            {
                Console.WriteLine("[game] '{0}' repairs item {1}: too little bound money", mRole.Name, id);
                return;
            }
            i.Durability = MaxDurability;
            Console.WriteLine("[game] '{0}' repairs item {1}: durability {2}", mRole.Name, id, i.Durability);
            SendDurability(i);
        }
    }
}
