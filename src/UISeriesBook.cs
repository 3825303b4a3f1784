using UnityEngine;

/// <summary>
/// The book page of the meridian window: an entry for each book of the chosen zone (made from
/// mBookTemp in mBookGrid); the page slides in when asked to animate.
/// </summary>
public class UISeriesBook : MonoBehaviour
{
    public UIGrid mBookGrid;
    public UISeriesBookItem mBookTemp;
    public UITweener mShowTween;

    public void Refresh(SeriesMeridianMgr.MeridianData meridianData, bool animate)
    {
        System.Collections.Generic.List<int> books = new System.Collections.Generic.List<int>(
            Singleton<SeriesMeridianMgr>.Instance.GetZoneBooks(meridianData.ZoneId));
        UIHelper.InitItem<UISeriesBookItem>(mBookGrid.transform, mBookTemp, books.Count, delegate (UISeriesBookItem item, int index)
        {
            item.SetBook(meridianData.ZoneId, books[index]);
        });
        mBookGrid.Reposition();
        if (animate && mShowTween != null)
        {
            mShowTween.ResetToBeginning();
            mShowTween.PlayForward();
        }
    }
}
