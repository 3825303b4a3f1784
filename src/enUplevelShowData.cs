
/// <summary>
/// Level up display kinds: UI, skill and activity, zero to two.
/// </summary>
public enum enUplevelShowData
{
    en_ui = 0,
    en_skill = 1,
    en_activity = 2,	// 活动
}
