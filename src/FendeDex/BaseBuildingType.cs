namespace FendeDex
{
    /// <summary>
    /// Index of the big hall among the family's buildings (FamilyBuildingType.Hall).
    /// </summary>
    public enum BaseBuildingType
    {
        BASE_BUILDING_BIG_HALL = FamilyBuildingType.Hall,
    }
}
