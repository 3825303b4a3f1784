// Stands in for the game server's endless tower (job 23; its server side is a script, its fights not rebuilt).
// The script call SkyTowerCmd ("Challenge") enters the next floor of the stand-in's own copy of the client's
// roomsettings.txt (floors 1-3, agreed) and, with no fight here, clears it at once: the floor's award (floor n:
// n Small Potions) lands in the bag and the floor reached goes back as task value (group 4436, task 1), which
// UIEndlessTower reads (EndlessTowerMgr.TaskGroupId); synced at the entry too. Past the top floor it is refused.
using System;

partial class Role
{
    public int TowerFloor;
}

partial class Game
{
    const uint TowerTaskGroup = 4436u << 16;
    const int TowerFloors = 3;

    void SyncTower() { Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(1 | TowerTaskGroup).Int(mRole.TowerFloor)); }

    [Script("SkyTowerCmd")]
    void SkyTowerCmd(object[] args)
    {
        bool done = false;
        lock (mWorld.Lock)
        {
            if (args[0] as string == "Challenge" && mRole.TowerFloor < TowerFloors && GiveItem(17, 1, 1, 1, mRole.TowerFloor + 1))
                done = ++mRole.TowerFloor > 0;
        }
        Console.WriteLine("[game] '{0}' {1} the tower: floor {2}", mRole.Name, done ? "clears" : "is refused", mRole.TowerFloor);
        if (done)
            SyncTower();
    }
}
