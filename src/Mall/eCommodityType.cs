namespace Mall
{
    /// <summary>
    /// What an exchange commodity is; the values are the commodity data types the exchange server
    /// uses (0 an item, 1 a pet).
    /// </summary>
    public enum eCommodityType
    {
        PropItem = 0,
        PetItem = 1,
    }
}
