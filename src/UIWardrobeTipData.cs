/// <summary>
/// Hands UIWardrobeTip the wardrobe entry to preview and which wardrobe type it belongs to.
/// </summary>
public class UIWardrobeTipData : UIData {
    public WardrobeSetting.KWardrobeData selectItem;
    public KE_WardrobeType mSelectType;
    public UIWardrobeTipData(WardrobeSetting.KWardrobeData item,KE_WardrobeType mType) {
        selectItem = item;
        mSelectType = mType;
    }
}
