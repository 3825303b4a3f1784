/*
 * Drives a scroll view of itemMax entries from one template. Init sizes a pool of copies, which is
 * all of them, or only showCount plus two spare lines when scrollData.showCount is set. Refresh
 * then gives each pooled item a data index, places it in its grid cell and calls onUpdateItem when
 * that index changed. While reusing, Update recomputes the first visible line every frame from how
 * far the view has moved from mStartPos, and items are repainted only when that line changes.
 * Begin must run before sizing, which Awake and Init(bool) both ensure; Release empties the pool.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// A long list in a scroll view built from one item template. With scrollData.showCount set, only
/// enough items for the visible lines are made and they are reused as the view scrolls; each time
/// an item takes a new data index, onUpdateItem(item, index) fills it. Items are laid out in the
/// grid's cells (maxPerLine per line) along the scroll view's direction.
/// </summary>
public class ScrollViewExtension : MonoBehaviour
{
    public UIGrid grid;
    public UIScrollView mScrollView;
    public GameObject itemTemp;
    public SViewItem.Data scrollData = new SViewItem.Data();
    public int itemMax;

    public UnityAction<GameObject, int> onUpdateItem;
    public UnityAction<int> onClickItem;

    /// <summary>
    /// mItemIndexes[i] is the data index item i last showed, or -1 when none; the two lists always
    /// keep the same length.
    /// </summary>
    private readonly List<GameObject> mItems = new List<GameObject>();
    private readonly List<int> mItemIndexes = new List<int>();
    /// <summary>
    /// The scroll view's position when Begin ran; offsets from it give how far the list has
    /// scrolled.
    /// </summary>
    private Vector3 mStartPos;
    private bool mStarted;
    /// <summary>
    /// -1 means no line has been shown yet, so the next Refresh cannot skip.
    /// </summary>
    private int mFirstLine = -1;

    void Awake()
    {
        Begin();
    }

    void Begin()
    {
        // Runs once however often it is called, so mStartPos is the position seen the first time.
        if (mStarted) return;
        mStarted = true;
        if (mScrollView == null) mScrollView = GetComponent<UIScrollView>();
        if (grid == null) grid = GetComponentInChildren<UIGrid>(true);
        if (mScrollView != null) mStartPos = mScrollView.transform.localPosition;
        if (itemTemp != null) itemTemp.SetActive(false);
    }

    bool Vertical { get { return mScrollView == null || mScrollView.movement != UIScrollView.Movement.Horizontal; } }
    int PerLine { get { return grid != null && grid.maxPerLine > 0 ? grid.maxPerLine : 1; } }
    /// <summary>
    /// Size of one line along the scroll direction, or 100 when there is no grid.
    /// </summary>
    float LineSize { get { return grid == null ? 100f : (Vertical ? grid.cellHeight : grid.cellWidth); } }
    bool Reuses { get { return scrollData != null && scrollData.showCount > 0; } }

    public void Init()
    {
        Init(true);
    }

    public void Init(int count)
    {
        Init(count, true);
    }

    public void Init(int count, bool resetPosition)
    {
        itemMax = count;
        Init(resetPosition);
    }

    /// <summary>Shows count items with the line of index at the top.</summary>
    public void Init(int count, int index)
    {
        itemMax = count;
        Init(true);
        int lines = (itemMax + PerLine - 1) / PerLine;
        int shown = Reuses ? (scrollData.showCount + PerLine - 1) / PerLine : 0;
        int line = Mathf.Clamp(index / PerLine, 0, Mathf.Max(0, lines - shown));
        if (line > 0 && mScrollView != null)
        {
            mScrollView.MoveRelative(Vertical ? new Vector3(0f, line * LineSize, 0f) : new Vector3(-line * LineSize, 0f, 0f));
            Refresh(false);
        }
    }

    public void Init(bool resetPosition)
    {
        Begin();
        if (resetPosition && mScrollView != null)
        {
            mScrollView.MoveRelative(mStartPos - mScrollView.transform.localPosition);
        }
        // A reusing pool holds the visible items plus two spare lines, for example 16 for
        // showCount 8 at 4 per line, and never more than itemMax.
        int want = Reuses ? Mathf.Min(itemMax, scrollData.showCount + PerLine * 2) : itemMax;
        Transform parent = grid != null ? grid.transform : itemTemp.transform.parent;
        // The grid is turned off so that it does not lay the items out itself; Refresh sets each
        // position by hand.
        if (grid != null) grid.enabled = false;
        while (mItems.Count < want)
        {
            GameObject go = Object.Instantiate(itemTemp, parent);
            go.name = itemTemp.name + mItems.Count;
            mItems.Add(go);
            mItemIndexes.Add(-1);
        }
        // Extra items are destroyed from the end, keeping mItemIndexes in step with mItems.
        while (mItems.Count > want)
        {
            Object.Destroy(mItems[mItems.Count - 1]);
            mItems.RemoveAt(mItems.Count - 1);
            mItemIndexes.RemoveAt(mItemIndexes.Count - 1);
        }
        Refresh(true);
    }

    /// <summary>Removes every item; the list is empty until the next Init.</summary>
    public void Release()
    {
        for (int i = 0; i < mItems.Count; ++i)
        {
            Object.Destroy(mItems[i]);
        }
        mItems.Clear();
        mItemIndexes.Clear();
        itemMax = 0;
        mFirstLine = -1;
    }

    void Update()
    {
        if (Reuses && mItems.Count > 0) Refresh(false);
    }

    int CurrentFirstLine()
    {
        if (!Reuses || mScrollView == null) return 0;
        Vector3 moved = mScrollView.transform.localPosition - mStartPos;
        // Vertical lists move up (positive y) to show later lines, horizontal ones move left
        // (negative x).
        float offset = Vertical ? moved.y : -moved.x;
        int lines = (itemMax + PerLine - 1) / PerLine;
        int poolLines = mItems.Count / PerLine;
        // Clamped so the pool never runs past the last line: with 6 lines and a pool of 4 lines,
        // the first line stays within 0 to 2.
        return Mathf.Clamp(Mathf.FloorToInt(offset / LineSize), 0, Mathf.Max(0, lines - poolLines));
    }

    void Refresh(bool force)
    {
        int first = CurrentFirstLine();
        // Unforced calls do nothing while the first line is unchanged, which keeps the per-frame
        // Update cheap.
        if (!force && first == mFirstLine) return;
        mFirstLine = first;
        for (int i = 0; i < mItems.Count; ++i)
        {
            int dataIndex = first * PerLine + i;
            GameObject go = mItems[i];
            if (dataIndex >= itemMax)
            {
                go.SetActive(false);
                mItemIndexes[i] = -1;
                continue;
            }
            int line = dataIndex / PerLine;
            int col = dataIndex % PerLine;
            float w = grid != null ? grid.cellWidth : LineSize;
            float h = grid != null ? grid.cellHeight : LineSize;
            // Vertical lists place lines down the y axis and columns along x; horizontal lists
            // swap the two.
            go.transform.localPosition = Vertical ? new Vector3(col * w, -line * h, 0f) : new Vector3(line * w, -col * h, 0f);
            ScrollerViewItem item = go.GetComponent<ScrollerViewItem>();
            if (item != null)
            {
                item.index = dataIndex;
                item.mScrollView = this;
            }
            go.SetActive(true);
            // Unless forced, onUpdateItem runs only when this item's index changed, so the
            // callback fills an item once for each new index.
            if (!force && mItemIndexes[i] == dataIndex) continue;
            mItemIndexes[i] = dataIndex;
            if (onUpdateItem != null) onUpdateItem(go, dataIndex);
        }
    }
}
