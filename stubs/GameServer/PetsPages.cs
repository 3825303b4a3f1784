// Stands in for the game server's pets (not rebuilt): the requests of the pet window's other pages,
// sent as the script PetCmd and answered with the server script calls PetsProxy reads.
// - GetBattleQueue: PetsProxy.s2cGetBattleQueue (the slots, auto summon).
// - PutPetInBattleQueue (slot, pet id) and RemovePetFromBattleQueue (slot): the pet goes into the slot
//   (out of any other; the third slot needs VIP 4, the second VIP 1, as the client counts them) or the
//   slot is emptied; answered with s2cPutPetInBattleQueue (result, slot, pet id) or
//   s2cRemovePetFromBattleQueue (result, slot), then the queue.
// - Sophistication (pet id): spends the template's SophisticationCost of its Sophisticationitem (the
//   client's FightPetSetting) and draws six new aptitude limits in the template's ranges (AptitudeNLL
//   to AptitudeNUL), which the pet keeps, as the client takes them, its aptitudes then within them;
//   SaveSophistication (pet id) confirms the draw; both answer (pet id, the pet as a table, result).
// - UseItem (pet id, the item's genre, detail, particular, level, aptitude 1..6): an item of
//   PetItemCountInfo's type 0 raises that aptitude by its Value up to the pet's limit, one of its count
//   group's CountValue uses (PetItemCount); answered with s2cUseItem (pet id, the pet, result).
// - GetSkillLearnInfo (pet id), LockLearnSkill / UnlockLearnSkill (pet id, slot 1..n) and LearnSkill
//   (pet id, skill id): the pet's skill slots (FightPetSetting's SkillGridOpen) and their locks; a lock
//   spends FightPetDefine's SkillLockItemCost (by the locks held) of its SkillLockItem; a skill is
//   learned from its book (PetSkillSet's LearnItem) in the bag into the first empty slot, else into an
//   unlocked one; each answers (pet id, {id, templateId, extraSkills, extraSkillsLock}, result).
// A refusal is the client's PetErrorType.
using System;
using System.Collections.Generic;
using System.Linq;

partial class Role
{
    public partial class Pet
    {
        public readonly int[] Aptitudes = Enumerable.Repeat((Game.PetAptitudeLower + Game.PetAptitudeUpper) / 2, 6).ToArray();
        public readonly int[] AptitudesUL = Enumerable.Repeat(Game.PetAptitudeUpper, 6).ToArray();
        /// <summary>The aptitude limits the last sophistication drew (the pet's own), until saved (null when none waits).</summary>
        public int[] Drawn;
        public readonly int[] Skills = new int[Game.PetSkillGrids];
        public readonly bool[] SkillLocks = new bool[Game.PetSkillGrids];
        public readonly Dictionary<int, int> ItemLimits = new Dictionary<int, int>();
    }
}

partial class Game
{
    const int PetErrorNoEnoughItem = 12, PetErrorAlreadyLocked = 17, PetErrorNotLocked = 19, PetErrorAlreadyHasSkill = 20,
        PetErrorInvalidSkillID = 21, PetErrorInvalidItem = 22, PetErrorParam = 23, PetErrorMaxAptitude = 24, PetErrorNoUnlockedSkills = 29, PetErrorItemLimit = 30;
    static readonly Random sPetRandom = new Random();
    // The client's tables: FightPetSetting's SkillGridOpen and, by template, SophisticationCost of
    // Sophisticationitem (Refresh Stone); FightPetDefine's SkillLockItem (Refresh Stone) and SkillLockItemCost;
    // PetItemCountInfo's type-0 item (Aptitude Pill: count group 1, Value 2) and PetItemCount's
    // CountValue of group 1; PetSkillSet's skills and their LearnItem (the books).
    public const int PetSkillGrids = 2;
    static readonly int[] PetSophisticationCost = { 1, 10 };
    static readonly int[] PetRefreshStone = { 17, 963, 4, 1 }, PetAptitudePill = { 17, 963, 3, 1 };
    static readonly int[] PetSkillLockCost = { 1, 2 };
    const int PetAptitudePillGroup = 1, PetAptitudePillValue = 2, PetAptitudePillUses = 10;
    static readonly Dictionary<int, int[]> PetSkillBooks = new Dictionary<int, int[]> { { 96301, new[] { 17, 963, 1, 1 } }, { 96302, new[] { 17, 963, 2, 1 } } };

