namespace Networking
{
    /// <summary>
    /// Item states the server syncs with ITEM_STATE_SYNC.
    /// </summary>
    public enum ITEM_STATE
    {
        IS_SUITEQUALITY = 1,
    }
}
