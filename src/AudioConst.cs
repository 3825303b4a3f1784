/// <summary>
/// Ids of the UI sounds in the sfx table that windows play by name.
/// </summary>
public static class AudioConst
{
    public enum AudioSystem
    {
        /// <summary>
        /// The "join" sound, the one the team join buttons give (UITeamSearchItem, UIChatItemBase).
        /// </summary>
        UI_SYSTEM_JIA_RU = 4072,
    }
}
