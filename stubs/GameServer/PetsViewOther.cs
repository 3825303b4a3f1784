// Stands in for the game server's pets (not rebuilt): the script PetCmd ViewOther (a role's name), which
// UIProfile sends for another role's companion page, is answered with the server script call
// PetsProxy.s2cGetOtherAllInfo({Pets = {...}}): that role's pets in its battle queue, each a table of
// the fields PetsProxy.buildPet reads (PetTable in Pets.cs). A name no role has gets an empty list.
using System;
using System.Collections.Generic;

partial class Game
{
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
}
