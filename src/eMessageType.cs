
/// <summary>
/// Message kinds: Click at zero and CountDown at one.
/// </summary>
public enum eMessageType
{
    Click,
    CountDown,
}
