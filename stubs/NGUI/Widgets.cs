// Stands in for NGUI (no Unity here): rects, widgets, sprites, labels, textures, panels and anchors.
// They keep the state the code sets and reads; drawing, draw calls and font metrics are not done.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public Transform cachedTransform { get { return transform; } }
    public abstract float alpha { get; set; }
    public virtual Vector3[] localCorners { get { return new Vector3[4]; } }
    public virtual Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < c.Length; i++) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }
    public bool isAnchored { get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; } }

    public UIRect parent { get { return transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent) : null; } }

    public virtual void Update() { if (isAnchored) UpdateAnchors(); }
    public void ResetAndUpdateAnchors() { UpdateAnchors(); }
    public virtual void UpdateAnchors() { }

    protected static Vector3[] SidesOf(Transform target, Transform relativeTo)
    {
        UIRect r = target.GetComponent<UIRect>();
        Vector3[] c = r != null ? r.worldCorners : new Vector3[] { target.position, target.position, target.position, target.position };
        for (int i = 0; i < 4; i++) c[i] = relativeTo != null ? relativeTo.InverseTransformPoint(c[i]) : c[i];
        return c;
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }
    public virtual int minWidth { get { return 2; } }
    public virtual int minHeight { get { return 2; } }
    public int width { get { return mWidth; } set { mWidth = Math.Max(value, minWidth); } }
    public int height { get { return mHeight; } set { mHeight = Math.Max(value, minHeight); } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
    public Vector3 localCenter { get { Vector3[] c = localCorners; return Vector3.Lerp(c[0], c[2], 0.5f); } }
    public virtual Texture mainTexture { get { return null; } set { } }
    public virtual Material material { get { return null; } set { } }
    public virtual Shader shader { get { return null; } set { } }

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public void SetDimensions(int w, int h) { width = w; height = h; }
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        // This stub rounds only the local position. NGUI's widget also rounds the local scale to
        // whole numbers.
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }
    public virtual void MarkAsChanged() { }

    public override void UpdateAnchors()
    {
        Transform p = transform.parent;
        Vector3 pos = transform.localPosition;
        Vector2 po = pivotOffset;
        // An axis is laid out only when both of its anchors have targets in this stub. NGUI also
        // moves the widget when just one side of an axis is anchored, keeping its size.
        if (leftAnchor.target && rightAnchor.target)
        {
            float l = Edge(leftAnchor, p, true), r = Edge(rightAnchor, p, true);
            mWidth = Math.Max(Mathf.RoundToInt(r - l), minWidth);
            pos.x = l + po.x * mWidth;
        }
        if (bottomAnchor.target && topAnchor.target)
        {
            float b = Edge(bottomAnchor, p, false), t = Edge(topAnchor, p, false);
            mHeight = Math.Max(Mathf.RoundToInt(t - b), minHeight);
            pos.y = b + po.y * mHeight;
        }
        transform.localPosition = pos;
    }

    static float Edge(AnchorPoint a, Transform relativeTo, bool horizontal)
    {
        Vector3[] c = SidesOf(a.target, relativeTo);
        float lo = horizontal ? c[0].x : c[0].y, hi = horizontal ? c[2].x : c[2].y;
        return Mathf.Lerp(lo, hi, a.relative) + a.absolute;
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public Type type { get { return mType; } set { mType = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
    public bool invert { get { return mInvert; } set { mInvert = value; } }
    public Flip flip { get { return mFlip; } set { mFlip = value; } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    public string DynamicSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }
    public override Texture mainTexture { get { Material m = material; return m != null ? m.mainTexture : null; } set { } }

    public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = GetAtlasSprite();
        if (sd == null || mType == Type.Sliced || mType == Type.Tiled) return;
        mWidth = Math.Max(sd.width + sd.paddingLeft + sd.paddingRight, minWidth);
        mHeight = Math.Max(sd.height + sd.paddingTop + sd.paddingBottom, minHeight);
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;
    [SerializeField] Shader mShader;

    public override Texture mainTexture { get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); } set { mTexture = value; } }
    public override Material material { get { return mMat; } set { mMat = value; } }
    public override Shader shader { get { return mShader; } set { mShader = value; } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture t = mainTexture;
        if (t == null || mType == Type.Sliced || mType == Type.Tiled) return;
        mWidth = Math.Max(t.width, minWidth);
        mHeight = Math.Max(t.height, minHeight);
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }

    // Set by the project: every text a label is given passes through it, and a non-empty answer replaces it.
    public static Func<string, string> TextTranslator;

    [SerializeField] string mText = "";
    [SerializeField] UIFont mFont;
    [SerializeField] int mFontSize = 16;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] bool mApplyGradient;
    [SerializeField] Color mGradientTop = Color.white;
    [SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
    [SerializeField] int mSpacingY;
    public bool mUseSelfFont;
    public bool canAutoAdjustEmotionSize;

    public string text
    {
        get { return mText; }
        set
        {
            string v = value ?? "";
            if (TextTranslator != null && v.Length > 0) { string t = TextTranslator(v); if (!string.IsNullOrEmpty(t)) v = t; }
            mText = v;
        }
    }
    // Text that came with the view (not through the setter) is translated once the label starts.
    protected virtual void Start() { if (TextTranslator != null && !string.IsNullOrEmpty(mText)) text = mText; }

    public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
    public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
    public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
    public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
    public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }
    // No font metrics here: the printed area is taken to be the label's own area.
    public Vector2 printedSize { get { return localSize; } }

    // No glyph layout here: a click anywhere on the label reaches its first link.
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        Match m = Regex.Match(mText ?? "", @"\[url=([^\]]*)\]");
        return m.Success ? m.Groups[1].Value : null;
    }
}

