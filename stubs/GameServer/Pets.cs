// Stands in for the game server's pets (not rebuilt): a new role is given one pet (template 1 of the
// client's FightPetSetting), synced at log-in on s2c_synplayer_extend (230) with wProtocol 7
// (emPLAYER_S2C_PET): the base (sync type 0: auto summon, AI mode, the three battle slots) and each
// pet (sync type 1, PET_PROTOCOL_DATA). The script PetCmd Summon/Recall (pet id) answers through the
// server script call PetsProxy.s2cSummon/s2cRecall (pet id, result: 0 or the client's PetErrorType)
// and syncs the pet again.
using System;
using System.Collections.Generic;

partial class Role
{
    public class Pet
    {
        public int Id, Template = 1, Level = 1, Life = 1000;
        public bool Summoned;
    }

    /// <summary>The role's pets, by id; a new role has one, in the first battle slot.</summary>
    public readonly Dictionary<int, Pet> Pets = new Dictionary<int, Pet> { { 1, new Pet { Id = 1 } } };
    public readonly int[] PetBattleQueue = { 1, -1, -1 };
}

partial class Game
{
    const ushort PlayerS2CPet = 7;
    const byte PetSyncBase = 0, PetSyncData = 1;
    const int PetErrorSummoned = 7, PetErrorNotSummon = 8, PetErrorInvalidPetID = 10;

    [Script("PetCmd")]
    void PetCmd(object[] args)
    {
        string call = args[0] as string;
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
    }

    /// <summary>PET_PROTOCOL_DATA: the scalars, then 8 extra skills, 6 aptitudes and their limits, 4 potencies and their finals, 20 item limits.</summary>
    static PacketWriter PetData(Role.Pet pet)
    {
        PacketWriter w = PlayerExtendReply(PlayerS2CPet).Byte(PetSyncData)
            .Int(pet.Id).UInt((uint)pet.Template).UShort((ushort)pet.Level).Int(0).Int(100).Int(pet.Life).Byte(1)
            .Byte((byte)(pet.Summoned ? 1 : 0)).UShort(1100).UShort(1200).UShort(1000).Int(100).Int(0).Int(0)
            .Byte(0).UShort(10).Int(0).Int(0);
        for (int i = 0; i < 8; i++)
            w.Int(0);
        for (int i = 0; i < 12; i++)
            w.UShort((ushort)(i < 6 ? 15 : 20));
        for (int i = 0; i < 8; i++)
            w.UShort(0);
        for (int i = 0; i < 40; i++)
            w.Int(0);
        return w;
    }
}
