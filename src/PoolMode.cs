/// <summary>
/// How many objects of each kind pools keep when they are cleared.
/// </summary>
public static class PoolMode
{
    public enum POOLMODE_KIND
    {
        // NPC objects are all dropped when a level is loaded.
        NPCACTOR = 0,
    }
}
