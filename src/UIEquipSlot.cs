/*
 * Runs the gem panel for the equipment selected in mEquipDevelop. It shows that item's gem slots,
 * picks a default slot and lists the bag gems that fit the item's slot type. Taps become attach,
 * unlock and upgrade requests sent through PlayerItem.ApplyGemOption, which receives the
 * zero-based slot index plus one. Listeners added in Awake and removed in OnDestroy keep the
 * unlock cost grid in step with the bag and route message-box answers to OpenSlot, exgemuplevel
 * and OnAgreeUpgradeGem. Gem upgrades start in DoUpgradeGem, which keeps its target in the CurNeed
 * fields until ResetShopData clears them.
 */
using UnityEngine;
using System;
using Networking;
using System.Collections.Generic;

public class UIEquipSlot : UIEquipDevelopEquipBase
{
    /// <summary>
    /// Slot widgets in the same order as the equipment's gemData; RefreshSlotInfo indexes this
    /// array with gemData indexes, so it needs at least as many entries as any equipment has
    /// gemData entries.
    /// </summary>
    public UIEquipSlotItem[] mSlots;

    /// <summary>
    /// Template that ShowGems clones when the grid has fewer children than there are gems to list.
    /// </summary>
    public UIEquipSlotGemItem mGemTemp;
    public UIGrid mGemGrid;
    public UIScrollView mGemSrollView;
    /// <summary>
    /// Marker that StuddedCurSlot moves over the target slot, and that SetSelectGem hides when it
    /// is given null.
    /// </summary>
    public GameObject mGemSelObj;

    /// <summary>
    /// Highlight that SetSelectSlot moves onto the chosen slot; it is active only while a slot is
    /// selected.
    /// </summary>
    public GameObject mSlotSelectObj;

    public GameObject mAllPanel;

    public UILabel mNoGemInfo;
    public UILabel mNoSlotInfo;

    public UISprite TitleSprite;


    /// <summary>
    /// Unlock-cost panel; its grid children are pooled UIPropItems that ClearGridChildren and
    /// CloseOpenSlotObj hand back to UIPropItemMgr.
    /// </summary>
    public GameObject mOpenSlotObj;
    public UIGrid mOpenSlotGrid;

    public UIPropItem mCurEquip;

    public UILabel mOpenSlotNeedMoney;

    public GameObject GemSynthesisGO;
    public UIGemSynthesis GemSynthesis;

    public GemFastSynthesis GemFast;


    /// <summary>
    /// Gem sitting in the selected slot, or null; OpenGemSynthesis passes it to GemFast as the
    /// default gem.
    /// </summary>
    private Item mCurSelectSlotGem;
    /// <summary>
    /// Zero-based index into mSlots of the selected slot, with -1 meaning none; ShowGems,
    /// StuddedCurSlot, CanStudded and SetSelectGem check its range before use.
    /// </summary>
    private int mCurSelectSlotItemIndex = -1;
    /// <summary>
    /// Operation announced by the "GemOption" message; ReleaseLock sets it back to Unknow.
    /// </summary>
    private eGemOption mCurGemOperate;

    #region 钻石升级时
    /// <summary>
    /// Item whose gem the quick-upgrade flow works on. DoUpgradeGem sets it from the selected
    /// equipment, and ResetShopData clears it.
    /// </summary>
    private Item CurNeedUpgradeItem;
    /// <summary>
    /// Zero-based gemData index of the gem being upgraded. While it is -1, neither the price
    /// request nor the compose request is sent.
    /// </summary>
    private int CurNeedUpgradeSlotIndex = -1;
    /// <summary>
    /// Base gems still missing, as computed by GetBaseGemNeedCount. Multiplied by CurNeedGemPrice,
    /// it gives the total shown in the confirmation box and checked in OnAgreeUpgradeGem.
    /// </summary>
    private int CurNeedGemCount;
    private int CurNeedGemPrice;
    #endregion

    #region 交互逻辑
    /// <summary>
    /// Each registration here has a matching removal in OnDestroy using the same name and delegate,
    /// so the handlers stop being called once the panel is gone. The "Key_GemQuickUpgradePrice"
    /// message delivers the server's price reply. "AgreeUpgradeGemEx" answers the box shown by
    /// OnGemQuickUpgradePrice.
    /// </summary>
    private void Awake()
    {
        UIManager.Instance.AddMessageBoxListener("OpenSlot", OpenSlot);
        Messenger<eGemOption>.AddListener("GemOption", GemOption);
        UIManager.Instance.AddExMessageBoxListener("exgemuplevel", exgemuplevel);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, UInt16>.AddListener("Key_SyncItemCount", ItemCount);

        Messenger<GemQuickUpgradePrice>.AddListener("Key_GemQuickUpgradePrice", OnGemQuickUpgradePrice);
        UIManager.Instance.AddMessageBoxListener("AgreeUpgradeGemEx", OnAgreeUpgradeGem);
    }

    /// <summary>
    /// Removes each of the seven listeners that Awake added.
    /// </summary>
    void OnDestroy()
    {
        UIManager.Instance.RemoveMessageBoxListener("OpenSlot", OpenSlot);
        Messenger<eGemOption>.RemoveListener("GemOption", GemOption);
        UIManager.Instance.RemoveExMessageBoxListener("exgemuplevel", exgemuplevel);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);

