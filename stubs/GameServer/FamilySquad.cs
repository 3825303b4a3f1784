// Stands in for the game server's family squads (not rebuilt; their server side is a script): the
// FamilyCmd requests of the positions page (UIFamilyPosition) on the squads each family keeps here.
// - AppointGroupLeader (member id, squad 1–4): the leader's alone; the squad must be open at the hall's
//   level (its copy of HallMember.txt's GroupState: hall level 1 opens squads 1 and 2, level 2 all four);
//   a plain member or another squad's leader becomes the squad's leader (nFigure 4) and joins it, the
//   squad's old leader stays in it as a member. DismissGroupLeader (member id, squad): the leader's alone;
//   the squad leader becomes a member of his squad again. QuitGroup: the role leaves its squad (a squad
//   leader becomes a member). ExpelGroupMember (member id) and ChangeGroupName (name, 1–6 letters): a
//   squad leader's, on his own squad.
// Each answer is the family's new base data to every member (Family.cs: tbGroupLeaders, tbGroupTitles
// and each member's nGroup are added here) and FamilyProxy.FamilyPositionChange(member, position) to the
// leader's client, as the appointments of FamilyPages.cs; a refusal is a line on the system channel.
using System;
using System.Collections.Generic;

partial class World
{
    // Each family's squads: the squad (1–4) of each member id that is in one.
    public readonly Dictionary<FamilyRecord, Dictionary<int, int>> Squads = new Dictionary<FamilyRecord, Dictionary<int, int>>();
    // Each family's squads' names (第一組… until a squad leader names his).
    public readonly Dictionary<FamilyRecord, string[]> SquadNames = new Dictionary<FamilyRecord, string[]>();
}

partial class Game
{
    const int FigureGroupLeader = 4, SquadCount = 4;
    // HallMember.txt's GroupState: the squads each hall level opens.
    static readonly Dictionary<int, bool[]> SquadsOpen = new Dictionary<int, bool[]>
    {
        { 1, new[] { true, true, false, false } }, { 2, new[] { true, true, true, true } },
    };

    Dictionary<int, int> Squads(FamilyRecord f)
    {
        if (!mWorld.Squads.TryGetValue(f, out Dictionary<int, int> s))
            mWorld.Squads[f] = s = new Dictionary<int, int>();
        return s;
    }

    string[] SquadTitles(FamilyRecord f)
    {
        if (!mWorld.SquadNames.TryGetValue(f, out string[] names))
            mWorld.SquadNames[f] = names = new[] { "第一組", "第二組", "第三組", "第四組" };
        return names;
    }

    /// <summary>The squads' requests (the FamilyCmd requests FamilyPages.cs leaves).</summary>
    void FamilySquadCmd(object[] args)
    {
        FamilyRecord f = mRole.Family;
        FamilyEstate e = Estate(f);
        Dictionary<int, int> squads = Squads(f);
        switch (args[0] as string)
        {
            case "AppointGroupLeader":
            case "DismissGroupLeader":
                int id = Convert.ToInt32(args[1]), squad = Convert.ToInt32(args[2]);
                e.Figures.TryGetValue(id, out int figure);
                squads.TryGetValue(id, out int inSquad);
                bool appoint = args[0] as string == "AppointGroupLeader";
                if (f.Captain != mRole.FamilyMemberId || id == f.Captain || !f.Members.ContainsKey(id) || squad < 1 || squad > SquadCount
                    || (appoint ? figure != 0 && figure != FigureMember && figure != FigureGroupLeader : figure != FigureGroupLeader || inSquad != squad))
                {
                    SystemNotice("沒有此權限");
                    return;
                }
                if (appoint && !(SquadsOpen.TryGetValue(e.Levels[0], out bool[] open) && open[squad - 1]))
                {
                    SystemNotice("大廳等級不足，該小組尚未開放");
                    return;
                }
                if (appoint)
                {
                    foreach (KeyValuePair<int, int> m in squads)
                        if (m.Value == squad && e.Figures.TryGetValue(m.Key, out int old) && old == FigureGroupLeader)
                            e.Figures[m.Key] = FigureMember;
                    squads[id] = squad;
                }
                e.Figures[id] = appoint ? FigureGroupLeader : FigureMember;
                FamilyChanged(f);
                SendScript("FamilyProxy.FamilyPositionChange", id, e.Figures[id]);
                Console.WriteLine("[game] '{0}' makes member {1} of family '{2}' figure {3} in squad {4}", mRole.Name, id, f.Name, e.Figures[id], squad);
                break;
            case "QuitGroup":
            case "ExpelGroupMember":
            case "ChangeGroupName":
                // Each acts on the role's own squad: leaving it, a squad leader's sending a member out, his naming it.
                squads.TryGetValue(mRole.FamilyMemberId, out int own);
                e.Figures.TryGetValue(mRole.FamilyMemberId, out int self);
                int who = args[0] as string == "ExpelGroupMember" ? Convert.ToInt32(args[1]) : mRole.FamilyMemberId;
                squads.TryGetValue(who, out int theirs);
                string name = args[0] as string == "ChangeGroupName" ? args[1] as string : null;
                if (own == 0 || theirs != own || (args[0] as string != "QuitGroup" && (self != FigureGroupLeader || who == mRole.FamilyMemberId && name == null))
                    || (name != null && (name.Length == 0 || name.Length > 6)))
                {
                    SystemNotice("沒有此權限");
                    return;
                }
                if (name != null)
                    SquadTitles(f)[own - 1] = name;
                else
                {
                    squads.Remove(who);
                    if (e.Figures.TryGetValue(who, out int was) && was == FigureGroupLeader)
                        e.Figures[who] = FigureMember;
                }
                FamilyChanged(f);
                Console.WriteLine("[game] '{0}' {1} squad {2} of family '{3}' ({4})", mRole.Name, args[0], own, f.Name, name ?? "member " + who);
                break;
            default:
                if (!FamilyTransmitCmd(args))
                    Console.WriteLine("[game] FamilyCmd {0} from '{1}' not handled", args[0], mRole.Name);
                break;
        }
    }

    /// <summary>The squads in the family's base data: each squad's leader and title, and each member's squad.</summary>
    Dictionary<string, object> SquadInfo(FamilyRecord f, Dictionary<string, object> info)
    {
        Dictionary<int, int> squads = Squads(f);
        List<object> leaders = new List<object> { 0, 0, 0, 0 };
        foreach (KeyValuePair<int, object> m in (Dictionary<int, object>)info["tbMember"])
        {
            squads.TryGetValue(m.Key, out int squad);
            ((Dictionary<string, object>)m.Value)["nGroup"] = squad;
            if (squad > 0 && m.Key != f.Captain && Estate(f).Figures.TryGetValue(m.Key, out int figure) && figure == FigureGroupLeader)
                leaders[squad - 1] = m.Key;
        }
        info["tbGroupLeaders"] = leaders;
        info["tbGroupTitles"] = new List<object>(SquadTitles(f));
        return info;
    }
}
