// Stands in for the game server, which is not rebuilt: the system-open targets' awards
// (targetrewards.txt: target 62, the help system 2601's, 100 bound money). SOCmd(target), sent by the
// main screen's system-open details (UISystemDetails' completeBtn), pays the award once the target's
// system is open to the role (OpenSystem.cs's levels) and marks it taken: task value group 4403, task
// id the target (TARGETREWARD_GROUP_ID in OpenSystemManager), on which the client shows the next target.
using System;
using System.Collections.Generic;

partial class Role
{
    public readonly HashSet<int> SystemAwardsTaken = new HashSet<int>();
}

partial class Game
{
    const int SystemAwardGroup = 4403, SystemAwardMoney = 100;

    /// <summary>The targets of targetrewards.txt and the system each waits for.</summary>
    static readonly Dictionary<int, int> SystemAwardTargets = new Dictionary<int, int> { { 62, 2601 } };

    [Script("SOCmd")]
    void SOCmd(object[] args)
    {
        int id = Convert.ToInt32(args[0]);
        lock (mWorld.Lock)
        {
            bool paid = SystemAwardTargets.TryGetValue(id, out int system) && mRole.Level >= SystemLevels[system]
                && mRole.SystemAwardsTaken.Add(id) && ChangeMoney(SystemAwardMoney, Currency.BindMoney);
            if (paid)
                SendTaskValue(SystemAwardGroup, id, 1);
            Console.WriteLine("[game] '{0}' takes the award of system target {1}: {2}", mRole.Name, id, paid ? "paid" : "refused");
        }
    }
}
