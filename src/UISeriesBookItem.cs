using UnityEngine;

/// <summary>
/// A book of a meridian zone in the book page: its name, level and the cost of its next level (none
/// at the top level). Its object is named "learnBook_{book}" for the window's clicks.
/// </summary>
public class UISeriesBookItem : MonoBehaviour
{
    public UILabel mNameLabel;
    public UILabel mLevelLabel;
    public UILabel mDesLabel;
    public UIPropItem mCostItem;
    public GameObject mTipsObj;

    /// <summary>The book's next level (its cost is paid to learn it); null at the top level.</summary>
    public SeriesMeridianMgr.BookLevelData NextBookLvlData { get; private set; }

    public void SetBook(int zoneId, int bookId)
    {
        SeriesMeridianMgr mgr = Singleton<SeriesMeridianMgr>.Instance;
        int level = mgr.GetBookLevel(zoneId, bookId);
        SeriesMeridianMgr.BookLevelData cur = mgr.GetBookLevelData(zoneId, bookId, level);
        NextBookLvlData = mgr.GetBookLevelData(zoneId, bookId, level + 1);
        SeriesMeridianMgr.BookLevelData shown = cur != null ? cur : NextBookLvlData;

        name = string.Format("learnBook_{0}", bookId);
        if (mNameLabel != null) mNameLabel.text = shown != null ? shown.BookName : string.Empty;
        if (mDesLabel != null) mDesLabel.text = shown != null ? shown.BookDes : string.Empty;
        if (mLevelLabel != null) mLevelLabel.text = level.ToString();
        if (mCostItem != null)
        {
            mCostItem.gameObject.SetActive(NextBookLvlData != null);
            if (NextBookLvlData != null)
            {
                mCostItem.Init(NextBookLvlData.CostItem, (uint)UIPropItem.ITEM_SHOW_STATE.COUNT, 0, true);
            }
        }
        if (mTipsObj != null)
        {
            mTipsObj.SetActive(NextBookLvlData != null && ItemManager.HasEnoughNum(NextBookLvlData.CostItem));
        }
    }
}
