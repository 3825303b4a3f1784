// Stands in for the game server's map side (not rebuilt): the role's place (map and position in
// server units, 128 to a scene unit), kept from the client's moves (NPC_RUN_COMMAND) and synced
// back (NPC_PLAYER_TYPE_NORMAL_SYNC, 81: x, y); a change of world sends WORLD_SYNC and the place.
// The born place is the stand-in's own: scene (20, 20) on the role's map. Size rows: 81 9.
using System;

partial class Role
{
    public const int BornX = 20 * 128;
    public const int BornY = 20 * 128;
    public int X = BornX;
    public int Y = BornY;
}

partial class Game
{
    const byte C2S_RUN = 1;
    const byte s2c_syncnpcminplayer = 81;

    /// <summary>Tells the client where its role stands (81).</summary>
    public void SyncPosition()
    {
        lock (mWorld.Lock)
            Send(new PacketWriter(s2c_syncnpcminplayer).UInt((uint)mRole.X).UInt((uint)mRole.Y));
    }

    /// <summary>Moves the role to a place on another (or the same) map: the world, then the place.</summary>
    public void ChangeWorld(ushort mapId, int x, int y)
    {
        lock (mWorld.Lock)
        {
            mRole.MapId = mapId;
            mRole.X = x;
            mRole.Y = y;
            Send(new PacketWriter(s2c_syncworld).Int(mapId).Int(0).Int(mWorld.ServerId).Byte(0).Byte(0));
        }
        Console.WriteLine("[game] '{0}' goes to map {1} at ({2}, {3})", mRole.Name, mapId, x, y);
        SyncPosition();
    }

    /// <summary>NPC_RUN_COMMAND: where the role stands and where it runs to; a stop gives the same place twice.</summary>
    [Protocol(C2S_RUN)]
    void Run(PacketReader p)
    {
        int orgX = p.Int(), orgY = p.Int(), toX = p.Int(), toY = p.Int();
        lock (mWorld.Lock)
        {
            mRole.X = orgX;
            mRole.Y = orgY;
        }
        if (orgX == toX && orgY == toY)
            Console.WriteLine("[game] '{0}' stops on map {1} at ({2}, {3})", mRole.Name, mRole.MapId, orgX, orgY);
        SyncPosition();
    }
}
