namespace FendeDex
{
    /// <summary>
    /// Index of the military house in Family.BuildingLv (FamilyBuildingType.MilitaryHouse).
    /// </summary>
    public enum FamilyBuildingIdx
    {
        FamilyMilitaryHouse = FamilyBuildingType.MilitaryHouse,
    }
}
