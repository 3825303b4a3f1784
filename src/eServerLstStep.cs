
/// <summary>
/// s_over means fetched and valid, while s_error means the fetch failed.
/// </summary>
public enum eServerLstStep
{
    s_none = 0,		// 没有状态，准备启动
    s_get_url = 1,	// 从GetURL中通过WEB访问获得
    s_over = 2,		// 表示拿回来了，而且正确了
    s_error = 3,	// 获得失败
}
