// Stands in for NGUI (no Unity here): grids and tables that place their children, scroll views and springs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
    // What grids and tables share: the children they place, in order, and a request to place them again.
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public Comparison<Transform> onCustomSort;
    protected bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
        }
        // Alphabetic compares names ordinally here, while NGUI uses culture-aware string.Compare,
        // so names that differ in case or accents can come out in another order.
        if (sorting == Sorting.Alphabetic) Sort(list, (a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) Sort(list, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) Sort(list, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == Sorting.Custom && onCustomSort != null) Sort(list, onCustomSort);
        return list;
    }

    // A stable sort, so equal keys keep the order of the hierarchy.
    static void Sort(List<Transform> list, Comparison<Transform> cmp)
    {
        var idx = new Dictionary<Transform, int>();
        for (int i = 0; i < list.Count; i++) idx[list[i]] = i;
        list.Sort((a, b) => { int r = cmp(a, b); return r != 0 ? r : idx[a].CompareTo(idx[b]); });
    }

    // The child named so, or a copy of the template made under this container with that name; either way active.
    // With bItemClickEvent a click on it goes to OnClickEvent(GameObject) of whatever holds the container.
    public GameObject AddChildFromTemplate(GameObject template, string name, bool bItemClickEvent = true)
    {
        Transform found = transform.Find(name);
        GameObject go;
        if (found != null) go = found.gameObject;
        else
        {
            go = Instantiate(template, transform);
            go.name = name;
            go.layer = gameObject.layer;
            if (bItemClickEvent) UIEventListener.Get(go).onClick += ClickToHolder;
        }
        go.SetActive(true);
        mReposition = true;
        return go;
    }

    // The nearest component above this container that has OnClickEvent(GameObject) gets the click.
    void ClickToHolder(GameObject item)
    {
        for (Transform t = transform; t != null; t = t.parent)
            foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>())
            {
                MethodInfo mi = mb.GetType().GetMethod("OnClickEvent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(GameObject) }, null);
                if (mi != null) { mi.Invoke(mb, new object[] { item }); return; }
            }
    }
}

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }

    public Arrangement arrangement = Arrangement.Horizontal;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    protected virtual void Start() { Reposition(); }
    protected virtual void Update() { if (mReposition) Reposition(); }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            // CellSnap is laid out here just like Horizontal, while NGUI's grid instead snaps each
            // child's position to its nearest cell.
            t.localPosition = arrangement == Arrangement.Vertical
                ? new Vector3(cellWidth * y, -cellHeight * x, z)
                : new Vector3(cellWidth * x, -cellHeight * y, z);
            maxX = Math.Max(maxX, x);
            maxY = Math.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float w = arrangement == Arrangement.Vertical ? maxY * cellWidth : maxX * cellWidth;
            float h = arrangement == Arrangement.Vertical ? maxX * cellHeight : maxY * cellHeight;
            float dx = Mathf.Lerp(0f, w, po.x), dy = Mathf.Lerp(-h, 0f, po.y);
            foreach (Transform t in list) t.localPosition -= new Vector3(dx, dy, 0f);
        }
    }

    public void ShowChildren(bool show) { NGUITools.SetActiveChildren(gameObject, show); mReposition = true; }
    public void ActiveChildren(bool active) { ShowChildren(active); }
}

public class UITable : UIWidgetContainer
{
    public enum Direction { Down, Up }

    public int columns;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;

    protected virtual void Start() { Reposition(); }
    protected virtual void LateUpdate() { if (mReposition) Reposition(); }

