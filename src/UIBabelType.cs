/// <summary>
/// Three values: none at zero, then first and ordinary.
/// </summary>
public enum UIBabelType
{
    none = 0,
    first = 1,
    ordinary = 2,
}
