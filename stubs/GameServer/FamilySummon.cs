// Stands in for the game server's family summon (not rebuilt; its server side is a script). The summon is
// the server's script call FamilyProxy.SummonMembers(summoner's role id, map), sent from the console
// (`script ROLE FamilyProxy.SummonMembers ID MAP`); the stand-in notes it on the summoner for SummonSeconds:
// the map, and the summoner's place when it stands on that map (else the map's born place, as a transmit
// lands). The client's box answers FamilyCmd AcceptSummon (the summoner's id): a member of the summoner's
// family goes there (Map.cs's ChangeWorld); a summon that has ended, or a role of another family, is
// refused with a system line. The client has no request of its own that starts a summon.
using System;

partial class Role
{
    // The map and place of this role's summon, and when it ends.
    public ushort SummonMap;
    public int SummonX, SummonY;
    public DateTime SummonUntil;
}

partial class World
{
    const int SummonSeconds = 60;

    /// <summary>The summon the console's FamilyProxy.SummonMembers call names, noted on its summoner in this world.</summary>
    void NoteSummon(object[] values)
    {
        Game summoner = values.Length >= 2 && values[0] is int id && values[1] is int ? Online.Find(g => g.Role.Id == id) : null;
        if (summoner == null)
            return;
        Role r = summoner.Role;
        lock (Lock)
        {
            r.SummonMap = (ushort)(int)values[1];
            bool there = r.MapId == r.SummonMap;
            r.SummonX = there ? r.X : Role.BornX;
            r.SummonY = there ? r.Y : Role.BornY;
            r.SummonUntil = DateTime.UtcNow.AddSeconds(SummonSeconds);
        }
        Console.WriteLine("[game] '{0}' summons family '{1}' to map {2} at ({3}, {4}) for {5} s", r.Name, r.Family?.Name, r.SummonMap, r.SummonX, r.SummonY, SummonSeconds);
    }
}

partial class Game
{
    /// <summary>FamilyCmd AcceptSummon (the summoner's id): a member of its family goes to its summon's map and place.</summary>
    void AcceptSummon(object[] args)
    {
        uint id = Convert.ToUInt32(args[1]);
        Role summoner = mWorld.Online.Find(g => g.Role.Id == id)?.Role;
        string error = summoner == null || DateTime.UtcNow >= summoner.SummonUntil ? "召喚已結束"
            : mRole.Family == null || mRole.Family != summoner.Family ? "你不是該家族成員，無法響應召喚" : null;
        Console.WriteLine("[game] '{0}' accepts the summon of {1}: {2}", mRole.Name, summoner?.Name ?? id.ToString(), error ?? "goes");
        if (error != null)
            SystemNotice(error);
        else
            ChangeWorld(summoner.SummonMap, summoner.SummonX, summoner.SummonY);
    }
}
