/// <summary>
/// A call asked for after a time; TimeReachedFunc receives it when its time has come. Nothing in
/// the client schedules one yet, so it holds no members.
/// </summary>
public class CallMeAfterTm
{
}
