/// <summary>
/// A revive point of a map (MapManager.LoadRevivePos), in server coordinates.
/// </summary>
public class MapRevivePos
{
    public int nMpsX;
    public int nMpsY;
}
