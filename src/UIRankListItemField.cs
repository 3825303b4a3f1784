/*
 * Lays out one cell of a rank list row across the span from fromX to toX. The cell shows an award
 * icon, a top-three medal sprite, plain text with an optional tag icon, or a clickable player
 * name. Set and SetPlayerName both move the cell to fromX and then offset the child widgets by
 * pivot inside the span. ShowAward stores the award it looks up in mRankAward, which OnAwardClick
 * reads later. SetPlayerName sets isName so that OnClick can open player interaction for the shown
 * text. Clear hides every child, resets that state and unhooks the award click so the cell can be
 * reused.
 */
using UnityEngine;

public class UIRankListItemField : MonoBehaviour
{
    public UIMainGeneralItem contentItem;

    public UIRank RankPanel;

    public UISprite m_top3Rank;

    /// <summary>
    /// Set to true only by SetPlayerName and reset by Clear; while it is false, OnClick does
    /// nothing.
    /// </summary>
    private bool isName = false;

    /// <summary>
    /// Award found by ShowAward for the current menu and rank; OnAwardClick reads it and Clear sets
    /// it back to null.
    /// </summary>
    private RankAward mRankAward;

    /// <summary>
    /// Returns true only when rKey is non-empty, the type is Award, the current menu has a positive
    /// award id and RankSetting finds an award for rMyRank; in every other case the caller falls
    /// back to the text layout.
    /// </summary>
    private bool ShowAward(string rKey, string rContent, Vector3 rPos, UIWidget.Pivot rPivot, int rMyRank, AwardType rAwardType)
    {
        if (!string.IsNullOrEmpty(rKey))
        {
            if (rAwardType == AwardType.Award)
            {
                RankMenuTemplate tCurMenu = RankPanel.GetCurMenu();
                if (tCurMenu.mAwardID > 0)
                {
                    mRankAward = RankSetting.Instance.GetRankAward(tCurMenu.mAwardID, rMyRank);
                    if (mRankAward != null)
                    {
                        contentItem.mIcon.pivot = rPivot;
                        // Each coordinate is rounded up to a whole number, so an offset of 37.5
                        // becomes 38; the other layouts in this class use the same rounding.
                        contentItem.mIcon.transform.localPosition = new Vector3(Mathf.CeilToInt(rPos.x), Mathf.CeilToInt(rPos.y), Mathf.CeilToInt(rPos.z));
                        contentItem.mIcon.spriteName = mRankAward.mSpriteName;
                        contentItem.mIcon.gameObject.SetActive(value: true);
                        // The click handler is added here and removed again in Clear.
                        UIEventListener.Get(contentItem.mIcon.gameObject).onClick += OnAwardClick;
                        return true;
                    }
                }
            }
            return false;
        }
        return false;
    }

    public void Set(int rRank, string content, UIWidget.Pivot pivot, float fromX, float toX, string rKey = null, string showTag = null, AwardType rAwardType = AwardType.None)
    {
        // This is the offset inside the span; any pivot other than Left, Right or Center leaves it
        // at zero.
        Vector3 vector = Vector3.zero;
        base.transform.localPosition = new Vector3(fromX, 0f, 0f);
        UIWidget.Pivot pivot2 = pivot;
        switch (pivot2)
        {
        case UIWidget.Pivot.Left:
            vector = new Vector3(0f, 0f, 0f);
            break;
        case UIWidget.Pivot.Right:
            // With fromX 100 and toX 300, Right gives an offset of 200 and Center (below) gives
            // 100.
            vector = new Vector3(toX - fromX, 0f, 0f);
            break;
        case UIWidget.Pivot.Center:
            vector = new Vector3((toX - fromX) / 2f, 0f, 0f);
            break;
        }
        // When an award is shown, the rest of the layout is skipped, so the description, medal and
        // extra widgets keep their previous state; Clear resets them beforehand.
        if (!ShowAward(rKey, content, vector, pivot, rRank, rAwardType))
        {
            // Only the "rank" column with rank 1, 2 or 3 gets a medal sprite instead of text; rank
            // 0 falls through to the plain text branch.
            if (rKey == "rank" && rRank <= 3 && rRank != 0)
            {
                switch (rRank)
                {
                case 1:
                    m_top3Rank.spriteName = "ph_5";
                    break;
                case 2:
                    m_top3Rank.spriteName = "ph_6";
                    break;
                case 3:
                    m_top3Rank.spriteName = "ph_7";
                    break;
                }
                m_top3Rank.gameObject.SetActive(value: true);
                m_top3Rank.pivot = pivot;
                // The medal sits 8 units higher on y than the text would.
                m_top3Rank.transform.localPosition = new Vector3(Mathf.CeilToInt(vector.x), Mathf.CeilToInt(vector.y) + 8, Mathf.CeilToInt(vector.z));
                // The text is emptied so that no rank number shows alongside the medal.
                contentItem.mDes.text = "";
            }
            else
            {
                contentItem.mDes.text = content;
                contentItem.mDes.pivot = pivot;
                contentItem.mDes.transform.localPosition = new Vector3(Mathf.CeilToInt(vector.x), Mathf.CeilToInt(vector.y), Mathf.CeilToInt(vector.z));
                contentItem.mDes.gameObject.SetActive(value: true);
                m_top3Rank.gameObject.SetActive(value: false);
            }
            // showTag is used directly as a sprite name and is placed at the same offset as the
            // text.
            if (!string.IsNullOrEmpty(showTag))
            {
                contentItem.mIcon.pivot = pivot;
                contentItem.mIcon.transform.localPosition = new Vector3(Mathf.CeilToInt(vector.x), Mathf.CeilToInt(vector.y), Mathf.CeilToInt(vector.z));
                contentItem.mIcon.spriteName = showTag;
                contentItem.mIcon.gameObject.SetActive(value: true);
            }
            else
            {
                contentItem.mIcon.gameObject.SetActive(value: false);
            }
            // The extra label and sprite are only used for the title shown by SetPlayerName, so
            // they are hidden for ordinary cells.
            contentItem.mExtLabel.gameObject.SetActive(value: false);
            contentItem.mExtSpr.gameObject.SetActive(value: false);
        }
    }

