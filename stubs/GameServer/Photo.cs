// Stands in for the game server's side of the photo task (its task scripts are not rebuilt). A new role is
// given task 3 (task_publish's "A Keepsake", Task.cs) beside the first: its one step is the client's RequireTaskValue
// target, whose link ([openfun=1]) opens UIPhotoGraphic; closing it after a shot sets the task value 3730/1
// (task_def.txt row 3730 1 1, CLIENT_FLAG 1), which the client sends with PLAYER_TASKVALUE_SYNC 5 (task id, value).
// That value finishes the step, and the task is handed in at once (100 money). Other values sent are kept.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The task values the client set and sent (PLAYER_TASKVALUE_SYNC).</summary>
    public readonly Dictionary<uint, int> ClientTaskValues = new Dictionary<uint, int>();
}

partial class Game
{
    const byte C2S_TASKVALUE = 5;
    const int PhotoTask = 3;
    const uint PhotoTaskValue = (3730u << 16) | 1;

    [Protocol(C2S_TASKVALUE)]
    void TaskValue(PacketReader p)
    {
        uint id = p.UInt();
        int value = p.Int();
        lock (mWorld.Lock)
        {
            mRole.ClientTaskValues[id] = value;
            Console.WriteLine("[game] '{0}' sets task value {1}/{2} to {3}", mRole.Name, id >> 16, id & 0xFFFF, value);
            if (id == PhotoTaskValue && value > 0 && mRole.Tasks.TryGetValue(PhotoTask, out int step) && step == 1)
            {
                mRole.Tasks[PhotoTask] = -1;
                HandIn(PhotoTask, PhotoTask);
            }
        }
    }
}
