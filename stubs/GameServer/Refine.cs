// Stands in for the game server, which is not rebuilt: refining equipment. The client's
// ITEM_ENHANCE_APPLY_SYNC 125 mode 18 (the material piece as the equipment id, the worn piece as
// the second id, param equipRow << 4 | materialRow, both from 1) moves the material's random
// attribute of that row into that row of the worn piece (the row after its last adds one), for the
// bound money the client's succinctinfo.txt gives (50 a level of the attribute). Both pieces are
// synced (ITEM_SYNC 98 carries the random attributes after the enhance level) and 160 answers.
using System.Collections.Generic;

/// <summary>One random attribute of a piece: MAGIC_ATTRIB type, level, active, value.</summary>
class RandAtt
{
    public ushort Type;
    public byte Level;
    public bool Active = true;
    public int Value;
}

partial class BagItem
{
    List<RandAtt> mRandAtts;
    /// <summary>The piece's random attributes, the rows of its kind when it is made.</summary>
    public List<RandAtt> RandAtts { get { return mRandAtts ??= Game.RandAttRows(Kind); } }
}

static class RefineWire
{
    // Item.RAND_ATT_BYTES: 6 rows of 8 bytes.
    const int Slots = 6;

    /// <summary>The count of random attributes, then each (type, level, active, value), zeros for the rest.</summary>
    public static PacketWriter RandAtts(this PacketWriter w, BagItem i)
    {
        w.Byte((byte)i.RandAtts.Count);
        for (int k = 0; k < Slots; k++)
        {
            if (k < i.RandAtts.Count)
                w.UShort(i.RandAtts[k].Type).Byte(i.RandAtts[k].Level).Byte((byte)(i.RandAtts[k].Active ? 1 : 0)).Int(i.RandAtts[k].Value);
            else
                w.Zeros(8);
        }
        return w;
    }
}

partial class Game
{
    const byte ModeSuccinct = 18;
    // MAGIC_ATTRIB.magic_armordefense_v and magic_staminamax_v.
    const ushort AttArmor = 1;
    const ushort AttStaminaMax = 30;
    // meleeweapon.txt's nRANumLimit; succinctinfo.txt: an attribute of level n costs 50 * n.
    const int RandAttLimit = 3;
    const int RefineMoney = 50;

    /// <summary>The random attributes a new piece of a kind comes with.</summary>
    public static List<RandAtt> RandAttRows(ItemKind kind)
    {
        var rows = new List<RandAtt>();
        if (kind.Name == "Iron Sword")
            rows.Add(new RandAtt { Type = AttStaminaMax, Level = 1, Value = 20 });
        else if (kind.Name == "Steel Blade")
        {
            rows.Add(new RandAtt { Type = AttArmor, Level = 2, Value = 15 });
            rows.Add(new RandAtt { Type = AttStaminaMax, Level = 1, Value = 20 });
        }
        return rows;
    }

    bool Refine(BagItem material, BagItem worn, int wornRow, int materialRow)
    {
        if (worn == null || worn == material || worn.Room != RoomEquip || material.Room != RoomBag || worn.Kind.Genre != material.Kind.Genre
            || worn.Kind.Detail != material.Kind.Detail || materialRow < 1 || materialRow > material.RandAtts.Count
            || wornRow < 1 || wornRow > System.Math.Min(worn.RandAtts.Count + 1, RandAttLimit))
            return false;
        RandAtt att = material.RandAtts[materialRow - 1];
        if (!ChangeMoney(-RefineMoney * att.Level, Currency.BindMoney))
            return false;
        material.RandAtts.RemoveAt(materialRow - 1);
        if (wornRow > worn.RandAtts.Count)
            worn.RandAtts.Add(att);
        else
            worn.RandAtts[wornRow - 1] = att;
        System.Console.WriteLine("[game] '{0}' refines item {1}: attribute {2} level {3} from item {4} in row {5}", mRole.Name, worn.Id, att.Type, att.Level, material.Id, wornRow);
        SendItem(worn, 0);
        return true;
    }
}
