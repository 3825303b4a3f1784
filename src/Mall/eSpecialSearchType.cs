namespace Mall
{
    /// <summary>
    /// What the exchange's special search looks for.
    /// </summary>
    public enum eSpecialSearchType
    {
        None = 0,
        NormalEquip = 1,
        SpecialEquip = 2,
        Pet = 3,
    }
}
