using System.Collections.Generic;

/// <summary>
/// One event a trigger rule fires, as "name(param,...)" (e.g. createsystem(function_reachlevel,...)).
/// </summary>
public class triggerEventParam
{
    public enTriggerEvent eventType;
    public List<string> eventParams = new List<string>();
}
