/*
 * Runs the auto-medicine panel. On enable it sets the HP slider and the on/off switch from
 * AutoMedicine, builds one grid row per AutoMedicineData entry by cloning the first grid child,
 * and fills each row with the item's bag count, required level and selection toggle.
 * mAutoMedicineItem shows the medicine currently chosen. Clicks arrive in OnClickEvent and are
 * dispatched by object name, and the choices are stored through AutoMedicine. Bag counts are
 * refreshed on the item messages registered in Awake, and cooldown overlays are refreshed every
 * FixedUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINewAutoMedicine : MonoBehaviour {

    public UIGrid mGrid;
    public UIDragScrollView mScrollView;
    public GameObject mAutoMedicineItem;
    public UIButton mAutoMedicineButtom;
    public UISlider mHpNumUISlider;
    public UIBase mBase;

    /// <summary>
    /// Holds the row items in row order, followed by the selected item. OnClickEvent indexes it
    /// with the number in an "item_N" name.
    /// </summary>
    List<Item> mNearesItemList = new List<Item>();

    /// <summary>
    /// Holds the last id accepted in OnClickEvent. As an int field it starts at 0, so a rejected
    /// pick before any accepted one falls back to row 0.
    /// </summary>
    int mLastAutoMedicineid;

    #region Messenger

    private void Start()
    {
    }

    private void OnEnable()
    {
        InitAutoMedicineButton();
    }

    public void InitAutoMedicineButton()
    {
        // The setting is stored as a percentage. For example, 60 gives a slider value of 0.6.
        mHpNumUISlider.value = AutoMedicine.GetMedicineNum() / 100f;
        // The list is emptied on each enable because both fill loops below append to it.
        mNearesItemList.Clear();
        int i = 0;

        // Children 0 and 3 of the button are the switch knob and the fill. Their start pose is set
        // directly before the tween plays: off places the knob at x = 40 with fill width 114 and
        // plays in reverse; on places the knob at x = -40 with width 0 and plays forward.
        Transform switchKnob = mAutoMedicineButtom.transform.GetChild(0);
        Transform switchFill = mAutoMedicineButtom.transform.GetChild(3);
        if (switchKnob == null || switchFill == null) return;

        if (!AutoMedicine.GetAutoMedicine())
        {
            switchKnob.transform.localPosition = new Vector3(40, 0);
            switchKnob.GetComponent<TweenPosition>().PlayReverse();
            switchFill.GetComponent<UISprite>().width = 114;
            switchFill.GetComponent<TweenWidth>().PlayReverse();
        }
        else
        {
            switchKnob.transform.localPosition = new Vector3(-40, 0);
            switchKnob.GetComponent<TweenPosition>().PlayForward();
            switchFill.GetComponent<UISprite>().width = 0;
            switchFill.GetComponent<TweenWidth>().PlayForward();
        }

        // The grid is built only while it still holds just the template row. The template gets its
        // prop item first, so every clone made from it carries one, and later loops read that prop
        // item from each row's child 6.
        if (mGrid.transform.childCount <= 1)
        {
            for (i = 0; i < AutoMedicineDataMgr.AutoMedicineDataLen(); i++)
            {
                GameObject obj = null;
                if (i == 0)
                {
                    obj = mGrid.transform.GetChild(0).gameObject;
                    UIPropItem item = UIPropItemMgr.Instance.GetPropItem(mBase, obj.transform, Vector3.zero, "");
                    item.FastSetClickDefault();
                }
                else
                {
                    obj = GameObject.Instantiate(mGrid.transform.GetChild(0).gameObject);
                    obj.transform.parent = mGrid.transform;
                }

                obj.name = string.Format("itemobj_{0}", i);
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                mGrid.Reposition();
            }
        }

        // The selected-item slot gets its prop item only once. Its name uses i + 1, where i is the
        // data length after a first build, or 0 when the grid already existed.
        if (mAutoMedicineItem.transform.childCount == 0)
        {
            UIPropItem item = UIPropItemMgr.Instance.GetPropItem(mBase, mAutoMedicineItem.transform, Vector3.zero, "");
            item.FastSetClickDefault();
            mAutoMedicineItem.name = string.Format("itemobj_{0}", i + 1);
        }

        for (int j = 0; j < AutoMedicineDataMgr.AutoMedicineDataLen(); j++)
        {
            // The row child layout is: 1 for the level label, 2 for the toggle, 3 for the intro
            // text, 5 for the marker shown when the level is too low, and 6 for the prop item. The
            // toggle's drag target is the scroll view, so dragging on it scrolls the list.
            Transform sigleTran = mGrid.GetChild(j);
            Transform child = sigleTran.GetChild(1);
            Transform toggleTran = sigleTran.GetChild(2);
            toggleTran.GetComponent<UIButton>().dragTarget = mScrollView.gameObject;
            GameObject itemobj = sigleTran.GetChild(6).gameObject;
            Transform child3 = itemobj.transform.GetChild(4);
            Vector3 localpos = itemobj.transform.localPosition;
            localpos.x = -68;
            localpos.y = -28;
            itemobj.transform.localPosition = localpos;
            // The "item_j" name lets OnClickEvent find this row's item at index j of
            // mNearesItemList.
            itemobj.name = string.Format("item_{0}", j);
            UIPropItem item = itemobj.transform.GetComponent<UIPropItem>();
            ItemIndex mItemIndex = new ItemIndex();
            AutoMedicineData data = AutoMedicineDataMgr.Get(j);
            // Missing data returns from the whole method, which skips the remaining rows and the
            // selected slot.
            if (data == null) return;
            mItemIndex.nGenre = data.nGenre;
            mItemIndex.nDetailType = data.nDetailType;
            mItemIndex.nParticular = data.nParticular;
            mItemIndex.nLevel = data.nLevel;
            Item mItem = ItemSetting.CreateItem(mItemIndex);
            mItem.count = (ushort)ItemManager.instance.GetItemNumInBag(mItemIndex);
            mNearesItemList.Add(mItem);

            sigleTran.GetChild(3).GetComponent<UILabel>().text = mItem.info.szIntro;
            // Items of Normal quality are shown with the black quality instead.
            if (mItem.info.mPropQuality == PropQuality.Normal) mItem.info.mPropQuality = PropQuality.black;
            item.Init(mItem, 0, 3);
            item.FastSetClickDefault();

            child3.transform.localPosition = new Vector3(108, 15);
            child3.GetChild(1).GetComponent<UILabel>().fontSize = 22;
            child3.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
            ItemSetting.BASICPROP_OTHER prop = mItem.info as ItemSetting.BASICPROP_OTHER;
            // The required-level text is wrapped in NGUI colour tags: green when the player's
            // level meets it, red when it does not. Row child 5 is shown only in the red case.
            if (prop != null && prop.nReqLevel >= 0)
            {
                child.gameObject.SetActive(true);
                child.GetComponent<UILabel>().text = string.Format("{0}需要等級:{1}[-]", Player.me.GetNpc().level >= prop.nReqLevel ? "[53a106]" : "[ff0000]", prop.nReqLevel);
                if (Player.me.GetNpc().level >= prop.nReqLevel)
                {
                    sigleTran.GetChild(5).gameObject.SetActive(false);
                }
                else
                {
                    sigleTran.GetChild(5).gameObject.SetActive(true);
                }
            }
            else
            {
                child.gameObject.SetActive(false);
            }

            // Only the row whose index equals the stored medicine id is checked. The toggle is
            // then named "UIToggle_j" so OnClickEvent can read the row index from it.
            if (j == AutoMedicine.GetMedicineId())
            {
                toggleTran.GetComponent<UIToggle>().value = true;
            }
            else
            {
                toggleTran.GetComponent<UIToggle>().value = false;
            }
            toggleTran.name = string.Format("UIToggle_{0}", j);
            // The collider keeps its x and y size, and its depth is set to 5.
            localpos = toggleTran.GetComponent<BoxCollider>().size;
            localpos.z = 5;
            toggleTran.GetComponent<BoxCollider>().size = localpos;
        }

        // The selected slot is filled from the stored id and named "item_id". A tip lookup
        // therefore reads mNearesItemList[id], which is the row item with the same data. The count
        // label sits at (120, 12) here, not at (108, 15) as in the rows.
        if (mAutoMedicineItem.transform.childCount == 1)
        {
            GameObject obj = mAutoMedicineItem.transform.GetChild(0).gameObject;
            Transform child3 = obj.transform.GetChild(4);
            int id = AutoMedicine.GetMedicineId();
            obj.name = string.Format("item_{0}", id);
            UIPropItem item = obj.transform.GetComponent<UIPropItem>();
            ItemIndex mItemIndex = new ItemIndex();
            AutoMedicineData data = AutoMedicineDataMgr.Get(id);
            if (data == null) return;
            mItemIndex.nGenre = data.nGenre;
            mItemIndex.nDetailType = data.nDetailType;
            mItemIndex.nParticular = data.nParticular;
            mItemIndex.nLevel = data.nLevel;
            Item mItem = ItemSetting.CreateItem(mItemIndex);
            mItem.count = (ushort)ItemManager.instance.GetItemNumInBag(mItemIndex);
            mNearesItemList.Add(mItem);

            string name = mItem.info.szIntro;
            if (mItem.info.mPropQuality == PropQuality.Normal) mItem.info.mPropQuality = PropQuality.black;
            item.Init(mItem, 0, 3);
            item.FastSetClickDefault();

            child3.GetChild(1).GetComponent<UILabel>().fontSize = 22;
            child3.GetChild(1).GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
            child3.transform.localPosition = new Vector3(120, 12);
        }
    }

    private void Awake()
    {
        // Listeners are added in Awake and removed in OnDestroy, so counts also refresh while the
        // panel is disabled.
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
    }

    private void OnDestroy()
    {
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
    }

    /// <summary>
    /// Both handlers ignore their arguments and recount every row.
    /// </summary>
    private void OnAddItem(uint itemId, byte way)
    {
        RefreshGoodsCount();
    }

    private void ItemCount(uint id, ushort count)
    {
        RefreshGoodsCount();
    }

    /// <summary>
    /// Writes the current bag count into each row's number label and into the selected slot's
    /// label. Missing data for a row returns early, so the selected slot is also skipped.
    /// </summary>
    private void RefreshGoodsCount()
    {
        for (int i = 0; i < AutoMedicineDataMgr.AutoMedicineDataLen(); i++)
        {
            Transform child = mGrid.GetChild(i);
            GameObject obj = child.GetChild(6).gameObject;
            UIPropItem item = obj.transform.GetComponent<UIPropItem>();
            ItemIndex mItemIndex = new ItemIndex();
            AutoMedicineData data = AutoMedicineDataMgr.Get(i);
            if (data == null) return;
            mItemIndex.nGenre = data.nGenre;
            mItemIndex.nDetailType = data.nDetailType;
            mItemIndex.nParticular = data.nParticular;
            mItemIndex.nLevel = data.nLevel;
            Item mItem = ItemSetting.CreateItem(mItemIndex);
            int count = ItemManager.instance.GetItemNumInBag(mItemIndex);
            if (item.mNumLabel != null)
                item.mNumLabel.text = count.ToString();
        }

        if (mAutoMedicineItem.transform.childCount == 1)
        {
            GameObject obj = mAutoMedicineItem.transform.GetChild(0).gameObject;
            int id = AutoMedicine.GetMedicineId();
            UIPropItem item = obj.transform.GetComponent<UIPropItem>();
            ItemIndex mItemIndex = new ItemIndex();
            AutoMedicineData data = AutoMedicineDataMgr.Get(id);
            if (data == null) return;
            mItemIndex.nGenre = data.nGenre;
            mItemIndex.nDetailType = data.nDetailType;
            mItemIndex.nParticular = data.nParticular;
            mItemIndex.nLevel = data.nLevel;
            int count = ItemManager.instance.GetItemNumInBag(mItemIndex);
            if (item.mNumLabel != null)
                item.mNumLabel.text = count.ToString();
        }
    }

    /// <summary>
    /// Dispatches on the clicked object's name. For example, "item_3" shows tips for
    /// mNearesItemList[3], "UIToggle_2" selects row 2, and "Slider" stores the HP threshold.
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        string[] name = obj.name.Split('_');
        if (name.Length == 2 && name[0].Equals("item"))
        {
            UIManager.Instance.ShowTips(mNearesItemList[int.Parse(name[1])]);
        }
        else if (name.Length == 2 && name[0].Equals("UIToggle"))
        {
            int id = int.Parse(name[1]);
            ItemIndex mItemIndex = new ItemIndex();
            AutoMedicineData data = AutoMedicineDataMgr.Get(id);
            if (data == null) return;
            mItemIndex.nGenre = data.nGenre;
            mItemIndex.nDetailType = data.nDetailType;
            mItemIndex.nParticular = data.nParticular;
            mItemIndex.nLevel = data.nLevel;
            Item mItem = ItemSetting.CreateItem(mItemIndex);
            if (mItem == null) return;
            ItemSetting.BASICPROP_OTHER prop = mItem.info as ItemSetting.BASICPROP_OTHER;
            // When the player's level is below the item's requirement, the toggles are reset to
            // mLastAutoMedicineid and nothing is saved. The return also skips the broadcast at the
            // end.
            if (prop != null && prop.nReqLevel >= 0 && Player.me.GetNpc().level < prop.nReqLevel)
            {
                id = mLastAutoMedicineid;
                for (int i = 0; i < AutoMedicineDataMgr.AutoMedicineDataLen(); i++)
                {
                    UIToggle tog = mGrid.GetChild(i).GetChild(2).GetComponent<UIToggle>();
                    if (i == id)
                    {
                        tog.value = true;
                    }
                    else
                    {
                        tog.value = false;
                    }
                }
                return;
            }

            // The toggles are kept exclusive, so only row id stays checked.
            for (int i = 0; i < AutoMedicineDataMgr.AutoMedicineDataLen(); i++)
            {
                UIToggle tog = mGrid.GetChild(i).GetChild(2).GetComponent<UIToggle>();
                if (i == id)
                {
                    tog.value = true;
                }
                else
                {
                    tog.value = false;
                }
            }

            if (mAutoMedicineItem.transform.childCount == 1)
            {
                GameObject itemobj = mAutoMedicineItem.transform.GetChild(0).gameObject;
                // The selected slot is renamed and re-initialized with the chosen item and its
                // fresh bag count.
                itemobj.name = string.Format("item_{0}", id);
                UIPropItem item = itemobj.transform.GetComponent<UIPropItem>();
                mItem.count = (ushort)ItemManager.instance.GetItemNumInBag(mItemIndex);
                item.Init(mItem, 0, 3);
                item.FastSetClickDefault();
                itemobj.transform.GetChild(4).transform.localPosition = new Vector3(120, 12);
            }
            mLastAutoMedicineid = id;
            AutoMedicine.SetMedicineId(id);
            AutoMedicine.SaveAutoMedicine();
        }
        else if (name.Length == 1 && name[0].Equals("Slider"))
        {
            // The slider value 0–1 is converted to a truncated percentage. For example, 0.657
            // gives 65.
            int value = (int)(obj.GetComponent<UISlider>().value * 100);
            AutoMedicine.SetMedicineNum(value);
            AutoMedicine.SaveAutoMedicine();
        }
        // Sends true when AutoMedicine.GetAutoMedicineNum() is at or below the reminder count.
        // This runs for every click that did not return early, including names that match no
        // branch.
        Messenger<bool>.Broadcast("Key_CheckAutoMedicineCount", AutoMedicine.GetAutoMedicineNum() <= Singleton<FastReminderMgr>.Instance.mFastReminderInfo.mAutoMedinceCount);
    }

    public void OnClickAutoMedicineBtnSave(GameObject obj)
    {
        TweenPosition switchKnob = mAutoMedicineButtom.transform.GetChild(0).GetComponent<TweenPosition>();
        TweenWidth switchFill = mAutoMedicineButtom.transform.GetChild(3).GetComponent<TweenWidth>();
        if (switchKnob == null || switchFill == null) return;

        // The branch follows the state from before SetAutoMedicine is called. From off, it sends
        // the count check and plays the tweens forward, toward the pose InitAutoMedicineButton
        // uses for on. From on, it sends false and plays them in reverse.
        if (!AutoMedicine.GetAutoMedicine())
        {
            Messenger<bool>.Broadcast("Key_CheckAutoMedicineCount", AutoMedicine.GetAutoMedicineNum() <= Singleton<FastReminderMgr>.Instance.mFastReminderInfo.mAutoMedinceCount);
            switchKnob.PlayForward();
            switchFill.PlayForward();
        }
        else
        {
            Messenger<bool>.Broadcast("Key_CheckAutoMedicineCount", false);
            switchKnob.PlayReverse();
            switchFill.PlayReverse();
        }
        AutoMedicine.SetAutoMedicine();
        AutoMedicine.SaveAutoMedicine();
    }

    void FixedUpdate()
    {
        // Cooldowns update each fixed step only after the grid has been built.
        if (this.gameObject.active && mGrid.transform.childCount > 1)
        {
            UpDataAutoMedicineItemNum();
        }
    }

    public void UpDataAutoMedicineItemNum()
    {
        // Only items held in the main bag count here. A missing item hides the cooldown overlay
        // and shows 0. An item with timeOutType 1 and time left shows a fill of CurCDTime /
        // TotalCDTime, along with its bag count.
        for (int i = 0; i < AutoMedicineDataMgr.AutoMedicineDataLen(); i++)
        {
            GameObject itemobj = mGrid.transform.GetChild(i).GetChild(6).gameObject;
            UIPropItem item = itemobj.transform.GetComponent<UIPropItem>();
            ItemIndex mItemIndex = new ItemIndex();
            AutoMedicineData data = AutoMedicineDataMgr.Get(i);
            if (data == null) return;
            mItemIndex.nGenre = data.nGenre;
            mItemIndex.nDetailType = data.nDetailType;
            mItemIndex.nParticular = data.nParticular;
            mItemIndex.nLevel = data.nLevel;
            Item mItem = ItemManager.instance.GetItemByIndex(mItemIndex, ITEM_ROOM.MAINBAG);
            if (mItem == null)
            {
                item.mCDSpr.gameObject.SetActive(false);
                item.mNumLabel.text = "0";
                continue;
            }
            ItemSetting.BASICPROP_OTHER prop = mItem.info as ItemSetting.BASICPROP_OTHER;
            if (prop != null)
            {
                if (mItem.timeOutType == 1 && mItem.CurCDTime > 0)
                {
                    item.mCDSpr.gameObject.SetActive(true);
                    item.mCDSpr.fillAmount = mItem.CurCDTime / mItem.TotalCDTime;
                    item.mNumLabel.text = ItemManager.instance.GetItemNumInBag(mItemIndex).ToString();
                }
            }
        }

        if (mAutoMedicineItem.transform.childCount == 1)
        {
            GameObject itemobj = mAutoMedicineItem.transform.GetChild(0).gameObject;
            int id = AutoMedicine.GetMedicineId();
            UIPropItem item = itemobj.transform.GetComponent<UIPropItem>();
            ItemIndex mItemIndex = new ItemIndex();
            AutoMedicineData data = AutoMedicineDataMgr.Get(id);
            if (data == null) return;
            mItemIndex.nGenre = data.nGenre;
            mItemIndex.nDetailType = data.nDetailType;
            mItemIndex.nParticular = data.nParticular;
            mItemIndex.nLevel = data.nLevel;
            Item mItem = ItemManager.instance.GetItemByIndex(mItemIndex, ITEM_ROOM.MAINBAG);
            if (mItem == null)
            {
                item.mCDSpr.gameObject.SetActive(false);
                item.mNumLabel.text = "0";
                // Returning here ends the method, because the selected slot is its last step.
                return;
            }
            ItemSetting.BASICPROP_OTHER prop = mItem.info as ItemSetting.BASICPROP_OTHER;
            if (prop != null)
            {
                if (mItem.timeOutType == 1 && mItem.CurCDTime > 0)
                {
                    item.mCDSpr.gameObject.SetActive(true);
                    item.mCDSpr.fillAmount = mItem.CurCDTime / mItem.TotalCDTime;
                    item.mNumLabel.text = ItemManager.instance.GetItemNumInBag(mItemIndex).ToString();
                }
            }
        }
    }
    #endregion
}
