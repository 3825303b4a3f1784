/// <summary>
/// Carries the tab UIAccomplishment opens on, which is the player title page by default.
/// </summary>
public class UIAccomplishmentData : UIData
{
    public eFunctionType mOpenType = eFunctionType.accomplishmentPlayerTitle;
}
