// The stand-in's rank lists, fetched by RankSystem.ReqRank over HTTP: /rank/lists/?t=<RankType>&k=<guid>_<type>.
// The answer is {"selfRank":n,"data":[row...]}; each row is [place, role id, value, "<escaped {n,v,job,l}>"], the
// fourth element a JSON text that UIRank unescapes. Rank type 1 (rank_type.txt, agreed): the roles of the server by level,
// highest first, then by the order they were made;
// rank type 2: by fight power (Accomplishment.cs); rank type 21 (UIEndlessTower's gorank): by the endless tower's floor reached (Tower.cs), the same way; 22 (UILockMonsterTower's
// gorank): by the lock monster tower's best wave (LockMonsterTower.cs). selfRank is the place of the role whose guid (server-id) k names, else 0.
using System;
using System.Collections.Generic;
using System.Text.Json;

partial class Http
{
    const string RankLevel = "1", RankTower = "21", RankLockTower = "22", RankPower = "2";

    string RankList(string t, string k)
    {
        if (t != RankLevel && t != RankTower && t != RankLockTower && t != RankPower)
            return null;
        Func<Role, int> value = r => t == RankLevel ? r.Level : t == RankPower ? r.FightPower : t == RankTower ? r.TowerFloor : r.LockBest;
        List<Role> roles = mWorld.AllRoles();
        roles.Sort((a, b) => value(a) != value(b) ? value(b).CompareTo(value(a)) : a.Id.CompareTo(b.Id));
        var data = new List<object>();
        int self = 0;
        for (int i = 0; i < roles.Count; i++)
        {
            Role r = roles[i];
            var fields = new Dictionary<string, object> { { "n", r.Name }, { "v", value(r) }, { "l", r.Level }, { "job", r.Faction } };
            data.Add(new object[] { i + 1, r.Id, value(r), JsonSerializer.Serialize(fields) });
            if (k != null && k.StartsWith(mWorld.ServerId + "-" + r.Id + "_"))
                self = i + 1;
        }
        return JsonSerializer.Serialize(new Dictionary<string, object> { { "selfRank", self }, { "data", data } });
    }
}

partial class World
{
    /// <summary>Every role on this server, in the world or not.</summary>
    public List<Role> AllRoles()
    {
        lock (Lock)
        {
            var roles = new List<Role>();
            foreach (Account a in mAccounts.Values)
                roles.AddRange(a.Roles);
            return roles;
        }
    }
}
