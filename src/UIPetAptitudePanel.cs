/*
 * Shows a pet's aptitude rows and spends bag items either to raise an aptitude toward its current
 * cap or to raise the cap itself, with a toggle picking the mode. Init takes the pet selected on
 * the pets page and draws the chosen mode: InitAddAptitude sets each row's bars and numbers,
 * ShowBottomInfo picks the mode's first configured item and shows its bag count and remaining
 * uses, and the red points flag whether either mode has work to do. A click sends UseItem for the
 * selected row, and the Key_AddPetLife, AddItem and Key_SyncItemCount messages, listened to only
 * while enabled, redraw the rows or recount the item.
 */
using System.Collections.Generic;
using UnityEngine;

public class AptitudeProgressItem : MonoBehaviour
{
    public UILabel labName;
    public UILabel labProgress;
    public UISprite curAptitude;
    public UISprite curAptitudeLimit;
    public UISprite settingAptitudeLimit;
    public GameObject selectBg;
    /// <summary>
    /// Cached by InitAddAptitude so a click can check the cap without reading the pet again.
    /// </summary>
    public int curNum;
    public int curLimitNum;
}
public class UIPetAptitudePanel : MonoBehaviour
{
    public AptitudeProgressItem[] mProgressitms;

    public UIPropItem mItem;
    public UILabel ItemNum;
    public UILabel AptitudeCount;
    public UILabel UseCount;
    public UILabel mTitle;
    private int SelectPetId = -1;
    private bool showAddAptitude = true;

    private PetsSetting.PetsData _petSetting;
    private PetItem _PetItem;

    public GameObject[] addBtns;
    public GameObject[] redPoint;

    private ItemIndex mCurItemIndex;
    private int haveNum;
    private int needNum;
    /// <summary>
    /// Setting false zeroes both counts so the getter reads false until ShowBottomInfo recounts;
    /// setting true changes nothing.
    /// </summary>
    private bool itemNotEnough
    {
        get
        {
            return haveNum < needNum;
        }
        set
        {
            if (!value)
            {
                haveNum = 0;
                needNum = 0;
            }
        }
    }

    /// <summary>
    /// Defaults to 0, so the first row counts as selected until a row toggle changes it.
    /// </summary>
    private int selctIndex;//选中的资质下标 

    private int leftAddLimtCount;//可提升的次数

    private int m_selectType;

    private PetsSetting.PetsData PetSetting
    {
        get
        {
            // Loaded lazily from the cached pet; Init assigns it directly.
            if (_petSetting == null)
            {
                _petSetting = PetsSetting.GetDicPetBaseDataById(_PetItem.petID);
            }
            return _petSetting;
        }
        set
        {
            _petSetting = value;
        }
    }

    private PetItem PetItem
    {
        get
        {
            // Loads only for a positive selected id, so with none set this stays null and
            // InitAddAptitude returns early.
            if (SelectPetId > 0 && _PetItem == null)
            {
                _PetItem = Player.me.mPets.GetPetItemData(SelectPetId);
            }
            return _PetItem;
        }
        set
        {
            _PetItem = value;
        }
    }

    void OnEnable()
    {
        Messenger<PetItem>.AddListener("Key_AddPetLife", UseItemCallBack);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
    }
    
    public void Init()
    {
        // Cleared before the pet is loaded; ShowBottomInfo sets the real counts.
        itemNotEnough = false;     
        SelectPetId = UIPets.selectPetId;
        // Assigned directly to replace any pet and setting cached from an earlier selection.
        PetItem = Player.me.mPets.GetPetItemData(SelectPetId);
        PetSetting = PetsSetting.GetDicPetBaseDataById(PetItem.petID);
        ShowAddAptitude(showAddAptitude);
    }

