// Stands in for the game server's family invitations, history and squad invitations (not rebuilt; their
// server side is a script): the FamilyCmd requests that Family.cs hands here first, since a role with no
// family sends some of them.
// - InvitePlayer (name): a member's invitation of a role in the world with no family; the role is told
//   FamilyProxy.NotifyFamilyInvite(family id, family name, inviter) and keeps the invitation.
//   ShowInvite: FamilyProxy.ShowInvite({{family id, name, inviter, leader, 0, members, level}}).
//   ReplyInvite (family id, 1 or 0): the invitation is answered once; 1 joins the family (while it has room).
// - ShowHistory: FamilyProxy.ShowHistory({line, ...}), oldest first: what the stand-in did for the family
//   (a member joined, left, joined a squad).
// - InviteGroupMember (name): a squad leader's invitation of a member in no squad; the member is asked
//   FamilyProxy.NotifyGroupInvite(squad leader's member id). ReplyGroupInvite (that id, 1 or 0): 1 puts
//   the member in that squad leader's squad.
// - ExpelMember (member id), the player menu's 開除成員 on a member of the family's list, is the leader's:
//   the member leaves.
// A refusal is a line on the system channel.
using System;
using System.Collections.Generic;

partial class Role
{
    // The families that invited the role, each with its inviter's name.
    public readonly List<KeyValuePair<FamilyRecord, string>> FamilyInvites = new List<KeyValuePair<FamilyRecord, string>>();
    // The squad leaders (member ids) who asked the role into their squad.
    public readonly List<int> SquadInvites = new List<int>();
}

partial class World
{
    public readonly Dictionary<FamilyRecord, List<string>> FamilyHistory = new Dictionary<FamilyRecord, List<string>>();
}

partial class Game
{
    /// <summary>A line of the family's history, with the time it happened.</summary>
    void FamilyLog(FamilyRecord f, string text)
    {
        if (!mWorld.FamilyHistory.TryGetValue(f, out List<string> lines))
            mWorld.FamilyHistory[f] = lines = new List<string>();
        lines.Add(DateTime.Now.ToString("MM-dd HH:mm ") + text);
    }

    /// <summary>The invitations' and the history's requests; false for the others.</summary>
    bool FamilyInviteCmd(object[] args)
    {
        FamilyRecord f = mRole.Family;
        switch (args[0] as string)
        {
            case "InvitePlayer":
                Game to = mWorld.Online.Find(g => g.mRole.Name == args[1] as string);
                string refusal = f == null ? "沒有此權限" : to == null ? "該玩家不在線" : to.mRole.Family != null ? "該玩家已有家族"
                    : f.Members.Count >= FamilyMaxMembers ? "家族人數已滿" : to.mRole.FamilyInvites.Exists(i => i.Key == f) ? "已經邀請過該玩家" : null;
                if (refusal != null)
                {
                    SystemNotice(refusal);
                    break;
                }
                to.mRole.FamilyInvites.Add(new KeyValuePair<FamilyRecord, string>(f, mRole.Name));
                to.SendScript("FamilyProxy.NotifyFamilyInvite", f.Id, f.Name, mRole.Name);
                SystemNotice("已邀請" + to.mRole.Name + "加入家族");
                Console.WriteLine("[game] '{0}' invites '{1}' into family '{2}'", mRole.Name, to.mRole.Name, f.Name);
                break;
            case "ShowInvite":
                List<object> rows = new List<object>();
                foreach (KeyValuePair<FamilyRecord, string> i in mRole.FamilyInvites)
                    rows.Add(new List<object> { i.Key.Id, i.Key.Name, i.Value, i.Key.Members[i.Key.Captain].Name, 0, i.Key.Members.Count, 1 });
                SendScript("FamilyProxy.ShowInvite", rows);
                break;
            case "ReplyInvite":
                int at = mRole.FamilyInvites.FindIndex(i => i.Key.Id == Convert.ToUInt32(args[1]));
                if (at < 0)
                    break;
                FamilyRecord into = mRole.FamilyInvites[at].Key;
                mRole.FamilyInvites.RemoveAt(at);
                if (Convert.ToInt32(args[2]) != 1)
                    break;
                if (f != null || !mWorld.Families.Contains(into) || into.Members.Count >= FamilyMaxMembers)
                    SystemNotice("無法加入該家族");
                else
                {
                    mRole.FamilyInvites.Clear();
                    JoinFamily(this, into);
                    Console.WriteLine("[game] '{0}' accepts the invitation of family '{1}'", mRole.Name, into.Name);
                }
                break;
            case "ShowHistory":
                if (f != null)
                    SendScript("FamilyProxy.ShowHistory", mWorld.FamilyHistory.TryGetValue(f, out List<string> lines) ? lines : new List<string>());
                break;
            case "ExpelMember":
                int member = Convert.ToInt32(args[1]);
                Role expelled = null;
                if (f != null && f.Captain == mRole.FamilyMemberId && member != f.Captain && f.Members.TryGetValue(member, out expelled))
                {
                    f.Members.Remove(member);
                    expelled.Family = null;
                    expelled.FamilyMemberId = 0;
                    Game g = mWorld.FindOnline(expelled.Name);
                    g?.SendVariable(new PacketWriter(s2c_family).UShort(0).Byte(1).Int(0).UInt(0));
                    g?.SendScript("FamilyProxy.QuitFamily");
                    FamilyLog(f, expelled.Name + "離開了家族");
                    FamilyChanged(f);
                }
                Console.WriteLine("[game] '{0}' expels member {1}: {2}", mRole.Name, member, expelled != null ? "done" : "refused");
                break;
            case "InviteGroupMember":
            case "ReplyGroupInvite":
                if (f != null)
                    SquadInvite(f, args);
                break;
            default:
                return false;
        }
        return true;
    }

