/*
 * Shows the flag combine page: one toggle per flag type, and a grid of the bag's flags of the
 * chosen type, each with its have/need count. While the page is enabled, combine results and bag
 * changes redraw the grid and each toggle's marker. The toggles set curFlagType, and the clicks
 * send one-at-a-time or combine-all requests for the item id stored in the clicked object's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPetFlagCombibePage : MonoBehaviour
{
    private int selectPetId = -1;
    /// <summary>
    /// A 1-based flag type, parsed from the selected toggle's name and reused by every refresh.
    /// </summary>
    private int curFlagType = 1;
    public UIGrid mGrid;
    public UIMainGeneralItem mTemp;
    public UIToggle[] mToggleList;

    void OnEnable()
    {
        // Added here and removed in OnDisable with the same delegates, so only an open page is
        // refreshed.
        Messenger.AddListener("Key_PetFlagCombine", CombineCallBack);
        Messenger<uint, byte>.AddListener("AddItem", AddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.AddListener("RemoveItem", RemoveItem);
    }

    private void CombineCallBack()
    {
        ShowPage(curFlagType);
        ShowToggleState();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("Key_PetFlagCombine", CombineCallBack);
        Messenger<uint, byte>.RemoveListener("AddItem", AddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
        Messenger<uint>.RemoveListener("RemoveItem", RemoveItem);
    }

    private void AddItem(uint id, byte way)
    {
        ShowPage(curFlagType);
        ShowToggleState();
    }

    private void ItemCount(uint id, ushort count)
    {
        ShowPage(curFlagType);
        ShowToggleState();
    }

    private void RemoveItem(uint id)
    {
        ShowPage(curFlagType);
        ShowToggleState();
    }

    public void Init()
    {
        // The pet id is copied from UIPets when the page opens, and the first toggle is selected.
        selectPetId = UIPets.selectPetId;
        mToggleList[0].ForceChangeValue(true);
        ShowToggleState();
    }

    private void ShowToggleState()
    {
        for (int i = 0; i < mToggleList.Length; i++)
        {
            // Toggle i stands for flag type i + 1 and shows a marker when that type has something
            // ready to combine.
            mToggleList[i].GetComponent<UIMainGeneralItem>().mExtObj.SetActive(UIPetEquipPanel.canShowFlagCombineTip(selectPetId, i + 1));
        }
    }

    public void OnValueChange(UIToggle mToggle)
    {
        if (mToggle.value)
        {
            string[] tempStr = mToggle.gameObject.name.Split('_');
            // Toggle names must look like "name_N", where N is the flag type, e.g. "..._2" selects
            // type 2.
            curFlagType = int.Parse(tempStr[1]);
            ShowPage(curFlagType);
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        string[] keys = obj.name.Split('_');
        // keys[1] is parsed before the switch, so every object sending clicks here needs an
        // integer after its underscore.
        int itemId = int.Parse(keys[1]);
        switch (keys[0])
        {
            case "allCombine":
                {
                    // Mode 0 is sent for combine-all and mode 1 for combine-one; the id comes from
                    // the names set in ShowPage.
                    Player.me.mPets.DoPetFlagCombine(itemId, 0);
                    break;
                }
            case "oneCombine":
                {
                    Player.me.mPets.DoPetFlagCombine(itemId, 1);
                    break;
                }
        }
    }


    private void ShowPage(int nType)
    {
        PetItem mPetItem = Player.me.mPets.GetPetItemData(selectPetId);
        List<PetsSetting.PetFlag> mItemList = PetsSetting.GetFlagListInBag(nType);
     
        // The existing children are hidden first, and one child per flag in the bag is then added
        // from the template.
        mGrid.ShowChildren(false);
        for (int i = 0; i < mItemList.Count; i++)
        {
            GameObject go = mGrid.AddChildFromTemplate(mTemp.gameObject, i.ToString());
            UIMainGeneralItem mItem = go.GetComponent<UIMainGeneralItem>();
            UIPropItem mUIProp = mItem.mExtObj.GetComponent<UIPropItem>();
            mUIProp.Init(mItemList[i].mCostItem);
            int currCount = ItemManager.instance.GetItemNumInBag(mItemList[i].mCostItem.itemIndex);
            // The count reads have/need, e.g. "3/5" for 3 cost items in the bag when 5 are needed.
            mUIProp.mNumLabel.text = currCount + "/" + mItemList[i].nNeedValue.ToString();
            mUIProp.showCountBg(true);
            mUIProp.mNumLabel.transform.parent.gameObject.SetActive(true);
            mUIProp.FastSetClickDefault(null);
            // The arrow shows when the count reaches nNeedValue; an nNeedValue of 0 never shows
            // it.
            mUIProp.mUpArrow.gameObject.SetActive(currCount >= mItemList[i].nNeedValue && mItemList[i].nNeedValue!=0);

            Item mItemData = ItemManager.instance.GetItemByIndex(mItemList[i].mCostItem.itemIndex, ITEM_ROOM.MAINBAG);
            // The icon and the extra sprite are renamed with the bag item's id, which OnClickEvent
            // reads back to choose combine-all or combine-one.
            mItem.mIcon.gameObject.name = "allCombine_" + mItemData.id;
            mItem.mExtSpr.gameObject.name = "oneCombine_" + mItemData.id;
        }
        mGrid.Reposition();
        mGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    public void ClosePage()
    {
        gameObject.SetActive(false);
    }
}
