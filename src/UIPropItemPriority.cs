/// <summary>
/// Where an item slot stands among the slots beside it: a topmost slot comes first.
/// </summary>
public enum UIPropItemPriority
{
    UIPriority_TopMost = 1,
}
