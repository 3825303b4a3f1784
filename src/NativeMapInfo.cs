/// <summary>
/// A map a new role may be born in, with its weight (MapManager.LoadNativeMapInfo, GetRandomNaviveMap).
/// </summary>
public struct NativeMapInfo
{
    public int nMapId;
    public int nRate;
}
