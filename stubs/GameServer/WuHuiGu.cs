// Stands in for the game server's WuHuiGu valley (its server side is a script, its fights not rebuilt).
// The script call WuiHuiGuCMD "GetScore" is answered with WuHuiGuProxy.GetScoreResponse {players beaten (no fights
// between roles here: 0), monsters killed (counted in WorldBoss.cs as Combat.cs kills them), the role's place among the roles online by monsters
// killed (0 with none), its team's place (0: no team score here), damage to the lord (0), the next lord's time (the next
// full hour, UTC seconds)}; "LeaveMap" takes the role back to the starting town's born place (map 1101, agreed).
using System;
using System.Collections.Generic;

partial class Role
{
    public int MonsterKills;
}

partial class Game
{
    [Script("WuiHuiGuCMD")]
    void WuiHuiGuCMD(object[] args)
    {
        string cmd = args[0] as string;
        if (cmd == "GetScore")
        {
            int place = 0;
            lock (mWorld.Lock)
                if (mRole.MonsterKills > 0)
                    place = 1 + mWorld.Online.FindAll(g => g.Role.MonsterKills > mRole.MonsterKills).Count;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            SendScript("WuHuiGuProxy.GetScoreResponse", new List<object> { 0.0, (double)mRole.MonsterKills, (double)place, 0.0, 0.0, (double)(now - now % 3600 + 3600) });
        }
        else if (cmd == "LeaveMap")
            ChangeWorld(1101, Role.BornX, Role.BornY);
        Console.WriteLine("[game] '{0}' WuiHuiGuCMD {1}: {2} monsters killed", mRole.Name, cmd, mRole.MonsterKills);
    }
}
