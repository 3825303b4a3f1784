using UnityEngine;

/// <summary>
/// A meridian zone in the row of the meridian window: its name and icon, and the tip that something
/// can be raised in it. Its object is named "meridianItem_{zone}" for the window's clicks.
/// </summary>
public class UIMeridianItem : MonoBehaviour
{
    public UILabel mNameLabel;
    public UISprite mIcon;
    public GameObject mTipsObj;

    public SeriesMeridianMgr.MeridianData CurMeridianData { get; private set; }

    public void SetItem(SeriesMeridianMgr.MeridianData data, bool hasTips)
    {
        CurMeridianData = data;
        name = string.Format("meridianItem_{0}", data.ZoneId);
        if (mNameLabel != null)
        {
            mNameLabel.text = data.Name;
        }
        if (mIcon != null && !string.IsNullOrEmpty(data.Icon))
        {
            DynamicAtlasMgr.Instance.SetUISprite(mIcon, data.Icon, null);
        }
        if (mTipsObj != null)
        {
            mTipsObj.SetActive(hasTips);
        }
    }
}
