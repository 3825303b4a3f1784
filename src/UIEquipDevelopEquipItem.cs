using UnityEngine;

/// <summary>
/// A worn piece in UIEquipDevelop's list, with its stars (p[1] true: the star limit is reached,
/// shown by mFullObj).
/// </summary>
public class UIEquipDevelopEquipItem : UIEquipDevelopItemBase
{
    public UISprite[] mStars;
    public GameObject mFullObj;

    public override void SetItem(Item item, params object[] p)
    {
        base.SetItem(item, p);
        if (item == null)
            return;
        ItemManager.SetStar(mStars, item.enhance, item.info.nEnhanceLimit);
        if (mFullObj != null)
            mFullObj.SetActive(p.Length > 1 && (bool)p[1]);
    }
}
