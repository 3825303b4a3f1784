using UnityEngine;

/// <summary>
/// The screen as the windows see it. They are made for mDevelopWidth x mDevelopHeight and
/// scaled to the screen's height, so the UI is mDevelopHeight high and as wide as the screen's
/// shape makes it.
/// </summary>
public class ScreenInfo : Singleton<ScreenInfo>
{
    public const float mDevelopWidth = 1280f;
    public const float mDevelopHeight = 720f;

    /// <summary>
    /// UI units per screen pixel.
    /// </summary>
    public float mZoom
    {
        get { return mDevelopHeight / Screen.height; }
    }

    public float mScreenWidth
    {
        get { return Screen.width * mZoom; }
    }

    public float mScreenHeight
    {
        get { return mDevelopHeight; }
    }

    public int GetUIFullScreenWidth()
    {
        return Mathf.RoundToInt(mScreenWidth);
    }

    public int GetUIFullScreenHeight()
    {
        return Mathf.RoundToInt(mScreenHeight);
    }

    /// <summary>
    /// The camera viewport (0 to 1) that covers the screen points min to max.
    /// </summary>
    public Rect GetSpecifideRect(Vector3 min, Vector3 max)
    {
        return new Rect(min.x / Screen.width, min.y / Screen.height, (max.x - min.x) / Screen.width, (max.y - min.y) / Screen.height);
    }
}
