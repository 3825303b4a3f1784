/// <summary>
/// The camp script's entry (Lua, through CampProxyWrap): asks the server for the camp information
/// through CampManager.
/// </summary>
public class CampProxy
{
    /// <summary>
    /// The script's argument is not needed for the request.
    /// </summary>
    public static void ShowCampInfo(object obj)
    {
        GalmeNo.CampManager.Instance.ShowCampInfo();
    }
}
