using System.Collections.Generic;

/// <summary>
/// A task the player has: its data from the tables and where it stands. The server keeps the
/// task's progress in a task value group: slot SaveIdCurStep holds the current step (1-based, -1
/// once every step is done and the task waits to be handed in), the slots after it hold what
/// the current step's targets have done, each target reading as many slots as it needs.
/// </summary>
public class Task
{
    public const int SaveIdCurStep = 1;

    public int taskId;
    public int subTaskId;
    public int referId;
    public TaskData taskData;
    public SubTaskData subTaskData;
    public ReferData referData;
    public int saveGroup;
    public int curStep;
    public List<TaskTarget> curTargets = new List<TaskTarget>();

    // NPCs the current targets need, with the map they are on.
    Dictionary<int, int> mNpcMenus = new Dictionary<int, int>();
    // NPCs whose dialog only shows this task's talk.
    HashSet<int> mExclusiveDialogs = new HashSet<int>();

    /// <summary>
    /// Reads the task's progress from its value group and sets up the current step's targets.
    /// </summary>
    public void LoadData(int group)
    {
        CloseCurStep();
        saveGroup = group;
        curStep = Player.me.GetTaskValue(saveGroup, SaveIdCurStep);
        TaskStep step = GetCurStep();
        if (step == null || step.lstTargets == null)
        {
            return;
        }
        int valueId = SaveIdCurStep + 1;
        for (int i = 0; i < step.lstTargets.Count; ++i)
        {
            TaskTarget target = step.lstTargets[i];
            target.task = this;
            curTargets.Add(target);
            valueId += target.Load(saveGroup, valueId);
        }
    }

    public TaskStep GetCurStep()
    {
        if (curStep <= 0 || subTaskData.lstSteps == null || curStep > subTaskData.lstSteps.Count)
        {
            return null;
        }
        return subTaskData.lstSteps[curStep - 1];
    }

    /// <summary>
    /// The current step is over: its targets are closed and let go.
    /// </summary>
    public void CloseCurStep()
    {
        for (int i = 0; i < curTargets.Count; ++i)
        {
            curTargets[i].Close("success");
        }
        curTargets.Clear();
    }

    public void AddNpcMenu(int npcTemplateId, int mapId)
    {
        mNpcMenus[npcTemplateId] = mapId;
    }

    public void RemoveNpcMenu(int npcTemplateId)
    {
        mNpcMenus.Remove(npcTemplateId);
    }

    public void AddExclusiveDialog(int npcTemplateId)
    {
        mExclusiveDialogs.Add(npcTemplateId);
    }

    public void RemoveExclusiveDialog(int npcTemplateId)
    {
        mExclusiveDialogs.Remove(npcTemplateId);
    }

    /// <summary>
    /// 1 when the task needs the NPC now: a target of the current step, or the NPC the finished
    /// task is handed in to; else 0.
    /// </summary>
    public int CheckTaskOnNpc(int npcTemplateId)
    {
        if (mNpcMenus.ContainsKey(npcTemplateId))
        {
            return 1;
        }
        if (curStep == -1 && referData.replyNpcId == npcTemplateId)
        {
            return 1;
        }
        return 0;
    }

    public bool CheckExclusiveDialog(int npcTemplateId)
    {
        return mExclusiveDialogs.Contains(npcTemplateId);
    }
}