    /// <summary>The page requests of PetCmd; false for any other call.</summary>
    bool PetPageCmd(string call, object[] args)
    {
        switch (call)
        {
            case "GetBattleQueue":
                SendBattleQueue();
                return true;
            case "PutPetInBattleQueue":
            case "RemovePetFromBattleQueue":
                PetQueue(call, Convert.ToInt32(args[1]), args.Length > 2 ? Convert.ToInt32(args[2]) : -1);
                return true;
            case "Sophistication":
            case "SaveSophistication":
            case "UseItem":
                PetGrow(call, args);
                return true;
            case "GetSkillLearnInfo":
            case "LockLearnSkill":
            case "UnlockLearnSkill":
            case "LearnSkill":
                PetSkills(call, args);
                return true;
        }
        return false;
    }

    void SendBattleQueue()
    {
        List<int> queue;
        lock (mWorld.Lock)
            queue = mRole.PetBattleQueue.ToList();
        SendScript("PetsProxy.s2cGetBattleQueue", queue, 0);
    }

    void PetQueue(string call, int slot, int id)
    {
        int result = 0;
        lock (mWorld.Lock)
        {
            int[] queue = mRole.PetBattleQueue;
            if (slot < 0 || slot >= queue.Length || mRole.VipLevel < new[] { 0, 1, 4 }[slot])
                result = PetErrorSlot;
            else if (call == "RemovePetFromBattleQueue")
                queue[slot] = -1;
            else if (!mRole.Pets.ContainsKey(id))
                result = PetErrorInvalidPetID;
            else
            {
                int old = Array.IndexOf(queue, id);
                if (old >= 0)
                    queue[old] = -1;
                queue[slot] = id;
            }
        }
        Console.WriteLine("[game] PetCmd {0} slot {1} pet {2} of '{3}': result {4}", call, slot, id, mRole.Name, result);
        if (call == "RemovePetFromBattleQueue")
            SendScript("PetsProxy.s2cRemovePetFromBattleQueue", result, slot);
        else
            SendScript("PetsProxy.s2cPutPetInBattleQueue", result, slot, id);
        SendBattleQueue();
    }

    /// <summary>Takes count items of a kind from the bag's stacks; false, and nothing taken, when it holds fewer.</summary>
    bool TakeKind(int[] kind, int count)
    {
        lock (mWorld.Lock)
        {
            List<BagItem> stacks = mRole.Items.FindAll(i => i.Room == RoomBag && i.Kind.Is((byte)kind[0], (ushort)kind[1], (ushort)kind[2], (byte)kind[3]));
            if (stacks.Sum(i => i.Count) < count)
                return false;
            foreach (BagItem i in stacks)
            {
                int take = Math.Min(count, i.Count);
                if (take > 0)
                    TakeItem(i.Id, take);
                count -= take;
            }
            return true;
        }
    }

