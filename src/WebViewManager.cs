/*
 * Reads web view settings from a tab file into the shared static mWebViewData.
 */
using UnityEngine;

public class WebViewManager : Singleton<WebViewManager>
{
    public static WebViewData mWebViewData = new WebViewData();
  
	public void Load (byte[] data)
	{
		TabFileEx tabFile = new TabFileEx(data);
        // Each data row, from row 3 through rows, overwrites the same object, so the last row
        // wins.
        for (int iRow = 3; iRow < (tabFile.rows + 1); ++iRow)
        {                   
            mWebViewData.mBackgroundWidth = tabFile.GetInteger(iRow, "BackgroundWidth", -1);
            mWebViewData.mBackgroundHeight = tabFile.GetInteger(iRow, "BackgroundHeight", -1);
            string VerticalBorder = tabFile.GetString(iRow, "VerticalBorder", "");
            string HorizontalBorder = tabFile.GetString(iRow, "HorizontalBorder", "");
            // Both border columns need four comma separated integers; an empty or shorter value
            // makes the indexing or int.Parse throw.
            string[] vb = VerticalBorder.Split(',');
            string[] hb = HorizontalBorder.Split(',');
            mWebViewData.mVerticalBorder = new Vector4(int.Parse(vb[0]), int.Parse(vb[1]), int.Parse(vb[2]), int.Parse(vb[3]));
            mWebViewData.mHorizontalBorder = new Vector4(int.Parse(hb[0]), int.Parse(hb[1]), int.Parse(hb[2]), int.Parse(hb[3]));
            mWebViewData.mURL = tabFile.GetString(iRow, "URL", "");
            // Only a positive ShowBar shows the bar; a missing value defaults to -1 and hides it.
            mWebViewData.mShowBar = tabFile.GetInteger(iRow, "ShowBar", -1) > 0;
        }
	}
}
