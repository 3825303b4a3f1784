/// <summary>
/// Names of windows (their class names), as UIManager opens and closes them.
/// </summary>
public class UIName
{
    public const string UIActiveEventTips = "UIActiveEventTips";
}
