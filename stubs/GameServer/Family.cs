// Stands in for the game server's families (not rebuilt; their server side is a script): the client's
// script call FamilyCmd (the request's name, then its values) on the families the stand-in keeps for as
// long as it runs. Each answer is a script call to the client's FamilyProxy or to its Lua table Family
// (sc/lua/Family.lua: Family.OnFamilyInfo takes the family's base data); s2c_family 215 sub 1 tells a
// role which member of which family it is (0 when it has none). Creating a family costs 100 money
// (Family.GetCreateCost, in 金幣: eCurrencyType 3); a taken name is refused with a system message.
using System;
using System.Collections.Generic;

class FamilyRecord
{
    public uint Id;
    public string Name;
    public string Announce = "";
    public int Money;
    public int Captain;
    public int NextMemberId = 1;
    public int Version = 1;
    public readonly Dictionary<int, Role> Members = new Dictionary<int, Role>();
    public readonly List<Role> Applicants = new List<Role>();
}

partial class Role
{
    public FamilyRecord Family;
    public int FamilyMemberId;
}

partial class World
{
    public readonly List<FamilyRecord> Families = new List<FamilyRecord>
    {
        SeedFamily(1, "天下會", "雄霸"),
        SeedFamily(2, "無雙城", "獨孤一方"),
    };
    // A family's id is never given again, even once the family is gone (the client knows a family's data by id and version).
    public uint NextFamilyId = 3;

    static FamilyRecord SeedFamily(uint id, string name, string captain)
    {
        FamilyRecord f = new FamilyRecord { Id = id, Name = name, Announce = name + "招募成員", Money = 5000, Captain = 1, NextMemberId = 2 };
        f.Members[1] = new Role { Id = 100000 + id, Name = captain, Level = 60 };
        return f;
    }
}

partial class Game
{
    const int FamilyCreateCost = 100, FamilyPageSize = 8, FamilyMaxMembers = 30;
    const byte s2c_family = 215;

    [Script("FamilyCmd")]
    void FamilyCmd(object[] args)
    {
        lock (mWorld.Lock)
        {
            FamilyRecord f = mRole.Family;
            switch (args[0] as string)
            {
                case "ShowFamilyList":
                    int total = Math.Max(1, (mWorld.Families.Count + FamilyPageSize - 1) / FamilyPageSize);
                    int page = Math.Clamp(Convert.ToInt32(args[1]), 1, total);
                    List<object> rows = new List<object>();
                    foreach (FamilyRecord r in mWorld.Families.GetRange((page - 1) * FamilyPageSize, Math.Min(FamilyPageSize, mWorld.Families.Count - (page - 1) * FamilyPageSize)))
                        rows.Add(new List<object> { r.Id, r.Name, r.Members[r.Captain].Name, 1, r.Members.Count, FamilyMaxMembers, r.Announce, r.Money });
                    SendScript("FamilyProxy.ShowFamilyList", rows, page, total);
                    break;
                case "CreateFamily":
                    string name = args[1] as string;
                    if (f != null || string.IsNullOrEmpty(name))
                        break;
                    if (mWorld.Families.Exists(x => x.Name == name))
                        SystemNotice("家族名「" + name + "」已被使用");
                    else if (!ChangeMoney(-FamilyCreateCost))
                        SystemNotice("金幣不足，無法創建家族");
                    else
                    {
                        f = new FamilyRecord { Id = mWorld.NextFamilyId++, Name = name, Announce = args[2] as string ?? "", Captain = 1 };
                        mWorld.Families.Add(f);
                        JoinFamily(this, f);
                        SendScript("FamilyProxy.OnCreateFamilyOk");
                    }
                    Console.WriteLine("[game] '{0}' creates family '{1}': {2}", mRole.Name, name, f != null && f.Name == name ? "done" : "refused");
                    break;
                case "ShowSelfFamilyInfo":
                    if (f != null)
                        SendScript("Family.OnFamilyInfo", FamilyInfo(f));
                    break;
                case "ApplyFamily":
                    FamilyRecord to = mWorld.Families.Find(x => x.Id == Convert.ToUInt32(args[1]));
                    if (f == null && to != null && !to.Applicants.Contains(mRole))
                    {
                        to.Applicants.Add(mRole);
                        Game captain = mWorld.Online.Find(g => g.Role == to.Members[to.Captain]);
                        if (captain != null)
                            captain.SendScript("FamilyProxy.NotifyApplyFamily");
                        SystemNotice("已申請加入家族「" + to.Name + "」");
                    }
                    break;
                case "ShowApplications":
                    if (f == null)
                        break;
                    Dictionary<string, object> apps = new Dictionary<string, object>();
                    foreach (Role a in f.Applicants)
                        apps[a.Name] = new List<object> { (int)a.Id, (int)a.Level, (int)a.Faction, 0, 0 };
                    SendScript("FamilyProxy.ShowApplications", apps);
                    break;
                case "ReplyApplication":
                    Role applicant = f == null || f.Captain != mRole.FamilyMemberId ? null : f.Applicants.Find(a => a.Id == Convert.ToUInt32(args[1]));
                    if (applicant == null)
                        break;
                    f.Applicants.Remove(applicant);
                    Game joiner = mWorld.Online.Find(g => g.Role == applicant);
                    if (Convert.ToInt32(args[2]) == 1 && applicant.Family == null && f.Members.Count < FamilyMaxMembers && joiner != null)
                    {
                        JoinFamily(joiner, f);
                        Console.WriteLine("[game] '{0}' joins family '{1}'", applicant.Name, f.Name);
                    }
                    break;
                case "QuitFamily":
                    if (f == null)
                        break;
                    f.Members.Remove(mRole.FamilyMemberId);
                    mRole.Family = null;
                    mRole.FamilyMemberId = 0;
                    SendVariable(new PacketWriter(s2c_family).UShort(0).Byte(1).Int(0).UInt(0));
                    SendScript("FamilyProxy.QuitFamily");
                    FamilyLog(f, mRole.Name + "離開了家族");
                    if (f.Members.Count == 0)
                        mWorld.Families.Remove(f);
                    else
                    {
                        if (!f.Members.ContainsKey(f.Captain))
                            f.Captain = new List<int>(f.Members.Keys)[0];
                        FamilyChanged(f);
                    }
                    Console.WriteLine("[game] '{0}' quits family '{1}'", mRole.Name, f.Name);
                    break;
                case "DissolveFamily":
                    if (f == null || f.Captain != mRole.FamilyMemberId)
                        break;
                    foreach (Role m in f.Members.Values)
                    {
                        m.Family = null;
                        m.FamilyMemberId = 0;
                        Game g = mWorld.Online.Find(x => x.Role == m);
                        g?.SendVariable(new PacketWriter(s2c_family).UShort(0).Byte(1).Int(0).UInt(0));
                        g?.SendScript("FamilyProxy.QuitFamily");
                    }
                    mWorld.Families.Remove(f);
                    Console.WriteLine("[game] '{0}' dissolves family '{1}'", mRole.Name, f.Name);
                    break;
                case "SendFamilyMail": SendFamilyMail(args); break;
                case "AcceptSummon": AcceptSummon(args); break;
                default: if (!FamilyInviteCmd(args)) FamilyTerritoryCmd(args); break;
            }
            SyncFamilyIds();
        }
    }

