/// <summary>
/// Team target types of the team target table that windows look up directly.
/// </summary>
public enum eTEAM_TYPE
{
    eTEAM_WorldBoss = 16,
}
