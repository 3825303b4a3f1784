/// <summary>
/// Opens the achievement window on a system and a type under it (an achievement's nSystem and
/// nType); -1 leaves the choice to the window.
/// </summary>
public class UIAchieveData : UIData
{
    public int mSystemId;
    public int mSonTypeId;

    public UIAchieveData(int systemId, int sonTypeId)
    {
        mSystemId = systemId;
        mSonTypeId = sonTypeId;
    }
}
