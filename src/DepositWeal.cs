/// <summary>
/// Deposit welfare: the two offline times the server last sent (UIManager.UpdataOfflineTime).
/// </summary>
public static class DepositWeal
{
    public static uint TGTime;
    public static uint ItemTime;
}
