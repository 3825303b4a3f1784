/*
 * A pet item-use entry that keeps its button, hint object and count label in step with the bag.
 * Item-added and item-count messages, subscribed in Awake and removed in OnDestroy, both call
 * RefreshInfo, which caches the bag count in haveNum and decides whether the button is usable.
 * OnClickEvent then checks that cached count and the daily counters before asking the pet system
 * to use the item with addType.
 */
using UnityEngine;

public class AddLifeItem : MonoBehaviour {

    public UILabel labName;
    public UILabel labAddNum;
    public UILabel labUseNum;
    public UILabel labItemNum;
    public UIPropItem mItem;

    public UIMainGeneralItem mBtn;

    public ItemIndex mItemIndex;

    public int curPetId = 0;
    //增加类型：1生命/2魔法
    public int addType;

    /// <summary>
    /// maxNum大于0的时候，当日次数使用为0时，需要限制使用;
    /// maxNum小于或等于0时，使用次数完全受物品的影响，只要有物品就可以使用；
    /// </summary>
    public int maxNum = 0;
    public int usedNum = 0;

    public int haveNum = 0;

    public uint m_itemID = 0;
    /// <summary>
    /// Upper bound on how far the pet's level may lead the player's level; at or above it
    /// RefreshInfo disables the button.
    /// </summary>
    public int nNeedLevel = 0;

    private void Awake()
    {
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);

    }
    private void OnDestroy()
    {
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
    }

    void OnAddItem(uint itemId, byte way)
    {
        RefreshInfo();
    }

    void ItemCount(uint id, ushort count)
    {
        this.RefreshInfo();
    }

    private void RefreshInfo()
    {
        int _haveNum = ItemManager.instance.GetItemNumInBag(mItemIndex);
        haveNum = _haveNum;

        // The hint shows only when the item can really be used: with a daily cap there must be
        // uses left as well as items, e.g. maxNum 3 and usedNum 3 hide it even with items in the
        // bag.
        if (maxNum > 0)
        {
            if (mBtn.mExtObj != null)
            {
                mBtn.mExtObj.SetActive(maxNum - usedNum > 0 && _haveNum > 0);
            }
        }
        else
        {
            if (mBtn.mExtObj != null)
            {
                mBtn.mExtObj.SetActive(_haveNum > 0);
            }
        }

        // Later checks may disable the button again, and SetBtnState(false) also hides mExtObj, so
        // a disabled button never keeps the hint shown above.
        SetBtnState(true);
        if (_haveNum <= 0)
        {
            SetBtnState(false);
        }

        PetItem petItem = Player.me.mPets.GetPetItemData(curPetId);
        if (petItem != null)
        {
            // Pet level minus player level, e.g. pet 32 and player 30 give 2; with nNeedLevel 2
            // the button is disabled, as it also is when the pet has no next level.
            int petLevel = petItem.level - Player.me.GetLevel();
            if (petLevel >= nNeedLevel || PetsSetting.GetPetNextLevel(petItem.level) <= 0)
            {
                SetBtnState(false);
            }
        }

        labItemNum.text = _haveNum + "/1";
    }
    public void SetBtnState(bool active)
    {
        if (!active && mBtn.mExtObj != null)
        {
            // A disabled button always hides its hint object; like RefreshInfo, this skips a
            // missing mExtObj.
            mBtn.mExtObj.SetActive(false);
        }
        UIHelper.SetButtonState(mBtn.GetComponent<UIButton>(), mBtn.mIcon, active);
    }
    public void OnClickEvent(GameObject obj)
    {
        string[] names = obj.name.Split('_');
        switch (names[0])
        {
            case "useItemBtn":
                // Relies on the count cached by the last RefreshInfo; a missing item is reported
                // before the daily cap.
                if (haveNum < 1)
                {
                    UIManager.Instance.ShowSearchItemTip(mItemIndex, haveNum,1);
                    return;
                }
                if (maxNum > 0 && usedNum >= maxNum)
                {
                    UIManager.Instance.PushScreenTip("當日次數已用完");
                    return;
                }
                Player.me.mPets.UseItem(curPetId, mItemIndex.nGenre, mItemIndex.nDetailType, mItemIndex.nParticular, mItemIndex.nLevel, addType);
                break;
        }
    }


}
