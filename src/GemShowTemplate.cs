using UnityEngine;

/// <summary>
/// A row of the quick gem synthesis's own gems: a bag gem with how many of it to use (changed with
/// the add and decrease buttons, up to the stack), or a gem set in an equipment, shown with that
/// equipment and no buttons. Each change is told with "Key_GemUpdateSlider" (add, bag, count).
/// </summary>
public class GemShowTemplate : MonoBehaviour
{
    public UIPropItem mPropItem;
    public UILabel mName;
    public UILabel mCount;
    public GameObject mAddBtn;
    public GameObject mDecreaseBtn;

    ItemAndCount mItemAndCount;

    void Awake()
    {
        UIEventListener.Get(mAddBtn).onClick += OnAdd;
        UIEventListener.Get(mDecreaseBtn).onClick += OnDecrease;
    }

    /// <summary>
    /// rCount is the bag gem's count to use; null with rEquip for a gem set in rEquip.
    /// </summary>
    public void SetItem(Item rItem, ItemAndCount rCount, Item rEquip)
    {
        mItemAndCount = rCount;
        mPropItem.Init(rItem, 0, 2147483647);
        mPropItem.FastSetClickDefault(null);
        mAddBtn.SetActive(rCount != null);
        mDecreaseBtn.SetActive(rCount != null);
        if (rCount != null)
        {
            mName.text = rItem.info.szName;
            mCount.text = string.Format("{0}/{1}", (int)rCount.mNeedCount, rItem.count);
        }
        else
        {
            mName.text = rEquip.info.szName;
            mCount.text = string.Empty;
        }
    }

    void OnAdd(GameObject go)
    {
        if (mItemAndCount == null || mItemAndCount.mNeedCount >= mItemAndCount.mItem.count)
            return;
        mItemAndCount.mNeedCount++;
        mCount.text = string.Format("{0}/{1}", (int)mItemAndCount.mNeedCount, mItemAndCount.mItem.count);
        Messenger<bool, bool, object>.Broadcast("Key_GemUpdateSlider", true, true, mItemAndCount);
    }

    void OnDecrease(GameObject go)
    {
        if (mItemAndCount == null || mItemAndCount.mNeedCount <= 0)
            return;
        mItemAndCount.mNeedCount--;
        mCount.text = string.Format("{0}/{1}", (int)mItemAndCount.mNeedCount, mItemAndCount.mItem.count);
        Messenger<bool, bool, object>.Broadcast("Key_GemUpdateSlider", false, true, mItemAndCount);
    }
}