    public void OnClickEvent(GameObject obj)
    {
        string[] split = obj.name.Split(new char[] { '_' });
        switch (split[0])
        {
            //提升培养材料
            case "AddApitude":
                UIPets.useItemType = false;
                // Checks run in this order: aptitude already at its cap, too few items (which
                // opens the item search tip), then the request.
                if (mProgressitms[selctIndex].curNum >= mProgressitms[selctIndex].curLimitNum)
                {
                    UIManager.Instance.PushScreenTip("資質已達上限");
                    break;
                }
                if (itemNotEnough)
                {
                    UIManager.Instance.ShowSearchItemTip(mCurItemIndex, haveNum, needNum, true);
                    break;
                }
                if (selctIndex >= 0)
                {
                    // The row index is sent one-based.
                    Player.me.mPets.UseItem(SelectPetId, mCurItemIndex.nGenre, mCurItemIndex.nDetailType, mCurItemIndex.nParticular, mCurItemIndex.nLevel, selctIndex + 1);//这里补上武研丹的Index信息
                }
                else
                {
                    UIManager.Instance.PushScreenTip("請先選中一條資質屬性！");
                }
                break;
            //提升提升材料
            case "AddLimit":
                UIPets.useItemType = false;
                // Compares the pixel widths of the two limit bars rather than the numbers.
                if (mProgressitms[selctIndex].curAptitudeLimit.width >= mProgressitms[selctIndex].settingAptitudeLimit.width)
                {
                    UIManager.Instance.PushScreenTip("資質上限已達最大值");
                    break;
                }
                if (itemNotEnough)
                {
                    UIManager.Instance.ShowSearchItemTip(mCurItemIndex, haveNum, needNum, true);
                    break;
                }
                // The remaining cap raises for the item's count group, as computed in
                // ShowBottomInfo.
                if (leftAddLimtCount <= 0)
                {
                    UIManager.Instance.PushScreenTip("剩餘次數不足");
                    break;
                }
                if (selctIndex >= 0)
                {
                    Player.me.mPets.UseItem(SelectPetId, mCurItemIndex.nGenre, mCurItemIndex.nDetailType, mCurItemIndex.nParticular, mCurItemIndex.nLevel, selctIndex + 1);//这里补上武研丹的Index信息
                }
                else
                {
                    UIManager.Instance.PushScreenTip("請先選中一條資質屬性！");
                }
                break;
        }
    }

    public void BtnToggleChange(UIToggle toggle)
    {
        if (toggle.value)
        {
            // Any toggle other than AddAptitudeBtn switches to cap-raising mode; events for
            // toggles turning off are ignored.
            if (toggle.gameObject.name.Equals("AddAptitudeBtn"))
            {
                ShowAddAptitude(true);
            }
            else
            {
                ShowAddAptitude(false);
            }
        }
    }

    public void ItemToggleChange(UIToggle toggle)
    {
        if (toggle.value)
        {
            string[] split = toggle.gameObject.name.Split(new char[] { '_' });
            // Expects a name of the form prefix_index, like the Select_ names InitAddAptitude
            // gives the rows.
            selctIndex = int.Parse(split[1]);
        }
    }

    public void ShowAddAptitude(bool show)
    {
        showAddAptitude = show;
        InitAddAptitude(show);
    }

    private void InitAddAptitude(bool show)
    {
        if (PetItem == null)
        {
            return;
        }
        if (show)
        {
            mTitle.text = "培養材料";
        }
        else
        {
            mTitle.text = "提升材料";
        }
        // Index 0 is the aptitude button and index 1 the cap button, so exactly one of them shows.
        addBtns[0].SetActive(show);
        addBtns[1].SetActive(!show);//注意下标越界
        // Bounded by the rows and the aptitude names; aptitudesList, aptitudesULList and
        // aptitudeLimit must be at least that long.
        for (int i = 0; i < mProgressitms.Length && i < PetsSetting.mFightPetDefineData.listAptitudeName.Length; i++)
        {
            int curAptitudeValue = PetItem.aptitudesList[i];
            int settingAptitudeLimit = PetItem.aptitudesULList[i];
            int maxLimit = PetSetting.aptitudeLimit[i].maxLimit;
            string progress = string.Format("{0}/{1}", curAptitudeValue, settingAptitudeLimit);
            mProgressitms[i].labProgress.text = progress;

            mProgressitms[i].labName.text = PetsSetting.mFightPetDefineData.listAptitudeName[i];
            mProgressitms[i].curNum = curAptitudeValue;
            mProgressitms[i].curLimitNum = settingAptitudeLimit;

            // Bars scale to 232 pixels at the configured maximum; e.g. 1200 and 1500 against 2000
            // give 139 and 174.
            mProgressitms[i].curAptitude.width = (int)(curAptitudeValue * 232f / maxLimit);
            mProgressitms[i].curAptitudeLimit.width = (int)(settingAptitudeLimit * 232f / maxLimit);
            mProgressitms[i].name = "Select_" + i;//选中的name
        }
        ShowBottomInfo(show);
        // Both red points are computed whatever the current mode.
        redPoint[0].SetActive(showAddApitudePoint(true));
        redPoint[1].SetActive(showAddApitudePoint(false));
    }

