/*
 * Runs the quick-use bar, where each slot shows a table entry id kept in _mCurQuicklyIds and saved
 * in PlayerPrefs per slot and character name. Clicks arrive as object names and either use the
 * slot's item, open a picker of entries or slide the bar. Using an item sends the use request and
 * records it in _mCurUseData. The next count-sync or removal message for that bag item then sets
 * cooldowns on the slots and clears the record, and item add, sync and remove messages also reload
 * and refresh slot 0.
 */
using UnityEngine;
using System.Collections.Generic;

using static ItemSetting;

public class UIQuicklyUsing : MonoBehaviour
{
    /// <summary>
    /// Formatted with the slot index and the character name, so slot 0 for Hero gives
    /// QUICKLYIDKEY0_Hero.
    /// </summary>
    public const string QUICKLYIDKEY = "QUICKLYIDKEY{0}_{1}";

    /// <summary>
    /// Set to Medicine when slot 0's picker opens and to Item for other slots.
    /// </summary>
    public static UseQuicklyType useType;

    public enum UseQuicklyType
    {
        Medicine = 0,
        Item = 1,
    }

    /// <summary>
    /// Holds a pending use: the bag item id, the slot index and the table entry id, kept until its
    /// sync or removal message arrives.
    /// </summary>
    public class CurrentUseData
    {
        public uint itemId;
        public int itemInfoIndex;
        public int quicklyItemId;
    }

    public QuicklyItemInfo[] mQuicklyItems;
    public UIButtonPress[] mButtonPress;
    public UIQuickMedicineSel mAllQuciklyItemObj;
    public UISprite mArrowTrans;
    public TweenPosition mTweenPosition;

    private CurrentUseData _mCurUseData;
    private int _mCurSelectedIdx;
    private int[] _mCurQuicklyIds;

    void Awake()
    {
        // Only one slot id exists, so slot 0 is the only one tracked.
        _mCurQuicklyIds = new int[1];
    }

    void OnEnable()
    {
        // Without a player character, nothing loads and no listeners are added.
        if (Player.me == null || Player.me.GetNpc() == null) return;
        UpdateAllQuicklyItem();
        OnCloseAllQuicklyItemPage();
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", OnSyncItemCount);
        Messenger<uint>.AddListener("RemoveItem", OnRemoveItem);
        GameMessage<MSG_SelectItem>.msgHandlers += OnSelectMedicineItem;
    }

    void ShowInit()
    {
        // An empty slot 0 is filled with the first usable genre 17 entry, which is saved at once.
        // A saved non-zero id is kept even if none are in the bag.
        if (_mCurQuicklyIds[0] == 0)
        {
            QuicklyItem quickly = GetCanUseMedicine();
            if (quickly != null)
            {
                mQuicklyItems[0].Refresh(quickly);
                _mCurQuicklyIds[0] = quickly.id;
                SaveQuicklyId(0, quickly.id);
            }
        }
    }

    void OnSelectMedicineItem(MSG_SelectItem param)
    {
        UIQuickMedicineItem item = param.sender as UIQuickMedicineItem;
        if (item != null)
        {
            OnSelectItem(param.selectIdx);
        }
    }

    void OnDisable()
    {
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", OnSyncItemCount);
        Messenger<uint>.RemoveListener("RemoveItem", OnRemoveItem);
        GameMessage<MSG_SelectItem>.msgHandlers -= OnSelectMedicineItem;
    }

    public void OnClickMedicine(string objName)
    {
        // Names are split on '_', so use_0 uses slot 0, while showAll, showOne and close need no
        // suffix.
        var strs = objName.Split('_');
        switch (strs[0])
        {
            case "use":
                {
                    OnUseItem(int.Parse(strs[1]));
                }
                break;
            case "showAll":
                {
                    ShowAll();
                }
                break;
            case "showOne":
                {
                    ShowOne();
                }
                break;
            case "close":
                {
                    OnCloseAllQuicklyItemPage();
                }
                break;
        }
    }

