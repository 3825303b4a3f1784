/// <summary>
/// One talent row of the role attribute window, as its view sets it: the label of its points.
/// </summary>
[System.Serializable]
public class UITalentItem
{
    public UILabel mNumDes;
}
