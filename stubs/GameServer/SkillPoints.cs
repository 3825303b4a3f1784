// Stands in for the game server's fight skill points (not rebuilt). A role earns a point a level
// (the client's attrib_level_*.txt, FIGHT_SKILL_POINT 1 a level) and spends one on each level above
// the first of its route's skills (the client's faction table, route 1: Sword Wave 2, up to skill.txt's
// MaxLevel 3; ReqLevel 0: a skill is raised from a level at most the role's). On s2c_fightskill_extend 224
// (wLength, wProtocol, then the body): S2C_SETSKILLLEVEL 2 (skill, level) and S2C_SKILLPOINT 6 (points
// left), also at entry and at each level-up; from the client on 182: C2S_ADDSKILLPOINT 101 (route,
// skill) raises a skill a level, C2S_RESETSKILLPOINT 105 puts every route skill back to level 1 and
// gives the points back. The script call RecommendSkillPoint("id,levels;...") raises each skill named
// by the levels given. A raise with no point left, past the skill's max or the role's level, or of a
// skill outside the route is refused (printed) and nothing changes.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The route skills' levels above 1, by skill id.</summary>
    public readonly Dictionary<int, int> SkillLevels = new Dictionary<int, int>();
}

partial class Game
{
    const byte C2S_FIGHTSKILL = 182;
    const ushort SetSkillLevel = 2, SkillPointSync = 6, AddSkillPoint = 101, ResetSkillPoint = 105;

    /// <summary>The route's skills and their highest level.</summary>
    static readonly Dictionary<int, int> RouteSkillMax = new Dictionary<int, int> { { 2, 3 } };

    int SkillLevel(int skill) { return mRole.SkillLevels.TryGetValue(skill, out int level) ? level : 1; }

    int SkillPointsLeft()
    {
        int left = mRole.Level;
        foreach (int level in mRole.SkillLevels.Values)
            left -= level - 1;
        return left;
    }

    void SendSkillPoints()
    {
        Send(new PacketWriter(s2c_fightskill).UShort(4 + 4).UShort(SkillPointSync).Int(SkillPointsLeft()));
    }

    [Protocol(C2S_FIGHTSKILL)]
    void FightSkillCommand(PacketReader p)
    {
        p.UShort();
        ushort sub = p.UShort();
        lock (mWorld.Lock)
        {
            if (sub == AddSkillPoint)
            {
                p.Int();
                RaiseSkill(p.Int(), 1);
            }
            else if (sub == ResetSkillPoint)
            {
                foreach (int skill in new List<int>(mRole.SkillLevels.Keys))
                    Send(new PacketWriter(s2c_fightskill).UShort(4 + 8).UShort(SetSkillLevel).Int(skill).Int(1));
                mRole.SkillLevels.Clear();
                Console.WriteLine("[game] '{0}' resets its skill points: {1} left", mRole.Name, SkillPointsLeft());
            }
            else
            {
                Console.WriteLine("[game] fight skill command {0} from '{1}' not handled", sub, mRole.Name);
                return;
            }
            SendSkillPoints();
        }
    }

    /// <summary>RecommendSkillPoint("id,levels;..."): the levels the client planned for each skill.</summary>
    [Script("RecommendSkillPoint")]
    void RecommendSkillPoint(object[] args)
    {
        lock (mWorld.Lock)
        {
            foreach (string plan in Convert.ToString(args[0]).Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = plan.Split(',');
                RaiseSkill(int.Parse(parts[0]), int.Parse(parts[1]));
            }
            SendSkillPoints();
        }
    }

    void RaiseSkill(int skill, int levels)
    {
        int level = SkillLevel(skill) + levels;
        string refusal = !RouteSkillMax.ContainsKey(skill) ? "not a route skill"
            : levels > SkillPointsLeft() ? "no point left"
            : level > RouteSkillMax[skill] ? "past its max level"
            : level - 1 > mRole.Level ? "above the role's level" : null;
        if (refusal != null)
        {
            Console.WriteLine("[game] '{0}' raises skill {1} by {2}: refused, {3}", mRole.Name, skill, levels, refusal);
            return;
        }
        mRole.SkillLevels[skill] = level;
        Send(new PacketWriter(s2c_fightskill).UShort(4 + 8).UShort(SetSkillLevel).Int(skill).Int(level));
        Console.WriteLine("[game] '{0}' raises skill {1} to level {2}: {3} points left", mRole.Name, skill, level, SkillPointsLeft());
    }
}
