using System.Collections.Generic;

/// <summary>
/// Set on the player interact window (in its view): the buttons that are left out when the window
/// is called from one place.
/// </summary>
[System.Serializable]
public class InteractBtnCullInfo
{
    public eInteractCallUI mCallUI;
    public List<eInteractBtnType> mCullTypes = new List<eInteractBtnType>();
}
