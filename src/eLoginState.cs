
/// <summary>
/// Steps run in order; l_faild can follow any of them.
/// </summary>
public enum eLoginState
{
    l_none = 0,         // 没有状态，准备启动
    l_account_login,    // 正在进行登陆帐号验证
    l_connect_server,   // 登陆验证通过，正在连接Server
    l_game_login,       // 连接完成，进行游戏登陆
    l_faild,            // 尝试登陆失败
}
