/// <summary>
/// One random magic attribute of an equipment (Item.randMaAtt): the attribute, its level, and
/// whether it is active (applied to the wearer) and shown.
/// </summary>
public class RandomMaSet
{
    public bool bActive;
    public bool bVisible;
    public int nLvl;
    public MagicAttrib sMagicAttrib;
}