    void OnAddItem(uint id, byte way)
    {
        UpdateAllQuicklyItem();
    }

    void OnSyncItemCount(uint id, ushort num)
    {
        if (_mCurUseData != null)
        {
            // Only the sync for the used item sets cooldowns. The slot holding the used entry gets
            // that item's own cooldown, converted by ServerToUnityTime, and other slots get the
            // entry's commomCD.
            if (id == _mCurUseData.itemId)
            {
                QuicklyItem itemInfo = TabItemMgr<QuicklyItem>.Get(_mCurUseData.quicklyItemId);
                if (itemInfo != null)
                {
                    for (int i = 0; i < _mCurQuicklyIds.Length; i++)
                    {
                        int idx = _mCurQuicklyIds[i];
                        if (idx == _mCurUseData.quicklyItemId)
                        {
                            Item item = ItemSetting.CreateItem(itemInfo.itemIndex);
                            float time = GameUtils.ServerToUnityTime(item.GetCDTime());
                            mQuicklyItems[i].SetCDTime(time);
                            mQuicklyItems[i].Refresh(itemInfo);
                        }
                        else
                        {
                            mQuicklyItems[i].SetCDTime(itemInfo.commomCD);
                        }
                    }
                }
            }
        }
        // Every sync message ends with a full refresh and clears the pending use, even when it is
        // for another item.
        UpdateAllQuicklyItem();
        _mCurUseData = null;
    }

    void OnRemoveItem(uint id)
    {
        // The reload runs first, so slot 0 already shows as empty if its entry has none left.
        UpdateAllQuicklyItem();
        if (_mCurUseData != null && id == _mCurUseData.itemId)
        {
            QuicklyItem itemInfo = TabItemMgr<QuicklyItem>.Get(_mCurUseData.quicklyItemId);
            if (itemInfo != null)
            {
                for (int i = 0; i < _mCurQuicklyIds.Length; i++)
                {
                    if (i != _mCurUseData.itemInfoIndex)
                    {
                        mQuicklyItems[i].SetCDTime(itemInfo.commomCD);
                    }
                }
                // When slot 0 was used, it switches to the next usable entry, saves it and shows
                // that item's own cooldown. If there is no such entry, Refresh(null) shows the
                // empty state.
                if (_mCurUseData.itemInfoIndex == 0)
                {
                    QuicklyItem quickly = GetCanUseMedicine();
                    mQuicklyItems[0].Refresh(quickly);
                    if (quickly != null)
                    {
                        _mCurQuicklyIds[0] = quickly.id;
                        SaveQuicklyId(0, quickly.id);
                        Item item = Item.CreateItem(quickly.itemIndex);
                        if (item != null)
                        {
                            mQuicklyItems[0].SetCDTime(GameUtils.ServerToUnityTime(item.GetCDTime()));
                        }
                    }
                }
            }
        }
        _mCurUseData = null;
    }

    public void ShowAllQuicklyItem(GameObject obj)
    {
        // A name such as x_1 opens the picker for slot 1.
        int idx = int.Parse(obj.name.Split('_')[1]);
        ShowAllQuicklyItemByIndex(idx);
    }