    void SquadInvite(FamilyRecord f, object[] args)
    {
        Dictionary<int, int> squads = Squads(f);
        FamilyEstate e = Estate(f);
        if (args[0] as string == "InviteGroupMember")
        {
            squads.TryGetValue(mRole.FamilyMemberId, out int own);
            e.Figures.TryGetValue(mRole.FamilyMemberId, out int self);
            Role member = null;
            foreach (Role m in f.Members.Values)
                if (m.Name == args[1] as string)
                    member = m;
            Game to = mWorld.Online.Find(g => g.mRole == member);
            string refusal = own == 0 || self != FigureGroupLeader ? "沒有此權限" : member == null ? "該玩家不是家族成員"
                : squads.ContainsKey(member.FamilyMemberId) ? "該成員已在小組中" : to == null ? "該玩家不在線" : null;
            if (refusal != null)
            {
                SystemNotice(refusal);
                return;
            }
            if (!member.SquadInvites.Contains(mRole.FamilyMemberId))
                member.SquadInvites.Add(mRole.FamilyMemberId);
            to.SendScript("FamilyProxy.NotifyGroupInvite", mRole.FamilyMemberId);
            Console.WriteLine("[game] '{0}' invites '{1}' into squad {2} of family '{3}'", mRole.Name, member.Name, own, f.Name);
            return;
        }
        int leader = Convert.ToInt32(args[1]);
        if (!mRole.SquadInvites.Remove(leader) || Convert.ToInt32(args[2]) != 1)
            return;
        // The squad leader's squad as it is now (he may have left it since he asked).
        if (!squads.TryGetValue(leader, out int squad) || !e.Figures.TryGetValue(leader, out int figure) || figure != FigureGroupLeader || squads.ContainsKey(mRole.FamilyMemberId))
        {
            SystemNotice("無法加入該小組");
            return;
        }
        squads[mRole.FamilyMemberId] = squad;
        FamilyLog(f, mRole.Name + "加入了" + SquadTitles(f)[squad - 1]);
        FamilyChanged(f);
        Console.WriteLine("[game] '{0}' joins squad {1} of family '{2}'", mRole.Name, squad, f.Name);
    }
}
