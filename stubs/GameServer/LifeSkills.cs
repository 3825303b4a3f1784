// Stands in for the game server's life skills (not rebuilt): a new role knows forging (skill 1, the
// client's Special tab) and alchemy (skill 4, its Formal tab) and their recipes of the client's
// recipe.txt (forging those of its job), and has make points. They are synced when it enters the
// world: s2c_lifeskill_extend (220, variable length: size, then wProtocol) ADDSKILL (0: skill,
// level, exp) and ADDRECIPE (4: recipe), and s2c_syncplayermakepointex (203: make points, their
// maximum). PlayerDoRecipe (8: recipe id, 1 for a batch) takes the recipe's material and make
// points (a batch as many times as they allow), gives its product, adds its exp (SETSKILLLEVEL 2,
// SETSKILLEXP 3; a level takes 100 exp times the level, as the client's lifeskillexp.txt says, up
// to level 3), syncs the make points (s2c_syncplayermakepoint 199) and answers PRODUCTRESULT (6:
// recipe, 1 made or 0 refused). A new role also gets 2 Vigour Draughts; a draught of the client's
// Energy.txt that is used (UseItem 29) gives back make points (199) and counts its uses as a task
// value of group 2024 (164; the client's LifeSkillItem.mGroupID and task ids 2, 6, 14).
using System;
using System.Collections.Generic;

/// <summary>One recipe the server knows (a row of the client's recipe.txt).</summary>
class RecipeKind
{
    public ushort Id;
    public int Skill;
    /// <summary>The job (the role's faction) that can make it, or 0 for all.</summary>
    public int Job;
    public int Cost;
    public int Exp;
    public ItemKind Stuff;
    public int StuffCount;
    public ItemKind Product;
}

partial class Role
{
    /// <summary>The life skills known, by id (the client's tabs take them in this order): level and exp.</summary>
    public readonly SortedDictionary<int, (int Level, int Exp)> LifeSkills = new SortedDictionary<int, (int Level, int Exp)>();
    public int MakePoints = Game.MakePointMax;
    public bool LifeSkillsGiven;
    /// <summary>The uses of each draught (Game.Draughts).</summary>
    public readonly int[] DraughtsUsed = new int[3];
}

partial class Game
{
    const byte s2c_lifeskill_extend = 220;
    const byte s2c_syncplayermakepoint = 199;
    const byte s2c_syncplayermakepointex = 203;
    const ushort LifeSkillAdd = 0, LifeSkillLevel = 2, LifeSkillExp = 3, LifeSkillAddRecipe = 4, LifeSkillProduct = 6;
    public const int MakePointMax = 100;
    const int LifeSkillMaxLevel = 3, ExpPerLevel = 100;

    const int DraughtGroup = 2024;

    /// <summary>The make-point draughts, in the order of the client's Energy.txt: kind, make points given, task of its uses.</summary>
    static readonly (ItemKind Kind, int Points, int Task)[] Draughts =
    {
        (new ItemKind { Genre = 17, Detail = 3, Particular = 1, Level = 1, Name = "Vigour Draught", Price = 20, StackMax = 99 }, 20, 2),
        (new ItemKind { Genre = 17, Detail = 3, Particular = 2, Level = 1, Name = "Great Vigour Draught", Price = 50, StackMax = 99 }, 50, 6),
        (new ItemKind { Genre = 17, Detail = 3, Particular = 3, Level = 1, Name = "Solid Vigour Draught", Price = 100, StackMax = 99 }, 100, 14),
    };

    static readonly List<RecipeKind> Recipes = MakeRecipes();

    static List<RecipeKind> MakeRecipes()
    {
        ItemKind ore = FindKind(22, 1, 1, 1), sword = FindKind(1, 1, 1, 1);
        var recipes = new List<RecipeKind>();
        for (int job = 1; job <= 5; job++)
            recipes.Add(new RecipeKind { Id = (ushort)(100 + job), Skill = 1, Job = job, Cost = 20, Exp = 10, Stuff = ore, StuffCount = 3, Product = sword });
        recipes.Add(new RecipeKind { Id = 401, Skill = 4, Cost = 10, Exp = 40, Stuff = FindKind(17, 1, 1, 1), StuffCount = 2, Product = FindKind(17, 1, 2, 1) });
        recipes.Add(new RecipeKind { Id = 402, Skill = 4, Cost = 5, Exp = 10, Stuff = FindKind(17, 1, 2, 1), StuffCount = 1, Product = Draughts[0].Kind });
        return recipes;
    }

