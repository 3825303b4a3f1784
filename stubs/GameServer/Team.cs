// Stands in for the game server's teams (not rebuilt): the client's team requests (C2S_TEAM 109, a
// length, a TeamMsgId and its fields) are answered from the teams the stand-in keeps while it runs,
// with s2c_team 109 (its length, an S2CTeamMsgId and the fields the client's NetworkTeam structs
// read; the team target and the team search as protocol buffers, TeamClient's messages). A team
// holds five roles at most, its captain first; a role in a team can't make another.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

partial class Role
{
    public Team Team;
}

class Team
{
    public const int MaxMembers = 5;
    public uint Id;
    public readonly List<Role> Members = new List<Role>();
    // TeamTargetInfo: the predefined target (0 is none), its levels, factions and description.
    public int TargetId;
    public int LevelFloor;
    public int LevelCeiling;
    public readonly List<int> FactionNeeds = new List<int>();
    public string Description = "";
    // The member the captain offered the captaincy to (0 is none).
    public uint OfferedCaptain;
    public Role Captain { get { return Members[0]; } }
}

partial class World
{
    uint mNextTeamId = 1;
    public readonly List<Team> Teams = new List<Team>();

    public Team NewTeam(Role captain)
    {
        var team = new Team { Id = mNextTeamId++ };
        team.Members.Add(captain);
        captain.Team = team;
        Teams.Add(team);
        return team;
    }
}

partial class Game
{
    const byte s2c_team = 109;
    // TeamMsgId (from the client).
    const byte TeamCreate = 2, TeamMakeTeam = 4, TeamMakeTeamByName = 5, TeamAcceptMember = 6, TeamLeave = 7, TeamKick = 8,
               TeamChangeCaptain = 9, TeamReplyInvite = 11, TeamSetTarget = 26, TeamQuery = 28, TeamOfferCaptain = 32, TeamReplyCaptainOffer = 33;
    // S2CTeamMsgId (to the client).
    const byte TeamSyncInfo = 1, TeamSelfInfo = 2, TeamCreated = 4, TeamCreateFailed = 5, TeamGetApply = 7, TeamAddMember = 8,
               TeamSelfAdd = 9, TeamMemberLeft = 10, TeamCaptainChanged = 11, TeamInviteAdd = 13, TeamTarget = 28, TeamQueryResult = 29,
               TeamCaptainOffered = 30;
    // S2C_CODE: the role is in a team already.
    const byte TeamErrAlreadyHas = 2;
    // JOINTEAM_TYPE: an invite (else a request to join the named role's team).
    const byte JoinInvite = 0;
    // QueryTeamsType.
    const int QueryByTeamIds = 1;

