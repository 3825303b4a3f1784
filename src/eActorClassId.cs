
/// <summary>
/// Actor classes Player and Monster, with None at 0 and Max at 3.
/// </summary>
public enum eActorClassId
{
    None = 0,
    Player = 1,
    Monster = 2,
    Max = 3,
}
