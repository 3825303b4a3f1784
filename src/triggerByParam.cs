using System.Collections.Generic;

/// <summary>
/// What sets off a trigger rule, or one extra condition of it, as "name(param,...)"; a leading "!"
/// clears bMatch, so the condition must not hold.
/// </summary>
public class triggerByParam
{
    public enTriggerBy triggerBy;
    public bool bMatch = true;
    public List<string> triggerByParams = new List<string>();
}
