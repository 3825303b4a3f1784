/// <summary>
/// Values shared by the recharge activities: the weal type they are configured under (a minor
/// activity, as DCMainType names it) and the state a reward tier's task value holds.
/// </summary>
public class CommonValue
{
    public enum ActivityType
    {
        Continous = 2,
    }

    /// <summary>
    /// As DayRechargeItem.BtnState: 0 not reached, 1 can be taken, 2 taken.
    /// </summary>
    public enum RecordState
    {
        None = 0,
        CanReceive = 1,
        Done = 2,
    }
}
