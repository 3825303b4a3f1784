// Stands in for the game server's pet weapons and flags (not rebuilt): the script PetFlagCmd, which
// PlayerPets sends. A pet's weapon level and its flags belong to its name group (the client's
// FightPetSetting Namegroup: the template's number here) and sync as task values of group 4453
// (PetsSetting.PetFlag_TaskGroupId; task id (name group - 1) * 6 + slot, slot 1 the weapon's level,
// slots 2 to 6 the flag ids of flag types 1 to 5), on PLAYER_TASKVALUE_SYNC 164, at log-in and on
// each change. UpgradeWeapon (pet id) takes the next level's LevelUpCost (the client's Petweapon) and
// raises the level, answered by PetsProxy.PetWeaponUpgradeS2c (pet id). ActivateFlag (pet id, slot,
// bag item id) puts on an empty slot the flag of that type whose CostItem the item is (one of it is
// taken); DeactivateFlag (pet id, slot) takes it off and gives its item back; UpgradeFlag (pet id,
// slot) takes NeedValue - 1 more of the flag's item and puts on its LevelUpTo; CompoundFlag (bag item
// id, 0 all or 1 one) makes NeedValue flag items into one item of the LevelUpTo flag (the client's
// PetFlag). These answer PetsProxy.ActivateFlag_C2, DeactivateFlag_C2, UpgradeFlag_C2 and
// CompoundFlag_C2 (result: 0 done, 1 refused); a refused weapon upgrade gets no answer.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The task values of group 4453 (weapon levels and flag ids), by task id.</summary>
    public readonly Dictionary<int, int> PetFlagTasks = new Dictionary<int, int>();
}

partial class Game
{
    const uint PetFlagTaskGroup = 4453u << 16;
    const int PetFlagSlots = 6, PetFlagRefused = 1;

    // The client's PetFlag rows: id, flag type, the particular of its item (CostItem 17,64,n,1), NeedValue, LevelUpTo.
    static readonly (int Id, int Type, ushort Item, int Need, int UpTo)[] PetFlagRows = { (1, 1, 1, 2, 2), (2, 1, 2, 0, 0),
        (3, 2, 4, 2, 4), (4, 2, 5, 0, 0), (5, 3, 6, 2, 6), (6, 3, 7, 0, 0), (7, 4, 8, 2, 8), (8, 4, 9, 0, 0), (9, 5, 10, 2, 10), (10, 5, 11, 0, 0) };

    // The client's Petweapon rows, alike for each name group: the LevelUpCost of levels 1 and 2 (17,64,3,1).
    static readonly int[] PetWeaponCost = { 0, 1, 5 };
    static ItemKind PetWeaponItem { get { return FindKind(17, 64, 3, 1); } }

    static ItemKind PetFlagItem(ushort particular) { return FindKind(17, 64, particular, 1); }

    [Script("PetFlagCmd")]
    void PetFlagCmd(object[] args)
    {
        string call = args[0] as string;
        if (Array.IndexOf(new[] { "UpgradeWeapon", "ActivateFlag", "DeactivateFlag", "UpgradeFlag", "CompoundFlag" }, call) < 0)
        {
            Console.WriteLine("[game] script PetFlagCmd {0} from '{1}' not handled", call, mRole.Name);
            return;
        }
        int result = PetFlagRefused, task = 0, value = 0;
        lock (mWorld.Lock)
        {
            int group = mRole.Pets.TryGetValue(Convert.ToInt32(args[1]), out Role.Pet pet) ? pet.Template : 0;
            int slot = call == "UpgradeWeapon" ? 1 : Convert.ToInt32(args[2]);
            task = (group - 1) * PetFlagSlots + slot;
            mRole.PetFlagTasks.TryGetValue(task, out int now);
            var flag = Array.Find(PetFlagRows, f => f.Id == now);
            if (call == "CompoundFlag")
                result = CompoundFlag(Convert.ToUInt32(args[1]), Convert.ToInt32(args[2]) == 0);
            else if (group == 0 || slot > PetFlagSlots || slot < (call == "UpgradeWeapon" ? 1 : 2))
                result = PetFlagRefused;
            else if (call == "UpgradeWeapon" && now + 1 < PetWeaponCost.Length && CountInBag(PetWeaponItem) >= PetWeaponCost[now + 1])
            {
                TakeFromBag(PetWeaponItem, PetWeaponCost[now + 1]);
                value = now + 1;
                result = 0;
            }
            else if (call == "ActivateFlag" && now == 0)
            {
                BagItem item = mRole.FindItem(Convert.ToUInt32(args[3]));
                var put = Array.Find(PetFlagRows, f => item != null && PetFlagItem(f.Item) == item.Kind && f.Type == slot - 1);
                if (put.Id != 0 && TakeItem(item.Id, 1))
                {
                    value = put.Id;
                    result = 0;
                }
            }
            else if (call == "DeactivateFlag" && flag.Id != 0 && GiveItem(17, 64, flag.Item, 1, 1))
                result = 0;
            else if (call == "UpgradeFlag" && flag.Need > 0 && CountInBag(PetFlagItem(flag.Item)) >= flag.Need - 1)
            {
                TakeFromBag(PetFlagItem(flag.Item), flag.Need - 1);
                value = flag.UpTo;
                result = 0;
            }
            if (result == 0 && call != "CompoundFlag")
                mRole.PetFlagTasks[task] = value;
        }
        Console.WriteLine("[game] PetFlagCmd {0} of '{1}': {2}", call, mRole.Name, result == 0 ? "done" : "refused");
        if (result == 0 && call != "CompoundFlag")
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(PetFlagTaskGroup | (uint)task).Int(value));
        if (call != "UpgradeWeapon")
            SendScript("PetsProxy." + call + "_C2", result);
        else if (result == 0)
            SendScript("PetsProxy.PetWeaponUpgradeS2c", Convert.ToInt32(args[1]));
    }

    /// <summary>NeedValue flag items of the bag item's kind made into one of the LevelUpTo flag's item (as many times as the bag allows, or once).</summary>
    int CompoundFlag(uint itemId, bool all)
    {
        BagItem item = mRole.FindItem(itemId);
        var flag = Array.Find(PetFlagRows, f => item != null && PetFlagItem(f.Item) == item.Kind);
        var to = Array.Find(PetFlagRows, f => f.Id == flag.UpTo);
        int times = flag.Need > 0 && to.Id != 0 ? CountInBag(PetFlagItem(flag.Item)) / flag.Need : 0;
        if (times == 0)
            return PetFlagRefused;
        times = all ? times : 1;
        TakeFromBag(PetFlagItem(flag.Item), times * flag.Need);
        GiveItem(17, 64, to.Item, 1, times);
        return 0;
    }

    /// <summary>The weapon levels and flags of the role's pets (task values of group 4453), at log-in.</summary>
    void SyncPetFlags()
    {
        lock (mWorld.Lock)
            foreach (var task in mRole.PetFlagTasks)
                Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(PetFlagTaskGroup | (uint)task.Key).Int(task.Value));
    }
}
