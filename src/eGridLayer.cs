/// <summary>
/// Grid walkability: zero not walkable, one walkable, Max at two.
/// </summary>
public enum eGridLayer
{
    Notwalkable = 0,
    Walkable,
    Max, //上限
}