    /// <summary>On entering the world, a role in a family is told which member of which family it is.</summary>
    void SyncFamily()
    {
        if (mRole.Family != null)
            SendVariable(new PacketWriter(s2c_family).UShort(0).Byte(1).Int(mRole.FamilyMemberId).UInt(mRole.Family.Id));
        SyncFamilyIds();
    }

    /// <summary>Makes the role of that connection a member of the family, tells it (215) and the other members.</summary>
    void JoinFamily(Game game, FamilyRecord f)
    {
        game.mRole.Family = f;
        game.mRole.FamilyMemberId = f.NextMemberId++;
        f.Members[game.mRole.FamilyMemberId] = game.mRole;
        game.SendVariable(new PacketWriter(s2c_family).UShort(0).Byte(1).Int(game.mRole.FamilyMemberId).UInt(f.Id));
        FamilyLog(f, game.mRole.Name + "加入了家族");
        FamilyChanged(f);
    }

    /// <summary>A new version of the family's data goes to each member in the world.</summary>
    void FamilyChanged(FamilyRecord f)
    {
        f.Version++;
        foreach (Game g in mWorld.Online)
            if (g.mRole.Family == f)
                g.SendScript("Family.OnFamilyInfo", g.FamilyInfo(f));
    }

    /// <summary>The family's base data as FamilyManager.ProcessFamilyBase reads it.</summary>
    Dictionary<string, object> FamilyInfo(FamilyRecord f)
    {
        Dictionary<int, object> members = new Dictionary<int, object>();
        foreach (KeyValuePair<int, Role> m in f.Members)
            members[m.Key] = new Dictionary<string, object>
            {
                { "nPlayerId", (int)m.Value.Id }, { "szName", m.Value.Name }, { "nLevel", (int)m.Value.Level }, { "nFaction", (int)m.Value.Faction },
                { "nFigure", m.Key == f.Captain ? 1 : 5 }, { "nOnline", mWorld.Online.Exists(g => g.mRole == m.Value) ? 1 : 0 },
            };
        return SquadInfo(f, new Dictionary<string, object>
        {
            { "nFamilyId", (int)f.Id }, { "szName", f.Name }, { "nCaptain", f.Captain }, { "szAnnounce", f.Announce }, { "nFamilyMoney", f.Money },
            { "nDataVersion", f.Version }, { "tbBuildingLv", EstateLevels(f) }, { "nFamilyWood", Estate(f).Wood }, { "nSelfMoney", mRole.FamilyCurrency }, { "tbMember", EstateMembers(f, members) },
        });
    }

    /// <summary>A line of the system chat channel to this role (as Chat.cs sends one).</summary>
    void SystemNotice(string text)
    {
        byte[] notice = System.Text.Encoding.UTF8.GetBytes(text);
        Send(ExtendChat(new PacketWriter(ChatChannelSync).Byte(ChannelSystem).FixedString("", 32).Int(0).Byte(0).Byte(0).Int(0).UInt(0)
            .UShort((ushort)notice.Length).Bytes(notice).UShort(0)));
    }
}
