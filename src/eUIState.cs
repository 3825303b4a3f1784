
/// <summary>
/// UI load states zero to three; Count, four, follows CloseAfterLoad.
/// </summary>
public enum eUIState
{
    WaitingForLoad        = 0,      // 等待加载
    Opened                = 1,      // 已经加载完成并且打开
    Closed                = 2,      // 已经加载完成但是关闭
    CloseAfterLoad        = 3,
    Count                 = 4,
}
