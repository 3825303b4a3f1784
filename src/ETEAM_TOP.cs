/// <summary>
/// Activity ids of the team target table (nActId) that windows ask a team for.
/// </summary>
public enum ETEAM_TOP
{
    ETEAMTOP_LEVELDESIGN = 25,
}
