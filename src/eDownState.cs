/// <summary>
/// Four ordered states, None, Wait, Start and Over, zero to three.
/// </summary>
public enum eDownState
{
    None = 0,
    Wait = 1,
    Start = 2,
    Over = 3,
}
