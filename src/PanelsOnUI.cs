/// <summary>
/// One panel of a window that UIBase puts in order when the window opens: its sorting order is the
/// window's start order plus mSortOrder.
/// </summary>
[System.Serializable]
public class PanelsOnUI
{
    public UIPanel mPanel;
    public int mSortOrder;
}
