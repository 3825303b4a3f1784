/// <summary>
/// Which treasure-hunt records the maze's "ApplyContents" call asks the server script for: the
/// whole server's or this activity's (README: agreed numbers).
/// </summary>
public enum e_ActMiGongXunBaoContents
{
    Tye_World = 1,
    Tye_Activty = 2,
}