    private bool showAddApitudePoint(bool show)
    {
        //只有出战宠物才显示红点
        if (!Player.me.mPets.GetListBattleQueue().Contains(SelectPetId))
        {
            return false;
        }

        // The mode picks the item list type: 0 raises the aptitude, 1 raises the cap.
        int index = show ? 0 : 1;
        List<PetsSetting.PetItemInfo> itemInfos = PetsSetting.GetPetItemInfoListByType(index);
        int bagCount = 0;
        // Only the first configured item is checked; an empty list or none of it in the bag means
        // no red point.
        if (itemInfos.Count >= 1)
        {
            bagCount = ItemManager.instance.GetItemNumInBag(itemInfos[0].mItemIndex);
        }
        if (bagCount >= 1)
        {
            if (show)
            {
                for (int i = 0; i < PetItem.aptitudesList.Count && i < PetItem.aptitudesULList.Count; i++)
                {
                    // Aptitude mode: any row still below its current cap.
                    if (PetItem.aptitudesList[i] < PetItem.aptitudesULList[i])
                    {
                        return true;
                    }
                }
            }
            else
            {
                int curLimitLevel = 0;
                if (PetItem.itemLimit.ContainsKey(itemInfos[0].CountGroup))
                {
                    curLimitLevel = PetItem.itemLimit[itemInfos[0].CountGroup];
                }
                PetsSetting.PetItemCount tempItemCount = PetsSetting.GetPetItemCountByGroupId(itemInfos[0].CountGroup);
                // A maxCount of zero or less skips this check, so only a positive limit that is
                // used up hides the point.
                if (tempItemCount.maxCount > 0 && (tempItemCount.maxCount - curLimitLevel <= 0))
                {
                    return false;
                }
                for (int i = 0; i < PetItem.petData.aptitudeLimit.Length && i < PetItem.aptitudesULList.Count; i++)
                {
                    // Cap mode: any cap still below the pet data's maximum.
                    if (PetItem.petData.aptitudeLimit[i].maxLimit > PetItem.aptitudesULList[i])
                    {
                        return true;
                    }
                }
            }
           
        }
        return false;
    }

    private void ShowBottomInfo(bool show)
    {
        mItem.FastSetClickDefault(null);

        int index = show ? 0 : 1;
        // Saved so that RefreshCostGoods recounts the same mode's item.
        m_selectType = index;
        List<PetsSetting.PetItemInfo> itemInfos = PetsSetting.GetPetItemInfoListByType(index);
        // With no configured item nothing below runs, and the previous counts and labels stay.
        if (itemInfos.Count > 0)
        {
            mCurItemIndex = itemInfos[0].mItemIndex;
            Item item = Item.CreateItem(mCurItemIndex);
            mItem.Init(item, 0, int.MaxValue);
            
            haveNum = ItemManager.instance.GetItemNumInBag(mCurItemIndex);
            // Each use costs one item, hence the fixed /1 in the label.
            needNum = 1;
            if (haveNum >= needNum)
            {
                ItemNum.text = string.Format("[00ff00]{0}/1[-]", haveNum);
            }
            else
            {
                ItemNum.text = string.Format("[ff0000]{0}/1[-]", haveNum);
            }
            if (show)
            {
                AptitudeCount.text = string.Format("提升資質點數：{0}", itemInfos[0].nValue);
            }
            else
            {
                AptitudeCount.text = string.Format("提升上限點數：{0}", itemInfos[0].nValue);
            }
            int curLimitLevel = 0;
            // Uses already spent in this item's count group; a missing entry means none.
            if (PetItem.itemLimit.ContainsKey(itemInfos[0].CountGroup))
            {
                curLimitLevel = PetItem.itemLimit[itemInfos[0].CountGroup];
            }
            PetsSetting.PetItemCount tempItemCount = PetsSetting.GetPetItemCountByGroupId(itemInfos[0].CountGroup);
            // A negative maxCount means unlimited uses, so the AddLimit check never refuses.
            leftAddLimtCount = tempItemCount.maxCount < 0 ? int.MaxValue : tempItemCount.maxCount - curLimitLevel;
            if (tempItemCount.maxCount < 0)
            {
                UseCount.text = "剩餘次數：無限";
            }
            else
            {
                // E.g. maxCount 10 with 3 used shows 7/10.
                UseCount.text = string.Format("剩餘次數：{0}/{1}", leftAddLimtCount, tempItemCount.maxCount);
            }
        }
    }

    void OnAddItem(uint itemId, byte way)
    {
        // The arguments are ignored; any item change triggers a recount.
        RefreshCostGoods();
    }

    void ItemCount(uint id, ushort count)
    {
        RefreshCostGoods();
    }

    void RefreshCostGoods()
    {
        // Reads the first entry of the current mode's list, as ShowBottomInfo does.
        List<PetsSetting.PetItemInfo> itemInfos = PetsSetting.GetPetItemInfoListByType(m_selectType);
        mCurItemIndex = itemInfos[0].mItemIndex;
        haveNum = ItemManager.instance.GetItemNumInBag(mCurItemIndex);
        needNum = 1;
        if (haveNum >= needNum)
        {
            ItemNum.text = string.Format("[00ff00]{0}/1[-]", haveNum);
        }
        else
        {
            ItemNum.text = string.Format("[ff0000]{0}/1[-]", haveNum);
        }
    }

    void UseItemCallBack(PetItem data)
    {
        // Redraws the rows in the mode last shown.
        InitAddAptitude(showAddAptitude);
    }

    void OnDisable()
    {
        // Removes exactly the three listeners OnEnable added.
        Messenger<PetItem>.RemoveListener("Key_AddPetLife", UseItemCallBack);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
    }
}
