// Stands in for the game server, which is not rebuilt: the player menu's query, the profile and
// the rename. The query (GP_QUERY_INTERACTION_INFO 90, a name (32)) is answered with
// s2c_queryinteractioninfo 249 (name (32), family name (32), player id, team id, level, family
// id, camp, faction, ability title). PlayerProfile 12 (sub 1, name (32)) is answered with
// s2c_playerprofile 232 (row "232 0"): size (2), sub-protocol (2), then for a role this server
// doesn't know sub 1 with the info code NO_DATA (1), else sub 2 (PLAYER_PROFILE_ALL): on this
// server (1), name (32), level, faction, vip, title, family (32), the card (ProfileEdit.cs), the
// looks (39 bytes of PLAYER_FEATURE_SYNC) and 23 empty equipment views (12 bytes each). The script
// call ChangeNameInput(name) renames the role when no role has the name and answers
// s2c_changerolename_result 190 (result: 0 done, 4 the name is taken as in CreateRoleFailReason;
// the new name (32)).
using System;

partial class Game
{
    [Protocol(90)]
    void QueryInteraction(PacketReader p)
    {
        Role other = mWorld.FindRole(p.FixedString(32));
        if (other == null)
            return;
        Send(new PacketWriter(249).FixedString(other.Name, 32).FixedString("", 32).Int((int)other.Id).Int(0)
            .Int(other.Level).UInt(0).Byte(other.Camp).Byte(other.Faction).Byte(0));
    }

    [Protocol(12)]
    void PlayerProfile(PacketReader p)
    {
        p.Byte();
        string name = p.FixedString(32);
        Role other = mWorld.FindRole(name);
        // The sub-protocol is two bytes: its low byte starts the body.
        PacketWriter body;
        if (other == null)
            body = new PacketWriter(1).Byte(0).Int(1);
        else
            body = ProfileCard(new PacketWriter(2).Byte(0).Byte(1).FixedString(other.Name, 32).Int(other.Level).Byte(other.Faction)
                .Byte(0).Int(0).FixedString("", 32), other).UInt(other.Id).Zeros(35).Zeros(23 * 12);
        Send(PacketWriter.Sized(232, body));
        Console.WriteLine("[game] '{0}' looks at the profile of '{1}': {2}", mRole.Name, name, other != null ? "sent" : "no data");
    }

    [Script("ChangeNameInput")]
    void ChangeNameInput(object[] args)
    {
        string name = args.Length > 0 ? args[0] as string : null;
        byte result = 0;
        string before = mRole.Name;
        lock (mWorld.Lock)
        {
            if (string.IsNullOrEmpty(name) || mWorld.FindRole(name) != null)
                result = 4;
            else
                mRole.Name = name;
        }
        Send(new PacketWriter(190).Byte(result).FixedString(result == 0 ? name : mRole.Name, 32));
        Console.WriteLine("[game] '{0}' asks for the name '{1}': {2}", before, name, result == 0 ? "renamed" : "taken");
    }
}