    public void SetPlayerName(string content, int abTitleLevel, UIWidget.Pivot pivot, float fromX, float toX)
    {
        Vector3 vector = Vector3.zero;
        base.transform.localPosition = new Vector3(fromX, 0f, 0f);
        UIWidget.Pivot pivot2 = pivot;
        switch (pivot2)
        {
        case UIWidget.Pivot.Left:
            vector = new Vector3(0f, 0f, 0f);
            break;
        case UIWidget.Pivot.Right:
            vector = new Vector3(toX - fromX, 0f, 0f);
            break;
        case UIWidget.Pivot.Center:
            vector = new Vector3((toX - fromX) / 2f, 0f, 0f);
            break;
        }
        m_top3Rank.gameObject.SetActive(value: false);
        contentItem.mDes.text = content;
        contentItem.mDes.pivot = pivot;
        // The position is first set without rounding, then read back, shifted 128 units right when
        // the current menu's mNameNeedOffset is positive, and finally rounded up.
        contentItem.mDes.transform.localPosition = vector;
        contentItem.mDes.gameObject.SetActive(value: true);
        float x = ((RankPanel.GetCurMenu().mNameNeedOffset <= 0) ? contentItem.mDes.transform.localPosition.x : (contentItem.mDes.transform.localPosition.x + 128f));
        contentItem.mDes.transform.localPosition = new Vector3(Mathf.CeilToInt(x), Mathf.CeilToInt(contentItem.mDes.transform.localPosition.y), Mathf.CeilToInt(contentItem.mDes.transform.localPosition.z));
        if (abTitleLevel > 0)
        {
            contentItem.mExtLabel.pivot = pivot;
            contentItem.mExtSpr.pivot = pivot;
            // The title label and sprite are placed 55 and 49 units from the pivot offset, not
            // from the shifted name, and the sprite has a fixed y of 3.
            contentItem.mExtLabel.transform.localPosition = new Vector3(Mathf.CeilToInt(vector.x + 55f), Mathf.CeilToInt(vector.y), Mathf.CeilToInt(vector.z));
            contentItem.mExtSpr.transform.localPosition = new Vector3(Mathf.CeilToInt(vector.x + 49f), 3f, Mathf.CeilToInt(vector.z));
            contentItem.mExtLabel.gameObject.SetActive(value: true);
            contentItem.mExtSpr.gameObject.SetActive(value: true);
            UIHelper.SetABTitle(contentItem.mExtLabel, contentItem.mExtSpr, abTitleLevel);
        }
        contentItem.mIcon.gameObject.SetActive(value: false);
        // Adding a collider lets this cell receive the clicks that reach OnClick.
        NGUITools.AddWidgetCollider(base.gameObject, true);
        isName = true;
    }

    public void Clear()
    {
        // Hides every child widget so a recycled cell starts blank before Set or SetPlayerName
        // runs again.
        contentItem.mIcon.gameObject.SetActive(value: false);
        contentItem.mDes.gameObject.SetActive(value: false);
        m_top3Rank.gameObject.SetActive(value: false);
        contentItem.mExtLabel.gameObject.SetActive(value: false);
        contentItem.mExtSpr.gameObject.SetActive(value: false);
        isName = false;
        mRankAward = null;
        UIEventListener.Get(contentItem.mIcon.gameObject).onClick -= OnAwardClick;
    }

    private void OnAwardClick(GameObject rGo)
    {
        // Depends on mRankAward, which ShowAward set when it subscribed this handler.
        UIManager.Instance.mUIMain.ShowCommonAward(mRankAward.mAward, StringsMgr.GetString("RankAwardTitle"));
    }

    protected void OnClick()
    {
        if (isName)
        {
            // The shown name text is passed on as the player to interact with.
            UIManager.Instance.OpenPlayerInteractUI(contentItem.mDes.text, eInteractCallUI.Invest);
        }
    }
}
