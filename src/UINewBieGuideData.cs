/// <summary>
/// Data of the newbie guide window: the guide running and the step whose event is awaited. The
/// one made for the window is handed to NewbieGuideManager, which reads and clears them.
/// </summary>
public class UINewBieGuideData : UIData
{
    public NewbieGuideInfo mCurrentGuideInfo;
    public NewbieGuideContent mCurrentDetectionConent;

    public UINewBieGuideData()
    {
        NewbieGuideManager.Instance.mUIData = this;
    }
}
