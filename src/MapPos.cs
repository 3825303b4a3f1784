/// <summary>
/// A point on a map for automatic travel: map template id and map-plane coordinates, with the kind
/// of route point it is (a teleport, a flight or a coach driver, or none for a plain destination).
/// </summary>
public class MapPos
{
    public int mapId;
    public float posX;
    public float posY;
    public MapPosType type = MapPosType.emNone;
    /// <summary>
    /// Navigation areas the walk may use; -1 allows all.
    /// </summary>
    public int areaMask = -1;
    /// <summary>
    /// Server branch of the destination; 0 means the current one.
    /// </summary>
    public int serverId;
}
