/// <summary>
/// Whether an actor is driven by the server, at zero, or locally, at one.
/// </summary>
public enum eActorAuthority
{
    ServerControl = 0,
    LocalControl,
    //暂时无天马的位置相关协议，所以客户端做飞行的表现暂时只能位移。
}