    [Protocol(109)]
    void TeamRequest(PacketReader p)
    {
        int length = p.UShort();
        byte msg = p.Byte();
        lock (mWorld.Lock)
        {
            Team team = mRole.Team;
            switch (msg)
            {
                case TeamCreate:
                    bool refused = team != null;
                    if (refused)
                        SendTeam(TeamMsg(TeamCreateFailed).Byte(TeamErrAlreadyHas));
                    else
                        SendTeam(TeamMsg(TeamCreated).UInt((team = mWorld.NewTeam(mRole)).Id));
                    Console.WriteLine("[game] '{0}' creates a team: {1} {2}", mRole.Name, refused ? "refused, already in team" : "team", team.Id);
                    break;
                case TeamMakeTeam:
                    RequestTeam(FindOnline(p.UInt()), p.Byte());
                    break;
                case TeamMakeTeamByName:
                    RequestTeam(mWorld.FindOnline(p.FixedString(32)), p.Byte());
                    break;
                case TeamAcceptMember:
                    {
                        Game applicant = FindOnline(p.UInt());
                        if (p.Byte() != 0 && team != null && team.Captain == mRole && applicant != null)
                            Join(team, applicant);
                    }
                    break;
                case TeamReplyInvite:
                    {
                        bool agree = p.Byte() != 0;
                        Game inviter = FindOnline(p.UInt());
                        if (agree && inviter != null && inviter.mRole.Team != null)
                            Join(inviter.mRole.Team, this);
                    }
                    break;
                case TeamLeave:
                    if (team != null)
                        Leave(team, mRole);
                    break;
                case TeamKick:
                    {
                        uint id = p.UInt();
                        Role member = team == null ? null : team.Members.Find(r => r.Id == id);
                        if (member != null && team.Captain == mRole && member != mRole)
                            Leave(team, member);
                    }
                    break;
                case TeamChangeCaptain:
                    if (team != null && team.Captain == mRole)
                        MakeCaptain(team, p.UInt());
                    break;
                case TeamOfferCaptain:
                    {
                        // ApplyChangeCaptain: the member (1); it is asked (NotifyApplyChangeCaptain, no fields).
                        var fields = Proto.Read(p.Bytes(length - 3));
                        uint id = fields.Count > 0 ? (uint)(long)fields[0].Value : 0;
                        Game member = FindOnline(id);
                        if (team != null && team.Captain == mRole && member != null && member.mRole.Team == team)
                        {
                            team.OfferedCaptain = id;
                            member.SendTeam(TeamMsg(TeamCaptainOffered));
                        }
                    }
                    break;
                case TeamReplyCaptainOffer:
                    {
                        // ReplyChangeCaptainApplication: accepted (1).
                        var fields = Proto.Read(p.Bytes(length - 3));
                        bool accept = fields.Count > 0 && (long)fields[0].Value != 0;
                        if (team != null && team.OfferedCaptain == mRole.Id)
                        {
                            team.OfferedCaptain = 0;
                            if (accept)
                                MakeCaptain(team, mRole.Id);
                        }
                    }
                    break;
                case TeamSetTarget:
                    if (team != null && team.Captain == mRole)
                    {
                        SetTarget(team, Proto.Read(p.Bytes(length - 3)));
                        ToTeam(team, TeamMsg(TeamTarget).Bytes(TargetInfo(team)));
                    }
                    break;
                case TeamQuery:
                    SendTeam(TeamMsg(TeamQueryResult).Bytes(QueryTeams(Proto.Read(p.Bytes(length - 3)))));
                    break;
                default:
                    Console.WriteLine("[game] team message {0} from '{1}' not handled", msg, mRole.Name);
                    break;
            }
        }
    }

    void MakeCaptain(Team team, uint id)
    {
        Role member = team.Members.Find(r => r.Id == id);
        if (member == null)
            return;
        team.Members.Remove(member);
        team.Members.Insert(0, member);
        Console.WriteLine("[game] '{0}' is the captain of team {1}", member.Name, team.Id);
        ToTeam(team, TeamMsg(TeamCaptainChanged).UInt(team.Id).UInt(member.Id));
    }

    Game FindOnline(uint roleId) { return mWorld.Online.Find(g => g.mRole.Id == roleId); }

    /// <summary>An invite goes to the role asked, a request to join to the captain of that role's team.</summary>
    void RequestTeam(Game other, byte type)
    {
        if (other == null || other == this)
            return;
        Role r = mRole;
        if (type == JoinInvite)
        {
            Console.WriteLine("[game] '{0}' invites '{1}' to its team", r.Name, other.mRole.Name);
            // An invite from the player menu by a role in no team makes it the captain of a new one.
            if (r.Team == null && other.mRole.Team == null)
                SendTeam(TeamMsg(TeamCreated).UInt(mWorld.NewTeam(r).Id));
            if (r.Team != null && other.mRole.Team == null && r.Team.Members.Count < Team.MaxMembers)
                other.SendTeam(TeamMsg(TeamInviteAdd).UInt(r.Id).FixedString(r.Name, 32).Byte(r.Faction).UShort(r.Level).Byte(0).Byte(0).Byte(0));
        }
        else if (r.Team == null && other.mRole.Team != null)
        {
            Game captain = mWorld.FindOnline(other.mRole.Team.Captain.Name);
            if (captain != null)
                captain.SendTeam(TeamMsg(TeamGetApply).UInt(r.Id).FixedString(r.Name, 32).Byte(r.Faction).UShort(r.Level).Byte(0).Byte(0).Byte(0));
        }
    }

