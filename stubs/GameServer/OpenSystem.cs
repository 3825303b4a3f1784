// The stand-in's system opening and newbie guides: the systems open to a role by its level
// are task values of group 4402 (task id the system's id, 1 when open), the guides a role has done
// those of group 4407 (task id the guide's id), both synced with PLAYER_TASKVALUE_SYNC 164 when the
// role enters the world and when they change. The console's `level ROLE N` raises a role to level N,
// one PLAYER_LEVELUP 129 for each level, as exp from kills or task awards would; the achievements' progress
// and the fight power, which the level counts, follow as updates, and the role's friends in the world get
// its new level (Relations.cs), its family's members in the world the family's new data (Family.cs).
using System;
using System.Collections.Generic;

partial class Role
{
    public readonly HashSet<int> GuidesDone = new HashSet<int>();
}

partial class Game
{
    const byte s2c_playerlevelup = 129;
    const int SystemGroup = 4402, GuideGroup = 4407;

    /// <summary>The systems of the client's opensystem.txt and the level each opens at.</summary>
    static readonly Dictionary<int, int> SystemLevels = new Dictionary<int, int> { { 2601, 2 } };

    /// <summary>The task values of the systems open to the role and of the guides it has done.</summary>
    void SyncOpenSystems()
    {
        foreach (KeyValuePair<int, int> s in SystemLevels)
            SendTaskValue(SystemGroup, s.Key, mRole.Level >= s.Value ? 1 : 0);
        foreach (int guide in mRole.GuidesDone)
            SendTaskValue(GuideGroup, guide, 1);
    }

    void SendTaskValue(int group, int task, int value)
    {
        Send(new PacketWriter(s2c_syncplayertaskvalue).UInt((uint)(group << 16 | task)).Int(value));
    }

    /// <summary>Raises the role to the level, a level-up at a time, then syncs the systems it opens.</summary>
    public void LevelTo(int level)
    {
        lock (mWorld.Lock)
        {
            while (mRole.Level < level)
            {
                mRole.Level++;
                mRole.Exp = 0;
                Send(new PacketWriter(s2c_playerlevelup));
            }
            Console.WriteLine("[game] '{0}' is level {1}", mRole.Name, mRole.Level);
            SyncOpenSystems();
            SyncToFriends();
            if (mRole.Family != null)
                FamilyChanged(mRole.Family);
            SendAchieves("update", Achievements.Keys);
            SyncFightPower();
            SendSkillPoints();
        }
    }

    /// <summary>NewbieGuidCmd(id, start, text): a guide's start (1) or end (0); an ended guide is done.</summary>
    [Script("NewbieGuidCmd")]
    void NewbieGuidCmd(object[] args)
    {
        int id = Convert.ToInt32(args[0]);
        bool start = Convert.ToInt32(args[1]) == 1;
        Console.WriteLine("[game] '{0}' guide {1} {2}: {3}", mRole.Name, id, start ? "starts" : "ends", args[2]);
        if (start || !mRole.GuidesDone.Add(id)) return;
        SendTaskValue(GuideGroup, id, 1);
    }
}

partial class World
{
    /// <summary>The console's `level ROLE N`, for that role if it is in this server's world.</summary>
    public bool Level(string roleName, int level)
    {
        Game game = FindOnline(roleName);
        if (game == null) return false;
        game.LevelTo(level);
        return true;
    }
}
