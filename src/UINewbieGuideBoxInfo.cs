using UnityEngine;

/// <summary>
/// Layout of one kind of newbie guide text box, set on the UINewbieGuide view: its sprite and
/// size, the side it faces by default, and where the head and the text sit (plain and flipped).
/// </summary>
[System.Serializable]
public class UINewbieGuideBoxInfo
{
    public eNewbieGuideBoxType mBoxType;
    public bool mFilpBox;
    public string mBoxSpriteName;
    public Vector2 mBoxSize;
    public Vector3 mHeadSprLocPos;
    public Vector3 mContentLocPos;
    public Vector3 mContentFlipLocPos;
}