    /// <summary>The members see the new one, who gets the whole team.</summary>
    void Join(Team team, Game joiner)
    {
        Role r = joiner.mRole;
        if (r.Team != null || team.Members.Count >= Team.MaxMembers)
            return;
        ToTeam(team, TeamMsg(TeamAddMember).UShort(r.Level).Byte(r.Gender).Byte(r.Faction).Byte(1).Byte((byte)mWorld.ServerId).UShort(0)
            .UInt(r.MapId).UInt(r.Id).Byte(0).FixedString(r.Name, 32));
        team.Members.Add(r);
        r.Team = team;
        Console.WriteLine("[game] '{0}' joins team {1} of '{2}'", r.Name, team.Id, team.Captain.Name);
        PacketWriter info = TeamMsg(TeamSelfInfo).Byte(0).UInt(team.Id).UInt(0).UShort((ushort)team.TargetId).Byte(0);
        for (int i = 0; i < Team.MaxMembers; i++)
        {
            Role m = i < team.Members.Count ? team.Members[i] : null;
            if (m == null)
                info.Zeros(49);
            else
                info.UInt(m.Id).UShort(m.Level).Byte(m.Gender).Byte(m.Faction).Byte(1).UShort(0).Byte((byte)mWorld.ServerId).UInt(m.MapId).Byte(0).FixedString(m.Name, 32);
        }
        joiner.SendTeam(info);
        joiner.SendTeam(TeamMsg(TeamSelfAdd));
        if (team.TargetId != 0)
            joiner.SendTeam(TeamMsg(TeamTarget).Bytes(TargetInfo(team)));
    }

    /// <summary>All the members (the one leaving too) see who left; when the captain left, the rest first see the next
    /// member made captain (the client takes its first member for the captain, so the leaving one must still be first).</summary>
    void Leave(Team team, Role member)
    {
        Console.WriteLine("[game] '{0}' leaves team {1}", member.Name, team.Id);
        PacketWriter left = TeamMsg(TeamMemberLeft).UInt(member.Id);
        mWorld.FindOnline(member.Name)?.SendTeam(left);
        bool captain = team.Captain == member;
        team.Members.Remove(member);
        member.Team = null;
        if (team.Members.Count == 0)
        {
            mWorld.Teams.Remove(team);
            return;
        }
        if (captain)
            MakeCaptain(team, team.Members[0].Id);
        ToTeam(team, left);
    }

    void ToTeam(Team team, PacketWriter packet)
    {
        foreach (Role m in team.Members)
        {
            Game g = mWorld.FindOnline(m.Name);
            if (g != null)
                g.SendTeam(packet);
        }
    }

    /// <summary>A team message: its S2CTeamMsgId, then the fields.</summary>
    static PacketWriter TeamMsg(byte msg) { return new PacketWriter(msg); }

    /// <summary>s2c_team: the length (counting itself, the message id and the fields), then the message.</summary>
    public void SendTeam(PacketWriter message)
    {
        Send(PacketWriter.Sized(s2c_team, message));
    }

    /// <summary>SetTeamTarget: type 1, target 2, levels 3 and 4, factions 5, description 6.</summary>
    static void SetTarget(Team team, List<KeyValuePair<int, object>> fields)
    {
        team.FactionNeeds.Clear();
        team.TargetId = 0;
        foreach (var f in fields)
            switch (f.Key)
            {
                case 2: team.TargetId = (int)(long)f.Value; break;
                case 3: team.LevelFloor = (int)(long)f.Value; break;
                case 4: team.LevelCeiling = (int)(long)f.Value; break;
                case 5: team.FactionNeeds.AddRange(Proto.Ints(f.Value)); break;
                case 6: team.Description = Encoding.UTF8.GetString((byte[])f.Value); break;
            }
    }

