using System.Collections.Generic;

/// <summary>
/// One step of a sub task: its name and the targets that must all be done to pass it.
/// </summary>
public class TaskStep
{
    public string stepName;
    public List<TaskTarget> lstTargets;
}
