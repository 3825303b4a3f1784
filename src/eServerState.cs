
/// <summary>
/// Close is 0 and cannot be logged into.
/// </summary>
public enum eServerState
{
    Server_State_Close = 0,//死亡”（不可登陆）
    Server_State_Good = 1,//良好（绿色）
    Server_State_Busy = 2,//繁忙（黄色）
    Server_State_Hot = 3,//火爆（红色）
    Server_State_New = 4,//新服（无色）
    Server_State_Recommend = 5,//推荐（无色）
}
