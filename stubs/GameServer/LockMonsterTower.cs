// Stands in for the game server's lock monster tower (its server side is a script, its fights not rebuilt).
// The script call RepressionTowerCmd: "Challenge" clears the next wave of the stand-in's copy of the client's
// lockmonstertowerroom.txt at once (waves 1-3, agreed; wave n awards n Small Potions); the wave reached today and the
// best wave go back as task values 4438/2 and 4438/1, which UILockMonsterTower reads (LockMonsterTowerMgr). "GetLevelAward"
// id gives a reached, unclaimed award of lockmonstertoweraward.txt (1: wave 2, 2 potions; 2: wave 3, 3 potions) and
// marks it claimed (4439/id = 1). "Sweep" (VIP 1 up, 10 of currency 3, 金幣: the role's money, below VIP 3, as lockmonsterdefine.txt says) clears
// the waves up to the best at once. Synced at the entry too.
using System;

partial class Role
{
    public int LockWave, LockBest;
    public readonly bool[] LockAwards = new bool[3];
}

partial class Game
{
    const int LockGroup = 4438, LockAwardGroup = 4439, LockWaves = 3;
    static readonly int[] LockAwardWave = { 0, 2, 3 };

    void SyncLockTower()
    {
        SendTaskValue(LockGroup, 1, mRole.LockBest);
        SendTaskValue(LockGroup, 2, mRole.LockWave);
        for (int id = 1; id < LockAwardWave.Length; id++)
            SendTaskValue(LockAwardGroup, id, mRole.LockAwards[id] ? 1 : 0);
    }

    [Script("RepressionTowerCmd")]
    void RepressionTowerCmd(object[] args)
    {
        string cmd = args[0] as string;
        bool done = false;
        lock (mWorld.Lock)
        {
            if (cmd == "Challenge" && mRole.LockWave < LockWaves && GiveItem(17, 1, 1, 1, mRole.LockWave + 1))
                done = ClearLockWave();
            else if (cmd == "GetLevelAward" && args.Length > 1)
            {
                int id = Convert.ToInt32(args[1]);
                done = id > 0 && id < LockAwardWave.Length && !mRole.LockAwards[id] && mRole.LockBest >= LockAwardWave[id]
                    && GiveItem(17, 1, 1, 1, LockAwardWave[id]);
                if (done)
                    mRole.LockAwards[id] = true;
            }
            else if (cmd == "Sweep" && mRole.VipLevel >= 1 && mRole.LockWave < mRole.LockBest && (mRole.VipLevel >= 3 || ChangeMoney(-10)))
                while (mRole.LockWave < mRole.LockBest && GiveItem(17, 1, 1, 1, mRole.LockWave + 1))
                    done = ClearLockWave();
        }
        Console.WriteLine("[game] '{0}' {1} the lock monster tower ({2}): wave {3}, best {4}", mRole.Name, done ? "is answered in" : "is refused", cmd, mRole.LockWave, mRole.LockBest);
        if (done)
            SyncLockTower();
    }

    bool ClearLockWave()
    {
        mRole.LockBest = Math.Max(mRole.LockBest, ++mRole.LockWave);
        return true;
    }
}
