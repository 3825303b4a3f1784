using System.Collections.Generic;

/// <summary>
/// One row of the trigger rules (GameEventHandle.LoadFromLines): what sets it off, the events it
/// fires, the extra conditions that must hold and a free parameter handed on to the next step.
/// </summary>
public class triggerInfo
{
    public triggerByParam triggerBy;
    public List<triggerEventParam> triggerEvent = new List<triggerEventParam>();
    public List<triggerByParam> triggerCondition = new List<triggerByParam>();
    public string otherParam;
}
