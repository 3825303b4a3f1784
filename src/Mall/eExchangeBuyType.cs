namespace Mall
{
    /// <summary>
    /// The tabs of the exchange's buy and publicity pages. The first four are the fixed tabs (a
    /// tab id below 4 is one of them); Custom is a category of the exchange table, AllPublicity
    /// all commodities in publicity, Favorite the player's favourites.
    /// </summary>
    public enum eExchangeBuyType
    {
        Search = 0,
        Attention = 1,
        Pet = 2,
        Equipment = 3,
        Custom = 4,
        AllPublicity = 5,
        Favorite = 6,
    }
}
