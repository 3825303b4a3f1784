/*
 * Message data for a task refresh, with a flag for new tasks.
 */
using UnityEngine;

public struct MSG_TaskRefresh
{
    public int taskId;
    public int referId;
    public int param;
    public bool isNewTask;
}