public class UIPanel : UIRect
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] int mSortingOrder;
    [SerializeField] Clipping mClipping = Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
    public Clipping clipping { get { return mClipping; } set { mClipping = value; } }
    public bool hasClipping { get { return mClipping == Clipping.SoftClip || mClipping == Clipping.TextureMask; } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
    public Vector4 finalClipRegion { get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); } }

    public override Vector3[] localCorners
    {
        get
        {
            Vector4 c = finalClipRegion;
            float x0 = c.x - c.z * 0.5f, y0 = c.y - c.w * 0.5f, x1 = x0 + c.z, y1 = y0 + c.w;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public void RebuildAllDrawCalls() { }
    public void Refresh() { }

    public bool IsVisible(Vector3 worldPos)
    {
        if (mAlpha < 0.001f) return false;
        if (!hasClipping) return true;
        Vector3 p = transform.InverseTransformPoint(worldPos);
        Vector3[] c = localCorners;
        return p.x >= c[0].x && p.x <= c[2].x && p.y >= c[0].y && p.y <= c[2].y;
    }
    // Visible when the widget's rectangle overlaps the clip area.
    public bool IsVisible(UIWidget w)
    {
        if (w == null || !w.enabled || !w.gameObject.activeInHierarchy || mAlpha < 0.001f) return false;
        if (!hasClipping) return true;
        Vector3[] wc = w.worldCorners, c = localCorners;
        Vector3 min = transform.InverseTransformPoint(wc[0]), max = min;
        for (int i = 1; i < 4; i++) { Vector3 p = transform.InverseTransformPoint(wc[i]); min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
        return max.x >= c[0].x && min.x <= c[2].x && max.y >= c[0].y && min.y <= c[2].y;
    }

    // How far the content bounds (min..max, in panel space) must move to fit inside the clip area.
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 c = finalClipRegion;
        float ox = c.z * 0.5f, oy = c.w * 0.5f;
        if (mClipping == Clipping.SoftClip) { ox -= mClipSoftness.x; oy -= mClipSoftness.y; }
        Vector2 cmin = new Vector2(c.x - ox, c.y - oy), cmax = new Vector2(c.x + ox, c.y + oy);
        return new Vector3(ConstrainAxis(min.x, max.x, cmin.x, cmax.x), ConstrainAxis(min.y, max.y, cmin.y, cmax.y), 0f);
    }

    static float ConstrainAxis(float min, float max, float cmin, float cmax)
    {
        if (max - min > cmax - cmin) { if (min > cmin) return cmin - min; if (max < cmax) return cmax - max; return 0f; }
        if (min < cmin) return cmin - min;
        if (max > cmax) return cmax - max;
        return 0f;
    }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
}

[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;

    public void SetRect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;
    protected UISprite mSprite;
    protected float mDelta;
    protected int mIndex;
    protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
    public bool loop { get { return mLoop; } set { mLoop = value; } }
    public bool isPlaying { get { return mActive; } }

    protected virtual void Start() { RebuildSpriteList(); }

    protected virtual void Update()
    {
        if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        while (rate < mDelta)
        {
            mDelta = rate > 0f ? mDelta - rate : 0f;
            if (++mIndex >= mSpriteNames.Count) { mIndex = 0; mActive = mLoop; }
            if (mActive) mSprite.spriteName = mSpriteNames[mIndex];
        }
    }

    void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite == null || mSprite.atlas == null) return;
        foreach (UISpriteData sd in mSprite.atlas.spriteList)
            if (string.IsNullOrEmpty(mPrefix) || sd.name.StartsWith(mPrefix)) mSpriteNames.Add(sd.name);
        mSpriteNames.Sort(string.CompareOrdinal);
    }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        if (mSprite != null && mSpriteNames.Count > 0) mSprite.spriteName = mSpriteNames[0];
    }
}
