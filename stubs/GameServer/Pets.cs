// Stands in for the game server's pets (not rebuilt): a new role is given two pets (templates 1 and 2
// of the client's FightPetSetting, the first in the battle queue), synced at log-in on
// s2c_synplayer_extend (230) with wProtocol 7 (emPLAYER_S2C_PET): the base (sync type 0: auto summon,
// AI mode, the three battle slots) and each pet (sync type 1, PET_PROTOCOL_DATA), then the battle
// queue again through PetsProxy.s2cGetBattleQueue (slots, auto summon). The script PetCmd
// Summon/Recall (pet id) answers through the server script call PetsProxy.s2cSummon/s2cRecall (pet id,
// result: 0 or the client's PetErrorType), syncs the pet again and sends it as PetsProxy.s2cGetPet (a
// table of the fields PetsProxy.buildPet reads). SetPotency (pet id, the four
// potencies wanted) spends the pet's free potency points (PetMaxPotency in all; a potency never goes
// down) and answers PetsProxy.s2cSetPotency (pet id, result); GetPet (pet id) is answered with the
// pet's sync and PetsProxy.s2cGetPet. DeletePet (pet id) and DeletePets ("id,id,") delete pets outside the battle queue: each
// goes with the sync PET_PROTOCOL_DEL (sync type 2, pet id) and PetsProxy.s2cDeletePet (pet id,
// result, 0); a pet in the queue is refused (Error_SlotError 4).
using System;
using System.Collections.Generic;
using System.Linq;

partial class Role
{
    public partial class Pet
    {
        public int Id, Template = 1, Level = 1, Life = Game.PetBasicLife;
        public bool Summoned;
        public readonly int[] Potency = new int[4];
    }

    /// <summary>The role's pets, by id; a new role has two, the first in the first battle slot.</summary>
    public readonly Dictionary<int, Pet> Pets = new Dictionary<int, Pet> { { 1, new Pet { Id = 1 } }, { 2, new Pet { Id = 2, Template = 2 } } };
    public readonly int[] PetBattleQueue = { 1, -1, -1 };
}

partial class Game
{
    const ushort PlayerS2CPet = 7;
    const byte PetSyncBase = 0, PetSyncData = 1, PetSyncDel = 2;
    const int PetErrorSlot = 4, PetErrorSummoned = 7, PetErrorNotSummon = 8, PetErrorInvalidPetID = 10, PetErrorInternal = 1;
    const int PetMaxPotency = 10, PetBasePotency = 10;
    // The names of the templates (the client's FightPetSetting), which the server gives its pets.
    static readonly string[] PetNames = { "白狐", "青蛇" };

    [Script("PetCmd")]
    void PetCmd(object[] args)
    {
        if (args[0] as string == "ViewOther")
        {
            PetViewOther(Convert.ToString(args[1]));
            return;
        }
        string call = args[0] as string;
        if (call == "SetPotency" || call == "GetPet")
        {
            PetPotency(call, args);
            return;
        }
        if (call == "DeletePet" || call == "DeletePets")
        {
            foreach (string pet in Convert.ToString(args[1]).Split(',', StringSplitOptions.RemoveEmptyEntries))
                DeletePet(int.Parse(pet));
            return;
        }
        if (PetPageCmd(call, args))
            return;
        if (call != "Summon" && call != "Recall")
        {
            Console.WriteLine("[game] script PetCmd {0} from '{1}' not handled", call, mRole.Name);
            return;
        }
        int id = Convert.ToInt32(args[1]);
        int result = 0;
        PacketWriter sync = null;
        lock (mWorld.Lock)
        {
            if (!mRole.Pets.TryGetValue(id, out Role.Pet pet))
                result = PetErrorInvalidPetID;
            else if (pet.Summoned == (call == "Summon"))
                result = pet.Summoned ? PetErrorSummoned : PetErrorNotSummon;
            else
            {
                foreach (Role.Pet other in mRole.Pets.Values)
                    other.Summoned = false;
                pet.Summoned = call == "Summon";
                sync = PetData(pet);
            }
        }
        Console.WriteLine("[game] PetCmd {0} pet {1} of '{2}': result {3}", call, id, mRole.Name, result);
        if (sync != null)
            SendVariable(sync);
        SendScript("PetsProxy.s2c" + call, id, result);
        if (result == 0)
            SendPet(id);
    }

    /// <summary>PetsProxy.s2cGetPet: the pet as a script table.</summary>
    void SendPet(int id)
    {
        Dictionary<string, object> table;
        lock (mWorld.Lock)
        {
            if (!mRole.Pets.TryGetValue(id, out Role.Pet pet))
                return;
            table = PetTable(pet);
        }
        SendScript("PetsProxy.s2cGetPet", table);
    }

    /// <summary>A pet as a script table: the fields PetsProxy.buildPet reads, with the values of its sync (PetData).</summary>
    static Dictionary<string, object> PetTable(Role.Pet pet)
    {
        return new Dictionary<string, object>
        {
            { "id", pet.Id }, { "summoned", pet.Summoned ? 1 : 0 }, { "templateId", pet.Template }, { "series", 1 }, { "fightPower", PetFightPower },
            { "normalSkill", 0 }, { "raceSkill", 0 }, { "extraSkillNum", pet.Skills.Count(s => s > 0) }, { "extraSkills", pet.Skills.ToList() },
            { "name", PetNames[pet.Template - 1] }, { "level", pet.Level }, { "exp", 0 }, { "maxExp", PetNeedExp[pet.Level] }, { "life", pet.Life },
            { "growLimit", (PetGrowLower + PetGrowUpper) / 2 }, { "growUpperLimit", PetGrowUpper }, { "growLowerLimit", PetGrowLower },
            { "aptitudes", pet.Aptitudes.ToList() }, { "aptitudesUL", pet.AptitudesUL.ToList() },
            { "potency", pet.Potency.ToList() }, { "finalPotency", pet.Potency.Select(p => PetBasePotency + p).ToList() },
            { "dead", 0 }, { "reviveTime", 0 }, { "maxPotency", PetMaxPotency }, { "itemLimits", new Dictionary<int, int>(pet.ItemLimits) },
            { "exchangeForbiddenTime", 0 },
        };
    }

