// Stands in for the game server, which is not rebuilt: the roles' relations (friends, black
// list...). A role asks another to be its friend (172, sub 20); the other is told (210, sub 20)
// now or when it next enters the world, and its yes (21) makes both friends of each other. Find
// (24) and recommend (25) answer from the server's roles; delete (2) ends the relation on both
// sides. Layouts follow the client's Relations structs: each request is the size (2 bytes), the
// sub-protocol (KERELATION_C2S_PROTOTYPE) and its fields; each reply (s2c_playerrelation 210, row
// "210 0" in the client's protocol_size) the size, the sub-protocol (KERELATION_S2C_PROTOTYPE) and
// its fields. At entry the role gets its lists: START_SYNCRELATION 2, SYNCRELATION 1 a type (type,
// role, count, then each KRelationInfo: name (32), faction, level (2), title, online, kin name
// (32)), RELATIONLISTLOADED 5, then the friend requests not yet answered; its friends in the world
// are told it came, and later that it went (NOTIFYONLINE 7); on a level-up they get it anew (SYNCRELATION,
// NOTIFYRELATION 8).
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The role's relations by KEPLAYERRELATION_TYPE.</summary>
    public readonly Dictionary<byte, List<Role>> Relations = new Dictionary<byte, List<Role>>();
    /// <summary>The roles that asked to be this role's friend, not yet answered.</summary>
    public readonly List<Role> FriendAsks = new List<Role>();

    public List<Role> RelationList(byte type)
    {
        List<Role> list;
        if (!Relations.TryGetValue(type, out list))
            Relations[type] = list = new List<Role>();
        return list;
    }
}

partial class Game
{
    const byte C2S_RELATION = 172;
    const byte s2c_playerrelation = 210;
    // KERELATION_C2S_PROTOTYPE.
    const byte RelAdd = 1, RelDel = 2, RelAskFriend = 20, RelReplyFriend = 21, RelFind = 24, RelRecommend = 25, RelDropAsk = 27;
    // KERELATION_S2C_PROTOTYPE.
    const byte RelSync = 1, RelStartSync = 2, RelDeleted = 3, RelLoaded = 5, RelOnline = 7, RelNotify = 8, RelAsked = 20, RelFound = 27, RelRecommends = 28;
    // KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND.
    const byte Friend = 2;

    /// <summary>A s2c_playerrelation packet: its size, then the body (sub-protocol and the rest).</summary>
    void SendRelation(PacketWriter body)
    {
        Send(PacketWriter.Sized(s2c_playerrelation, body));
    }

    [Protocol(C2S_RELATION)]
    void RelationRequest(PacketReader p)
    {
        p.UShort();
        byte kind = p.Byte();
        lock (mWorld.Lock)
        {
            switch (kind)
            {
                case RelAdd:
                {
                    byte type = p.Byte();
                    Role other = mWorld.FindRole(p.FixedString(32));
                    if (other != null && other != mRole && !mRole.RelationList(type).Contains(other))
                        Relate(mRole, type, other);
                    break;
                }
                case RelDel:
                {
                    byte type = p.Byte();
                    Role other = mWorld.FindRole(p.FixedString(32));
                    if (other == null || !mRole.RelationList(type).Remove(other) || type != Friend)
                        break;
                    other.RelationList(type).Remove(mRole);
                    Game game = mWorld.FindOnline(other.Name);
                    if (game != null)
                        game.SendRelation(new PacketWriter(RelDeleted).Byte(type).FixedString(mRole.Name, 32));
                    break;
                }
                case RelAskFriend:
                {
                    string name = p.FixedString(32);
                    Role other = mWorld.FindRole(name);
                    Console.WriteLine("[game] '{0}' asks '{1}' to be a friend{2}", mRole.Name, name, other == null ? ": no such role" : "");
                    if (other == null || other == mRole || other.RelationList(Friend).Contains(mRole) || other.FriendAsks.Contains(mRole))
                        break;
                    other.FriendAsks.Add(mRole);
                    Game game = mWorld.FindOnline(other.Name);
                    if (game != null)
                        game.SendRelation(FriendAsk(mRole));
                    break;
                }
                case RelReplyFriend:
                {
                    bool yes = p.Byte() != 0;
                    Role other = mWorld.FindRole(p.FixedString(32));
                    if (other == null || !mRole.FriendAsks.Remove(other) || !yes)
                        break;
                    Relate(mRole, Friend, other);
                    Relate(other, Friend, mRole);
                    break;
                }
                case RelDropAsk:
                {
                    string name = p.FixedString(32);
                    mRole.FriendAsks.RemoveAll(r => r.Name == name);
                    break;
                }
                case RelFind:
                {
                    Role other = mWorld.FindRole(p.FixedString(32));
                    SendRelation(new PacketWriter(RelFound).Byte((byte)(other != null ? 1 : 0)).Byte(other?.Faction ?? 0)
                        .UShort(other?.Level ?? 0).Byte(0).FixedString(other?.Name, 32));
                    break;
                }
                case RelRecommend:
                {
                    // The roles of the server that are neither this role nor its friends.
                    var roles = new List<Role>();
                    foreach (Game g in mWorld.Online)
                        if (g.Role != mRole && !mRole.RelationList(Friend).Contains(g.Role))
                            roles.Add(g.Role);
                    var list = new PacketWriter(RelRecommends).Int(roles.Count);
                    foreach (Role r in roles)
                        list.Byte(r.Faction).UShort(r.Level).Byte(0).FixedString(r.Name, 32).Byte(r.Gender).Byte(0).Zeros(401);
                    SendRelation(list);
                    break;
                }
                case RelSendPresent:
                    SendPresent(p);
                    break;
                default:
                    Console.WriteLine("[game] relation request {0} from '{1}' not handled", kind, mRole.Name);
                    break;
            }
        }
    }

