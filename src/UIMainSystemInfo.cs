using UnityEngine;

/// <summary>
/// A system's button on the main window and the grid that lays it out.
/// </summary>
public class UIMainSystemInfo
{
    public GameObject mBtnInfo;
    public UIGrid ParentGrid;
}
