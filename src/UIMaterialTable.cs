/*
 * Each LateUpdate pulls the current view item into the panel's visible area; ClearViewItem applies
 * one final pull before dropping it.
 */
using UnityEngine;

public class UIMaterialTable : MonoBehaviour
{
    public UIPanel    mPanel;
    private Transform  mViewItem;


    void LateUpdate()
    {
        if (mPanel!=null && mViewItem!=null)
        {
            mPanel.DragTargetToPanel(mViewItem, 13f);
        }
    }

    public void SetViewItem(Transform viewItem)
    {
        mViewItem = viewItem;
    }

    public void ClearViewItem()
    {
        LateUpdate();

        mViewItem = null;
    }
}
