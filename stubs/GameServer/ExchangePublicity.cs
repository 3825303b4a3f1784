// Stands in for the game server, which is not rebuilt: the exchange's pets and its publicity. A pet of
// the role (not summoned, not in its battle queue; a kind of the client's exchangecommodities.txt,
// Type 1) is put on sale one at a time (ExchangeClientProtocol 11 and 1 with type 1) at a unit price
// around ExchangePetPrice in money, and leaves the role. A pet is a valuable commodity: it is first in
// its publicity (eCommodityStatus Public) for ExchangePublicitySeconds, then on sale (Valid); a
// revoke gives it back, a buy hands it to the buyer. The publicity page and the special search query
// (7) the pets of a status with QueryCommodityOptionsPet: the template (0 any), series (-1 any), the
// least number of extra skills (-1 any) and a level, whose ten levels (1—10, 11—20, ...) the pet's
// level is in (0 any).
using System;
using System.Linq;

partial class ExchangeLot
{
    public Role.Pet Pet;
    /// <summary>When the commodity's publicity ends and it is on sale (a plain item's is at once).</summary>
    public DateTime OnSale;
}

partial class World
{
    /// <summary>The console's `sale ROLE`: the role's commodities in their publicity go on sale, as when their hour is over.</summary>
    public bool EndPublicity(string name)
    {
        Role seller = FindRole(name);
        if (seller == null) return false;
        lock (Lock)
            foreach (ExchangeLot lot in ExchangeLots.FindAll(l => l.Seller == seller && l.OnSale > DateTime.UtcNow))
                lot.OnSale = DateTime.UtcNow;
        return true;
    }
}

partial class Game
{
    const int BuyTypePet = 2, CommodityPublic = 1, ExchangePetType = 1;
    const int ExchangePetPrice = 1000, ExchangePublicitySeconds = 3600;
    /// <summary>The series of the stand-in's pets (PetTable, PetData).</summary>
    const byte ExchangePetSeries = 1;

    static int LotStatus(ExchangeLot lot)
    {
        return DateTime.UtcNow < lot.OnSale ? CommodityPublic : CommodityValid;
    }

    /// <summary>The seconds the commodity's status lasts: its publicity's rest, or its time on sale.</summary>
    static int LotTimeLeft(ExchangeLot lot)
    {
        return LotStatus(lot) == CommodityPublic ? (int)Math.Ceiling((lot.OnSale - DateTime.UtcNow).TotalSeconds) : ExchangeValidSeconds;
    }

    /// <summary>PlayerPets.PetViewItem: template, level, exp, life, grow, 6 aptitudes and their limits, 4 potencies and
    /// their finals, the number of extra skills, exchange forbidden time, fight power, series, the name, the skills.</summary>
    static byte[] PetView(Role.Pet pet)
    {
        byte[] name = System.Text.Encoding.UTF8.GetBytes(PetNames[pet.Template - 1]);
        int[] skills = pet.Skills.Where(s => s > 0).ToArray();
        PacketWriter w = new PacketWriter(0).UInt((uint)pet.Template).UShort((ushort)pet.Level).Int(0).Int(pet.Life)
            .UShort((PetGrowLower + PetGrowUpper) / 2);
        foreach (int aptitude in pet.Aptitudes.Concat(pet.AptitudesUL).Concat(pet.Potency).Concat(pet.Potency.Select(p => PetBasePotency + p)))
            w.UShort((ushort)aptitude);
        w.Byte((byte)skills.Length).Int(0).Int(PetFightPower).Byte(ExchangePetSeries).Byte((byte)name.Length).Bytes(name);
        foreach (int skill in skills)
            w.Int(skill);
        return w.ToArray()[1..];
    }

    /// <summary>Whether a pet on the exchange meets the special search's conditions (QueryCommodityOptionsPet).</summary>
    static bool PetMatches(ExchangeLot lot, long template, PbMessage options)
    {
        int series = options.Int(3), skills = options.Int(4), level = options.Int(5);
        return lot.Pet != null && (template == 0 || lot.Pet.Template == template) && (series == -1 || series == ExchangePetSeries)
            && (skills == -1 || lot.Pet.Skills.Count(s => s > 0) >= skills) && (level == 0 || (lot.Pet.Level - 1) / 10 == (level - 1) / 10);
    }

    /// <summary>The role's pet that may be put on sale, else null.</summary>
    Role.Pet SellablePet(int id)
    {
        return mRole.Pets.TryGetValue(id, out Role.Pet pet) && !pet.Summoned && Array.IndexOf(mRole.PetBattleQueue, id) < 0 ? pet : null;
    }

    /// <summary>Publish info (11) for a pet: its reference price and range, tax, stalls free, time, and the same kind on sale.</summary>
    void ExchangePetInfo(int id)
    {
        Role.Pet pet;
        lock (mWorld.Lock)
            pet = SellablePet(id);
        if (pet == null)
            return;
        var info = new PbWriter().Int(1, id).Int(2, ExchangePetType).Int(3, ExchangePetPrice).Int(4, ExchangeCurrency)
            .Float(5, ExchangeLower).Float(6, ExchangeUpper).Float(7, ExchangeTax).Int(8, ExchangeCurrency)
            .Int(9, Stalls - mWorld.ExchangeLots.FindAll(l => l.Seller == mRole).Count).Int(10, ExchangeValidSeconds)
            .Int(11, 1).Int(12, 0).Int(13, ExchangeCurrency);
        foreach (ExchangeLot lot in mWorld.ExchangeLots.FindAll(l => l.Pet != null && l.Pet.Template == pet.Template))
            info.Msg(14, CommodityMessage(lot));
        SendMall(ExchangeModule, ExchangePublishInfo, info);
    }

    /// <summary>Publish (1) of a pet: one, at a price in the range; it leaves the role (PET_PROTOCOL_DEL) and is in its publicity.</summary>
    void ExchangePublishPet(int id, int price, int count)
    {
        bool ok;
        lock (mWorld.Lock)
        {
            Role.Pet pet = SellablePet(id);
            ok = pet != null && count == 1 && price >= (int)(ExchangePetPrice * (1 - ExchangeLower)) && price <= (int)(ExchangePetPrice * (1 + ExchangeUpper))
                && mWorld.ExchangeLots.FindAll(l => l.Seller == mRole).Count < Stalls;
            if (ok)
            {
                mRole.Pets.Remove(id);
                mWorld.ExchangeLots.Add(new ExchangeLot { Seller = mRole, Pet = pet, Count = 1, Price = price, OnSale = DateTime.UtcNow.AddSeconds(ExchangePublicitySeconds) });
            }
        }
        if (ok)
            SendVariable(PlayerExtendReply(PlayerS2CPet).Byte(PetSyncDel).Int(id));
        Console.WriteLine("[game] '{0}' puts pet {1} on the exchange at {2}: {3}", mRole.Name, id, price, ok ? "in publicity" : "refused");
        SendMall(ExchangeModule, ExchangePublish, new PbWriter().Int(1, ok ? ExchangeOk : ExchangeRefused));
    }

    /// <summary>A pet revoked or bought goes to the role, under a free id, and is synced.</summary>
    void GivePet(Role.Pet pet)
    {
        lock (mWorld.Lock)
        {
            if (mRole.Pets.ContainsKey(pet.Id))
                pet.Id = mRole.Pets.Keys.Max() + 1;
            mRole.Pets[pet.Id] = pet;
        }
        SendVariable(PetData(pet));
    }
}
