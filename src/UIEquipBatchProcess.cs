/*
 * Lists the equipment in the main bag that can be broken down, sorted with special gear first, and
 * lets the player select items by hand or by quality tier. It keeps a running total of the
 * materials and currency that breaking up the selected items would return. Refresh rebuilds the
 * rows and totals from the bag. OnItemSel and SelSpecifyEquip then add or subtract one item's
 * yield each time its selection flips. The recover button sends the selected ids to
 * PlayerItem.ApplyBreakUp, and a successful result message triggers Refresh again. The
 * auto-decompose toggle and the tier toggles also persist their state to PlayerItem once the
 * player meets the VIP requirement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEquipBatchProcess : UIBase
{
    /// <summary>
    /// Parallel to PropQualitys: the toggle at index i controls the tier at the same index, so
    /// Start closes the window if the two lengths differ.
    /// </summary>
    public UIToggle[] PropQualityToggles;

    public PropQuality[] PropQualitys;

    public UIScrollView BatchView;

    public UIGrid ItemGrid;

    public UIEquipBatchItem BatchItem;

    public UIScrollView RecoverView;

    public UIGrid RecoverGrid;

    public UILabel MoneyLabel;

    public GameObject NoItemObj;

    public UIToggle AutoDecomposeToggle;

    public UILabel AutoDecomposeLabel;

    /// <summary>
    /// Number of toggle events still to be swallowed. While it is positive, the validator and
    /// OnPropQualitySel each only decrement it, so the values assigned in Start are not written
    /// back to PlayerItem. It starts at one per tier toggle plus one for the auto-decompose toggle.
    /// </summary>
    private int mIgnoreToggleEvent;

    /// <summary>
    /// Recoverable item stacks, capped at 99 per entry, so one item index can span several entries.
    /// Only selected rows contribute.
    /// </summary>
    private List<CommonMaterialData> mRecoverMaterials = new List<CommonMaterialData>();

    /// <summary>
    /// Recoverable currency, with at most one entry per reward type, dropped when its amount
    /// reaches zero.
    /// </summary>
    private List<CommonMaterialData> mRecoverMoneys = new List<CommonMaterialData>();

    /// <summary>
    /// Non-special items at or above this tier are never preselected by Refresh, whatever the tier
    /// toggles say.
    /// </summary>
    private PropQuality mNotAutoSelQuality = PropQuality.Orange3;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        // A break-up result of 1 rebuilds the whole list. RemoveListener in CloseWindow matches
        // this subscription because delegates compare by target and method.
        Messenger<int>.AddListener("Key_EquipBreakUpResult", new Callback<int>(this.OnBreakUpResult));
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger<int>.RemoveListener("Key_EquipBreakUpResult", new Callback<int>(this.OnBreakUpResult));
    }

    public override void Close()
    {
        base.Close();
    }

    private void OnBreakUpResult(int result)
    {
        if (result == 1)
        {
            this.Refresh();
        }
    }

    private void Start()
    {
        if (this.PropQualitys.Length != this.PropQualityToggles.Length)
        {
            Debug.LogErrorFormat("PropQualitys.Length = {0} != PropQualityToggles.Length = {1}", new object[]
            {
                this.PropQualitys.Length,
                this.PropQualityToggles.Length
            });
            this.Close();
        }
        else
        {
            // The counter is set before the assignments below so that their change events are
            // consumed rather than persisted.
            this.mIgnoreToggleEvent = this.PropQualityToggles.Length + 1;
            this.AutoDecomposeToggle.validator = new UIToggle.Validate(this.OnAutoDecomposeValidator);
            if (this.CanSelAutoDecompose())
            {
                this.AutoDecomposeToggle.value = PlayerItem.IsAutoDecomposeEquip;
                this.AutoDecomposeLabel.text = "自動分解";
                for (int i = 0; i < this.PropQualityToggles.Length; i++)
                {
                    this.PropQualityToggles[i].value = PlayerItem.IsSelPropQuality(this.PropQualitys[i]);
                }
            }
            else
            {
                // Without the VIP level, the label shows the level required, and the counter is
                // reset so the validator handles the next click and refuses it.
                this.AutoDecomposeLabel.text = string.Format("Vip{0}自動分解", ConstDefineMgr.Instance.EquipAutoDecomposeVip);
                this.mIgnoreToggleEvent = 0;
            }
            this.Refresh();
        }
    }

    private bool OnAutoDecomposeValidator(bool choice)
    {
        // A false return from the validator rejects the change. When enabling, the current state
        // of every tier toggle is copied into PlayerItem so auto-decompose starts with the visible
        // selection.
        if (this.mIgnoreToggleEvent <= 0)
        {
            if (this.CanSelAutoDecompose())
            {
                PlayerItem.IsAutoDecomposeEquip = choice;
                if (choice)
                {
                    for (int i = 0; i < this.PropQualityToggles.Length; i++)
                    {
                        PlayerItem.SetEquipAutoDecomposeState(this.PropQualitys[i], this.PropQualityToggles[i].value);
                    }
                }
            }
            else
            {
                UIManager.Instance.ShowEcNumNotEnough(eCurrencyType.EC_TYPE_XIANYU, "VIP等級不足,是否前往儲值介面");
                return false;
            }
        }
        else
        {
            this.mIgnoreToggleEvent--;
        }
        return true;
    }

    private bool CanSelAutoDecompose()
    {
        return Player.me.curVipLevel >= ConstDefineMgr.Instance.EquipAutoDecomposeVip;
    }

    public void OnRecoverBtnClick()
    {
        List<uint> selIds = new List<uint>();
        // Refresh keeps the active rows ahead of the inactive ones, so the first inactive or
        // missing row ends the list.
        for (int i = 0; i < this.ItemGrid.transform.childCount; i++)
        {
            UIEquipBatchItem batchItem = this.ItemGrid.transform.GetChild(i).GetComponent<UIEquipBatchItem>();
            if (!batchItem || !batchItem.gameObject.activeSelf)
            {
                break;
            }
            if (batchItem.IsSel)
            {
                selIds.Add(batchItem.CurItem.id);
            }
        }
        if (selIds.Count > 0)
        {
            // Ids are sent in batches of at most 70, one ApplyBreakUp call per batch. For example,
            // 150 selected ids go out as 70, 70 and 10. Each call receives its own list, because
            // the remainder is copied before the range is removed.
            int chunkSize = 70;
            while (true)
            {
                List<uint> restIds = null;
                if (selIds.Count > chunkSize)
                {
                    restIds = new List<uint>(selIds.GetRange(chunkSize, selIds.Count - chunkSize));
                    selIds.RemoveRange(chunkSize, selIds.Count - chunkSize);
                }
                PlayerItem.ApplyBreakUp(selIds);
                if (restIds == null)
                {
                    return;
                }
                selIds = restIds;
            }
        }
        UIManager.Instance.PushScreenTip("你還沒有選擇裝備用於分解");
    }

    /// <summary>
    /// Scans every cell of the main bag and keeps items that can be advanced and are at most Red3.
    /// Empty cells hold 0.
    /// </summary>
    private List<Item> GetFilterItems()
    {
        List<Item> items = new List<Item>();
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
        for (int i = 0; i < room.width; i++)
        {
            for (int j = 0; j < room.height; j++)
            {
                uint cell = room.GetCell(i, j);
                if (cell > 0u)
                {
                    Item itemByID = ItemManager.instance.GetItemByID(cell);
                    if (itemByID != null && itemByID.CanBeAdvanced && itemByID.info.mPropQuality <= PropQuality.Red3)
                    {
                        items.Add(itemByID);
                    }
                }
            }
        }
        return items;
    }

    private void Refresh()
    {
        this.mRecoverMaterials.Clear();
        this.mRecoverMoneys.Clear();
        List<Item> filterItems = this.GetFilterItems();
        // Caches IsSpecialEquip per item id. The comparator runs many times per item, and
        // CanRefinement looks up the equipped item on each call. Refresh reuses the cache for
        // preselection, so it must hold every listed item.
        Dictionary<uint, bool> cache = new Dictionary<uint, bool>();
        if (filterItems.Count > 1)
        {
            // Order: special gear first, then higher quality, then ascending nDetailType, then
            // higher level, then ascending nParticular.
            filterItems.Sort((Item x, Item y) =>
            {
                bool xSpecial;
                if (!cache.TryGetValue(x.id, out xSpecial))
                {
                    xSpecial = this.IsSpecialEquip(x);
                    cache[x.id] = xSpecial;
                }
                bool ySpecial;
                if (!cache.TryGetValue(y.id, out ySpecial))
                {
                    ySpecial = this.IsSpecialEquip(y);
                    cache[y.id] = ySpecial;
                }
                if (xSpecial == ySpecial)
                {
                    if (x.info.mPropQuality == y.info.mPropQuality)
                    {
                        if (x.index.nDetailType == y.index.nDetailType)
                        {
                            if (x.index.nLevel == y.index.nLevel)
                            {
                                return x.index.nParticular.CompareTo(y.index.nParticular);
                            }
                            return -x.index.nLevel.CompareTo(y.index.nLevel);
                        }
	                    return x.index.nDetailType.CompareTo(y.index.nDetailType);
                    }
                    else
                    {
                        return -x.info.mPropQuality.CompareTo(y.info.mPropQuality);
                    }
                }
                else
                {
                    if (xSpecial)
                    {
                        return -1;
                    }
                    return 1;
                }
            });
        }
        else
        {
            // With zero or one item Sort is skipped, so the cache is filled here instead.
            for (int i = 0; i < filterItems.Count; i++)
            {
                Item item = filterItems[i];
                cache[item.id] = this.IsSpecialEquip(item);
            }
        }
        int childCount = this.ItemGrid.transform.childCount;
        int rowIndex = 0;
        for (int j = 0; j < filterItems.Count; j++)
        {
            UIEquipBatchItem uiequipBatchItem;
            // Existing grid children are reused in order. New rows are created only when the list
            // outgrows them, and leftover rows are hidden afterwards.
            if (rowIndex < childCount)
            {
                uiequipBatchItem = this.ItemGrid.transform.GetChild(rowIndex++).GetComponent<UIEquipBatchItem>();
                uiequipBatchItem.gameObject.SetActive(true);
            }
            else
            {
                uiequipBatchItem = UIBase.Instantiate(this.BatchItem.gameObject, this.ItemGrid.transform, this.BatchItem.name).GetComponent<UIEquipBatchItem>();
            }
            Item item = filterItems[j];
            // Special gear always starts unselected. Below mNotAutoSelQuality the matching tier
            // toggle decides. At or above it the item is unselected.
            bool unselected = false;
            cache.TryGetValue(item.id, out unselected);
            if (!unselected)
            {
                if (item.info.mPropQuality < this.mNotAutoSelQuality)
                {
                    // If no tier selector matches the item's quality, unselected stays false and
                    // the item is preselected.
                    for (int i = 0; i < this.PropQualitys.Length; i++)
                    {
                        if (this.IsSamePropQuality(this.PropQualitys[i], item.info.mPropQuality))
                        {
                            unselected = !this.PropQualityToggles[i].value;
                            break;
                        }
                    }
                }
                else
                {
                    unselected = !unselected;
                }
            }
            uiequipBatchItem.Set(this, item, !unselected);
            // The totals were cleared at the top, so only preselected rows are added here.
            if (!unselected)
            {
                this.RecoverMaterialsCalculate(uiequipBatchItem);
            }
        }
        while (rowIndex < childCount)
        {
            this.ItemGrid.transform.GetChild(rowIndex++).gameObject.SetActive(false);
        }
        this.ItemGrid.Reposition();
        this.BatchView.ResetPosition();
        this.RefreshRecoverProps();
        this.NoItemObj.SetActive(filterItems.Count == 0);
    }

    private void RefreshRecoverProps()
    {
        int propCount = this.RecoverGrid.transform.childCount;
        // Creates prop items until the grid has at least as many children as material entries. For
        // example, 2 children and 5 entries create 3 more.
        while (propCount++ < this.mRecoverMaterials.Count)
        {
            UIPropItemMgr.Instance.GetPropItem(this, this.RecoverGrid.transform, Vector3.zero, "item", "NGUI", false);
        }
        // Passes the entry count and OnRecoverPropCallBack, which fills a prop item from
        // mRecoverMaterials by index.
        UIHelper.InitItem<UIPropItem>(this.RecoverGrid.transform, null, this.mRecoverMaterials.Count, new Callback<UIPropItem, int>(this.OnRecoverPropCallBack));
        this.RecoverGrid.Reposition();
        this.RecoverView.ResetPosition();
        string moneyText = string.Empty;
        // Each currency is shown as its sprite followed by its amount, with five spaces between
        // currencies. The label is empty when there is no currency.
        for (int i = 0; i < this.mRecoverMoneys.Count; i++)
        {
            string moneyStr = string.Format("{0}{1}", UIHelper.GetMoneyLableSprite(this.mRecoverMoneys[i].materialType), this.mRecoverMoneys[i].materialNum);
            if (string.IsNullOrEmpty(moneyText))
            {
                moneyText = moneyStr;
            }
            else
            {
                moneyText = string.Format("{0}     {1}", moneyText, moneyStr);
            }
        }
        this.MoneyLabel.text = moneyText;
    }

    private void OnRecoverPropCallBack(UIPropItem item, int index)
    {
        CommonMaterialData data = this.mRecoverMaterials[index];
        item.ResetUI();
        item.Init(data, 2u, 0, false);
        item.FastSetClickDefault(this.RecoverView.transform.parent.gameObject);
    }

    private void SelSpecifyEquip(PropQuality pq, bool sel)
    {
        int childCount = this.ItemGrid.transform.childCount;
        int rowIndex = 0;
        while (rowIndex < childCount)
        {
            UIEquipBatchItem batchItem = this.ItemGrid.transform.GetChild(rowIndex++).GetComponent<UIEquipBatchItem>();
            if (!batchItem.gameObject.activeSelf)
            {
                break;
            }
            if (this.IsSamePropQuality(pq, batchItem.CurItem.info.mPropQuality))
            {
                // The selection is captured first because OnItemSel adds or subtracts according to
                // the new state. Calling it when nothing changed would count the item twice.
                bool isSel = batchItem.IsSel;
                // Deselecting applies to every matching row, but selecting skips special gear.
                if (!sel)
                {
                    batchItem.SelToggle.value = sel;
                }
                else if (!this.IsSpecialEquip(batchItem.CurItem))
                {
                    batchItem.SelToggle.value = sel;
                }
                if (isSel != batchItem.IsSel)
                {
                    this.OnItemSel(batchItem);
                }
            }
        }
    }

    /// <summary>
    /// The Orange and Red1 selectors each cover a range of tiers, Orange to Orange3 and Red1 to
    /// Red3. Every other selector matches one exact tier.
    /// </summary>
    private bool IsSamePropQuality(PropQuality selPq, PropQuality equipQuality)
    {
        if (selPq == PropQuality.Orange)
        {
            return equipQuality >= selPq && equipQuality <= PropQuality.Orange3;
        }
        if (selPq != PropQuality.Red1)
        {
            return selPq == equipQuality;
        }
		return equipQuality >= selPq && equipQuality <= PropQuality.Red3;
    }

    public void OnPropQualitySel(UIToggle toggle)
    {
        if (this.mIgnoreToggleEvent <= 0)
        {
            for (int i = 0; i < this.PropQualityToggles.Length; i++)
            {
                if (this.PropQualityToggles[i] == toggle)
                {
                    this.SelSpecifyEquip(this.PropQualitys[i], toggle.value);
                    // The tier choice is saved to PlayerItem even when auto-decompose is off.
                    PlayerItem.SetEquipAutoDecomposeState(this.PropQualitys[i], toggle.value);
                    return;
                }
            }
        }
        else
        {
            this.mIgnoreToggleEvent--;
        }
    }

    /// <summary>
    /// Must run exactly once for each change of a row's selection. It adds that item's yield if the
    /// row is now selected and subtracts it otherwise, then redraws the totals.
    /// </summary>
    public void OnItemSel(UIEquipBatchItem item)
    {
        this.RecoverMaterialsCalculate(item);
        this.RefreshRecoverProps();
    }

    /// <summary>
    /// An item's yield combines four sources: the star cycle materials for its detail type and
    /// enhance level, the sell price in up to two recovery currencies, any socketed gems, and rune
    /// recycle materials. Each source is routed to the item totals or the currency totals by reward
    /// type.
    /// </summary>
    private void RecoverMaterialsCalculate(UIEquipBatchItem item)
    {
        ItemSetting.EquipStarInfo equipStarInfo = ItemSetting.GetEquipStarInfo(item.CurItem.index.nDetailType, item.CurItem.enhance);
        if (equipStarInfo != null)
        {
            List<CommonMaterialData> mCycleMaterials = equipStarInfo.mCycleMaterials;
            for (int i = 0; i < mCycleMaterials.Count; i++)
            {
                if (mCycleMaterials[i].materialType == eRewardType.REWARD_Type_Item)
                {
                    this.MaterialsCalculate(mCycleMaterials[i].itemIndex, mCycleMaterials[i].materialNum, item.IsSel);
                }
                else
                {
                    this.MoneyCalculate(mCycleMaterials[i].materialType, mCycleMaterials[i].materialNum, item.IsSel);
                }
            }
        }
        ItemSetting.BASICPROP_EQUIPMENT basicprop_EQUIPMENT = item.CurItem.info as ItemSetting.BASICPROP_EQUIPMENT;
        if (basicprop_EQUIPMENT != null)
        {
            for (int i = 0; i < 2; i++)
            {
                int currencyType = basicprop_EQUIPMENT.aryEquipRecoverCurrency[i, 0];
                // A currency type of -1 marks an unused recovery slot.
                if (currencyType != -1)
                {
                    eRewardType rType = UIHelper.CurrencyType2RewardType((eCurrencyType)currencyType);
                    int equipSellPrice = ItemSetting.GetEquipSellPrice(basicprop_EQUIPMENT, i);
                    this.MoneyCalculate(rType, equipSellPrice, item.IsSel);
                }
            }
        }
        for (int i = 0; i < item.CurItem.gemData.Length; i++)
        {
            EquipGemData equipGemData = item.CurItem.gemData[i];
            if (equipGemData.mGem != null)
            {
                this.MaterialsCalculate(equipGemData.mGem.index, equipGemData.mGem.count, item.IsSel);
            }
        }
        List<CommonMaterialData> runeRecycleMaterial = Singleton<SuitManager>.Instance.GetRuneRecyleMaterail(item.CurItem);
        if (runeRecycleMaterial != null)
        {
            for (int i = 0; i < runeRecycleMaterial.Count; i++)
            {
                if (runeRecycleMaterial[i].materialType == eRewardType.REWARD_Type_Item)
                {
                    this.MaterialsCalculate(runeRecycleMaterial[i].itemIndex, runeRecycleMaterial[i].materialNum, item.IsSel);
                }
                else
                {
                    this.MoneyCalculate(runeRecycleMaterial[i].materialType, runeRecycleMaterial[i].materialNum, item.IsSel);
                }
            }
        }
    }

    private void MaterialsCalculate(ItemIndex index, int num, bool add)
    {
        if (add)
        {
            this.AddMaterials(index, num);
        }
        else
        {
            this.DecreaseMaterials(index, num);
        }
    }

    private void AddMaterials(ItemIndex index, int num)
    {
        for (int i = 0; i < this.mRecoverMaterials.Count; i++)
        {
            CommonMaterialData commonMaterialData = this.mRecoverMaterials[i];
            // Stacks of the same index that are below 99 are topped up first, and any remainder
            // goes into a new entry. For example, a stack of 95 plus 10 becomes 99, num becomes 10
            // + 95 - 99 = 6, and a new entry of 6 is appended.
            if (commonMaterialData.itemIndex == index && commonMaterialData.materialNum < 99)
            {
                if (commonMaterialData.materialNum + num <= 99)
                {
                    commonMaterialData.materialNum += num;
                    this.mRecoverMaterials[i] = commonMaterialData;
                    return;
                }
                num += commonMaterialData.materialNum - 99;
                commonMaterialData.materialNum = 99;
                this.mRecoverMaterials[i] = commonMaterialData;
            }
        }
        CommonMaterialData cmd = new CommonMaterialData
        {
            materialType = eRewardType.REWARD_Type_Item,
            itemIndex = index,
            materialNum = num
        };
        this.mRecoverMaterials.Add(cmd);
    }

    private void DecreaseMaterials(ItemIndex index, int num)
    {
        // Works backwards from the newest stack and carries any deficit into earlier stacks. For
        // example, with stacks 99 and 6, removing 10 drops the 6 entry, leaving num = 4, and the
        // 99 becomes 95.
        for (int i = this.mRecoverMaterials.Count - 1; i >= 0; i--)
        {
            CommonMaterialData commonMaterialData = this.mRecoverMaterials[i];
            if (commonMaterialData.itemIndex == index)
            {
                commonMaterialData.materialNum -= num;
                if (commonMaterialData.materialNum <= 0)
                {
                    this.mRecoverMaterials.RemoveAt(i);
                    num = Mathf.Abs(commonMaterialData.materialNum);
                    if (num == 0)
                    {
                        return;
                    }
                }
                else
                {
                    this.mRecoverMaterials[i] = commonMaterialData;
                    return;
                }
            }
        }
        // Any amount still left after every matching stack has been emptied is reported as an
        // error.
        if (num > 0)
        {
            Debug.LogErrorFormat("{0} not enough to decrease", new object[]
            {
                index
            });
        }
    }

    private void MoneyCalculate(eRewardType type, int money, bool add)
    {
        // A zero amount neither adds an entry nor logs an error.
        if (money == 0)
        {
            return;
        }
        for (int i = 0; i < this.mRecoverMoneys.Count; i++)
        {
            if (this.mRecoverMoneys[i].materialType == type)
            {
                CommonMaterialData commonMaterialData = this.mRecoverMoneys[i];
                commonMaterialData.materialNum += ((!add) ? (-money) : money);
                if (commonMaterialData.materialNum <= 0)
                {
                    this.mRecoverMoneys.RemoveAt(i);
                }
                else
                {
                    this.mRecoverMoneys[i] = commonMaterialData;
                }
                return;
            }
        }
        // Subtracting a currency that has no entry only logs an error.
        if (add)
        {
            CommonMaterialData cmd = new CommonMaterialData
            {
                materialType = type,
                materialNum = money
            };
            this.mRecoverMoneys.Add(cmd);
        }
        else
        {
            Debug.LogErrorFormat("{0} not enough", new object[]
            {
                type
            });
        }
    }

    /// <summary>
    /// Special gear is sorted to the top and never auto-selected. An item is special if it cannot
    /// be advanced, has stars, holds a gem, or has a refinement attribute relative to the equipped
    /// item.
    /// </summary>
    private bool IsSpecialEquip(Item item)
    {
        return !item.CanBeAdvanced || this.HasStar(item) || this.HasGem(item) || this.CanRefinement(item);
    }

    public bool HasStar(Item item)
    {
        return item.enhance > 0;
    }

    public bool HasGem(Item item)
    {
        bool result = false;
        for (int i = 0; i < item.gemData.Length; i++)
        {
            if (item.gemData[i].mGem != null)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    public bool CanRefinement(Item item)
    {
        // Compares against the item in the same slot of the equip room, at column equipPos and row
        // 0. An empty slot yields false.
        int equipPos = ItemManager.GetEquipPos(item.index.nDetailType);
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        uint cell = room.GetCell(equipPos, 0);
        Item equipped = ItemManager.instance.GetItemByID(cell);
        bool result = false;
        if (equipped != null)
        {
            result = UIEquipDevelopData.HasRefinementAtt(equipped, item);
        }
        return result;
    }
}
