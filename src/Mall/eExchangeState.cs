namespace Mall
{
    /// <summary>
    /// The page UIExchange shows (its UI data's first number); Init is the first open.
    /// </summary>
    public enum eExchangeState
    {
        Init = 0,
        Buy = 1,
        Sell = 2,
        Publicity = 3,
    }
}
