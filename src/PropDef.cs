/// <summary>
/// Item definitions shared with the server.
/// </summary>
public static class PropDef
{
    /// <summary>
    /// How an item came into the bag, as the add item message tells it.
    /// </summary>
    public enum eAddItemWay
    {
        Other = 0,
        PickUp = 1,
    }
}
