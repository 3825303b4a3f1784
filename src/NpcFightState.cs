/// <summary>
/// Peace is zero and fight is one, with minus one marking an invalid state.
/// </summary>
public enum NpcFightState
{
    eNFS_INVALID = -1,
    eNFS_PEACE,               
    eNFS_FIGHT,               
}
