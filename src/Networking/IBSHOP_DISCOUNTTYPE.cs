namespace Networking
{
    /// <summary>
    /// Kind of a shop ware discount, as the server sends it (an int).
    /// </summary>
    public enum IBSHOP_DISCOUNTTYPE
    {
        emKIBSHOP_DISCOUNTTYPE_AMOUNT = 1,
    }
}
