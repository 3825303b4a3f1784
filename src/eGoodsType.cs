/// <summary>
/// Equipment detail types of the little demon's weapons (UIMaterialInfo.ShowLittleDemon: "yitian"
/// is detail type 15, "tulong" 16).
/// </summary>
public enum eGoodsType
{
    DemonAssassin = 15,
    DemonRipper = 16,
}
