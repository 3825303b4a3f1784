/// <summary>
/// Names of the layers a prop item is put on (UIPropItemMgr.GetPropItem's slayer).
/// </summary>
public static class NGUIPathDefine
{
    public const string NGUI_PATH = "NGUI";
}
