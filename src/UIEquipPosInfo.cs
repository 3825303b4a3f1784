/// <summary>
/// An equipment slot as a window lays it out: which position it holds and the icon shown while
/// it is empty.
/// </summary>
[System.Serializable]
public class UIEquipPosInfo
{
    public KE_EQUIP_POSITION mEquipPos;
    public string mDefaultIconString;
}
