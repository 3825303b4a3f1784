// Stands in for the game server's XuanWuTai platform (its fights are not rebuilt). Entering the activity of
// activity.txt row 4 (ActivityManagerCmd 4, "EnterMap": the platform stands in the starting town, so the role stays
// on its map) starts it: XuanWuTaiMgr.Instance.S2CStart {the role's side (its team, at most 3, or the role alone), the
// guardians' side} with each member {name, level, faction, ability title, fight power}, a countdown of CountDown seconds
// and floor 1. When the countdown is over the floors are fought at once: a side's power is 100 a level, a floor's
// guardians have 100 a floor each, and the role's side climbs while it is as strong. Then XuanWuTaiMgr.Instance.S2CActEnd
// {floors won, the award {count, genre, detail, particular, level}: a Small Potion a floor won, given into the bag,
// the side's members {name, level, faction, title, guardians beaten, damage}}.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

partial class Game
{
    const int XuanWuTaiActivity = 10, CountDown = 6;

    static List<object> XwtMember(string name, int level, int faction, double param1, double param2 = -1)
    {
        var m = new List<object> { name, (double)level, (double)faction, 0.0, param1 };
        if (param2 >= 0)
            m.Add(param2);
        return m;
    }

    void XuanWuTaiStart()
    {
        List<Role> side;
        lock (mWorld.Lock)
            side = mRole.Team != null ? mRole.Team.Members.GetRange(0, Math.Min(3, mRole.Team.Members.Count)) : new List<Role> { mRole };
        var ours = new List<object>();
        var guardians = new List<object>();
        int power = 0;
        foreach (Role r in side)
        {
            ours.Add(XwtMember(r.Name, r.Level, r.Faction, 100 * r.Level));
            guardians.Add(XwtMember("玄武守衛", 1, 1, 100));
            power += 100 * r.Level;
        }
        SendScript("XuanWuTaiMgr.Instance.S2CStart", new List<object> { ours, guardians }, (double)CountDown, 1.0);
        Role role = mRole;
        Task.Delay((CountDown + 1) * 1000).ContinueWith(_ =>
        {
            if (mWorld.FindOnline(role.Name) != this)
                return;
            int floors = 0;
            while (power >= 100 * (floors + 1) * side.Count)
                floors++;
            if (floors > 0)
                GiveItem(17, 1, 1, 1, floors);
            var members = side.ConvertAll(r => (object)XwtMember(r.Name, r.Level, r.Faction, floors * side.Count, floors * 100 * r.Level));
            var award = new List<object> { new List<object> { (double)floors, 17.0, 1.0, 1.0, 1.0 } };
            SendScript("XuanWuTaiMgr.Instance.S2CActEnd", (double)floors, floors > 0 ? award : new List<object>(), members);
            Console.WriteLine("[game] '{0}' climbs XuanWuTai: {1} floors won", role.Name, floors);
        });
    }
}
