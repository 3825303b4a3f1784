namespace Networking
{
    /// <summary>
    /// How an item sold by the shop expires, as the server sends it (an int): 0 never, 1 at a
    /// time, 2 after creation, 3 after binding, 4 after equipping, 5 after pick-up, 6 a time taken
    /// from the time list.
    /// </summary>
    public enum ITEM_TIMEOUTTYPE
    {
    }
}
