// Stands in for the game server, which is not rebuilt: presents between friends, and enemies.
// KRELATION_C2S_SEND_PRESENT (172, sub 26: the friend's name (32), the item's room, x, y) gives one
// of the present item lying there (Relation.GetPresentItems: the Small Potion, whose medicine.txt
// aryExtParam gives the favour a present adds, 10, and the presents a day, 5): the item leaves the
// giver's bag, task 4022 (the present limit's group, by the item's level) counts the presents given,
// the favour of the two friends rises, and each is told it (NOTIFYONLINE 7, the favour in its
// common flag); the friend reads a system line. No present to a role that is not a friend, without
// the item, or past the limit. An enemy is the role that killed this one: the stand-in has no
// fight between roles, so its console's `enemy ROLE KILLER` makes KILLER an enemy of ROLE
// (KEPLAYERRELATION_TYPE 4). The script call TrackEnemyPlayer(name) counts a track (task 1021/9,
// 10 a day) and tells where the enemy is, by a system line.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The favour with each friend, by name.</summary>
    public readonly Dictionary<string, int> Favor = new Dictionary<string, int>();
    public int PresentsGiven;
    public int Tracks;

    public int FavorWith(Role other)
    {
        int favor;
        return Favor.TryGetValue(other.Name, out favor) ? favor : 0;
    }
}

partial class Game
{
    const byte RelSendPresent = 26;
    // KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_ENEMEY.
    const byte Enemy = 4;
    const int PresentLimitGroup = 4022, PresentFavor = 10, PresentsADay = 5;
    const int TrackGroup = 1021, TrackTask = 9, TracksADay = 10;

    /// <summary>KRELATION_C2S_SEND_PRESENT, after its sub-protocol.</summary>
    void SendPresent(PacketReader p)
    {
        string name = p.FixedString(32);
        byte room = p.Byte();
        int x = p.Int(), y = p.Int();
        Role friend = mWorld.FindRole(name);
        BagItem item = mRole.ItemAt(room, (byte)x, (byte)y);
        bool given = friend != null && mRole.RelationList(Friend).Contains(friend) && item != null && item.Kind.Is(17, 1, 1, 1)
            && mRole.PresentsGiven < PresentsADay && TakeItem(item.Id, 1);
        Console.WriteLine("[game] '{0}' gives a present to '{1}': {2}", mRole.Name, name, given ? "given" : "refused");
        if (!given)
            return;
        SendTaskValue(PresentLimitGroup, item.Kind.Level, ++mRole.PresentsGiven);
        int favor = mRole.FavorWith(friend) + PresentFavor;
        mRole.Favor[friend.Name] = friend.Favor[mRole.Name] = favor;
        SendRelation(FavorNotice(friend, favor));
        Game other = mWorld.FindOnline(friend.Name);
        if (other == null)
            return;
        other.SendRelation(FavorNotice(mRole, favor));
        other.SystemNotice(string.Format("{0}送給你{1}，好感+{2}", mRole.Name, item.Kind.Name, PresentFavor));
    }

    /// <summary>KRELATION_PROTO_S2C_NOTIFYONLINE of a friend: type, side, online, the favour, name.</summary>
    PacketWriter FavorNotice(Role friend, int favor)
    {
        return new PacketWriter(RelOnline).Byte(Friend).Byte(0).Byte((byte)(mWorld.FindOnline(friend.Name) != null ? 1 : 0)).Int(favor).FixedString(friend.Name, 32);
    }

    [Script("TrackEnemyPlayer")]
    void TrackEnemyPlayer(object[] args)
    {
        string name = args.Length > 0 ? args[0] as string : null;
        lock (mWorld.Lock)
        {
            Role enemy = mWorld.FindRole(name ?? "");
            if (enemy == null || !mRole.RelationList(Enemy).Contains(enemy) || mRole.Tracks >= TracksADay)
                return;
            Game game = mWorld.FindOnline(enemy.Name);
            SendTaskValue(TrackGroup, TrackTask, ++mRole.Tracks);
            SystemNotice(game == null ? string.Format("仇人{0}不在線", enemy.Name)
                : string.Format("仇人{0}在地圖{1}({2},{3})", enemy.Name, enemy.MapId, enemy.X / 128, enemy.Y / 128));
            Console.WriteLine("[game] '{0}' tracks its enemy '{1}'", mRole.Name, enemy.Name);
        }
    }

    /// <summary>The killer becomes an enemy of the role killed.</summary>
    public void KilledBy(Role killer)
    {
        lock (mWorld.Lock)
            if (killer != mRole && !mRole.RelationList(Enemy).Contains(killer))
                Relate(mRole, Enemy, killer);
    }
}

partial class World
{
    /// <summary>The console's enemy ROLE KILLER: false when ROLE is not in the world or KILLER is no role.</summary>
    public bool Killed(string roleName, string killerName)
    {
        Game game = FindOnline(roleName);
        Role killer = FindRole(killerName);
        if (game == null || killer == null) return false;
        game.KilledBy(killer);
        return true;
    }
}
