// Stands in for the game server's draw records (the client's AdventureManager, protocol 175): each prize
// drawn in the gold and silver tower (GoldSilverTower.cs) and each kind drawn in the treasure hunting (RandAward.cs)
// is kept as a line "<role> 抽到 <item>×<count>", newest first, the last 100 of each list. ADVENTURE_PROTO_CS_RECORDLIST
// {nCmd, byPageNo} asks for a page of 10: nCmd 1 the treasure hunting's lines of all roles, 2 the gold and silver
// tower's, 3 the role's own treasure hunting lines; the answer is ADVENTURE_PROTO_S2C_SYNRECORDLIST {nCmd + 3,
// byPageNo, byPageCount, byCount, byCount lines of 128 bytes}, the page asked for kept within 1..byPageCount.
using System;
using System.Collections.Generic;

partial class World
{
    public readonly List<string> TreasureRecords = new List<string>(), GoldSilverRecords = new List<string>();
}

partial class Role
{
    public readonly List<string> TreasureRecords = new List<string>();
}

partial class Game
{
    const byte s2c_adventure = 175;
    const int RecordsKept = 100, RecordsPerPage = 10, RecordSize = 128;

    /// <summary>Keeps the role's draw of count items of a kind: a treasure hunting draw in its list and the role's own, else in the tower's.</summary>
    void RecordDraw(bool treasure, byte genre, ushort detail, ushort particular, byte level, int count)
    {
        string line = string.Format("{0} 抽到 {1}×{2}", mRole.Name, FindKind(genre, detail, particular, level).Name, count);
        KeepRecord(treasure ? mWorld.TreasureRecords : mWorld.GoldSilverRecords, line);
        if (treasure)
            KeepRecord(mRole.TreasureRecords, line);
    }

    static void KeepRecord(List<string> records, string line)
    {
        records.Insert(0, line);
        if (records.Count > RecordsKept)
            records.RemoveAt(RecordsKept);
    }

    [Protocol(s2c_adventure)]
    void DrawRecords(PacketReader p)
    {
        p.UShort();
        byte cmd = p.Byte(), page = p.Byte();
        var body = new PacketWriter((byte)(cmd + 3));
        lock (mWorld.Lock)
        {
            List<string> records = cmd == 1 ? mWorld.TreasureRecords : cmd == 2 ? mWorld.GoldSilverRecords : cmd == 3 ? mRole.TreasureRecords : null;
            if (records == null)
                return;
            int pages = Math.Max(1, (records.Count + RecordsPerPage - 1) / RecordsPerPage);
            page = (byte)Math.Clamp(page, 1, pages);
            var lines = records.GetRange((page - 1) * RecordsPerPage, Math.Min(RecordsPerPage, records.Count - (page - 1) * RecordsPerPage));
            body.Byte(page).Byte((byte)pages).Byte((byte)lines.Count);
            foreach (string line in lines)
                body.FixedString(line, RecordSize);
        }
        Send(PacketWriter.Sized(s2c_adventure, body));
    }
}
