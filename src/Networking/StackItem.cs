namespace Networking
{
    /// <summary>
    /// One stack move of DealWithStackItems: the bag cell an item is picked from (room, x, y) and
    /// the cell of the stack it is put onto.
    /// </summary>
    public class StackItem : Switch { }
}
