// Stands in for the game server's endless tower (its server side is a script, its fights not rebuilt).
// The script call SkyTowerCmd ("Challenge") enters the next floor of the stand-in's own copy of the client's
// roomsettings.txt (floors 1-3, agreed) and, with no fight here, clears it at once: the floor's award (floor n:
// n Small Potions) lands in the bag and the floor reached goes back as task value (group 4436, task 1), which
// UIEndlessTower reads (EndlessTowerMgr.TaskGroupId); synced at the entry too. Past the top floor it is refused.
// The daily award (agreed): task 2 is the floor its tier is reached by (the floor reached), task 3 today's claim
// (1 claimed). SkyTowerCmd ("GetDailyAward") gives the tier of the stand-in's own copy of endlesstowerdaily.txt
// (floor 1 up: 2 Small Potions; floor 3 up: a Great Potion) once a day, answered with ClientProxy.S2cGetDailyAward
// (0, or -1 refused: no floor reached or claimed today).
using System;

partial class Role
{
    public int TowerFloor;
    public DateTime TowerDailyClaimed;
}

partial class Game
{
    const uint TowerTaskGroup = 4436u << 16;
    const int TowerFloors = 3;

    void SyncTower()
    {
        Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(1 | TowerTaskGroup).Int(mRole.TowerFloor));
        Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(2 | TowerTaskGroup).Int(mRole.TowerFloor));
        Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(3 | TowerTaskGroup).Int(mRole.TowerDailyClaimed == DateTime.Today ? 1 : 0));
    }

    [Script("SkyTowerCmd")]
    void SkyTowerCmd(object[] args)
    {
        bool done = false;
        string cmd = args[0] as string;
        lock (mWorld.Lock)
        {
            if (cmd == "Challenge" && mRole.TowerFloor < TowerFloors && GiveItem(17, 1, 1, 1, mRole.TowerFloor + 1))
                done = ++mRole.TowerFloor > 0;
            else if (cmd == "GetDailyAward" && mRole.TowerFloor > 0 && mRole.TowerDailyClaimed != DateTime.Today
                     && (mRole.TowerFloor >= 3 ? GiveItem(17, 1, 2, 1, 1) : GiveItem(17, 1, 1, 1, 2)))
            {
                mRole.TowerDailyClaimed = DateTime.Today;
                done = true;
            }
        }
        Console.WriteLine("[game] '{0}' {1} the tower's {2}: floor {3}", mRole.Name, done ? "is given" : "is refused", cmd, mRole.TowerFloor);
        if (done)
            SyncTower();
        if (cmd == "GetDailyAward")
            SendScript("ClientProxy.S2cGetDailyAward", done ? 0.0 : -1.0);
    }
}
