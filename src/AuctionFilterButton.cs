using UnityEngine;

/// <summary>
/// One kind button inside a filter group. It remembers the zone and kind indices it filters on and
/// shows its red tip whenever AuctionManager reports one for that pair.
/// </summary>
public class AuctionFilterButton : MonoBehaviour
{
    //按钮的名称
    public UILabel buttonName;

    //按钮高亮图片
    //未点击情况下不显示
    public UISprite highLightSprite;

    /// <summary>
    /// 小红点
    /// </summary>
    public UISprite redTip;

    private int zoneIndex_;
    public int ZoneIndex { get { return zoneIndex_; } }

    private int kindIndex_;
    public int KindIndex { get { return kindIndex_; } }

    public void Init(int zoneIndex, int kindIndex, string name)
    {
        if (buttonName == null)
        {
            Debug.LogError("buttonName is null");
        }

        zoneIndex_ = zoneIndex;
        kindIndex_ = kindIndex;

        buttonName.text = name;

        bool needTip = AuctionManager.Instance.GetButtonTip(zoneIndex_, kindIndex_);
        redTip.gameObject.SetActive(needTip);
    }

    /// <summary>
    /// Moves the highlight sprite under this button and resets its local scale and position so it
    /// sits centred at unit size. The red tip is hidden locally.
    /// </summary>
    public void OnClicked()
    {
        highLightSprite.gameObject.SetActive(true);

        highLightSprite.transform.parent = transform;
        highLightSprite.transform.localScale = Vector3.one;
        highLightSprite.transform.localPosition = Vector3.zero;

        //设置MARK不显示
        redTip.gameObject.SetActive(false);

    }

    /// <summary>
    /// The tip is queried again on every enable, so a tip hidden by a click can reappear when the
    /// list is shown again.
    /// </summary>
    private void OnEnable()
    {
        bool needTip = AuctionManager.Instance.GetButtonTip(zoneIndex_, kindIndex_);
        redTip.gameObject.SetActive(needTip);
    }
}
