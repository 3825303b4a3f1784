/// <summary>
/// One attribute row of the role attribute window, as its view sets it: the icon sprite and the
/// attribute's name.
/// </summary>
[System.Serializable]
public class UIAttItem
{
    public string mIconSpriteName;
    public string mAttDes;
}
