/*
 * Shared loader and registrar for the daily task kinds: subclasses supply the ids and ranges, and
 * this class reads tab-separated group, target and process tables, then registers a main task and
 * its sub-tasks with TaskManager. Groups flagged SingleTask become standalone sub-tasks with their
 * own refer entries, while the rest become reusable steps in taskId2Step. GetRandomSubTaskData
 * then assembles the composite sub-task TASK_SUB_ID from the step ids the player's task values
 * point at. The Load methods must run before the Read methods, which look up targets by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class DailyTaskBase
{
    /// <summary>
    /// Maps group task id to group, filled by LoadGroupSetting; ids must be unique.
    /// </summary>
    public Dictionary<int, TaskGroup> taskId2Group = new Dictionary<int, TaskGroup>();
    /// <summary>
    /// Holds both plain target and process target configs, so their ids share one key space and a
    /// repeat throws on Add.
    /// </summary>
    public Dictionary<int, TaskTargetBase> targetId2Target = new Dictionary<int, TaskTargetBase>();

	/// <summary>
	/// Maps group task id to prebuilt step for non-single groups; filled by ReadSubTaskStep and
	/// read by GetRandomSubTaskData.
	/// </summary>
	public Dictionary<int, TaskStep> taskId2Step = new Dictionary<int, TaskStep>();

    public abstract string TASK_NAME { get; }
    public abstract int TASK_MAIN_ID { get; }
    public abstract int TASK_SUB_ID { get; }
    public abstract TaskManager.TASK_TYPE TASK_TYPE { get; }
    public abstract int TASK_GROUP_ID { get; }
    /// <summary>
    /// Inclusive range of task-value slots in TASK_GROUP_ID that hold the chosen step ids.
    /// </summary>
    public abstract int TASK_STEP_RAND_STEP_BEGIN { get; }
    public abstract int TASK_STEP_RAND_STEP_END { get; }

    public void LoadGroupSetting(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);

        int cnt = tabFile.GetHeight();
        TaskGroup taskGroup;
        int[] targets = new int[5];
        // Rows before 3 are skipped, and the last row index, GetHeight, is included.
        for (int i = 3; i <= cnt; ++i)
        {
            taskGroup.nTaskId = tabFile.GetInteger(i, "TaskId", 0);
            taskGroup.szDesc = tabFile.GetString(i, "Desc");
            // A SingleTask value above zero marks the group as a standalone sub-task; zero or
            // negative makes it a step.
            taskGroup.bSingleTask = tabFile.GetInteger(i, "SingleTask", 0) > 0;
            int cntTarget = 0;
            for (int j = 1; j <= 5; ++j)
            {
                int targetId = tabFile.GetInteger(i, "Target" + j, 0);
                // Targets end at the first zero, so Target1=7, Target2=0, Target3=9 keeps only
                // {7}.
                if (0 == targetId)
                {
                    break;
                }
                targets[cntTarget++] = targetId;
            }
            // Groups without targets are skipped, which guarantees targets[0] for the Read
            // methods.
            if (0 == cntTarget)
            {
                continue;
            }
            // A fresh array for each row keeps groups from sharing the scratch buffer.
            taskGroup.targets = new int[cntTarget];
            for (int j = 0; j < cntTarget; ++j)
            {
                taskGroup.targets[j] = targets[j];
            }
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
            // Drop chance is read as a float with 0 as its default.
            targetConfig.nItemDropPro = tabFile.GetFloat(i, "ItemDropPro", 0.0f);
            targetConfig.nNum = tabFile.GetInteger(i, "Num");
            targetConfig.szOption = tabFile.GetString(i, "Option");
            targetConfig.szMsg = tabFile.GetString(i, "Msg");
            targetConfig.szStaticDesc = tabFile.GetString(i, "StaticDesc");
            targetConfig.szDynamicDesc = tabFile.GetString(i, "DynamicDesc");
            targetConfig.szMission = tabFile.GetString(i, "Mission");
            targetConfig.nParam = tabFile.GetInteger(i, "Param");
            targetConfig.szPos = tabFile.GetString(i, "Pos");
            targetId2Target.Add(targetConfig.nId, targetConfig);
        }
    }

    /// <summary>
    /// Loads process-style targets into the same targetId2Target map, so it can run before or after
    /// LoadTargetSetting but must come before the Read methods.
    /// </summary>
    public void LoadTargetProcessSetting(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);

        int cnt = tabFile.GetHeight();
        for (int i = 3; i <= cnt; ++i)
        {
            TaskTargetProcessConfig targetConfig = new TaskTargetProcessConfig();
            targetConfig.nId = tabFile.GetInteger(i, "TaskId");
            targetConfig.szName = tabFile.GetString(i, "TaskName");
            targetConfig.szTargetName = tabFile.GetString(i, "TaskType");
            targetConfig.nNpcId = tabFile.GetInteger(i, "NpcId");
            targetConfig.szMapArea = tabFile.GetString(i, "MapArea");
            // Timing fields are floats that default to 0.
            targetConfig.nIntervalTime = tabFile.GetFloat(i, "IntervalTime", 0.0f);
            targetConfig.szProcessInfo = tabFile.GetString(i, "ProcessInfo");
            targetConfig.szSucMsg = tabFile.GetString(i, "SucMsg");
            targetConfig.szFailedMsg = tabFile.GetString(i, "FailedMsg");
            targetConfig.nNeedCount = tabFile.GetInteger(i, "NeedCount");
            targetConfig.szDynamicDesc = tabFile.GetString(i, "DynamicDesc");
            targetConfig.szStaticDesc = tabFile.GetString(i, "StaticDesc");
            targetConfig.szCompleteDesc = tabFile.GetString(i, "CompleteDesc");
            targetConfig.szMeAnim = tabFile.GetString(i, "MeAnim");
            targetConfig.szPos = tabFile.GetString(i, "Pos");
            targetConfig.nReviveTime = tabFile.GetFloat(i, "ReviveTime", 0.0f);
            targetConfig.szAnim = tabFile.GetString(i, "Anim");
            targetConfig.nAnimTime = tabFile.GetFloat(i, "AnimTime", 0.0f);

            targetId2Target.Add(targetConfig.nId, targetConfig);
        }
    }

    public void ReadTask()
    {
        TaskData taskData = new TaskData();
        taskData.id = TASK_MAIN_ID;
        taskData.name = TASK_NAME;
        taskData.desc = "";
        taskData.attributes = new Dictionary<string, string>();
        taskData.attributes["Order"] = "linear";
        taskData.attributes["Repeat"] = "true";
        taskData.attributes["Context"] = "";
        taskData.attributes["Share"] = "false";
        taskData.attributes["TaskType"] = ((int)TASK_TYPE).ToString();
        taskData.attributes["AutoTrack"] = "true"; ;

        taskData.referIds = new Dictionary<int, int>();
        ReferData referData = new ReferData();

        // The composite sub-task is always refer index 1, because referIds is still empty here;
        // single-task groups then take 2, 3 and so on in dictionary enumeration order.
        int referIdx = taskData.referIds.Count + 1;
        int referId = TASK_SUB_ID;
        // The composite entry gets an empty description and the main task's name.
        string referDesc = "";
        taskData.referIds[referIdx] = referId;
        referData.referId = referId;
        referData.referIdx = referIdx;
        referData.taskId = TASK_MAIN_ID;
        referData.subTaskId = referId;
        referData.name = TASK_NAME;
        referData.taskDesc = TaskManager.ParseRefSubDesc(referDesc);
        referData.acceptNpcId = 0;
        referData.fixAward = new List<TaskAward>();
        referData.replyNpcId = 0;
        referData.replyDesc = "";
        referData.replyDynamicDesc = "";
        TaskManager.Instance.dicReferDatas[referId] = referData;

        foreach (KeyValuePair<int, TaskGroup> kvp in taskId2Group)
        {
            TaskGroup tg = kvp.Value;
            // Only single-task groups get their own refer entry; step groups appear only inside
            // the composite.
            if (tg.bSingleTask)
            {
                referData = new ReferData();

                referIdx = taskData.referIds.Count + 1;
                referId = kvp.Key;
                referDesc = kvp.Value.szDesc;

                taskData.referIds[referIdx] = referId;
                referData.referId = referId;
                referData.referIdx = referIdx;
                referData.taskId = TASK_MAIN_ID;
                referData.subTaskId = referId;
                // The name is taken from the group's first target.
                referData.name = targetId2Target[kvp.Value.targets[0]].szName;
                referData.taskDesc = TaskManager.ParseRefSubDesc(referDesc);
                referData.acceptNpcId = 0;
                referData.fixAward = new List<TaskAward>();
                referData.replyNpcId = 0;
                referData.replyDesc = "";
                referData.replyDynamicDesc = "";
                TaskManager.Instance.dicReferDatas[referId] = referData;
            }
        }

        TaskManager.Instance.dicTaskDatas.Add(TASK_MAIN_ID, taskData);
    }

    /// <summary>
    /// Builds a one-step sub-task for every single-task group, keyed by its group task id, holding
    /// one target for each resolvable target id.
    /// </summary>
    public void ReadSubTask()
    {
        string targetParamType = "";
        List<string> targetParamValue = new List<string>();

        foreach (KeyValuePair<int, TaskGroup> kvp in taskId2Group)
        {
            TaskGroup tg = kvp.Value;
            if (!tg.bSingleTask)
            {
                continue;
            }

            SubTaskData subTaskData = new SubTaskData();
            subTaskData.id = tg.nTaskId;
            subTaskData.name = targetId2Target[tg.targets[0]].szName;
            subTaskData.desc = tg.szDesc;
            subTaskData.lstSteps = new List<TaskStep>();

            TaskStep taskStep = new TaskStep();
            taskStep.lstTargets = new List<TaskTarget>();
			// The step name is the first target's name.
			taskStep.stepName = targetId2Target[tg.targets[0]].szName;
            for (int i = 0; i < tg.targets.Length; ++i)
            {
                DailyTaskMgr.GetTargetParams(targetId2Target[tg.targets[i]], out targetParamType, targetParamValue);
                // Type names come from GetTargetParams; a name that Type.GetType cannot resolve is
                // logged, and its target is left out.
                Type targetType = Type.GetType(targetParamType);
                if (null != targetType)
                {
                    TaskTarget target = Activator.CreateInstance(targetType) as TaskTarget;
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

	/// <summary>
	/// Builds the reusable steps for non-single groups and stores them in taskId2Step instead of
	/// TaskManager; must run before GetRandomSubTaskData.
	/// </summary>
	public void ReadSubTaskStep()
	{
		string targetParamType = "";
		List<string> targetParamValue = new List<string>();
		
		foreach (KeyValuePair<int, TaskGroup> kvp in taskId2Group)
		{
			TaskGroup tg = kvp.Value;
			if (tg.bSingleTask)
			{
				continue;
			}
			
			TaskStep taskStep = new TaskStep();
			taskStep.lstTargets = new List<TaskTarget>();
			taskStep.stepName = targetId2Target[tg.targets[0]].szName;
			for (int i = 0; i < tg.targets.Length; ++i)
			{
				DailyTaskMgr.GetTargetParams(targetId2Target[tg.targets[i]], out targetParamType, targetParamValue);
				Type targetType = Type.GetType(targetParamType);
				if (null != targetType)
				{
					TaskTarget target = Activator.CreateInstance(targetType) as TaskTarget;
					target.Init(targetParamValue.ToArray());
					taskStep.lstTargets.Add(target);
				}
				else
				{
					Debug.Log("Init DailyTask Error: not found target " + targetParamType);
				}
			}
			// Calling ReadSubTaskStep a second time throws here, since each id is already present.
			taskId2Step.Add(tg.nTaskId, taskStep);
		}
	}

	/// <summary>
    /// 取得当前次的sub task data
    /// 当前小任务随机了RAND_STEP_BEGIN-RAND_STEP_END中的小任务
    /// </summary>
    public SubTaskData GetRandomSubTaskData(int subTaskId)
    {
        SubTaskData subTaskData = new SubTaskData();
        // Only the composite id is assembled; any other id is looked up among the registered
        // sub-tasks.
        if (TASK_SUB_ID == subTaskId)
        {
            subTaskData.id = TASK_SUB_ID;
            subTaskData.name = "";
            subTaskData.desc = "";
            subTaskData.lstSteps = new List<TaskStep>();
            // For example, with slots 10..19 of group 1984, each slot value is a group task id;
            // values 501 then 502 append those two steps in slot order.
            for (int i = TASK_STEP_RAND_STEP_BEGIN; i <= TASK_STEP_RAND_STEP_END; ++i)
            {
                int targetId = Player.me.GetTaskValue(TASK_GROUP_ID, i);
                TaskStep taskStep = null;
                // Steps are shared references from taskId2Step, so a repeated id appends the same
                // object again. An id with no step is logged and skipped, leaving fewer steps than
                // slots.
                if(taskId2Step.TryGetValue(targetId, out taskStep))
                {
                    subTaskData.lstSteps.Add(taskStep);
                }
                else
                {
                    Debug.LogError("GetRandomSubTaskData not contain task " + targetId);
                }
            }
        }
        else if (!TaskManager.Instance.dicSubTaskDatas.TryGetValue(subTaskId, out subTaskData))
        {
            Debug.LogError(String.Format("Unkown SubTaskId: {0}", subTaskId));
        }
        return subTaskData;
    }
}
