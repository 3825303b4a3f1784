/*
 * Describes one auto-task target: an info string, a task id and a step, with flags derived from
 * the target kind saying whether auto-fight or auto-collect applies. The constructor also resolves
 * link info for the info string through LinkManager. IsEquals compares every field except that
 * link info, and IsMainTask asks TaskManager for the task type.
 */
using UnityEngine;
using System;

public struct AutoTaskInfo
{
    /// <summary>
    /// Empty has an empty info string, so IsEmpty is true for it and IsMainTask is false.
    /// </summary>
    public static readonly AutoTaskInfo Empty = new AutoTaskInfo("", "", -1, -1);

    public string szInfo;

    public bool autoFight;

    public bool autoCollect;

    public int taskID;

    public int step;

    public LinkInfo linkInfo { get; private set; }

    public AutoTaskInfo(string szInfo, string targetName = "", int taskID = -1, int step = -1)
    {
        // Resets every field, including the backing field of linkInfo, to its default before the
        // assignments below.
        this = new AutoTaskInfo();
        this.szInfo = szInfo;
        // Target names match exactly and with case: "KillNpc" sets autoFight, "WithProcess" sets
        // autoCollect, and any other name leaves both false.
        this.autoFight = targetName.Equals("KillNpc") || targetName.Equals("TargetKillNpc4Item") || targetName.Equals("HitBoss");
        this.autoCollect = targetName.Equals("WithProcess") || targetName.Equals("WithProcessAnim") || targetName.Equals("WithProcessStatic");
        this.taskID = taskID;
        this.step = step;
        this.linkInfo = LinkManager.Instance.GetLinkInfo(szInfo);
    }

    /// <summary>
    /// Returns false whenever this info string is null, even when s's info string is also null, so
    /// two such values never compare equal.
    /// </summary>
    public bool IsEquals(AutoTaskInfo s)
    {
        if (this.szInfo == null)
        {
            return false;
        }

        if (!this.szInfo.Equals(s.szInfo))
        {
            return false;
        }

        if (this.autoFight != s.autoFight)
        {
            return false;
        }

        if (this.autoCollect != s.autoCollect)
        {
            return false;
        }

        if (this.taskID != s.taskID)
        {
            return false;
        }

        if (this.step != s.step)
        {
            return false;
        }

        return true;
    }

    public bool IsEmpty()
    {
        return string.IsNullOrEmpty(szInfo);
    }

    public bool IsMainTask()
    {
        if (this.IsEmpty())
            return false;

        return TaskManager.Instance.GetTaskType(taskID) == TaskManager.TASK_TYPE.emMain;
    }
}
