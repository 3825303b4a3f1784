/// <summary>
/// Button layout choice: Single at zero, Both at one.
/// </summary>
public enum eBtnType
{
    Single,
    Both,
}
