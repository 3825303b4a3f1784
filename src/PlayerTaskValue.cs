/*
 * Stores task values under packed 32-bit ids (group in the upper 16 bits, task in the lower 16)
 * and checks each id against TaskSetting. Changed values are sent to the server when the
 * definition's flag bit 0x2 is set and syncing is requested.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerTaskValue {

    public Dictionary<uint,int > mDicSave = new Dictionary<uint, int>();

    public int GetTaskValue(int groupId, int taskId)
    {
        // For example, group 3 and task 5 pack to 0x00030005, which is 196613.
        return GetTaskValueEx((uint)(groupId << 16 | taskId));
    }

    public void SetTaskValue(int groupId, int taskId, int taskValue, int syncMode = 0)
    {
        // Mode 0 stores and may sync, mode −1 stores without syncing, and mode 1 or any other
        // value does nothing.
        switch (syncMode)
        {
            case 0:
                SetTaskValueEx((uint)((groupId << 16) | taskId), taskValue);
                break;
            case -1:
                SetTaskValueEx((uint)((groupId << 16) | taskId), taskValue, false);
                break;
            case 1:
                break;
        }
    }

    public void ClearTaskValue(int nTaskIdStart, int nTaskIdEnd)
    {
        // The range is inclusive and compared with the raw packed keys; clearing group 3 tasks 0
        // to 10 means passing 196608 and 196618.
        for (int i = nTaskIdStart; i <= nTaskIdEnd; i++)
        {
            if (mDicSave.ContainsKey((uint)i))
            {
                mDicSave.Remove((uint)i);
            }
        }
    }

    public int GetTaskValueEx(uint taskId)
    {
        TaskProp prop = TaskSetting.Instance.GetTaskProp(taskId);
        if (prop == null || prop.mDefFlag == 0)
        {
            Debug.LogError(string.Format("GetTaskNoDefine : GroupId:{0}, TaskId:{1}", (taskId >> 16) & 0xFFFF, taskId & 0xFFFF));
            return 0;
        }
        int value = 0;
        // A missing key reads as 0.
        mDicSave.TryGetValue(taskId, out value);
        return value;
    }

    public void SetTaskValueEx(uint taskId, int value, bool sync = true)
    {
        TaskProp prop = TaskSetting.Instance.GetTaskProp(taskId);
        if (prop == null || prop.mDefFlag == 0)
        {
            Debug.LogError(string.Format("SetTaskNoDefine : GroupId:{0}, TaskId:{1}, Value:{2}",
                (taskId >> 16) & 0xFFFF, taskId & 0xFFFF, value));
            return;
        }
        // An unchanged value is skipped and not synced; writing 0 to an absent key is also
        // skipped, because an absent key already reads as 0.
        if (GetTaskValueEx(taskId) == value)
            return;
        mDicSave[taskId] = value;
        // Bit 0x2 marks the task value as one that is synced to the server.
        if ((prop.mFlag & 0x00000002) != 0)
        {
            if(sync)
                ProtocolFuns.SyncTaskValueToServer(taskId, value);
        }
    }
}
