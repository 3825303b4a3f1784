/// <summary>
/// Carries the tab UISeriesMeridian opens on, which is series learning by default.
/// </summary>
public class UISeriesMeridianData : UIData
{
    public eFunctionType WitchOpen = eFunctionType.FUNC_MERIDIAN_SERIES_LEARN;

    public UISeriesMeridianData(eFunctionType open = eFunctionType.FUNC_MERIDIAN_SERIES_LEARN) :
            base()
    {
        WitchOpen = open;
    }
}
