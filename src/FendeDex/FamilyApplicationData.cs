namespace FendeDex
{
    /// <summary>
    /// One application to join the family.
    /// </summary>
    public struct FamilyApplicationData
    {
        public string szName;
        public int playerId;
        public int level;
        public int faction;
        public int route;
        public int battlePoint;
    }
}
