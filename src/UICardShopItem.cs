/*
 * Displays one shop entry: SetItem stores the goods data and UpdateInfo redraws its item icon,
 * way-one price, rare marker and sold marker. The shop also calls UpdateInfo alone when a single
 * row changes, and it draws nothing while no data is set.
 */
using UnityEngine;
using Card;

public class UICardShopItem : MonoBehaviour
{
    public CardShopItemData CurItemData {get; private set;}

    public GameObject mRareObj;

    public UISprite mFirCurTypeSpr;
    public UILabel mFirNumLabel;

    public GameObject mBuyTips;

    public UIPropItem mPropItem;

    public void SetItem(CardShopItemData itemData)
    {
        CurItemData = itemData;
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        if (CurItemData != null)
        {
            mPropItem.Init(CurItemData.CurItem, 0, 3);
            mFirCurTypeSpr.spriteName = UIHelper.GetEC_IconName(CurItemData.WayOneCurType);
            mFirCurTypeSpr.MakePixelPerfect();
            mFirNumLabel.text = CurItemData.WayOneNum.ToString();
            mRareObj.SetActive(CurItemData.IsRare);
            mBuyTips.SetActive(CurItemData.IsSelled);
        }
    }
}
