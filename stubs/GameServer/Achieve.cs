// Stands in for the game server's achievements (its server side is a script). The stand-in's own
// copy of the client's achievement.txt and achieve_award.txt rows (agreed): achievement 1 "reach level 1"
// and 2 "reach level 10", counted by the role's level, awarding 1 and 2 Small Potions. At the entry (and as
// an "update" after a level-up, OpenSystem.cs) the role's progress goes to AchieveManager.Instance.S2CSC_Achievement as {msgType="list", tbAchieve={{nId,
// nCount, nState}...}} (nState: 0 not finished, 1 finished, 2 claimed); the script call AchieveCmd
// ("GetAchieveAward", id) claims a finished one: its award lands in the bag and an "update" follows.
using System;
using System.Collections.Generic;

partial class Role
{
    public readonly HashSet<int> AchievesClaimed = new HashSet<int>();
}

partial class Game
{
    // id -> (level needed, potions awarded)
    static readonly Dictionary<int, int[]> Achievements = new Dictionary<int, int[]> { { 1, new[] { 1, 1 } }, { 2, new[] { 10, 2 } } };

    Dictionary<string, object> AchieveEntry(int id)
    {
        int state = mRole.AchievesClaimed.Contains(id) ? 2 : mRole.Level >= Achievements[id][0] ? 1 : 0;
        return new Dictionary<string, object> { { "nId", id }, { "nCount", (int)mRole.Level }, { "nState", state } };
    }

    void SendAchieves(string msgType, IEnumerable<int> ids)
    {
        var list = new List<object>();
        foreach (int id in ids)
            list.Add(AchieveEntry(id));
        SendScript("AchieveManager.Instance.S2CSC_Achievement", new Dictionary<string, object> { { "msgType", msgType }, { "tbAchieve", list } });
    }

    void SyncAchieves() { SendAchieves("list", Achievements.Keys); }

    [Script("AchieveCmd")]
    void AchieveCmd(object[] args)
    {
        int id = Convert.ToInt32(args[1]);
        bool done = false;
        lock (mWorld.Lock)
        {
            if (args[0] as string == "GetAchieveAward" && Achievements.ContainsKey(id) && (int)AchieveEntry(id)["nState"] == 1)
                done = GiveItem(17, 1, 1, 1, Achievements[id][1]) && mRole.AchievesClaimed.Add(id);
        }
        Console.WriteLine("[game] '{0}' claims achievement {1}: {2}", mRole.Name, id, done ? "given" : "refused");
        if (done)
            SendAchieves("update", new[] { id });
    }
}
