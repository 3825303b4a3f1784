// Stands in for the game server's pets (not rebuilt): the script PetCmd ViewOther (a role's name), which
// UIProfile sends for another role's companion page, is answered with the server script call
// PetsProxy.s2cGetOtherAllInfo({Pets = {...}}): that role's pets in its battle queue, each a table of
// the fields PetsProxy.buildPet reads, with the values of the pet's sync (PetData in Pets.cs) and its
// name from the client's FightPetSetting (the stand-in keeps a copy). A name no role has gets an
// empty list.
using System;
using System.Collections.Generic;

partial class Game
{
    // FightPetSetting's names, by template.
    static readonly Dictionary<int, string> PetNames = new Dictionary<int, string> { { 1, "白狐" }, { 2, "青蛇" } };

    void PetViewOther(string name)
    {
        Role other = mWorld.FindRole(name);
        var pets = new List<object>();
        lock (mWorld.Lock)
        {
            if (other != null)
                foreach (int id in other.PetBattleQueue)
                    if (other.Pets.TryGetValue(id, out Role.Pet pet))
                        pets.Add(PetTable(pet));
        }
        Console.WriteLine("[game] PetCmd ViewOther '{0}' from '{1}': {2} pets", name, mRole.Name, pets.Count);
        SendScript("PetsProxy.s2cGetOtherAllInfo", new Dictionary<string, object> { { "Pets", pets } });
    }

    static Dictionary<string, object> PetTable(Role.Pet pet)
    {
        var aptitudes = new List<object>();
        var limits = new List<object>();
        var potency = new List<object>();
        var final = new List<object>();
        for (int i = 0; i < 6; i++)
        {
            aptitudes.Add(15);
            limits.Add(20);
        }
        foreach (int p in pet.Potency)
        {
            potency.Add(p);
            final.Add(PetBasePotency + p);
        }
        return new Dictionary<string, object>
        {
            { "id", pet.Id }, { "summoned", pet.Summoned ? 1 : 0 }, { "templateId", pet.Template }, { "series", 1 }, { "fightPower", 100 },
            { "normalSkill", 0 }, { "raceSkill", 0 }, { "extraSkillNum", 0 }, { "extraSkills", new List<object>() },
            { "name", PetNames.TryGetValue(pet.Template, out string petName) ? petName : "" }, { "level", pet.Level }, { "exp", 0 }, { "maxExp", 100 },
            { "life", pet.Life }, { "growLimit", 1100 }, { "growUpperLimit", 1200 }, { "growLowerLimit", 1000 }, { "aptitudes", aptitudes },
            { "aptitudesUL", limits }, { "potency", potency }, { "finalPotency", final }, { "dead", 0 }, { "reviveTime", 0 },
            { "maxPotency", PetMaxPotency }, { "itemLimits", new Dictionary<int, int>() }, { "exchangeForbiddenTime", 0 },
        };
    }
}
