namespace FendeDex
{
    /// <summary>
    /// A military house skill as the player has trained it (from the server through Lua): its
    /// level and the experience toward the next.
    /// </summary>
    public class FamilyMilitarySkillData
    {
        public int skillId;
        public int skillLevel;
        public int skillExp;
    }
}
