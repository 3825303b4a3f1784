// Stands in for the game server, which is not rebuilt: family invitations (the script call FamilyCmd,
// Family.cs). InvitePlayer(name), from a member to a role in the world with no family, is kept for
// that role and told to it (FamilyProxy.NotifyFamilyInvite: family id, name, inviter); ShowInvite
// lists the role's invitations (FamilyProxy.ShowInvite: each id, family name, inviter, leader, the
// leader's ability title, members, level), and ReplyInvite(family id, agree) answers one: agreed, the
// role joins that family while it has room and the role has none. ExpelMember(member id), the
// player menu's 開除成員 on a member of the family's list, is the leader's: the member leaves.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The families that invited this role, with the inviter's name, not yet answered.</summary>
    public readonly List<(FamilyRecord Family, string Inviter)> FamilyInvites = new List<(FamilyRecord, string)>();
}

partial class Game
{
    void FamilyInviteCmd(object[] args)
    {
        FamilyRecord f = mRole.Family;
        switch (args[0] as string)
        {
            case "InvitePlayer":
                Game other = mWorld.FindOnline(args[1] as string ?? "");
                bool sent = f != null && other != null && other.mRole.Family == null && !other.mRole.FamilyInvites.Exists(i => i.Family == f);
                if (sent)
                {
                    other.mRole.FamilyInvites.Add((f, mRole.Name));
                    other.SendScript("FamilyProxy.NotifyFamilyInvite", f.Id, f.Name, mRole.Name);
                }
                Console.WriteLine("[game] '{0}' invites '{1}' to its family: {2}", mRole.Name, args[1], sent ? "sent" : "refused");
                break;
            case "ShowInvite":
                List<object> rows = new List<object>();
                foreach (var i in mRole.FamilyInvites)
                    rows.Add(new List<object> { i.Family.Id, i.Family.Name, i.Inviter, i.Family.Members[i.Family.Captain].Name, 0, i.Family.Members.Count, 1 });
                if (rows.Count > 0)
                    SendScript("FamilyProxy.ShowInvite", rows);
                break;
            case "ReplyInvite":
                uint id = Convert.ToUInt32(args[1]);
                var invite = mRole.FamilyInvites.Find(i => i.Family.Id == id);
                mRole.FamilyInvites.RemoveAll(i => i.Family.Id == id);
                if (invite.Family != null && Convert.ToInt32(args[2]) == 1 && f == null && mWorld.Families.Contains(invite.Family)
                    && invite.Family.Members.Count < FamilyMaxMembers)
                {
                    mRole.FamilyInvites.Clear();
                    JoinFamily(this, invite.Family);
                    Console.WriteLine("[game] '{0}' joins family '{1}'", mRole.Name, invite.Family.Name);
                }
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
                    FamilyChanged(f);
                }
                Console.WriteLine("[game] '{0}' expels member {1}: {2}", mRole.Name, member, expelled != null ? "done" : "refused");
                break;
        }
    }
}
