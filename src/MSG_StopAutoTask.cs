/// <summary>
/// Sent by AutoTask when automatic task running stops; it carries nothing.
/// </summary>
public struct MSG_StopAutoTask
{
}
