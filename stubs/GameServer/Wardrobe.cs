// Stands in for the game server's wardrobe (not rebuilt): PlayerExtend (17) carries the client's
// player requests, wProtocol 12 (emPLAYER_C2S_WARDROBE) the wardrobe's, as WARDROBE_PROTOCOL_*:
// sync type, wardrobe type, piece id, then the colours of an activation or a dye (a renewal: the
// time-out of SkinTime.cs). Each is kept in the role and answered on s2c_synplayer_extend (230,
// variable length: size without the id byte, then wProtocol 4, emPLAYER_S2C_WARDROBE) with the same
// layout, and synced at log-in. protocol_size row: 230 0.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The wardrobe pieces activated, by wardrobe type and id: their two colours.</summary>
    public readonly Dictionary<(byte, uint), (uint, uint)> WardrobePieces = new Dictionary<(byte, uint), (uint, uint)>();
    /// <summary>The piece worn of each wardrobe type.</summary>
    public readonly Dictionary<byte, uint> WardrobeWorn = new Dictionary<byte, uint>();
}

partial class Game
{
    const byte C2S_PLAYER_EXTEND = 17;
    const byte s2c_synplayer_extend = 230;
    const ushort PlayerC2SWardrobe = 12;
    const ushort PlayerS2CWardrobe = 4;
    const byte WardrobeActivate = 1, WardrobeEquip = 2, WardrobeUnequip = 3, WardrobeColor = 4;

    [Protocol(C2S_PLAYER_EXTEND)]
    void PlayerExtend(PacketReader p)
    {
        p.UShort();
        ushort sub = p.UShort();
        if (sub == PlayerC2SWardrobe)
            Wardrobe(p);
        else
            Console.WriteLine("[game] player request {0} from '{1}' not handled", sub, mRole.Name);
    }

    void Wardrobe(PacketReader p)
    {
        byte syn = p.Byte();
        byte type = p.Byte();
        uint id = p.UInt();
        var key = (type, id);
        var role = mRole;
        PacketWriter reply = PlayerExtendReply(PlayerS2CWardrobe).Byte(syn).Byte(type).UInt(id);
        lock (mWorld.Lock)
        {
            bool owned = role.WardrobePieces.ContainsKey(key);
            if (syn == WardrobeActivate && !owned && MayActivate(type, id))
            {
                role.WardrobePieces[key] = (p.UInt(), p.UInt());
                StartSkinTime(key);
            }
            else if (syn == WardrobeEquip && owned)
                role.WardrobeWorn[type] = id;
            else if (syn == WardrobeUnequip && owned && role.WardrobeWorn.TryGetValue(type, out uint worn) && worn == id)
                role.WardrobeWorn.Remove(type);
            else if (syn == WardrobeTimeout && owned && RenewSkin(key))
                reply = SkinTimeout(key);
            else if (syn == WardrobeColor && owned)
            {
                role.WardrobePieces[key] = (p.UInt(), p.UInt());
                reply.UInt(role.WardrobePieces[key].Item1).UInt(role.WardrobePieces[key].Item2);
            }
            else
            {
                Console.WriteLine("[game] wardrobe request {0} for piece {1} of '{2}' refused", syn, id, role.Name);
                return;
            }
        }
        Console.WriteLine("[game] wardrobe {0}: piece {1} (type {2}) of '{3}'", syn, id, type, role.Name);
        SendVariable(reply);
        if (syn == WardrobeActivate && SkinTimeout(key) is PacketWriter timeout)
            SendVariable(timeout);
    }

    /// <summary>
    /// At log-in, the role's wardrobe pieces (ITEM_DATA: level, status active, no time-out, colours)
    /// and the pieces worn, its cards (sync type 0, id, level) and its title level.
    /// </summary>
    void SyncWardrobeCardsTitle()
    {
        var packets = new List<PacketWriter>();
        lock (mWorld.Lock)
        {
            foreach (var piece in mRole.WardrobePieces)
            {
                mRole.WardrobeTimeouts.TryGetValue(piece.Key, out uint timeout);
                packets.Add(PlayerExtendReply(PlayerS2CWardrobe).Byte(0).Byte(piece.Key.Item1).UInt(piece.Key.Item2).Byte(0).Byte(1).Byte(0).UInt(timeout).UInt(piece.Value.Item1).UInt(piece.Value.Item2));
            }
            foreach (var worn in mRole.WardrobeWorn)
                packets.Add(PlayerExtendReply(PlayerS2CWardrobe).Byte(WardrobeEquip).Byte(worn.Key).UInt(worn.Value));
            foreach (var card in mRole.Cards)
                packets.Add(PlayerExtendReply(PlayerS2CCard).Byte(0).UInt((uint)card.Key).Byte((byte)card.Value));
            if (mRole.TitleLevel > 0)
                packets.Add(PlayerExtendReply(PlayerS2CHonorLevel).UInt(mRole.Id).Byte((byte)mRole.TitleLevel));
        }
        foreach (PacketWriter packet in packets)
            SendVariable(packet);
    }

    /// <summary>A s2c_synplayer_extend packet: its size is filled in by SendVariable.</summary>
    static PacketWriter PlayerExtendReply(ushort sub) { return new PacketWriter(s2c_synplayer_extend).UShort(0).UShort(sub); }

    /// <summary>Sends a variable-length packet, its size (without the id byte) after the id.</summary>
    void SendVariable(PacketWriter packet)
    {
        byte[] body = packet.ToArray();
        BitConverter.TryWriteBytes(new Span<byte>(body, 1, 2), (ushort)(body.Length - 1));
        mConnection.Send(new PacketWriter(body[0]).Bytes(body.AsSpan(1).ToArray()));
    }
}
