using UnityEngine;

/// <summary>
/// targets holds the group's target ids.
/// </summary>
public struct TaskGroup
{
    /// <summary>
    /// 任务ID
    /// </summary>
    public int nTaskId;

    /// <summary>
    /// 单一任务
    /// </summary>
    public bool bSingleTask;

    /// <summary>
    /// 子任务1描述
    /// </summary>
    public string szDesc;

    public int[] targets;
}