    void PetGrow(string call, object[] args)
    {
        int id = Convert.ToInt32(args[1]), result = 0;
        PacketWriter sync = null;
        Dictionary<string, object> table = null;
        lock (mWorld.Lock)
        {
            if (!mRole.Pets.TryGetValue(id, out Role.Pet pet))
                result = PetErrorInvalidPetID;
            else if (call == "Sophistication")
            {
                if (!TakeKind(PetRefreshStone, PetSophisticationCost[pet.Template - 1]))
                    result = PetErrorNoEnoughItem;
                else
                {
                    pet.Drawn = Enumerable.Range(0, 6).Select(i => sPetRandom.Next(PetAptitudeLower, PetAptitudeUpper + 1)).ToArray();
                    pet.Drawn.CopyTo(pet.AptitudesUL, 0);
                    for (int i = 0; i < 6; i++)
                        pet.Aptitudes[i] = Math.Min(pet.Aptitudes[i], pet.AptitudesUL[i]);
                }
            }
            else if (call == "SaveSophistication")
            {
                if (pet.Drawn == null)
                    result = PetErrorParam;
                else
                    pet.Drawn = null;
            }
            else
            {
                int[] item = { Convert.ToInt32(args[2]), Convert.ToInt32(args[3]), Convert.ToInt32(args[4]), Convert.ToInt32(args[5]) };
                int aptitude = Convert.ToInt32(args[6]) - 1;
                pet.ItemLimits.TryGetValue(PetAptitudePillGroup, out int used);
                if (!item.SequenceEqual(PetAptitudePill))
                    result = PetErrorInvalidItem;
                else if (aptitude < 0 || aptitude >= 6)
                    result = PetErrorParam;
                else if (pet.Aptitudes[aptitude] >= pet.AptitudesUL[aptitude])
                    result = PetErrorMaxAptitude;
                else if (used >= PetAptitudePillUses)
                    result = PetErrorItemLimit;
                else if (!TakeKind(item, 1))
                    result = PetErrorNoEnoughItem;
                else
                {
                    pet.Aptitudes[aptitude] = Math.Min(pet.AptitudesUL[aptitude], pet.Aptitudes[aptitude] + PetAptitudePillValue);
                    pet.ItemLimits[PetAptitudePillGroup] = used + 1;
                }
            }
            if (pet != null)
            {
                table = PetTable(pet);
                sync = PetData(pet);
            }
        }
        Console.WriteLine("[game] PetCmd {0} pet {1} of '{2}': result {3}", call, id, mRole.Name, result);
        if (sync != null)
            SendVariable(sync);
        SendScript("PetsProxy.s2c" + call, id, table ?? new Dictionary<string, object>(), result);
    }

    void PetSkills(string call, object[] args)
    {
        int id = Convert.ToInt32(args[1]), result = 0;
        Dictionary<string, object> info = new Dictionary<string, object>();
        PacketWriter sync = null;
        lock (mWorld.Lock)
        {
            if (!mRole.Pets.TryGetValue(id, out Role.Pet pet))
                result = PetErrorInvalidPetID;
            else if (call == "LockLearnSkill" || call == "UnlockLearnSkill")
            {
                int slot = Convert.ToInt32(args[2]) - 1, locks = pet.SkillLocks.Count(l => l);
                bool locking = call == "LockLearnSkill";
                if (slot < 0 || slot >= PetSkillGrids || pet.Skills[slot] <= 0)
                    result = PetErrorParam;
                else if (pet.SkillLocks[slot] == locking)
                    result = locking ? PetErrorAlreadyLocked : PetErrorNotLocked;
                else if (locking && (locks >= PetSkillLockCost.Length || !TakeKind(PetRefreshStone, PetSkillLockCost[locks])))
                    result = PetErrorNoEnoughItem;
                else
                    pet.SkillLocks[slot] = locking;
            }
            else if (call == "LearnSkill")
            {
                int skill = Convert.ToInt32(args[2]);
                int[] free = Enumerable.Range(0, PetSkillGrids).Where(i => pet.Skills[i] <= 0).ToArray();
                int[] open = Enumerable.Range(0, PetSkillGrids).Where(i => !pet.SkillLocks[i]).ToArray();
                if (!PetSkillBooks.TryGetValue(skill, out int[] book))
                    result = PetErrorInvalidSkillID;
                else if (pet.Skills.Contains(skill))
                    result = PetErrorAlreadyHasSkill;
                else if (free.Length == 0 && open.Length == 0)
                    result = PetErrorNoUnlockedSkills;
                else if (!TakeKind(book, 1))
                    result = PetErrorNoEnoughItem;
                else
                    pet.Skills[free.Length > 0 ? free[0] : open[sPetRandom.Next(open.Length)]] = skill;
                sync = PetData(pet);
            }
            if (pet != null)
            {
                info["id"] = pet.Id;
                info["templateId"] = pet.Template;
                info["extraSkills"] = pet.Skills.ToList();
                info["extraSkillsLock"] = pet.SkillLocks.Select(l => l ? 1 : 0).ToList();
            }
        }
        Console.WriteLine("[game] PetCmd {0} pet {1} of '{2}': result {3}", call, id, mRole.Name, result);
        if (sync != null)
            SendVariable(sync);
        SendScript("PetsProxy.s2c" + call, id, info, result);
    }
}
