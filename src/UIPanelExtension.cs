using UnityEngine;

/// <summary>
/// Scrolls a clipped panel so that a child sits at the centre of its clip area, springing there
/// with the given strength (along the directions its scroll view may move).
/// </summary>
public static class UIPanelExtension
{
    public static SpringPanel DragTargetToPanel(this UIPanel panel, Transform target, float strength = 13f)
    {
        Transform panelTrans = panel.transform;
        Vector4 clip = panel.finalClipRegion;
        Vector3 offset = panelTrans.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
        UIScrollView scrollView = panel.GetComponent<UIScrollView>();
        if (scrollView != null)
        {
            if (scrollView.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
            if (scrollView.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
        }
        offset.z = 0f;
        return SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - offset, strength);
    }
}
