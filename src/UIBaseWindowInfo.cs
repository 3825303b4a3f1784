using UnityEngine;

/// <summary>
/// One tab of a UIBaseWindow: its function, the object shown while it is chosen, and the sprite
/// of the window title for it.
/// </summary>
[System.Serializable]
public class UIBaseWindowInfo
{
    public eFunctionType mType;
    public GameObject mTargetUI;
    public string mTitleSpriteName;
}
