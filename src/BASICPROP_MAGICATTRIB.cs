/// <summary>
/// Plain mutable record of public fields with no methods; callers read and set each field directly.
/// </summary>
public class BASICPROP_MAGICATTRIB
{
    public string szDisplayName;
    public int nLevel;
    public bool bDarkness;
    public int nSeries;
    public string szWeaponSeries;
    public int nValue;
    public ItemSetting.BPT_ATTR sMA;
}
