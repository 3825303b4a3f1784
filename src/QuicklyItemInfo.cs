/*
 * Drives one quick-use slot. Refresh shows an entry's icon, bag count and cooldown, or switches to
 * the empty-state object. Item-count sync messages update the count label for as long as the
 * component exists.
 */
using UnityEngine;

public class QuicklyItemInfo : UICooldown
{
    public UIMainGeneralItem mItemInfo;
    public UISprite mBgSprite;
    public GameObject nonObj;
    public GameObject notNonObj;

    public UIQuicklyUsing.UseQuicklyType type;

    private QuicklyItem _mQuicklyItem;
    private uint _mCurItemId;

    protected override void Awake()
    {
        base.Awake();

        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", OnSyncItemCount);
    }

    void OnDestroy()
    {
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", OnSyncItemCount);
    }

    void OnSyncItemCount(uint itemId, ushort num)
    {
        // The count is re-read from the bag by itemIndex rather than taken from num. This happens
        // only when the synced id matches the item made in the last Refresh.
        if (_mQuicklyItem != null && _mCurItemId == itemId)
        {
            mItemInfo.mDes.text = ItemManager.instance.GetItemNumInBag(_mQuicklyItem.itemIndex).ToString();
        }
    }

    public void Refresh(QuicklyItem m)
    {
        if (m != null)
        {
            Item item = ItemSetting.CreateItem(m.itemIndex);
            if (item != null)
            {
                DynamicAtlasMgr.Instance.SetUISprite(mItemInfo.mIcon, item.info.szIconImage);
                _mCurItemId = item.id;
                SetCDTime(item.CurCDTime);
            }
            else
            {
                // Resetting the id stops syncs for the previously shown item from updating this
                // slot.
                _mCurItemId = 0;
            }
            mItemInfo.mDes.text = ItemManager.instance.GetItemNumInBag(m.itemIndex).ToString();
        }

        nonObj.SetActive(m == null);
        notNonObj.SetActive(m != null);

        _mQuicklyItem = m;
    }
}
