/// <summary>
/// A jump from one window to another: once mListenCloseUI closes, mOriginalUI is opened again with
/// the data it had.
/// </summary>
public class QueryJumpInfo
{
    public string mListenCloseUI;
    public string mOriginalUI;
    public UIData mOriginalUIData;
}
