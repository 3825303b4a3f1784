/*
 * Loads the Wuhuigu daily task's group and target tables and registers one main task (id 100000)
 * with a refer entry and a single-step sub-task for each group, following the same pattern as the
 * family task. Wuhuigu exposes static readers over the player's task values in group 4404. It also
 * has two helpers that report the current task's progress title, its static description or its
 * first target, and these work only while the day's finish count is below its total. The Load
 * methods must run before ReadTask and ReadSubTask.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 荤环古战场任务
/// </summary>
public class DailyWuhuiguTask
{
    /// <summary>
    /// Group row: task id, description, and one to five target ids.
    /// </summary>
    public struct TaskGroup
    {
        public int nTaskId;
        public string szDesc;
        public int[] targets;
    }

	protected static DailyWuhuiguTask mInstance;

	public static DailyWuhuiguTask Instance
	{
		get
		{
			if (null == mInstance)
			{
				mInstance = new DailyWuhuiguTask();
			}
			return mInstance;
		}
	}

    public Dictionary<int, TaskGroup> taskId2Group = new Dictionary<int, TaskGroup>();
    /// <summary>
    /// Maps target id to config; Add throws on a repeated id.
    /// </summary>
    public Dictionary<int, TaskTargetConfig> targetId2Target = new Dictionary<int, TaskTargetConfig>();

    public void LoadGroupSetting(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        
        int cnt = tabFile.GetHeight();
        TaskGroup taskGroup;
        int[] targets = new int[5];
        // Rows from index 3 to GetHeight inclusive are read.
        for (int i = 3; i <= cnt; ++i)
        {
            taskGroup.nTaskId = tabFile.GetInteger(i, "TaskId", 0);
            taskGroup.szDesc = tabFile.GetString(i, "Desc");
            int cntTarget = 0;
            for (int j = 1; j <= 5; ++j)
            {
                // Target columns stop at the first zero; later columns are ignored even if set.
                int targetId = tabFile.GetInteger(i, "Target" + j, 0);
                if (0 == targetId)
                {
                    break;
                }
                targets[cntTarget++] = targetId;
            }
            // Rows without targets are dropped, so targets[0] exists for the Read methods.
            if (0 == cntTarget)
            {
                continue;
            }
            // Each group gets its own copy of the scratch buffer contents.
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
            targetConfig.nItemDropPro = tabFile.GetInteger(i, "ItemDropPro");
            targetConfig.nNum = tabFile.GetInteger(i, "Num");
            targetConfig.szOption = tabFile.GetString(i, "Option");
            targetConfig.szMsg = tabFile.GetString(i, "Msg");
            targetConfig.szStaticDesc = tabFile.GetString(i, "StaticDesc");
            targetConfig.szDynamicDesc = tabFile.GetString(i, "DynamicDesc");
            targetId2Target.Add(targetConfig.nId, targetConfig);
        }
    }

    /// <summary>
    /// Builds the main task with one refer entry for each group, with every group listed in
    /// referIds.
    /// </summary>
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
        taskData.attributes["TaskType"] = "9";
        taskData.attributes["AutoTrack"] = "true"; ;

        taskData.referIds = new Dictionary<int, int> ();
        ReferData referData = new ReferData();
        foreach (KeyValuePair<int, TaskGroup> kvp in taskId2Group)
        {
            referData = new ReferData();

            // Refer indexes start at 1 and follow dictionary enumeration order.
            int referIdx = taskData.referIds.Count + 1;
            int referId = kvp.Key;
            string referDesc = kvp.Value.szDesc;

            taskData.referIds[referIdx] = referId;
            referData.referId = referId;
            referData.referIdx = referIdx;
            referData.taskId = TASK_MAIN_ID;
            referData.subTaskId = referId;
            // The name comes from the group's first target; a missing target id throws
            // KeyNotFoundException.
            referData.name = targetId2Target[kvp.Value.targets[0]].szName;
            referData.taskDesc = TaskManager.ParseRefSubDesc(referDesc);
            referData.acceptNpcId = 0;
            referData.fixAward = new List<TaskAward>();
            referData.replyNpcId = 0;
            referData.replyDesc = "";
            referData.replyDynamicDesc = "";
            TaskManager.Instance.dicReferDatas[referId] = referData;
        }
        TaskManager.Instance.dicTaskDatas.Add(TASK_MAIN_ID, taskData);
    }

    /// <summary>
    /// Registers one sub-task for each group under its group task id, matching the refer ids from
    /// ReadTask.
    /// </summary>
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
            // Every target of the group goes into a single step; unresolved type names are logged
            // and skipped.
            for (int i = 0; i < tg.targets.Length; ++i)
            {
                DailyTaskMgr.GetTargetParams(targetId2Target[tg.targets[i]], out targetParamType, targetParamValue);
                System.Type targetType = System.Type.GetType(targetParamType);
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

	/// <summary>
	/// It is static, so the instance methods above read it without going through the singleton.
	/// </summary>
	public static string TASK_NAME
	{
		get
		{
			return StringsMgr.GetString("TASK_NAME_WUHUIGU");
		}
	}

	/// <summary>
	/// Task-value group whose slots 2 and 3 hold the day's total and finished counts, read by
	/// Wuhuigu's description helpers.
	/// </summary>
	public const int TASK_GROUP = 4408;
    public const int TASK_DAY_TOTAL_COUNT = 2;
    public const int TASK_DAY_FINISH_COUNT = 3;
	/// <summary>
	/// Main task id registered by ReadTask and looked up through TaskManager by Wuhuigu's helpers.
	/// </summary>
	public const int TASK_MAIN_ID = 100000;
}

/// <summary>
/// Static accessors over the player's task values in group TASK_GROUP; each constant below is a
/// slot index in that group.
/// </summary>
public class Wuhuigu
{
    public const int TASK_GROUP = 4404;		//古战场任务下标
	public const int TASK_KILL_PLAYER_SCORE = 1;   //杀个人获得的战场积分
    public const int TASK_BOSS_ID = 8;          //Boss ID
    public const int TASK_BOSS_TIME = 9;        //Boss更新时间
    public const int TASK_TEAM_RANK = 10;       //个人贡献排行（称号 荣誉 武魂）
    public const int TASK_TEAM_DAMAGE = 11;     //个人贡献值（本角色战斗力 建功金牌）
    public const int TASK_KILL_MAX = 12;        //累计最大杀戮
    public const int TASK_KILL_AWARD_MARK = 13; //拱手相让奖
    public const int TASK_CLOSE_TIME = 14;      //战场关闭时间
    public const int TASK_BOSS_APPEAR = 15;     //Boss出现
    public const int TASK_SUB_BOSS_COUNT = 16;  //Boss小怪 (依次减4)
    public const int TASK_BOSS_HP_RATE1 = 20;   //Boss血量

    public static bool HasKillAward()
    {
        // True while the mark slot is still 0; returns false once that slot holds any nonzero
        // value.
        return 0 == Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_KILL_AWARD_MARK);
    }

    public static uint GetBossUpdateTime()
    {
        return (uint)Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_BOSS_TIME);
    }

    public static int GetBossId()
    {
        return Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_BOSS_ID);
    }

    public static int GetTeamRank()
    {
        return Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_TEAM_RANK);
    }

    public static int GetTeamDamage()
    {
        return Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_TEAM_DAMAGE);
    }
    
    public static int GetKillCount()
    {
        // Reads slot TASK_KILL_PLAYER_SCORE, which is slot 1.
        return Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_KILL_PLAYER_SCORE);
    }

    public static int GetKillCountMax()
    {
        return Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_KILL_MAX);
    }

    /// <summary>
    /// Fills title and content for the current run and returns true only when the task exists,
    /// fewer runs are finished than allowed, and the current step has at least one target.
    /// </summary>
    public static bool GetTaskDesc(ref string title, ref string content)
    {
		Task task = TaskManager.Instance.GetTask(DailyWuhuiguTask.TASK_MAIN_ID);
        if (null != task)
        {
            // Both counts come from DailyWuhuiguTask.TASK_GROUP slots, not from this class's
            // group.
            int finishCount = Player.me.GetTaskValue(DailyWuhuiguTask.TASK_GROUP, DailyWuhuiguTask.TASK_DAY_FINISH_COUNT);
            int totalCount = Player.me.GetTaskValue(DailyWuhuiguTask.TASK_GROUP, DailyWuhuiguTask.TASK_DAY_TOTAL_COUNT);
            // Once finished reaches the total, for example 2 of 2, there is nothing left to show.
            if (finishCount >= totalCount)
            {
                return false;
            }

            // The title shows the run in progress: with 1 finished of 2 it reads run 2 of 2. The
            // title is set even if the step check below then fails and false is returned.
            title = string.Format(StringsMgr.GetString("Wuhuigu_0"), finishCount + 1, totalCount, task.referData.name);
            TaskStep step = task.GetCurStep();
            if (null != step && null!= step.lstTargets && step.lstTargets.Count > 0)
            {
                // Content is the static description of the step's first target only.
                content = step.lstTargets[0].GetStaticDesc();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Hands back the current step's first target through tt under the same conditions as
    /// GetTaskDesc; tt is left unchanged when false is returned.
    /// </summary>
    public static bool GetTaskDynamicDesc(ref TaskTarget tt)
    {
		Task task = TaskManager.Instance.GetTask(DailyWuhuiguTask.TASK_MAIN_ID);
        if (null != task)
        {
			int finishCount = Player.me.GetTaskValue(DailyWuhuiguTask.TASK_GROUP, DailyWuhuiguTask.TASK_DAY_FINISH_COUNT);
			int totalCount = Player.me.GetTaskValue(DailyWuhuiguTask.TASK_GROUP, DailyWuhuiguTask.TASK_DAY_TOTAL_COUNT);
            if (finishCount >= totalCount)
            {
                return false;
            }

            TaskStep step = task.GetCurStep();
            if (null != step && null != step.lstTargets && step.lstTargets.Count > 0)
            {
                // Returns the target object itself, so changes made through tt affect the live
                // step.
                tt = step.lstTargets[0];
                return true;
            }
        }
        return false;
    }
}