    /// <summary>TeamTargetInfo: target 1, levels 2 and 3, description 4, factions 5.</summary>
    static byte[] TargetInfo(Team team)
    {
        var w = new Proto().Int(1, team.TargetId).Int(2, team.LevelFloor).Int(3, team.LevelCeiling).String(4, team.Description);
        foreach (int f in team.FactionNeeds)
            w.Int(5, f);
        return w.ToArray();
    }

    /// <summary>
    /// QueryTeams (type 1, target 2, team ids 3) → QueryTeamsResult: the teams asked for by id, or
    /// those with that target (-1 and 0 stand for any), each as TeamInfo (id 1, captain's level 2,
    /// faction 3 and name 4, members 5, description 6, target 7), then the type 2 and target 3 asked.
    /// </summary>
    byte[] QueryTeams(List<KeyValuePair<int, object>> fields)
    {
        int type = 0, target = 0;
        var ids = new List<int>();
        foreach (var f in fields)
            switch (f.Key)
            {
                case 1: type = (int)(long)f.Value; break;
                case 2: target = (int)(long)f.Value; break;
                case 3: ids.AddRange(Proto.Ints(f.Value)); break;
            }
        var result = new Proto();
        foreach (Team t in mWorld.Teams)
        {
            if (type == QueryByTeamIds ? ids.Count > 0 && !ids.Contains((int)t.Id) : target > 0 && t.TargetId != target)
                continue;
            Role c = t.Captain;
            result.Message(1, new Proto().Int(1, (int)t.Id).Int(2, c.Level).Int(3, c.Faction).String(4, c.Name).Int(5, t.Members.Count)
                .String(6, t.Description).Int(7, t.TargetId));
        }
        return result.Int(2, type).Int(3, target).ToArray();
    }
}

/// <summary>The protocol buffers wire, as much as the team messages use: varints and length-delimited fields.</summary>
class Proto
{
    readonly MemoryStream mOut = new MemoryStream();

    void Varint(ulong v)
    {
        for (; v >= 0x80; v >>= 7)
            mOut.WriteByte((byte)(v | 0x80));
        mOut.WriteByte((byte)v);
    }

    public Proto Int(int field, long v) { Varint((ulong)field << 3); Varint((ulong)v); return this; }
    public Proto Bytes(int field, byte[] b) { Varint((ulong)field << 3 | 2); Varint((ulong)b.Length); mOut.Write(b, 0, b.Length); return this; }
    public Proto String(int field, string s) { return Bytes(field, Encoding.UTF8.GetBytes(s ?? "")); }
    public Proto Message(int field, Proto m) { return Bytes(field, m.ToArray()); }
    public byte[] ToArray() { return mOut.ToArray(); }

    /// <summary>Each field in order: a varint as long, a length-delimited one as its bytes.</summary>
    public static List<KeyValuePair<int, object>> Read(byte[] data)
    {
        var fields = new List<KeyValuePair<int, object>>();
        int pos = 0;
        while (pos < data.Length)
        {
            ulong key = ReadVarint(data, ref pos);
            if ((key & 7) == 0)
                fields.Add(new KeyValuePair<int, object>((int)(key >> 3), (long)ReadVarint(data, ref pos)));
            else if ((key & 7) == 2)
            {
                int n = (int)ReadVarint(data, ref pos);
                fields.Add(new KeyValuePair<int, object>((int)(key >> 3), data.AsSpan(pos, n).ToArray()));
                pos += n;
            }
            else
                throw new InvalidDataException("protocol buffer wire type " + (key & 7) + " not used by the team messages");
        }
        return fields;
    }

    /// <summary>A repeated int32 field: one value, or a packed run of them.</summary>
    public static IEnumerable<int> Ints(object value)
    {
        if (value is long v)
        {
            yield return (int)v;
            yield break;
        }
        byte[] b = (byte[])value;
        int pos = 0;
        while (pos < b.Length)
            yield return (int)ReadVarint(b, ref pos);
    }

    static ulong ReadVarint(byte[] b, ref int pos)
    {
        ulong v = 0;
        for (int shift = 0; ; shift += 7)
        {
            byte x = b[pos++];
            v |= (ulong)(x & 0x7F) << shift;
            if (x < 0x80)
                return v;
        }
    }
}
