/// <summary>
/// Main types of the welfare activities that the Lua WealManager keys its data by (with a client
/// index, see ActId). Single recharge is type 2 with index 7 (UISingleRecharge), beside the funds.
/// </summary>
public enum DCMainType
{
    MINOR_TYPE_ACTIVITY = 2,
}
