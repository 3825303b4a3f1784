/// <summary>
/// Animator parameter kinds: Int at zero and Trigger at one.
/// </summary>
public enum eActorAnimParamType
{
    Int,
    Trigger,
}
