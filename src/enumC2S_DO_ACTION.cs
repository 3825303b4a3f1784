/// <summary>
/// Actions a KPlayerNoticeClientToDoCmd reports.
/// </summary>
public enum enumC2S_DO_ACTION
{
    enumACTION_TYPE_MOVE = 1,
}
