/// <summary>
/// Effect groups: important and common at zero and one, then actor and missile.
/// </summary>
public enum eVfxDefGroupType
{
    important = 0,
    common = 1,

    actorVfx = 2,
    missileVfx = 3,
}
