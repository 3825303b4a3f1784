namespace FendeDex
{
    /// <summary>
    /// The family's buildings, by their index in Family.BuildingLv and in FamilySettingMgr.
    /// </summary>
    public enum FamilyBuildingType
    {
        Hall = 0,
        Bank = 1,
        Shop = 2,
        Tavern = 3,
        MilitaryHouse = 4,
    }
}
