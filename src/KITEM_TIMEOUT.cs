/// <summary>
/// Pairs a timeout kind with a deadline that counts as expired once it is below
/// GameUtils.GetTime().
/// </summary>
public struct KITEM_TIMEOUT
{
	public KE_ITEM_TIMEOUTTYPE emType;

	public uint dwTimeout;

	public bool isOutTime()
	{
		return this.dwTimeout < GameUtils.GetTime();
	}
}
