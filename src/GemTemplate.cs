using UnityEngine;

/// <summary>
/// A row of the gem synthesis window's list of bag gems: the gem, its name and count. Clicking it
/// makes it the gem to synthesize and marks it as the selected row.
/// </summary>
public class GemTemplate : MonoBehaviour
{
    public UIPropItem mPropItem;
    public UILabel mName;
    public UILabel mCount;
    public GameObject mSelectObj;

    Item mItem;
    int mIndex;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnClick;
    }

    public void SetItem(Item rItem, int rIndex)
    {
        mItem = rItem;
        mIndex = rIndex;
        mPropItem.Init(rItem, 0, 2147483647);
        mPropItem.FastSetClickDefault(null);
        mName.text = rItem.info.szName;
        mCount.text = rItem.count.ToString();
        UIGemSynthesis synthesis = GetComponentInParent<UIGemSynthesis>();
        if (mSelectObj != null) mSelectObj.SetActive(synthesis != null && synthesis.mCurSelectIndex == rIndex);
    }

    void OnClick(GameObject go)
    {
        UIGemSynthesis synthesis = GetComponentInParent<UIGemSynthesis>();
        if (synthesis == null || mItem == null)
        {
            return;
        }
        synthesis.mCurSelectIndex = mIndex;
        synthesis.SetCurGem(mItem);
        foreach (GemTemplate row in transform.parent.GetComponentsInChildren<GemTemplate>())
        {
            if (row.mSelectObj != null) row.mSelectObj.SetActive(row == this);
        }
    }
}
