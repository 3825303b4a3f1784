/// <summary>
/// Kind of a make-team request (ProtocolFuns.JoinTeam byType): invite the named player into one's
/// team, or apply to join the named player's team.
/// </summary>
public enum JOINTEAM_TYPE
{
    JOINTEAM_TYPE_INVITE = 0,
    JOINTEAM_TYPE_JOIN = 2,
}
