using UnityEngine;

/// <summary>
/// An item of a ScrollViewExtension list: the list tells it which data index it shows, and a
/// click on it is reported to the list's onClickItem with that index.
/// </summary>
public class ScrollerViewItem : MonoBehaviour
{
    public int index;
    public ScrollViewExtension mScrollView;

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
        UIEventListener.Get(gameObject).onClick += OnClickSelf;
    }

    protected virtual void OnDisable()
    {
        UIEventListener.Get(gameObject).onClick -= OnClickSelf;
    }

    void OnClickSelf(GameObject go)
    {
        if (mScrollView != null && mScrollView.onClickItem != null)
        {
            mScrollView.onClickItem(index);
        }
    }
}