    // Rows of `columns` children (one row when 0): each column as wide as its widest child, each row as tall as its tallest.
    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int cols = columns > 0 ? columns : Math.Max(list.Count, 1);
        int rows = (list.Count + cols - 1) / cols;
        var bounds = new Bounds[list.Count];
        var colW = new float[cols];
        var rowH = new float[Math.Max(rows, 1)];
        for (int i = 0; i < list.Count; i++)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
            colW[i % cols] = Math.Max(colW[i % cols], bounds[i].size.x);
            rowH[i / cols] = Math.Max(rowH[i / cols], bounds[i].size.y);
        }
        float y = 0f;
        for (int r = 0; r < rows; r++)
        {
            float x = 0f;
            for (int c = 0; c < cols && r * cols + c < list.Count; c++)
            {
                int i = r * cols + c;
                Bounds b = bounds[i];
                Vector3 p = list[i].localPosition;
                p.x = x + padding.x - b.min.x;
                p.y = direction == Direction.Down ? -y - padding.y - b.max.y : y + padding.y - b.min.y;
                list[i].localPosition = p;
                x += colW[c] + padding.x * 2f;
            }
            y += rowH[r] + padding.y * 2f;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    /// <summary>
    /// Nothing here reads disableDragIfFits, raises onMomentumMove or onStoppedMoving, or sets
    /// mDragging, so isDragging stays false; NGUI's scroll view handles drags and uses all of them.
    /// </summary>
    public bool disableDragIfFits;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;
    protected UIPanel mPanel;
    protected bool mDragging;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
    public bool isDragging { get { return mDragging; } }
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }
    bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
    bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    public void ResetPosition() { SetDragAmount(0f, 0f, false); SetDragAmount(0f, 0f, true); }
    /// <summary>
    /// This body is empty, whereas NGUI sets the attached scrollbars' values from the content
    /// bounds.
    /// </summary>
    public void UpdateScrollbars() { }

    // Content moves so that (0,0) shows its top-left corner in the clip area and (1,1) its bottom-right.
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        // The updateScrollbars argument is ignored here, while in NGUI it decides whether the
        // scrollbars follow the move.
        UIPanel p = panel;
        if (p == null) return;
        Bounds b = bounds;
        if (b.size.x == 0f && b.size.y == 0f) return;
        Vector4 clip = p.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        if (p.clipping == UIPanel.Clipping.SoftClip) { hx -= p.clipSoftness.x; hy -= p.clipSoftness.y; }
        float cx = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
        float cy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
        if (b.size.x <= hx * 2f) cx = b.min.x + hx;
        if (b.size.y <= hy * 2f) cy = b.max.y - hy;
        float dx = canMoveHorizontally ? cx - clip.x : 0f;
        float dy = canMoveVertically ? cy - clip.y : 0f;
        MoveRelative(new Vector3(-dx, -dy, 0f));
    }

    public virtual void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
    }
}

public class UIDragScrollView : MonoBehaviour
{
    /// <summary>
    /// This holds the reference only, whereas NGUI's UIDragScrollView forwards press, drag and
    /// scroll events to this scroll view.
    /// </summary>
    public UIScrollView scrollView;
}

// Moves a panel towards target, shifting its clip offset the other way, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;
    UIPanel mPanel;

    void Start() { mPanel = GetComponent<UIPanel>(); }

    protected virtual void Update()
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        Vector3 before = transform.localPosition;
        // Time.deltaTime follows the time scale, while NGUI's SpringPanel steps with unscaled
        // time, so with a time scale of 0 this spring freezes.
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        bool done = (target - after).sqrMagnitude < 0.01f;
        if (done) after = target;
        transform.localPosition = after;
        Vector3 d = after - before;
        if (mPanel != null) mPanel.clipOffset -= new Vector2(d.x, d.y);
        if (done)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

// Moves its object towards target (local or world), then stops.
public class SpringPosition : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace;

    protected virtual void Update()
    {
        Vector3 cur = worldSpace ? transform.position : transform.localPosition;
        Vector3 next = Vector3.Lerp(cur, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        bool done = (target - next).sqrMagnitude < 0.01f;
        if (done) next = target;
        if (worldSpace) transform.position = next; else transform.localPosition = next;
        // Unlike NGUI's SpringPosition, this one has no onFinished and no ignoreTimeScale, so
        // nothing is called when it stops.
        if (done) enabled = false;
    }
}
