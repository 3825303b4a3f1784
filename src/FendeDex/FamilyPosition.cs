namespace FendeDex
{
    /// <summary>
    /// A member's position in the family; a smaller value is a higher rank (the Lua table "Family"
    /// names each one and tells its rights).
    /// </summary>
    public enum FamilyPosition
    {
        CAPTAIN = 1,
        VICE_CAPTAIN = 2,
        CaptionGeneral = 3,
        GROUP_LEADER = 4,
        NONE = 5,
        Visitor = 6,
    }
}
