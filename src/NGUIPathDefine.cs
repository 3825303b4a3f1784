/// <summary>
/// Names shared by the NGUI windows: NGUI_PATH is the layer the windows' widgets draw on (the
/// layer UIPropItemMgr puts an item icon on by default).
/// </summary>
public static class NGUIPathDefine
{
    public const string NGUI_PATH = "NGUI";
}
