// Stands in for the game server's HUD titles (not rebuilt). Every role holds the title
// 初出茅廬 (the client's title_level.txt: genre 1, detail 1, level 1), worn from its creation. At entry it
// gets it on s2c_playertitle_extend 206 (size, sub-protocol, genre, detail, level, param, end time (8),
// status: S2C_ADD_TITLE 0, status 2 worn or 1 not), then, worn, S2C_SET_CURRENT 2 (the same and the
// role's npc id). C2S_SET_CURRENT 129 on 0xA5 (the same body) wears the title named, or with all zero
// takes the worn one off, answered with S2C_SET_CURRENT; a title the role doesn't hold, or taking off
// with none worn, is refused (printed).
using System;

partial class Role
{
    public bool TitleWorn = true;
}

partial class Game
{
    const byte s2c_playertitle_extend = 206, C2S_TITLE = 0xA5;
    const ushort TitleAdd = 0, TitleSetCurrent = 2, TitleC2SSetCurrent = 129;
    const byte TitleGenre = 1, TitleDetail = 1, TitleLevelHeld = 1, TitleActive = 1, TitleCurrent = 2;

    PacketWriter TitlePacket(ushort sub, byte genre, byte detail, byte level, byte status)
    {
        return new PacketWriter(s2c_playertitle_extend).UShort(0).UShort(sub).Byte(genre).Byte(detail).Byte(level).UInt(0).Long(0).Byte(status);
    }

    void SyncHudTitle()
    {
        SendVariable(TitlePacket(TitleAdd, TitleGenre, TitleDetail, TitleLevelHeld, mRole.TitleWorn ? TitleCurrent : TitleActive));
        if (mRole.TitleWorn)
            SendVariable(TitlePacket(TitleSetCurrent, TitleGenre, TitleDetail, TitleLevelHeld, TitleCurrent).UInt(mRole.Id));
    }

    [Protocol(C2S_TITLE)]
    void TitleCommand(PacketReader p)
    {
        p.UShort();
        ushort sub = p.UShort();
        byte genre = p.Byte(), detail = p.Byte(), level = p.Byte();
        lock (mWorld.Lock)
        {
            bool takeOff = genre == 0 && detail == 0 && level == 0;
            bool held = genre == TitleGenre && detail == TitleDetail && level == TitleLevelHeld;
            if (sub != TitleC2SSetCurrent || (takeOff ? !mRole.TitleWorn : !held))
            {
                Console.WriteLine("[game] title {0} {1}/{2}/{3} of '{4}' refused", sub, genre, detail, level, mRole.Name);
                return;
            }
            mRole.TitleWorn = !takeOff;
            Console.WriteLine("[game] '{0}' {1} its title", mRole.Name, takeOff ? "takes off" : "wears");
            SendVariable(TitlePacket(TitleSetCurrent, genre, detail, level, takeOff ? TitleActive : TitleCurrent).UInt(mRole.Id));
        }
    }
}