    void ShowAllQuicklyItemByIndex(int idx)
    {
        // Reopening the slot whose picker is already visible does nothing.
        if (_mCurSelectedIdx != idx || !mAllQuciklyItemObj.gameObject.activeSelf)
        {
            List<QuicklyItem> allItems = new List<QuicklyItem>();
            List<QuicklyItem> selectItems = new List<QuicklyItem>();

            _mCurSelectedIdx = idx;
            List<int> all = TabItemMgr<QuicklyItem>.GetKeys();
            for (int i = 0; i < all.Count; i++)
            {
                var item = TabItemMgr<QuicklyItem>.Get(all[i]);
                if (item != null)
                {
                    // Slot 0 lists only entries with genre 17, and other slots list the rest.
                    if (_mCurSelectedIdx == 0)
                    {
                        if (item.itemIndex.nGenre == 17)
                        {
                            allItems.Add(item);
                        }
                    }
                    else if (item.itemIndex.nGenre != 17)
                    {
                        allItems.Add(item);
                    }
                }
            }
            if (_mCurSelectedIdx == 0)
            {
                useType = UseQuicklyType.Medicine;
                //消耗品
                QuicklyItem data = TabItemMgr<QuicklyItem>.Get(_mCurQuicklyIds[0]);
                if (data != null)
                {
                    selectItems.Add(data);
                }
            }
            else
            {
                useType = UseQuicklyType.Item;
                // Slots past the end of the array get no preselected entry.
                if (idx < _mCurQuicklyIds.Length)
                {
                    QuicklyItem data = TabItemMgr<QuicklyItem>.Get(_mCurQuicklyIds[idx]);
                    if (data != null)
                    {
                        selectItems.Add(data);
                    }
                }
            }
            if (allItems.Count > 0)
            {
                mQuicklyItems[_mCurSelectedIdx].mItemInfo.mExtObj.SetActive(true);
                mAllQuciklyItemObj.Open(allItems, selectItems);
            }
            else
            {
                // With nothing to list, the picker stays closed and a screen tip is shown.
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIQUICKLY_DONTHAVEITEM"));
            }
        }
    }

    void ShowOne()
    {
        mTweenPosition.from = new Vector3(-175,0,0);
        mTweenPosition.to = new Vector3(20,0,0);
        // Restarting from the beginning makes each call run the full slide: -175 to 20 here, and
        // 20 to -175 in ShowAll.
        mTweenPosition.ResetToBeginning();
        mTweenPosition.PlayForward();
        mArrowTrans.flip = UIBasicSprite.Flip.Nothing;
        // Renaming the arrow to the opposite command lets the same object alternate between
        // ShowAll and ShowOne when its name reaches OnClickMedicine.
        mArrowTrans.name = "showAll";
    }

    void ShowAll()
    {
        mTweenPosition.from = new Vector3(20, 0, 0);
        mTweenPosition.to = new Vector3( -175,0,0);
        mTweenPosition.ResetToBeginning();
        mTweenPosition.PlayForward();
        mArrowTrans.flip = UIBasicSprite.Flip.Horizontally;
        mArrowTrans.name = "showOne";
    }

    /// <summary>
    /// id is the table entry id sent by a picker row, not a list position.
    /// </summary>
    void OnSelectItem(int id)
    {
        QuicklyItem itemInfo = TabItemMgr<QuicklyItem>.Get(id);
        if (itemInfo != null)
        {
            QuicklyItem itemData = TabItemMgr<QuicklyItem>.Get(id);
            if (itemData != null)
            {
                // If none are in the bag itemData turns null and no item is made.
                itemData = (ItemManager.instance.GetItemNumInBag(itemData.itemIndex) > 0 ? itemData : null);
                Item item = itemData != null ? ItemSetting.CreateItem(itemData.itemIndex) : null;
                if (item != null)
                {
                    if (item.CurCDTime <= 0)
                    {
                        // An item with no remaining cooldown calls EndCurUpdate on the slot before
                        // the slot switches entries.
                        mQuicklyItems[_mCurSelectedIdx].EndCurUpdate();
                    }
                }
            }

            _mCurQuicklyIds[_mCurSelectedIdx] = id;
            UpdateQuicklyItem(_mCurSelectedIdx);
            SaveQuicklyId(_mCurSelectedIdx, id);
        }
    }

