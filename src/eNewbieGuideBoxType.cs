/// <summary>
/// Where a newbie guide step shows its text: a box with a picture on the left or right, or a
/// plain text above or below what it points at. The guide table gives it as a number.
/// </summary>
public enum eNewbieGuideBoxType
{
    Image_Left = 0,
    Image_Right = 1,
    Text_Up = 2,
    Text_Down = 3,
}