        Messenger<uint, UInt16>.RemoveListener("Key_SyncItemCount", ItemCount);
        Messenger<GemQuickUpgradePrice>.RemoveListener("Key_GemQuickUpgradePrice", OnGemQuickUpgradePrice);
        UIManager.Instance.RemoveMessageBoxListener("AgreeUpgradeGemEx", OnAgreeUpgradeGem);
    }

    /// <summary>
    /// Bag changes alter the have counts in the unlock cost rows. The grid is rebuilt only after
    /// login has finished and only while this panel is active.
    /// </summary>
    private void OnAddItem(uint itemId, byte way)//包裹添加道具
    {
        if (!GameClient.Instance.IsLoginEnd)
            return;
        if (gameObject.activeSelf)
            RefreshGoodsCount();
    }

    /// <summary>
    /// Same rule as OnAddItem, for count changes of an item already in the bag.
    /// </summary>
    private void ItemCount(uint id, UInt16 count)//包裹物品数量改变
    {
        if (!GameClient.Instance.IsLoginEnd)
            return;
        if (gameObject.activeSelf)
            RefreshGoodsCount();
    }

    /// <summary>
    /// Rebuilds the unlock cost rows for the selected slot. It releases the old rows, then asks for
    /// the cost by equipment level and one-based slot number. If the slot costs nothing, it sends
    /// the unlock at once through OpenSlot(true). Unlike OpenSlot() it does not show mOpenSlotObj.
    /// </summary>
    private void RefreshGoodsCount()
    {
        ClearGridChildren();
        Item item = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
        var needItems = ItemSetting.GetEquipOpenSlotCost(item.index.nLevel, mCurSelectSlotItemIndex + 1);

        if (needItems.Count == 0)
        {
            OpenSlot(true);
            return;
        }

        for (int i = 0; i < needItems.Count; i++)
        {
            UIPropItem tempItem = UIPropItemMgr.Instance.GetPropItem(mEquipDevelop, mOpenSlotGrid.transform, Vector3.zero, "", "NGUI");
            tempItem.Init(needItems[i], 1, 0);

            int costCount = needItems[i].materialNum;
            int have = ItemManager.instance.GetItemNumInBag(needItems[i].itemIndex);
            tempItem.FastSetClickDefault(null);
            tempItem.mPropName.effectStyle = UILabel.Effect.None;
            // For example, a cost of 3 with 1 in the bag gives the name, then "1" in the shortfall
            // color tag followed by "/3"; costCount > have is what picks the shortfall tag over
            // the other one.
            tempItem.mPropName.text = string.Format("\n{0}\n{1}{2}[252525]/{3}[-]", tempItem.mPropName.text, costCount > have ? "[fd0000]" : "[00dd00]", have, costCount);
        }
        mOpenSlotGrid.Reposition();
    }


    /// <summary>
    /// Hiding the panel drops any pending operation and returns the pooled cost rows, so the panel
    /// starts without stale cost rows when shown again.
    /// </summary>
    void OnDisable()
    {
        ReleaseLock();
        CloseOpenSlotObj();
    }

    public override void RefreshEquip()
    {
        base.RefreshEquip();
        RefreshSlotInfo();
    }


    /// <summary>
    /// Both branches select toggle 0; they differ only in whether GemFast gets the selected slot's
    /// gem or null as its default. The main panel is hidden and the title sprite is swapped while
    /// synthesis is open.
    /// </summary>
    public void OpenGemSynthesis()
    {
        GemSynthesisGO.SetActive(true);
        if (mCurSelectSlotGem == null)
        {
            GemSynthesis.SetDefaultToggle(0);
            GemFast.GetDeFaultGem(null);
        }
        else
        {
            GemSynthesis.SetDefaultToggle(0);
            GemFast.GetDeFaultGem(mCurSelectSlotGem);
        }

        mAllPanel.gameObject.SetActive(false);
        TitleSprite.spriteName = "font1_baoshihecheng";
        TitleSprite.MakePixelPerfect();
    }
    /// <summary>
    /// Builds the gem that ItemSetting.GetEquipGem assigns to the selected equipment. It looks that
    /// gem up in the shop's ware settings by genre, detail type, particular and level. A ware id of
    /// -1 means no ware matched, so the shop is not opened. Otherwise the id is stored in
    /// UIIBShop.TrackWareItemId before UIIBShop is opened.
    /// </summary>
    public void OpenShop() //开启商店界面 ，指定查询物品
    {
        Item item = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);

        Item gemItem = GetGemInfoAboutThisEquip(item);
        int wareId = Singleton<IShop.ShopWareSettingDataMgr>.Instance.GetWareId(gemItem.info.nItemGenre, gemItem.info.nDetailType, gemItem.info.nParticular, gemItem.info.nLevel);
        if (wareId == -1)
        {
            return;
        }

        UIIBShop.TrackWareItemId = wareId;
        UIManager.Instance.OpenUI("UIIBShop", null, "UIEquipDevelop");
    }

    /// <summary>
    /// Returns a new Item built from the gem index that ItemSetting.GetEquipGem gives for the
    /// equipment.
    /// </summary>
    Item GetGemInfoAboutThisEquip(Item rEquipItem)
    {
        ItemIndex index = ItemSetting.GetEquipGem(rEquipItem);

        return ItemSetting.CreateItem(index);
    }

    /// <summary>
    /// Shows one widget per gemData entry up to the equipment's slotNum.nMax and hides the rest. It
    /// then picks a default slot: the first open empty slot, else the first open filled slot, else
    /// the first locked slot. If none qualifies, it shows the no-slot label and clears the
    /// selection. For example, states [open with gem, locked, open empty] pick index 2.
    /// </summary>
    public void RefreshSlotInfo()
    {
        SetSelectItemVisible();

        if (mEquipDevelop.CurSelectItem)
        {
            Item item = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
            mCurEquip.Init(item, 0, 1, null);
            // Entries in gemData at or beyond nMax are hidden even though the equipment data holds
            // them, and the search loops below never look past nMax.
            int openMaxSlotCount = (item.info as ItemSetting.BASICPROP_EQUIPMENT).slotNum.nMax;
            UIEquipSlotItem tempSlot = null;
            if (item.gemData != null)
            {
                for (int i = 0; i < item.gemData.Length; i++)
                {
                    if (i < openMaxSlotCount)
                    {
                        if (!mSlots[i].gameObject.activeSelf)
                        {
                            mSlots[i].gameObject.SetActive(true);
                        }
                        mSlots[i].SetItem(item, i);
                    }
                    else
                    {
                        mSlots[i].gameObject.SetActive(false);
                    }
                }

                //先查找可以镶嵌的格子
                for (int i = 0; i < openMaxSlotCount; i++)
                {
                    if (mSlots[i].CurSlotData != null)
                    {
                        if (mSlots[i].CurSlotData.mGemSlotState == EquipGemSlotState.Open)
                        {
                            if (mSlots[i].CurSlotData.mGem == null)
                            {
                                if (tempSlot == null)
                                {
                                    tempSlot = mSlots[i];
                                    break;
                                }
                            }
                        }
                    }
                }
                //然后查找有宝石的，再查找可开孔的
                if (tempSlot == null)//没有可用的空格子
                {
                    for (int i = 0; i < openMaxSlotCount; i++)
                    {
                        if (mSlots[i].CurSlotData != null)
                        {
                            if (mSlots[i].CurSlotData.mGemSlotState == EquipGemSlotState.Open)
                            {
                                if (mSlots[i].CurSlotData.mGem != null)
                                {
                                    tempSlot = mSlots[i];
                                    break;
                                }
                            }
                        }
                    }

                    if (tempSlot == null)//没有已有镶嵌宝石的格子，则找可开孔的
                    {
                        for (int i = 0; i < openMaxSlotCount; i++)
                        {
                            if (mSlots[i].CurSlotData != null)
                            {
                                if (mSlots[i].CurSlotData.mGemSlotState == EquipGemSlotState.Lock)
                                {
                                    tempSlot = mSlots[i];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // The choice goes through SetSelectSlot with sel=false. That suppresses the gem tips,
            // but a locked default slot still triggers OpenSlot(), which shows the cost panel or
            // sends a free unlock.
            if (tempSlot == null)//说明没有可用的格子了
            {
                mNoSlotInfo.gameObject.SetActive(true);
                SetSelectSlot(null, false);
            }
            else
            {
                mNoSlotInfo.gameObject.SetActive(false);
                SetSelectSlot(tempSlot, false);
            }
            // Clears the gem marker and relists gems for the newly chosen slot, since the list
            // depends on the selected slot being valid.
            SetSelectGem(null);
            ShowGems();
        }
        else
        {
            // With no equipment selected, every slot widget is hidden. The gem list is left as it
            // was, because ShowGems is not called on this path.
            for (int i = 0; i < mSlots.Length; i++)
            {
                mSlots[i].gameObject.SetActive(false);
            }
            mNoSlotInfo.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Scans every cell of the main bag and keeps gems whose arySlotEquipPos contains the
    /// equipment's nDetailType. It sorts them and writes them into the grid, reusing existing
    /// children in order. Each entry is named "gem_&lt;id&gt;", so OnClickEvent's split on '_'
    /// routes taps to SetSelectGem.
    /// </summary>
    public void ShowGems()
    {
        if (mEquipDevelop.CurSelectItem && mCurSelectSlotItemIndex >= 0 && mCurSelectSlotItemIndex < mSlots.Length)
        {
            ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
            List<Item> gems = new List<Item>();
            Item equipItem = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
            for (int i = 0; i < room.width; i++)
            {
                for (int j = 0; j < room.height; j++)
                {
                    uint itemId = room.GetCell(i, j);
                    if (itemId > 0)
                    {
                        Item item = ItemManager.instance.GetItemByID(itemId);
                        if (item != null)
                        {
                            if (item.index.nGenre == (int)ITEM_GENRE.item_Gem)
                            {
                                ItemSetting.BASICPROP_GEM info = item.info as ItemSetting.BASICPROP_GEM;
                                for (int k = 0; k < info.arySlotEquipPos.Length; k++)
                                {
                                    if (info.arySlotEquipPos[k] == equipItem.index.nDetailType)
                                    {
                                        gems.Add(item);
                                        // Stops at the first matching position, so a gem that fits
                                        // several positions is added once.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Higher nParticular comes first, and ties go by higher level. For example, (2,1),
            // (3,1), (2,4) as (particular, level) sort to (3,1), (2,4), (2,1).
            gems.Sort((a, b) =>
                {
                    if (a.index.nParticular != b.index.nParticular)
                    {
                        return -a.index.nParticular.CompareTo(b.index.nParticular);
                    }
                    else
                    {
                        return -a.index.nLevel.CompareTo(b.index.nLevel);
                    }
                });

            // The child count is read before any cloning, so new clones are never taken as
            // reusable. With 3 children and 5 gems, 3 are reused and 2 cloned; with 1 gem, 1 is
            // reused and 2 are hidden.
            int oldCount = mGemGrid.transform.childCount;
            int tfIndex = 0;
            for (int i = 0; i < gems.Count; i++)
            {
                UIEquipSlotGemItem eItem = null;
                if (tfIndex < oldCount)
                {
                    eItem = mGemGrid.transform.GetChild(tfIndex++).GetComponent<UIEquipSlotGemItem>();
                    eItem.gameObject.SetActive(true);
                }
                else
                {
                    eItem = UIBase.Instantiate(mGemTemp.gameObject, mGemGrid.transform, "").GetComponent<UIEquipSlotGemItem>();
                }

                eItem.name = string.Format("gem_{0}", gems[i].id);
                eItem.SetItem(gems[i]);
            }

            // Leftover entries are hidden rather than destroyed, so a later refresh can reuse
            // them.
            while (tfIndex < oldCount)
            {
                mGemGrid.transform.GetChild(tfIndex++).gameObject.SetActive(false);
            }

            mGemGrid.Reposition();
            mGemSrollView.ResetPosition();
            mNoGemInfo.gameObject.SetActive(gems.Count == 0);
        }
        else
        {
            // With no equipment or no valid selected slot, every entry is hidden and the no-gem
            // label is shown.
            int gridC = mGemGrid.transform.childCount;
            int tfIndex = 0;
            while (tfIndex < gridC)
            {
                mGemGrid.transform.GetChild(tfIndex++).gameObject.SetActive(false);
            }
            mGemSrollView.ResetPosition();
            mNoGemInfo.gameObject.SetActive(true);
        }
    }

    public override void ReleaseLock()
    {
        base.ReleaseLock();
        mCurGemOperate = eGemOption.Unknow;
    }
    #endregion
    #region 交互

    /// <summary>
    /// Routes a tap by the part of the object's name before the first '_'. Taps are ignored while
    /// mCanClick is false, which GemOption and the quick-upgrade price request set.
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        if (!mCanClick)
            return;
        string[] strs = obj.name.Split('_');
        if (strs[0].Equals("gem"))
        {
            SetSelectGem(obj.GetComponent<UIEquipSlotGemItem>());
        }
        else if (strs[0].Equals("slot"))
        {
            SetSelectSlot(obj.GetComponent<UIEquipSlotItem>());
        }
        else if (strs[0].Equals("openSlotBtn"))
        {
            OpenSlot(true);
        }
        else if (strs[0].Equals("cancelBtn"))
        {
            CloseOpenSlotObj();
        }
        else if (strs[0].Equals("curEquip"))
        {
            UIManager.Instance.ShowTips(ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId));
        }
        else if (strs[0].Equals("btnup"))
        {
            // The upgrade button is expected two levels below a UIEquipSlotItem, whose currindex
            // becomes the zero-based slot index for DoUpgradeGem.
            DoUpgradeGem(ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId), obj.transform.parent.parent.GetComponent<UIEquipSlotItem>().currindex);
        }
        else if (strs[0].Equals("gemAwardBtn"))
        {
            UIManager.Instance.OpenUI("UIAwardMagicTips", new UIAwardMagicTipsData(AwardMagicType.Gem));
        }
    }

    /// <summary>
    /// Answer from the box that ProUpLevelBtn opens; param is the zero-based slot index passed as
    /// that box's extra argument. On confirm, the gem in that slot is read and turned into a
    /// one-based index.
    /// </summary>
    void exgemuplevel(bool ok, object param)
    {
        if (ok)
        {
            Item equipItem = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
            if (equipItem != null)
            {
                Item gem = null;
                int gemSlotIndex = 0;
                if (equipItem.IsEquip)
                {
                    gemSlotIndex = Convert.ToInt32(param);
                    if (gemSlotIndex >= 0 && gemSlotIndex < equipItem.gemData.Length)
                    {
                        gem = equipItem.gemData[gemSlotIndex].mGem;
                        gemSlotIndex += 1;
                    }
                }
                if (gem != null)
                {
                    List<CommonMaterialData> mgrs = ItemSetting.GetGemUpgradeCost(gem.index);
                    if (mgrs.Count > 0)
                    {
                        bool canUp = true;
                        // Only currency costs are checked here, and the first shortfall opens a
                        // direct exchange for the difference. For example, a cost of 500 against
                        // 320 held asks for 180.
                        for (int i = 0; i < mgrs.Count; i++)
                        {
                            if (mgrs[i].materialType != eRewardType.REWARD_Type_Item)
                            {
                                eCurrencyType ect = UIHelper.RewardType2CurrencyType(mgrs[i].materialType);
                                if (Player.me.GetMyECNum(ect) < mgrs[i].materialNum)
                                {
                                    UIManager.Instance.ShowDirectExchange(ect, mgrs[i].materialNum - Player.me.GetMyECNum(ect));
                                    canUp = false;
                                    break;
                                }
                            }
                        }
                        // A one-based index of 0 selects BUpgrade and any other index selects
                        // EUpgrade. The else branch runs both after a currency shortfall and when
                        // the gem-kind limit fails, so the tips can appear after the exchange
                        // prompt.
                        if (canUp && UIGemTips.GemCanUpgradeAllLimit(gem, gemSlotIndex>0))//钻石种类限制
                        {
                            PlayerItem.ApplyGemOption(equipItem.id, equipItem.id, gemSlotIndex == 0 ? eGemOption.BUpgrade : eGemOption.EUpgrade, gemSlotIndex);
                        }
                        else
                        {
                            if (equipItem.IsEquip)
                            {
                                UIManager.Instance.ShowTips(equipItem, Convert.ToInt32(param), true);
                            }
                            else
                            {
                                uint uid = gem.id;
                                UIManager.Instance.ShowTips(uid, null, true);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the gem to upgrade: the gem in the given slot of an equipment, or the item itself when
    /// it is a gem. It stops with a screen tip if the level limit is above the player's level. It
    /// then joins the costs with commas and opens a confirm box whose key "exgemuplevel" and
    /// slotIndex lead back to exgemuplevel.
    /// </summary>
    void ProUpLevelBtn(Item equipItem, int slotIndex)
    {
        Item item = equipItem;
        Item gem = null;
        if (item != null)
        {
            if (item.IsEquip)
            {
                //有宝石
                int index = slotIndex;
                if (index >= 0 && index < item.gemData.Length)
                {
                    gem = item.gemData[index].mGem;
                }
            }
            else if (item.index.nGenre == (int)ITEM_GENRE.item_Gem)
            {
                gem = item;
            }
        }
        if (gem != null)
        {
            int limitLevel = ItemSetting.GetGemUpgradeLvlLimit(gem.index);
            if (CheckDiamondComposeLevel(limitLevel, gem))
            {
                return;
            }

            string txt = "";
            List<CommonMaterialData> mgrs = ItemSetting.GetGemUpgradeCost(gem.index);
            for (int i = 0; i < mgrs.Count; i++)
            {
                CommonMaterialData cm = mgrs[i];
                string txt0 = "";
                // Item costs are labelled with the gem's own colored name and currency costs with
                // the currency sprite. For example, [item 3, currency 200] gives
                // "<gem>x3,<sprite>x200".
                if (cm.materialType == eRewardType.REWARD_Type_Item)
                {
                    txt0 = string.Format("{0}x{1}", ItemManager.GetColorStr(gem.info.szName, gem.info.mPropQuality, false), cm.materialNum);
                }
                else
                {
                    txt0 = string.Format("{0}x{1}", UIHelper.GetMoneyLableSprite(cm.materialType), cm.materialNum);
                }
                if (string.IsNullOrEmpty(txt))
                {
                    txt = txt0;
                }
                else
                {
                    txt = string.Format("{0},{1}", txt, txt0);
                }
            }

            UIManager.Instance.ShowMessageBox(string.Format("升級{0}將消耗：\n\n{1}", ItemManager.GetColorStr(gem.info.szName, gem.info.mPropQuality, false), txt), "exgemuplevel", eBtnType.Both, "升級", "取消", "提 示", slotIndex);
        }
    }

    /// <summary>
    /// 尝试升级钻石,如果有限制条件则飘字并返回true
    /// </summary>
    /// <param name="rLimitLevel"></param>
    /// <param name="rItem"></param>
    /// <returns></returns>
    bool CheckDiamondComposeLevel(int rLimitLevel, Item rItem)
    {
        // Blocks when the limit is above the player's level, for example a limit of 40 against
        // level 35. The tip names the gem one level up, which is the one being made. The tip needs
        // Item.CreateItem to succeed, but true is returned either way.
        if (rLimitLevel > Player.me.GetLevel())
        {
            ItemIndex newItem = rItem.index;
            newItem.nLevel = newItem.nLevel + 1;
            Item item = Item.CreateItem(newItem);
            if (item != null)
            {
                UIManager.Instance.PushScreenTip(string.Format("合成{0}需要角色達到{1}級", ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality, false), rLimitLevel));
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Attaches a gem only when the selected slot is open, empty and belongs to a selected
    /// equipment. The marker is placed by converting the slot's world position into the scroll
    /// view's local space.
    /// </summary>
    public void StuddedCurSlot(uint gemId)//镶嵌宝石
    {
        UIEquipSlotItem curSlot = null;
        if (mCurSelectSlotItemIndex >= 0 && mCurSelectSlotItemIndex < mSlots.Length)
        {
            curSlot = mSlots[mCurSelectSlotItemIndex];
        }
        if (curSlot && curSlot.CurSlotData != null && curSlot.CurSlotData.mGemSlotState == EquipGemSlotState.Open && curSlot.CurSlotData.mGem == null && mEquipDevelop.CurSelectItem)
        {
            mGemSelObj.transform.localPosition = mGemSrollView.transform.worldToLocalMatrix.MultiplyPoint3x4(curSlot.transform.position);

            bool canStudded = true;

            Item gem = ItemManager.instance.GetItemByID(gemId);
            if (gem != null)
            {
                if (!UIGemTips.GemCanStudded(gem))
                {
                    UIManager.Instance.PushScreenTip("等級不足");
                    return;
                }
                ItemSetting.BASICPROP_GEM gemInfo = gem.info as ItemSetting.BASICPROP_GEM;
                // For bOnlyOne gems, any open slot holding a gem of the same genre, detail type
                // and particular blocks the attach, whatever the level. For example, a level-5 gem
                // is refused while a level-2 gem of the same kind is slotted.
                if (gemInfo.bOnlyOne)//类型id，镶嵌上去的宝石是不是都是独立的。以nparticuer区分的
                {
                    Item item = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);

                    for (int i = 0; i < item.gemData.Length; i++)
                    {
                        var gemData = item.gemData[i];
                        if (gemData.mGemSlotState == EquipGemSlotState.Open && gemData.mGem != null && IsSameGem(gemData.mGem, gem))
                        {
                            canStudded = false;
                            break;
                        }
                    }
                }

                if (canStudded)
                {
                    ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4052);
                    // The server receives the one-based slot number, and the audio cue plays just
                    // before the request is sent.
                    PlayerItem.ApplyGemOption(mEquipDevelop.CurSelectItem.ItemId, gemId, eGemOption.Attach, mCurSelectSlotItemIndex + 1);
                }
                else
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.item_equipmoregem);
                }
            }
        }
        else if(curSlot.CurSlotData.mGem != null)//如果槽已经镶嵌了宝石 飘字提示
        {
            UIManager.Instance.PushScreenTip(StringsMgr.item_slothavegem);
        }
    }

    /// <summary>
    /// Uses the same slot condition as StuddedCurSlot, without the level and uniqueness checks on
    /// the gem.
    /// </summary>
    public bool CanStudded()
    {
        UIEquipSlotItem curSlot = null;
        if (mCurSelectSlotItemIndex >= 0 && mCurSelectSlotItemIndex < mSlots.Length)
        {
            curSlot = mSlots[mCurSelectSlotItemIndex];
        }
        if (curSlot && curSlot.CurSlotData != null && curSlot.CurSlotData.mGemSlotState == EquipGemSlotState.Open && curSlot.CurSlotData.mGem == null && mEquipDevelop.CurSelectItem)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hit-tests the last touch against the gem icon's quality background. Inside half its width
    /// and height, the tips are shown; anywhere else on the row, the gem is attached. For example,
    /// with an 80x80 background, a local touch at (30,-10) shows tips and one at (60,0) attaches.
    /// </summary>
    void SetSelectGem(UIEquipSlotGemItem gem)
    {
        UIEquipSlotItem curSlot = null;
        if (mCurSelectSlotItemIndex >= 0 && mCurSelectSlotItemIndex < mSlots.Length)
        {
            curSlot = mSlots[mCurSelectSlotItemIndex];
        }
        if (gem)
        {
            Vector3 rtLocal = gem.mProp.transform.worldToLocalMatrix.MultiplyPoint3x4(UICamera.lastWorldPosition);
            if (Mathf.Abs(rtLocal.x) <= gem.mProp.mQltBg.width / 2 && Mathf.Abs(rtLocal.y) <= gem.mProp.mQltBg.height / 2)
            {
                UIManager.Instance.ShowTips(gem.ItemId, mEquipDevelop, false);
            }
            else
            {
                StuddedCurSlot(gem.ItemId);
            }
        }
        else
        {
            mGemSelObj.SetActive(false);
        }
    }


    /// <summary>
    /// Records the slot's gem and finds its index by reference, leaving the index unchanged if the
    /// slot is not in mSlots. For an open slot with a gem, tips appear only when sel is true and
    /// mCurEquipDevelopItem is unset; GemOption sets that field. A locked slot opens the unlock
    /// flow whatever sel is.
    /// </summary>
    void SetSelectSlot(UIEquipSlotItem slot, bool sel = true)
    {
        if (slot)
        {
            mCurSelectSlotGem = slot.CurSlotData.mGem;
            for (int i = 0; i < mSlots.Length; i++)
            {
                if (slot == mSlots[i])
                {
                    mCurSelectSlotItemIndex = i;
                    break;
                }
            }
            if (slot.CurSlotData.mGemSlotState == EquipGemSlotState.Open)
            {
                if (slot.CurSlotData.mGem != null && !mCurEquipDevelopItem)
                {
                    if (sel)
                    {
                        UIManager.Instance.ShowTips(ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId), mCurSelectSlotItemIndex);
                    }
                }
            }
            else if (slot.CurSlotData.mGemSlotState == EquipGemSlotState.Lock)
            {
                OpenSlot();
            }
            mSlotSelectObj.transform.localPosition = mSlotSelectObj.transform.parent.worldToLocalMatrix.MultiplyPoint3x4(slot.transform.position);
        }
        else
        {
            mCurSelectSlotGem = null;
        }
        // The implicit Unity bool conversion shows the highlight only when a slot was passed.
        mSlotSelectObj.SetActive(slot);
    }

    /// <summary>
    /// Called as the "OpenSlot" box answer and directly for free unlocks. On confirm, the first
    /// cost not covered by the bag shows a search tip for that item and nothing is sent. Otherwise
    /// the unlock is requested with the one-based slot number. The cost panel closes on both
    /// answers.
    /// </summary>
    void OpenSlot(bool isOk)
    {
        if (isOk)
        {
            Item item = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
            var needItems = ItemSetting.GetEquipOpenSlotCost(item.index.nLevel, mCurSelectSlotItemIndex + 1);
            bool mCanOpen = true;
            for (int i = 0; i < needItems.Count; i++)
            {
                if (!ItemManager.HasEnoughNum(needItems[i]))
                {
                    mCanOpen = false;
                    UIManager.Instance.ShowSearchItemTip(needItems[i].itemIndex);
                    break;
                }
            }
            if (mCanOpen)
            {
                PlayerItem.ApplyGemOption(mEquipDevelop.CurSelectItem.ItemId, mEquipDevelop.CurSelectItem.ItemId, eGemOption.OpenSlot, mCurSelectSlotItemIndex + 1);
            }
        }
        CloseOpenSlotObj();
    }

    /// <summary>
    /// Fired when a gem operation starts. It stores the equipment being worked on, blocks taps and
    /// records the operation, which stays pending until ReleaseLock clears it.
    /// </summary>
    void GemOption(eGemOption type)
    {
        mCurEquipDevelopItem = mEquipDevelop.CurSelectItem;
        mCanClick = false;
        mCurGemOperate = type;
    }

    /// <summary>
    /// Gems count as the same kind when genre, detail type and particular match; level is ignored,
    /// and a null on either side gives false.
    /// </summary>
    bool IsSameGem(Item left, Item right)
    {
        if (left != null && right != null)
        {
            return left.index.nGenre == right.index.nGenre && left.index.nDetailType == right.index.nDetailType && left.index.nParticular == right.index.nParticular;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Shows the unlock cost panel for the selected slot; a slot with no cost is unlocked at once
    /// and the panel is never shown. The rows use the same have/need format as RefreshGoodsCount.
    /// </summary>
    void OpenSlot()
    {
        Item item = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
        var needItems = ItemSetting.GetEquipOpenSlotCost(item.index.nLevel, mCurSelectSlotItemIndex + 1);
        if (needItems.Count == 0)
        {
            OpenSlot(true);
            return;
        }
        mOpenSlotObj.SetActive(true);
        ClearGridChildren();


        for (int i = 0; i < needItems.Count; i++)
        {
            UIPropItem tempItem = UIPropItemMgr.Instance.GetPropItem(mEquipDevelop, mOpenSlotGrid.transform, Vector3.zero, "", "NGUI");
            tempItem.Init(needItems[i], 1, 0);

            int costCount = needItems[i].materialNum;
            int have = ItemManager.instance.GetItemNumInBag(needItems[i].itemIndex);
            tempItem.FastSetClickDefault(null);
            tempItem.mPropName.effectStyle = UILabel.Effect.None;
            tempItem.mPropName.text = string.Format("\n{0}\n{1}{2}[252525]/{3}[-]", tempItem.mPropName.text, costCount > have ? "[fd0000]" : "[00dd00]", have, costCount);
        }
        mOpenSlotGrid.Reposition();
    }
    /// <summary>
    /// Children are gathered into a list first, so the count and indexes read in the first loop are
    /// not affected by whatever Release does to the hierarchy.
    /// </summary>
    void ClearGridChildren()
    {
        List<UIPropItem> items = new List<UIPropItem>();
        for (int i = 0; i < mOpenSlotGrid.transform.childCount; i++)
        {
            items.Add(mOpenSlotGrid.transform.GetChild(i).GetComponent<UIPropItem>());
        }
        for (int i = 0; i < items.Count; i++)
        {
            UIPropItemMgr.Instance.Release(mEquipDevelop, items[i]);
        }
    }

    /// <summary>
    /// Hides the panel and then returns its rows to the pool the same way ClearGridChildren does.
    /// </summary>
    void CloseOpenSlotObj()
    {
        mOpenSlotObj.SetActive(false);
        List<UIPropItem> items = new List<UIPropItem>();
        for (int i = 0; i < mOpenSlotGrid.transform.childCount; i++)
        {
            items.Add(mOpenSlotGrid.transform.GetChild(i).GetComponent<UIPropItem>());
        }
        for (int i = 0; i < items.Count; i++)
        {
            UIPropItemMgr.Instance.Release(mEquipDevelop, items[i]);
        }
    }

    #region 快捷合成钻石
    //这部分代码计算的是需要合成的基础钻石数量  优先计算可以升级的宝石的数量
    private int GetBaseGemNeedCount(Item gemItem, bool isOnEquip)
    {
        // -1 means the gem cannot be upgraded or has no cost. DoUpgradeGem treats that like 0:
        // nothing needs buying.
        if (!UIGemTips.GemCanUpgrade(gemItem))
        {
            return -1;
        }
        //记录升级宝石所需的材料
        List<CommonMaterialData> mgrs = ItemSetting.GetGemUpgradeCost(gemItem.index);
        if (mgrs.Count == 0)
        {
            return -1;
        }
        ItemIndex rItemIndex = gemItem.index;
        //取升级宝石所需的第一个需求物
        int count = mgrs[0].materialNum;
        //如果镶嵌在装备上 数量--
        count = isOnEquip ? (count - 1) : count;
        //减去背包中已有的数量
        count -= ItemManager.instance.GetItemNumInBag(rItemIndex);
        //如果合成的宝石还是大于1 说明需要合成的更低级的宝石还有不足 则需要去合成低级宝石
        if (count > 0)//接下来是如果有下级宝石，则降宝石级别计算最基础的宝石
        {
            //反向找宝石等级
            for (int i = gemItem.index.nLevel - 1; i >= 1; i--)
            {
                //设置为合成的低级宝石
                rItemIndex.nLevel = i;
                mgrs = ItemSetting.GetGemUpgradeCost(rItemIndex);
                //能合成则退出
                if (mgrs.Count > 0)
                {
                    //储存背包里面有的则减掉
                    count = (mgrs[0].materialNum * count) - ItemManager.instance.GetItemNumInBag(rItemIndex);
                    if (count <= 0)//说明背包里有足够的材料合成更上级的宝石
                    {
                        break;
                    }
                }
            }
        }
        // A surplus in the bag turns the count negative, so it is raised to 0.
        if (count < 0)
        {
            count = 0;
        }
        return count;
    }
    //核心代码 请求从商店里面找到所需的宝石的物品价格
    private void RequestGemPriceFromIbShop(Item gemItem)
    {
        // Gems with nParticular above 6 are refused with a screen tip before any request.
        if (gemItem.index.nParticular > 6)
        {
            UIManager.Instance.PushScreenTip("您的神石不足，無法快捷合成");
            return;
        }
        mCanClick = false;
        int equipPos = 0;//宝石所在装备中的位置  无无装备则为0

        // The price request is sent only for a gem in a known slot, using the equipment position
        // and zero-based slot index. The reply arrives through "Key_GemQuickUpgradePrice".
        if (CurNeedUpgradeSlotIndex >= 0)
        {
            equipPos = ItemManager.GetEquipPos(CurNeedUpgradeItem.index.nDetailType);
            ProtocolFuns.QuickGemComposePrice(equipPos, CurNeedUpgradeSlotIndex);
        }
    }
    //从服务器请求商店里面宝石的价格
    private void OnGemQuickUpgradePrice(GemQuickUpgradePrice response)
    {
        Item gemItem = GetUpgradeGemItem();
        if (gemItem != null)
        {
            int price = -1;
            ItemIndex targetIndex = gemItem.index;
            if (response != null)
            {
                if (targetIndex.nGenre == response.nGenre && targetIndex.nDetailType == response.nDetail && targetIndex.nParticular == response.nParticular)
                {
                    price = response.nPrice;
                }
            }
            else
            {
                price = 0;
            }

            // A mismatched reply leaves price at -1, so no box is shown and mCanClick is not set
            // back to true.
            if (price >= 0)
            {
                int needCount = GetBaseGemNeedCount(gemItem, CurNeedUpgradeSlotIndex >= 0);//显示一下需要的钱
                targetIndex.nLevel = gemItem.index.nLevel + 1;

                Item resultItem = Item.CreateItem(targetIndex);
                CurNeedGemCount = needCount;
                CurNeedGemPrice = price;
                UIManager.Instance.ShowMessageBox(string.Format(StringsMgr.GetString("AgreeUpgradeGem"), ItemManager.GetColorStr(resultItem.info.szName,
                    resultItem.info.mPropQuality, false), (needCount * price), UIHelper.GetMoneyLableSprite(eRewardType.REWARD_Type_Lingyu)), "AgreeUpgradeGemEx", eBtnType.Both, "升級", "取消", "提 示");

                mCanClick = true;
            }
        }
    }
    [Obsolete("商會被刪了")]
    private void RequestBaseGemFromShop(Item gemItem)
    {
        mCanClick = false;
        ItemIndex itemIndex = gemItem.index;
        ITrading.TradingMarketItem item = ITrading.TradingMarket.FindItem(itemIndex.nGenre, itemIndex.nDetailType, itemIndex.nParticular, 1);
        if (item != null)
        {
            Mall.ChamberManager.Instance.RequestPriceList(item.id);
        }
    }
    [Obsolete("商會被刪了")]
    private void OnRequestShopDataBack(ChamberClient.PriceListResponse response)
    {
        Item gemItem = GetUpgradeGemItem();
        if (gemItem != null)
        {
            int price = -1;
            ItemIndex targetIndex = gemItem.index;
            if (response != null)
            {
                ITrading.TradingMarketItem item = ITrading.TradingMarket.FindItem(targetIndex.nGenre, targetIndex.nDetailType, targetIndex.nParticular, 1);
                for (int i = 0; i < response.PriceListCount; i++)
                {
                    ChamberClient.PriceListResponse.Types.PriceInfo pi = response.GetPriceList(i);
                    if (pi.CommodityId == item.id)
                    {
                        price = pi.Price;
                        break;
                    }
                }
            }
            else
            {
                price = 0;
            }

            if (price >= 0)
            {
                int needCount = GetBaseGemNeedCount(gemItem, CurNeedUpgradeSlotIndex >= 0);
                targetIndex.nLevel = gemItem.index.nLevel + 1;

                Item resultItem = Item.CreateItem(targetIndex);
                CurNeedGemCount = needCount;
                CurNeedGemPrice = price;
                UIManager.Instance.ShowMessageBox(string.Format(StringsMgr.GetString("AgreeUpgradeGem"), ItemManager.GetColorStr(resultItem.info.szName,
                    resultItem.info.mPropQuality, false), (needCount * price), UIHelper.GetMoneyLableSprite(eRewardType.REWARD_Type_Yinbi)), "AgreeUpgradeGemEx", eBtnType.Both, "升級", "取消", "提 示");

                mCanClick = true;
            }
        }
    }
    //最终判断代码 如果背包里面没有足够数量的宝石 则向商店请求宝石价格 ，有足够数量的则飘字提示
    //可升级宝石装备消耗
    private void DoUpgradeGem(Item item, int slotIndex = -1)
    {
        CurNeedUpgradeItem = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
        CurNeedUpgradeSlotIndex = slotIndex;

        Item gemItem = GetUpgradeGemItem();
        if (gemItem != null)
        {
            int limitLevel = ItemSetting.GetGemUpgradeLvlLimit(gemItem.index);
            if (CheckDiamondComposeLevel(limitLevel, gemItem))
            {
                return;
            }
            //计算合成一个高一级钻石还需要的宝石数量 负数则为钻石已经能升级 无需消耗宝石
            int count = GetBaseGemNeedCount(gemItem, CurNeedUpgradeSlotIndex >= 0);
            if (count > 0)
            {
                RequestGemPriceFromIbShop(gemItem);
            }
            else
            {
                if (UIGemTips.GemCanUpgradeAllLimit(gemItem, slotIndex >= 0))//钻石种类限制
                {
                    ProUpLevelBtn(CurNeedUpgradeItem, slotIndex);
                }
                else
                {
                    OnGemQuickUpgradePrice(null);
                }
            }
        }
    }
    //升级宝石中钱不足跳转横幅
    private void OnAgreeUpgradeGem(bool isOk)
    {
        if (isOk && CurNeedUpgradeItem != null)
        {
            int lack = CurNeedGemCount * CurNeedGemPrice - Player.me.GetMyECNum(eCurrencyType.EC_TYPE_LINGYU);
            if (lack <= 0)
            {
                int equipPos = 0;//宝石装备位置
                if (CurNeedUpgradeSlotIndex >= 0)
                {
                    equipPos = ItemManager.GetEquipPos(CurNeedUpgradeItem.index.nDetailType);
                    ProtocolFuns.QuickGemCompose(equipPos, CurNeedUpgradeSlotIndex, CurNeedGemCount, CurNeedGemPrice);
                }
            }
            else
            {
                UIManager.Instance.ShowDirectExchange(eCurrencyType.EC_TYPE_LINGYU, lack);
            }
        }
        ResetShopData();
    }

    /// <summary>
    /// Returns the gem in the recorded slot of an equipment, which is null for an empty or
    /// out-of-range slot. If the recorded item is itself a gem, it returns that item, and for any
    /// other item it returns null.
    /// </summary>
    private Item GetUpgradeGemItem()
    {
        Item gemItem = null;
        if (CurNeedUpgradeItem != null)
        {
            if (CurNeedUpgradeItem.IsEquip)
            {
                if (CurNeedUpgradeSlotIndex >= 0 && CurNeedUpgradeSlotIndex < CurNeedUpgradeItem.gemData.Length)
                {
                    gemItem = CurNeedUpgradeItem.gemData[CurNeedUpgradeSlotIndex].mGem;
                }
            }
            else if (CurNeedUpgradeItem.index.nGenre == (int)ITEM_GENRE.item_Gem)
            {
                gemItem = CurNeedUpgradeItem;
            }
        }
        return gemItem;
    }

    /// <summary>
    /// Returns every CurNeed field to its starting value, so GetUpgradeGemItem yields null until
    /// DoUpgradeGem runs again.
    /// </summary>
    private void ResetShopData()
    {
        CurNeedUpgradeItem = null;
        CurNeedUpgradeSlotIndex = -1;
        CurNeedGemCount = 0;
        CurNeedGemPrice = 0;
    }
    #endregion
}