    void OnUseItem(int index)
    {
        // Acts only when the slot's isCooldown flag is true; an empty slot opens its picker
        // instead.
        if (mQuicklyItems[index].isCooldown)
        {
            QuicklyItem itemData = TabItemMgr<QuicklyItem>.Get(_mCurQuicklyIds[index]);
            if (itemData != null)
            {
                // Looks the item up with the bind-check flag true first and falls back to false.
                Item item = ItemManager.instance.GetItemByIndexAndCheckBind(itemData.itemIndex, true);
                if (item == null)
                {
                    item = ItemManager.instance.GetItemByIndexAndCheckBind(itemData.itemIndex, false);
                }
                if (item != null)
                {
                    ItemPos pos = PlayerItem.GetItemPos(item.id);
                    // An empty cell at the item's position aborts without sending anything or
                    // closing the picker.
                    if (PlayerItem.GetRoom(pos.room).GetCell((ushort)pos.x, (ushort)pos.y) == 0)
                    {
                        return;
                    }
                    // Uses one item on the player's character, then records the pending use that
                    // the sync and removal handlers consume.
                    ProtocolFuns.UseItem(pos, Player.me.GetNpc().id, 1);
                    _mCurUseData = new CurrentUseData();
                    _mCurUseData.itemId = item.id;
                    _mCurUseData.itemInfoIndex = index;
                    _mCurUseData.quicklyItemId = itemData.id;
                }
                OnCloseAllQuicklyItemPage();
            }
            else
            {
                ShowAllQuicklyItemByIndex(index);
            }
        }
    }

    void OnCloseAllQuicklyItemPage()
    {
        mAllQuciklyItemObj.Close();
        // Uses _mCurSelectedIdx, so the marker cleared is on the slot whose picker was opened
        // last.
        mQuicklyItems[_mCurSelectedIdx].mItemInfo.mExtObj.SetActive(false);
    }

    void UpdateAllQuicklyItem()
    {
        // Requires Player.me and its character; a missing key loads 0, which means an empty slot.
        _mCurQuicklyIds[0] = PlayerPrefs.GetInt(string.Format(QUICKLYIDKEY, 0, Player.me.GetNpc().name), 0);
        ShowInit();
        UpdateQuicklyItem(0);
    }

    void UpdateQuicklyItem(int itemInfoIndex)
    {
        QuicklyItem quickly = TabItemMgr<QuicklyItem>.Get(_mCurQuicklyIds[itemInfoIndex]);
        if (quickly != null)
        {
            // An entry with none in the bag is treated as empty: the slot shows its empty state
            // and the id becomes 0 in memory only. The saved id therefore returns on the next
            // reload, for example when items are added.
            quickly = (ItemManager.instance.GetItemNumInBag(quickly.itemIndex) > 0 ? quickly : null);
        }
        mQuicklyItems[itemInfoIndex].Refresh(quickly);
        if (quickly != null)
        {
            _mCurQuicklyIds[itemInfoIndex] = quickly.id;
        }
        else
        {
            _mCurQuicklyIds[itemInfoIndex] = 0;
        }
    }

    QuicklyItem GetCanUseMedicine()
    {
        // Returns the first entry, in key order, that has genre 17, at least one item in the bag
        // and a required level no higher than the player's.
        List<int> medicines = TabItemMgr<QuicklyItem>.GetKeys();
        for (int i = 0; i < medicines.Count; i++)
        {
            int id = medicines[i];
            var quicklyItemData = TabItemMgr<QuicklyItem>.Get(id);
            if (quicklyItemData != null)
            {
                if (quicklyItemData.itemIndex.nGenre == 17)
                {
                    if (ItemManager.instance.GetItemNumInBag(quicklyItemData.itemIndex) > 0)
                    {
                        Item item = ItemManager.instance.GetItemByIndex(quicklyItemData.itemIndex, ITEM_ROOM.MAINBAG);
                        BASICPROP_OTHER _info = item.info as BASICPROP_OTHER;
                        if (_info.nReqLevel <= Player.me.GetLevel())
                        {
                            return quicklyItemData;
                        }
                    }
                }
            }
        }
        return null;
    }

    void SaveQuicklyId(int idx, int id)
    {
        PlayerPrefs.SetInt(string.Format(QUICKLYIDKEY, idx, Player.me.GetNpc().name), id);
        // Save writes the preference to storage immediately rather than waiting for the
        // application to exit.
        PlayerPrefs.Save();
    }
}