    void PetPotency(string call, object[] args)
    {
        int id = Convert.ToInt32(args[1]), result = 0;
        PacketWriter sync = null;
        lock (mWorld.Lock)
        {
            if (!mRole.Pets.TryGetValue(id, out Role.Pet pet))
                result = PetErrorInvalidPetID;
            else if (call == "SetPotency")
            {
                int[] wanted = new int[4];
                for (int i = 0; i < 4; i++)
                    wanted[i] = Convert.ToInt32(args[2 + i]);
                if (Array.Exists(wanted, p => p < 0) || wanted.Sum() > PetMaxPotency || wanted.Where((p, i) => p < pet.Potency[i]).Any())
                    result = PetErrorInternal;
                else
                    wanted.CopyTo(pet.Potency, 0);
            }
            if (pet != null)
                sync = PetData(pet);
        }
        Console.WriteLine("[game] PetCmd {0} pet {1} of '{2}': result {3}", call, id, mRole.Name, result);
        if (sync != null)
            SendVariable(sync);
        if (call == "SetPotency")
            SendScript("PetsProxy.s2cSetPotency", id, result);
        else
            SendPet(id);
    }

    void DeletePet(int id)
    {
        int result = 0;
        lock (mWorld.Lock)
        {
            if (!mRole.Pets.ContainsKey(id))
                result = PetErrorInvalidPetID;
            else if (Array.IndexOf(mRole.PetBattleQueue, id) >= 0)
                result = PetErrorSlot;
            else
                mRole.Pets.Remove(id);
        }
        Console.WriteLine("[game] PetCmd DeletePet pet {0} of '{1}': result {2}", id, mRole.Name, result);
        if (result == 0)
            SendVariable(PlayerExtendReply(PlayerS2CPet).Byte(PetSyncDel).Int(id));
        SendScript("PetsProxy.s2cDeletePet", id, result, 0);
    }

    /// <summary>At log-in: the pets' base (battle slots) and each pet.</summary>
    void SyncPets()
    {
        var packets = new List<PacketWriter>();
        lock (mWorld.Lock)
        {
            PacketWriter pets = PlayerExtendReply(PlayerS2CPet).Byte(PetSyncBase).Byte(0).Byte(0);
            foreach (int slot in mRole.PetBattleQueue)
                pets.Int(slot);
            packets.Add(pets);
            foreach (Role.Pet pet in mRole.Pets.Values)
                packets.Add(PetData(pet));
        }
        foreach (PacketWriter packet in packets)
            SendVariable(packet);
        SendScript("PetsProxy.s2cGetBattleQueue", mRole.PetBattleQueue.ToList(), 0);
    }

    // The pet tables' values (the client's settings; both templates' rows alike): FightPetDefine's
    // BasicLife, PetLevelInfo's NeedExp by level, and FightPetSetting's FightPower, GrowLowerLimit and
    // GrowUpperLimit, Aptitude1LL..Aptitude6UL (a pet's grow and aptitudes are the middle of their range).
    public const int PetBasicLife = 100;
    static readonly int[] PetNeedExp = { 0, 100, 200 };
    public const int PetFightPower = 100, PetGrowLower = 1000, PetGrowUpper = 1200, PetAptitudeLower = 10, PetAptitudeUpper = 20;

    /// <summary>PET_PROTOCOL_DATA: the scalars, then 8 extra skills, 6 aptitudes and their limits, 4 potencies and their finals, 20 item limits.</summary>
    static PacketWriter PetData(Role.Pet pet)
    {
        PacketWriter w = PlayerExtendReply(PlayerS2CPet).Byte(PetSyncData)
            .Int(pet.Id).UInt((uint)pet.Template).UShort((ushort)pet.Level).Int(0).Int(PetNeedExp[pet.Level]).Int(pet.Life).Byte(1)
            .Byte((byte)(pet.Summoned ? 1 : 0)).UShort((PetGrowLower + PetGrowUpper) / 2).UShort(PetGrowUpper).UShort(PetGrowLower)
            .Int(PetFightPower).Int(0).Int(0).Byte(0).UShort(PetMaxPotency).Int(0).Int(0);
        for (int i = 0; i < 8; i++)
            w.Int(i < pet.Skills.Length ? pet.Skills[i] : 0);
        for (int i = 0; i < 12; i++)
            w.UShort((ushort)(i < 6 ? pet.Aptitudes[i] : pet.AptitudesUL[i - 6]));
        foreach (int potency in pet.Potency)
            w.UShort((ushort)potency);
        foreach (int potency in pet.Potency)
            w.UShort((ushort)(PetBasePotency + potency));
        foreach (KeyValuePair<int, int> limit in pet.ItemLimits)
            w.Int(limit.Key).Int(limit.Value);
        for (int i = pet.ItemLimits.Count * 2; i < 40; i++)
            w.Int(0);
        return w;
    }
}
