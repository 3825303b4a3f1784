/// <summary>
/// Holds an eFunctionType together with a name and a sprite name.
/// </summary>
public class UIBaseWindowTitleInfo
{
    public eFunctionType type;
    public string name;
    public string spriteName;
}
