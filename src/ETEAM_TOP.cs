/// <summary>
/// Activity ids of the team target table (nActId) that windows ask a team for
/// (README: agreed numbers).
/// </summary>
public enum ETEAM_TOP
{
    ETEAMTOP_LEVELDESIGN = 25,
}
