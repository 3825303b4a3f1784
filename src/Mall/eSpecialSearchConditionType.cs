namespace Mall
{
    /// <summary>
    /// One condition of the exchange's special search: equipment level, part, quality, star level
    /// and number of attributes, or pet type, name, series, number of skills and level.
    /// </summary>
    public enum eSpecialSearchConditionType
    {
        Lvl = 0,
        Part = 1,
        Quality = 2,
        StarLvl = 3,
        AttNum = 4,
        PetType = 5,
        PetName = 6,
        PetSeries = 7,
        PetSkillNum = 8,
        PetLvl = 9,
    }
}
