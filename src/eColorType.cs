
/// <summary>
/// Colorable parts: two clothes slots and hair, with zero unknown.
/// </summary>
public enum eColorType
{
    eUnknown = 0,
    eClothes1 = 1,
    eClothes2 = 2,
    eHair = 3,
}
