/// <summary>
/// One enhance reward of an equipment (Item.enhanceAtt): the enhance level that unlocks it and
/// the magic attribute it then adds to the wearer.
/// </summary>
public class EnhanceMaSet
{
    public int nTimes;
    public MagicAttrib sMagicAttrib;
}
