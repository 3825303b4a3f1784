/// <summary>
/// Names of windows, as UIManager.OpenUI and OpenSystemManager.IsOpened take them.
/// </summary>
public static class UIDefine
{
    public const string UIFastEquip = "UIFastEquip";
    public const string UIGodRideSystem = "UIGodRideSystem";
}
