namespace Networking
{
    /// <summary>
    /// Kind of the condition for buying a shop ware, as the server sends it (an int).
    /// </summary>
    public enum IBSHOP_CONDITIONTYPE
    {
    }
}