    static PacketWriter LifeSkillReply(ushort sub) { return new PacketWriter(s2c_lifeskill_extend).UShort(0).UShort(sub); }

    bool KnowsRecipe(RecipeKind r) { return mRole.LifeSkills.ContainsKey(r.Skill) && (r.Job == 0 || r.Job == mRole.Faction); }

    /// <summary>A new role's skills, then the role's skills, recipes and make points, at its entry.</summary>
    void SyncLifeSkills()
    {
        var packets = new List<PacketWriter>();
        lock (mWorld.Lock)
        {
            if (!mRole.LifeSkillsGiven)
            {
                mRole.LifeSkillsGiven = true;
                mRole.LifeSkills[1] = (1, 0);
                mRole.LifeSkills[4] = (1, 0);
                SendItem(Place(Draughts[0].Kind, 2, RoomBag), WayBorn);
            }
            for (int d = 0; d < Draughts.Length; d++)
                if (mRole.DraughtsUsed[d] > 0)
                    SendTaskValue(DraughtGroup, Draughts[d].Task, mRole.DraughtsUsed[d]);
            foreach (var s in mRole.LifeSkills)
                packets.Add(LifeSkillReply(LifeSkillAdd).Int(s.Key).Int(s.Value.Level).Int(s.Value.Exp));
            foreach (RecipeKind r in Recipes)
                if (KnowsRecipe(r))
                    packets.Add(LifeSkillReply(LifeSkillAddRecipe).Int(r.Id));
            Send(new PacketWriter(s2c_syncplayermakepointex).Int(mRole.MakePoints).Int(MakePointMax));
        }
        packets.ForEach(SendVariable);
    }

    [Protocol(8)]
    void DoRecipe(PacketReader p)
    {
        ushort id = p.UShort();
        bool batch = p.UShort() == 1;
        RecipeKind r = Recipes.Find(k => k.Id == id);
        int times = 0;
        lock (mWorld.Lock)
        {
            if (r != null && KnowsRecipe(r))
                times = Math.Min(CountInBag(r.Stuff) / r.StuffCount, mRole.MakePoints / r.Cost);
            if (!batch)
                times = Math.Min(times, 1);
            if (times > 0)
            {
                TakeFromBag(r.Stuff, r.StuffCount * times);
                if (!GiveItem(r.Product.Genre, r.Product.Detail, r.Product.Particular, r.Product.Level, times))
                {
                    GiveItem(r.Stuff.Genre, r.Stuff.Detail, r.Stuff.Particular, r.Stuff.Level, r.StuffCount * times);
                    times = 0;
                }
            }
            if (times > 0)
            {
                mRole.MakePoints -= r.Cost * times;
                Send(new PacketWriter(s2c_syncplayermakepoint).Int(mRole.MakePoints));
                GainLifeSkillExp(r.Skill, r.Exp * times);
            }
        }
        Console.WriteLine("[game] '{0}' makes recipe {1}{2}: {3}", mRole.Name, id, batch ? " (batch)" : "", times > 0 ? times + " made" : "refused");
        SendVariable(LifeSkillReply(LifeSkillProduct).Int(id).Int(times > 0 ? 1 : 0));
    }

    void GainLifeSkillExp(int skill, int exp)
    {
        (int level, int have) = mRole.LifeSkills[skill];
        have += exp;
        int was = level;
        while (level < LifeSkillMaxLevel && have >= ExpPerLevel * level)
            have -= ExpPerLevel * level++;
        mRole.LifeSkills[skill] = (level, have);
        if (level != was)
            SendVariable(LifeSkillReply(LifeSkillLevel).Int(skill).Int(level));
        SendVariable(LifeSkillReply(LifeSkillExp).Int(skill).Int(have));
    }

    static bool IsDraught(ItemKind kind) { return Array.FindIndex(Draughts, d => d.Kind == kind) >= 0; }

    /// <summary>A draught used: it goes, its make points come (up to the maximum) and its use is counted.</summary>
    void UseDraught(BagItem i)
    {
        int d = Array.FindIndex(Draughts, x => x.Kind == i.Kind);
        TakeItem(i.Id, 1);
        mRole.MakePoints = Math.Min(MakePointMax, mRole.MakePoints + Draughts[d].Points);
        Send(new PacketWriter(s2c_syncplayermakepoint).Int(mRole.MakePoints));
        SendTaskValue(DraughtGroup, Draughts[d].Task, ++mRole.DraughtsUsed[d]);
        Send(new PacketWriter(s2c_useitem_result).Byte(1).Int(0));
    }
}
