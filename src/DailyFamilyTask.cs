/*
 * Loads the family daily task's group and target tables into two lookups, then registers with
 * TaskManager one main task (id 70001), plus one refer entry and one single-step sub-task for each
 * group. Both Load methods must run before ReadTask and ReadSubTask. Those two methods index
 * targetId2Target by each group's target ids and throw KeyNotFoundException if one is absent. The
 * shared instance is created lazily on first access.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 家族任务
/// </summary>
public class DailyFamilyTask
{
    /// <summary>
    /// One row of the group table: the group's task id, its description, and between one and five
    /// target ids in column order.
    /// </summary>
    public struct TaskGroup
    {
        public int nTaskId;
        public string szDesc;
        public int[] targets;
    }

    protected static DailyFamilyTask mInstance;

    public static DailyFamilyTask Instance
    {
        get
        {
            if (null == mInstance)
            {
                mInstance = new DailyFamilyTask();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Maps group task id to group and is filled by LoadGroupSetting; keys must be unique because
    /// Add throws on a repeat.
    /// </summary>
    public Dictionary<int, TaskGroup> taskId2Group = new Dictionary<int, TaskGroup>();
    /// <summary>
    /// Maps target id to target config and is filled by LoadTargetSetting.
    /// </summary>
    public Dictionary<int, TaskTargetConfig> targetId2Target = new Dictionary<int, TaskTargetConfig>();

    public const int TASK_MAIN_ID = 70001;
    
    public void LoadGroupSetting(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);

        int cnt = tabFile.GetHeight();
        TaskGroup taskGroup;
        // Scratch buffer reused for every row; each kept row gets its own trimmed copy, so groups
        // never share this array.
        int[] targets = new int[5];
        // Rows below 3 are skipped, and GetHeight is treated as the last row index, inclusive.
        for (int i = 3; i <= cnt; ++i)
        {
            taskGroup.nTaskId = tabFile.GetInteger(i, "TaskId", 0);
            taskGroup.szDesc = tabFile.GetString(i, "Desc");
            int cntTarget = 0;
            for (int j = 1; j <= 5; ++j)
            {
                int targetId = tabFile.GetInteger(i, "Target" + j, 0);
                // Targets stop at the first zero: Target1=11, Target2=12, Target3=0, Target4=14
                // yields {11, 12}.
                if (0 == targetId)
                {
                    break;
                }
                targets[cntTarget++] = targetId;
            }
            // A row with no targets is dropped entirely, so ReadTask can rely on targets[0]
            // existing.
            if (0 == cntTarget)
            {
                continue;
            }
            taskGroup.targets = new int[cntTarget];
            for (int j = 0; j < cntTarget; ++j)
            {
                taskGroup.targets[j] = targets[j];
            }
            // TaskGroup is a struct, so Add stores a copy, and reusing taskGroup on the next row
            // does not change this entry.
            taskId2Group.Add(taskGroup.nTaskId, taskGroup);
        }
    }

    public void LoadTargetSetting(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);

        int cnt = tabFile.GetHeight();
        for (int i = 3; i <= cnt; ++i)
        {
            TaskTargetConfig targetConfig = new TaskTargetConfig();
            targetConfig.nId = tabFile.GetInteger(i, "TaskId");
            targetConfig.szName = tabFile.GetString(i, "TaskName");
            targetConfig.szTargetName = tabFile.GetString(i, "TaskType");
            targetConfig.szMapArea = tabFile.GetString(i, "MapArea");
            targetConfig.nPosX = tabFile.GetInteger(i, "PosX");
            targetConfig.nPosY = tabFile.GetInteger(i, "PosY");
            targetConfig.szMapName = tabFile.GetString(i, "MapName");
            targetConfig.nNpcId = tabFile.GetInteger(i, "NpcId");
            targetConfig.szItemId = tabFile.GetString(i, "ItemId");
            targetConfig.nItemDropPro = tabFile.GetInteger(i, "ItemDropPro");
            targetConfig.nNum = tabFile.GetInteger(i, "Num");
            targetConfig.szOption = tabFile.GetString(i, "Option");
            targetConfig.szMsg = tabFile.GetString(i, "Msg");
            targetConfig.szStaticDesc = tabFile.GetString(i, "StaticDesc");
            targetConfig.szDynamicDesc = tabFile.GetString(i, "DynamicDesc");
            // Duplicate TaskId values in the target table throw here.
            targetId2Target.Add(targetConfig.nId, targetConfig);
        }
    }

    public void ReadTask()
    {
        TaskData taskData = new TaskData();
        taskData.id = TASK_MAIN_ID;
        taskData.name = "家族任務";
        taskData.desc = "";
        taskData.attributes = new Dictionary<string, string>();
        taskData.attributes["Order"] = "linear";
        taskData.attributes["Repeat"] = "true";
        taskData.attributes["Context"] = "";
        taskData.attributes["Share"] = "false";
        taskData.attributes["TaskType"] = ((int)TaskManager.TASK_TYPE.emFamilyDaily).ToString();
        taskData.attributes["AutoTrack"] = "true"; ;

        taskData.referIds = new Dictionary<int, int>();
        ReferData referData = new ReferData();
        foreach (KeyValuePair<int, TaskGroup> kvp in taskId2Group)
        {
            referData = new ReferData();

            // Refer indexes are 1-based and follow dictionary enumeration order: the first group
            // gets 1, the second 2, and so on.
            int referIdx = taskData.referIds.Count + 1;
            int referId = kvp.Key;
            string referDesc = kvp.Value.szDesc;

            taskData.referIds[referIdx] = referId;
            referData.referId = referId;
            referData.referIdx = referIdx;
            referData.taskId = TASK_MAIN_ID;
            referData.subTaskId = referId;
            // The display name comes from the group's first target config.
            referData.name = targetId2Target[kvp.Value.targets[0]].szName;
            referData.taskDesc = TaskManager.ParseRefSubDesc(referDesc);
            referData.acceptNpcId = 0;
            referData.fixAward = new List<TaskAward>();
            referData.replyNpcId = 0;
            referData.replyDesc = "";
            referData.replyDynamicDesc = "";
            // Refer data is keyed by the group task id, the same id ReadSubTask uses for the
            // sub-task.
            TaskManager.Instance.dicReferDatas[referId] = referData;
        }
        TaskManager.Instance.dicTaskDatas.Add(TASK_MAIN_ID, taskData);
    }

    public void ReadSubTask()
    {
        string targetParamType = "";
        List<string> targetParamValue = new List<string>();

        foreach (KeyValuePair<int, TaskGroup> kvp in taskId2Group)
        {
            TaskGroup tg = kvp.Value;
            SubTaskData subTaskData = new SubTaskData();
            subTaskData.id = tg.nTaskId;
            subTaskData.name = targetId2Target[tg.targets[0]].szName;
            subTaskData.desc = tg.szDesc;
            subTaskData.lstSteps = new List<TaskStep>();

            TaskStep taskStep = new TaskStep();
            taskStep.lstTargets = new List<TaskTarget>();
            // All of the group's targets go into one step, so the sub-task has exactly one step.
            for (int i = 0; i < tg.targets.Length; ++i)
            {
                DailyTaskMgr.GetTargetParams(targetId2Target[tg.targets[i]], out targetParamType, targetParamValue);
                System.Type targetType = System.Type.GetType(targetParamType);
                // An unresolved type name is logged and skipped, which leaves that target out of
                // the step.
                if (null != targetType)
                {
                    TaskTarget target = System.Activator.CreateInstance(targetType) as TaskTarget;
                    target.Init(targetParamValue.ToArray());
                    taskStep.lstTargets.Add(target);
                }
                else
                {
                    Debug.Log("Init DailyTask Error: not found target " + targetParamType);
                }
            }
            subTaskData.lstSteps.Add(taskStep);
            TaskManager.Instance.dicSubTaskDatas.Add(subTaskData.id, subTaskData);
        }
    }
}
