/// <summary>
/// Rows of the material dungeon's info panel, numbered as UIMaterialInfo.ShowType: 3 is the score
/// with its countdown.
/// </summary>
public enum eMaterialInfoType
{
    Score = 3,
}
