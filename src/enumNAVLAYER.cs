/// <summary>
/// Navigation mesh layers the actors walk on: the engine's walkable layer, and the flying one
/// after the engine's own three (walkable, not walkable, jump).
/// </summary>
public enum enumNAVLAYER
{
    Default = 0,
    Flying = 3,
}
