/// <summary>
/// The maze's records that "ApplyContents" asks for: the whole server's or this activity's.
/// </summary>
public enum e_ActMiGongXunBaoContents
{
    Tye_World = 1,
    Tye_Activty = 2,
}
