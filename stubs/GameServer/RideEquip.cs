// Stands in for the game server's god ride equipment (not rebuilt): the god ride window's equipment
// tab (UIGodRideEquipment) feeds bag pieces of a slot's kind to the slot with ITEM_ENHANCE_APPLY_SYNC
// 125, mode 21 (emENHANCE_MODE_RIDE), param the slot's equipment position (19 saddle, 20 foot, 21
// head, 22 body: the pieces' detail types 30 to 33), then the pieces' ids. Each piece is taken and
// gives the exp its recycle value names (the client's horse row: the Saddle's StuffMaterial, Iron Ore,
// 1); a level takes as much exp as its number (the client's godrideequip rows: levels 1 to 3, the third
// once the god ride is at level 2). The slot's level and exp sync as task values 2113/36+k and
// 2113/40+k (GodRideManager's LvlTaskId and ExpTaskId), and ITEM_ENHANCE_RESULT_SYNC 160 (mode, 1 done
// or 0 refused) answers; a request without a piece of the slot's kind, or past its level, is refused.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The god ride equipment slots' levels and exp, by equipment position.</summary>
    public readonly Dictionary<int, (int Level, int Exp)> RideEquip = new Dictionary<int, (int, int)>();
}

partial class Game
{
    const byte ModeRide = 21;
    const int RideEquipFirstPos = 19, RideEquipSlots = 4, RideEquipFirstDetail = 30, RideEquipMaxLevel = 3;
    const int RideEquipPieceExp = 1, RideEquipLevel3Ride = 2;

    void EnhanceRideEquip(int pos, PacketReader p, int count)
    {
        var ids = new List<uint>();
        for (int i = 0; i < count; i++)
            ids.Add(p.UInt());
        int slot = pos - RideEquipFirstPos;
        bool done = false;
        lock (mWorld.Lock)
        {
            mRole.RideEquip.TryGetValue(pos, out var equip);
            var pieces = ids.ConvertAll(id => mRole.FindItem(id)).FindAll(i => i != null && i.Room == RoomBag && i.Kind.Genre == 1 && i.Kind.Detail == RideEquipFirstDetail + slot);
            bool gated = equip.Level + 1 == RideEquipMaxLevel && mRole.GodRideLevel < RideEquipLevel3Ride;
            if (slot >= 0 && slot < RideEquipSlots && pieces.Count > 0 && equip.Level < RideEquipMaxLevel && !gated)
            {
                foreach (BagItem piece in pieces)
                    TakeItem(piece.Id, 1);
                equip.Exp += pieces.Count * RideEquipPieceExp;
                while (equip.Level < RideEquipMaxLevel && equip.Exp >= equip.Level + 1)
                    equip.Exp -= ++equip.Level;
                mRole.RideEquip[pos] = equip;
                SyncRideEquip(pos);
                done = true;
            }
        }
        Console.WriteLine("[game] ride equipment {0} of '{1}': {2}", pos, mRole.Name, done ? "level " + mRole.RideEquip[pos].Level + ", exp " + mRole.RideEquip[pos].Exp : "refused");
        Send(new PacketWriter(s2c_enhance_result).Byte(ModeRide).Byte((byte)(done ? 1 : 0)));
    }

    /// <summary>A slot's level and exp (task values 2113/36+k, 2113/40+k), also at log-in.</summary>
    void SyncRideEquip(int pos)
    {
        mRole.RideEquip.TryGetValue(pos, out var equip);
        uint slot = (uint)(pos - RideEquipFirstPos);
        Send(new PacketWriter(s2c_syncplayertaskvalue).UInt((2113u << 16) | (36 + slot)).Int(equip.Level));
        Send(new PacketWriter(s2c_syncplayertaskvalue).UInt((2113u << 16) | (40 + slot)).Int(equip.Exp));
    }
}
