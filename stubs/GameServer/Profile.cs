// Stands in for the game server, which is not rebuilt: the player menu's query, the profile and
// the rename. The query (GP_QUERY_INTERACTION_INFO 90, a name (32)) is answered with
// s2c_queryinteractioninfo 249 (name (32), family name (32), player id, team id, level, family
// id, camp, faction, ability title), the team and family from the role's own. PlayerProfile 12 (sub 1, name (32)) is answered with
// s2c_playerprofile 232 (row "232 0"): size (2), sub-protocol (2), then for a role this server
// doesn't know sub 1 with the info code NO_DATA (1), else sub 2 (PLAYER_PROFILE_ALL): on this
// server (1), name (32), level, faction, vip level, ability title level, family (32), the card
// (ProfileEdit.cs), the looks (39 bytes of PLAYER_FEATURE_SYNC: the npc id, plain looks, which the
// stand-in doesn't keep) and 23 equipment views (12 bytes each, by KE_EQUIP_POSITION: the item worn
// in that cell of the equipment room, or zeros). The script call ChangeNameInput(name) renames the
// role when no role has the name and takes the rename token UIRename names (銀錢, 18/207/1/1) from
// the bag, and answers s2c_changerolename_result 190 (result: 0 done, 4 the name is taken as in
// CreateRoleFailReason; the new name (32)); without a token it is refused with a screen tip.
using System;

partial class Game
{
    // The profile's equipment views: KE_EQUIP_POSITION up to equip_pos_cur_job.
    const int ProfileEquipViews = 23;
    const byte RenameTokenGenre = 18;
    const ushort RenameTokenDetail = 207;

    [Protocol(90)]
    void QueryInteraction(PacketReader p)
    {
        Role other = mWorld.FindRole(p.FixedString(32));
        if (other == null)
            return;
        lock (mWorld.Lock)
            Send(new PacketWriter(249).FixedString(other.Name, 32).FixedString(other.Family?.Name ?? "", 32).Int((int)other.Id)
                .Int((int)(other.Team?.Id ?? 0)).Int(other.Level).UInt(other.Family?.Id ?? 0).Byte(other.Camp).Byte(other.Faction).Byte(0));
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
            lock (mWorld.Lock)
            {
                body = ProfileCard(new PacketWriter(2).Byte(0).Byte(1).FixedString(other.Name, 32).Int(other.Level).Byte(other.Faction)
                    .Byte((byte)other.VipLevel).Int(other.TitleLevel).FixedString(other.Family?.Name ?? "", 32), other).UInt(other.Id).Zeros(35);
                for (byte pos = 0; pos < ProfileEquipViews; pos++)
                {
                    BagItem worn = other.ItemAt(RoomEquip, pos, 0);
                    if (worn == null)
                        body.Zeros(12);
                    else
                        body.UInt(worn.Id).Byte(worn.Kind.Genre).UShort(worn.Kind.Detail).UShort(worn.Kind.Particular).Byte(worn.Kind.Level).UShort(worn.Count);
                }
            }
        Send(PacketWriter.Sized(232, body));
        Console.WriteLine("[game] '{0}' looks at the profile of '{1}': {2}", mRole.Name, name, other != null ? "sent" : "no data");
    }

    [Script("ChangeNameInput")]
    void ChangeNameInput(object[] args)
    {
        string name = args.Length > 0 ? args[0] as string : null;
        byte result = 0;
        string before = mRole.Name;
        bool token = true;
        lock (mWorld.Lock)
        {
            BagItem item = mRole.Items.Find(i => i.Room == RoomBag && i.Kind.Is(RenameTokenGenre, RenameTokenDetail, 1, 1));
            if (string.IsNullOrEmpty(name) || mWorld.FindRole(name) != null)
                result = 4;
            else if (!(token = item != null && TakeItem(item.Id, 1)))
                result = 1;
            else
                mRole.Name = name;
        }
        if (token)
            Send(new PacketWriter(190).Byte(result).FixedString(result == 0 ? name : mRole.Name, 32));
        else
            SendScript("UIManager.Instance.PushScreenTip", "銀錢不足");
        Console.WriteLine("[game] '{0}' asks for the name '{1}': {2}", before, name, result == 0 ? "renamed" : token ? "taken" : "no token");
    }
}