    /// <summary>KRELATION_S2C_REQUEST_ADD_FRIEND: the asker's name, faction, level, title, reason and label.</summary>
    static PacketWriter FriendAsk(Role asker)
    {
        return new PacketWriter(RelAsked).FixedString(asker.Name, 32).Byte(asker.Faction).UShort(asker.Level).Byte(0).Int(0).Zeros(401);
    }

    /// <summary>Makes other a relation of the role, and tells the role if it is in the world.</summary>
    void Relate(Role role, byte type, Role other)
    {
        role.RelationList(type).Add(other);
        Game game = mWorld.FindOnline(role.Name);
        if (game == null)
            return;
        game.SendRelation(RelationSync(type, new List<Role> { other }));
        game.SendRelation(new PacketWriter(RelNotify).Byte(type).Byte(0).FixedString(other.Name, 32));
    }

    /// <summary>KRELATION_PROTO_S2C_SYNCRELATION: the type, the role's side (0), then each relation.</summary>
    PacketWriter RelationSync(byte type, List<Role> roles)
    {
        var sync = new PacketWriter(RelSync).Byte(type).Byte(0).UShort((ushort)roles.Count);
        foreach (Role r in roles)
            sync.FixedString(r.Name, 32).Byte(r.Faction).UShort(r.Level).Byte(0)
                .Byte((byte)(mWorld.FindOnline(r.Name) != null ? 1 : 0)).FixedString("", 32);
        return sync;
    }

    /// <summary>The role's relation lists and the friend requests it has not answered, at entry.</summary>
    void SyncRelations()
    {
        lock (mWorld.Lock)
        {
            SendRelation(new PacketWriter(RelStartSync));
            foreach (KeyValuePair<byte, List<Role>> pair in mRole.Relations)
                SendRelation(RelationSync(pair.Key, pair.Value));
            SendRelation(new PacketWriter(RelLoaded));
            foreach (Role asker in mRole.FriendAsks)
                SendRelation(FriendAsk(asker));
        }
        NotifyFriends(1);
    }

    /// <summary>The role's friends in the world get it anew (its level), as a relation made is sent.</summary>
    void SyncToFriends()
    {
        foreach (Role friend in mRole.RelationList(Friend))
        {
            Game game = mWorld.FindOnline(friend.Name);
            if (game == null)
                continue;
            game.SendRelation(RelationSync(Friend, new List<Role> { mRole }));
            game.SendRelation(new PacketWriter(RelNotify).Byte(Friend).Byte(0).FixedString(mRole.Name, 32));
        }
    }

    /// <summary>
    /// KRELATION_PROTO_S2C_NOTIFYONLINE to each friend in the world: the role came (1) or went (0);
    /// not gone while a newer connection (a reconnect) plays it.
    /// </summary>
    void NotifyFriends(byte online)
    {
        if (online == 0 && mWorld.FindOnline(mRole.Name) != null)
            return;
        lock (mWorld.Lock)
            foreach (Role friend in mRole.RelationList(Friend))
            {
                Game game = mWorld.FindOnline(friend.Name);
                if (game != null)
                    game.SendRelation(new PacketWriter(RelOnline).Byte(Friend).Byte(0).Byte(online).Int(mRole.FavorWith(friend)).FixedString(mRole.Name, 32));
            }
    }
}
