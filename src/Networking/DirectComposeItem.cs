namespace Networking
{
    /// <summary>
    /// A material of a gem compose: a bag gem by level, or a shop gem by commodity id with its
    /// price, and how many.
    /// </summary>
    public class DirectComposeItem
    {
        public uint nIdx;
        public uint nCount;
        public int nPrice;
    }
}
