// Stands in for the game server's map side (not rebuilt): the role's place (map and position in
// server units, 128 to a scene unit), kept from the client's moves (NPC_RUN_COMMAND) and synced
// back (NPC_PLAYER_TYPE_NORMAL_SYNC, 81: x, y) on each move and regularly, twice a second; a change
// of world sends WORLD_SYNC, and the regular sync places the role once the client has the map.
// The stand-in's own agreement with the client's tables: the born place is scene (20, 20) on the
// role's map, and so is the place a transmit lands on; the map's trap (transmit.txt) leads from
// scene (50, 50) on map 1101 to (10, 10) on map 1102. Size rows: 81 9.
using System;
using System.Threading;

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
    const int SyncPeriodMs = 500;
    // A role's run speed (NPC_SYNC), server units a server frame: about 6 scene units a second.
    const byte RunSpeed = 10;
    // A role that stops this near a trap (2 scene units) goes through it.
    const int TrapReach = 2 * 128;
    // Traps: from map, x, y, to map, x, y (server units).
    static readonly int[][] Traps = { new[] { 1101, 50 * 128, 50 * 128, 1102, 10 * 128, 10 * 128 } };

    Timer mSyncTimer;

    /// <summary>Tells the client where its role stands (81).</summary>
    public void SyncPosition()
    {
        lock (mWorld.Lock)
            Send(new PacketWriter(s2c_syncnpcminplayer).UInt((uint)mRole.X).UInt((uint)mRole.Y));
        if (mSyncTimer == null)
            mSyncTimer = new Timer(_ => SyncRegularly(), null, SyncPeriodMs, SyncPeriodMs);
    }

    void SyncRegularly()
    {
        try
        {
            SyncPosition();
        }
        catch (Exception)
        {
            // the connection has closed
            mSyncTimer.Dispose();
        }
    }

    /// <summary>Moves the role to a place on another (or the same) map: the world, then the place.</summary>
    public void ChangeWorld(ushort mapId, int x, int y)
    {
        lock (mWorld.Lock)
        {
            mRole.MapId = mapId;
            mRole.X = x;
            mRole.Y = y;
            Send(new PacketWriter(s2c_syncworld).Int(mapId).Int(mapId).Int(mWorld.ServerId).Byte(0).Byte(0));
        }
        Console.WriteLine("[game] '{0}' goes to map {1} at ({2}, {3})", mRole.Name, mapId, x, y);
    }

    /// <summary>
    /// The server script "UseUnlimitedTrans" in each form the client sends it: (map) from the
    /// transmit window, (1, map) from the world map's city and the auto path's teleport, (a coach
    /// driver's template id, map) from the coach, (1, map, line) from the HongMeng amulet. Each takes
    /// the role to the born place of that map.
    /// </summary>
    [Script("UseUnlimitedTrans")]
    void UseUnlimitedTrans(object[] args)
    {
        ChangeWorld((ushort)Convert.ToInt32(args[args.Length == 1 ? 0 : 1]), Role.BornX, Role.BornY);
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
        foreach (int[] t in Traps)
            if (t[0] == mRole.MapId && Math.Abs(orgX - t[1]) <= TrapReach && Math.Abs(orgY - t[2]) <= TrapReach)
            {
                ChangeWorld((ushort)t[3], t[4], t[5]);
                return;
            }
        SyncPosition();
    }
}
