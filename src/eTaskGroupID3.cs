/// <summary>
/// Task groups whose values the server keeps for the player (Player.GetTaskValue). The home world
/// boss group holds each level section's revival time and, at 12, the entries used today, the same
/// group WorldBossHomeItem reads as its TASKGROUP.
/// </summary>
public enum eTaskGroupID3
{
    HomeWorldBoss = 3122,
}
