/*
 * Moves one header title to its left edge, centers the label within its span and places the split
 * line at the span's right edge.
 */
using UnityEngine;

public class UIRankListTitleField : MonoBehaviour
{
    public UISprite spSplitLine;

    public UILabel label;

    public void Set(string content, float fromX, float toX, bool showSplit)
    {
        label.text = content;
        label.pivot = UIWidget.Pivot.Center;
        _ = Vector3.zero;
        int left = Mathf.CeilToInt(fromX);
        int right = Mathf.CeilToInt(toX);
        base.transform.localPosition = new Vector3(left, 0f, 0f);
        // This is integer division on rounded edges, so a span of 151 puts the label at 75.
        label.transform.localPosition = new Vector3((right - left) / 2, 0f, 0f);
        spSplitLine.gameObject.SetActive(showSplit);
        spSplitLine.transform.localPosition = new Vector3(right - left, 0f, 0f);
    }
}
