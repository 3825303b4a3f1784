/// <summary>
/// What made the client act, as a KPlayerNoticeClientToDoCmd reports it.
/// </summary>
public enum enumKCLIENT_CONTROLL_TYPE
{
    // A jump with no direction held.
    enumKCLIENT_CONTROLL_TYPE_JOIN_ANG_NULL = 1,
}
