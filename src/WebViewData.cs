/*
 * Carries the web view window's background size, the two border vectors, the page address and
 * whether the bar is shown.
 */
using UnityEngine;

public class WebViewData : UIData
{
    public int mBackgroundWidth;
    public int mBackgroundHeight;        
    public Vector4 mVerticalBorder;
    public Vector4 mHorizontalBorder;
    public string mURL;
    public bool mShowBar;

    public WebViewData()
    {
    }

    /// <summary>
    /// Copies each argument into its matching field; the parameterless constructor leaves every
    /// field at its default.
    /// </summary>
    public WebViewData(int rBackgroundWidth, int rBackgroundHeight, Vector4 rVerticalBorder, Vector4 rHorizontalBorder, string rUrl, bool rShowBar)
    {
        mBackgroundHeight = rBackgroundHeight;
        mBackgroundWidth = rBackgroundWidth;
        mVerticalBorder = rVerticalBorder;
        mHorizontalBorder = rHorizontalBorder;
        mURL = rUrl;
        mShowBar = rShowBar;
    }
}
