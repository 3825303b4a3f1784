/*
 * Drives the normal gem synthesis panel: it collects main-bag gems below level 9, sorted by level,
 * feeds them to a ScrollViewExtension through the UpdateItem callback, and shows the selected
 * gem's material cost and its next-level preview. OnEnable subscribes UpdateItem and calls Init,
 * and OnDisable unsubscribes. Toggles switch between this panel and the fast synthesis panel.
 * OnConfirmClick checks the selection, bag space and item material counts before sending the
 * upgrade through PlayerItem. UpdateItems rebuilds the list while trying to keep a gem with the
 * current index selected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class UIGemSynthesis : MonoBehaviour {
    /// <summary>
    /// Gems at this level or higher are left out by GetAllGemFromBag, so they never become
    /// synthesis sources.
    /// </summary>
    const int MAX_GEM_LIMIT_LEVEL = 9;
    public UIGemCommonUI GemCommonUI;
    public GemFastSynthesis FastSynthesis;
    public UIEquipDevelop EquipDevelop;
    public UIPropItem mNextGemPropItem;
    public GameObject TargetContainer;
    public GameObject GemTemplateGO;
    public GameObject NormalGO;
    public GameObject BuyGemCostGO;
    public UIGrid GemContainer;
    public UILabel TitleName;
    public UILabel ReminderInfo;
    public UILabel NoGemRemind;
    public UISprite TitleSprite;
    public UISprite ButtonSprite;
    public UITable TitleNameTable;
    public UIGemChooseTips GemChooseTip;
    public GemMaterial Material;
    public ScrollViewExtension ScrollExtension;
    public UIScrollView ScrollView;
    public UIToggle[] AllToggles;
    List<Item> mAllGems = new List<Item>();
    Item mCurGem;
    Item mNextGem;
    int mGemMaxLevel;
    public int mCurSelectIndex;
    /// <summary>
    /// Static and set in Awake from the first cost entry of the first gem in GemManager's show
    /// list, not from the currently selected gem.
    /// </summary>
    public static int NextGemNeedGemCount;

    void Awake() {
        // Throws if mGemShowDataList or its cost list is empty.
        NextGemNeedGemCount = ItemSetting.GetGemUpgradeCost(GemManager.Instance.mGemShowDataList[0].Index)[0].materialNum;
    }
    void OnEnable() {
        // Subscribed before Init so the row refresh raised by the scroll setup reaches UpdateItem;
        // removed in OnDisable so repeated enables do not stack handlers.
        ScrollExtension.onUpdateItem += UpdateItem;
        SetShowPanel(true);
        Init();
    }

    /// <summary>
    /// Only the toggle at rIndex ends up on; an out-of-range rIndex leaves every toggle off.
    /// </summary>
    public void SetDefaultToggle(int rIndex) {
        for (int i = 0; i < AllToggles.Length; i++) {
            AllToggles[i].Set(false);
        }
        for (int i = 0; i < AllToggles.Length; i++) {
            if (rIndex == i) {
                AllToggles[i].Set(true);
            } else {
                AllToggles[i].Set(false);
            }
        }
    }

    public void OnToggleClick(UIToggle rToggle) {
        // Toggle events fire on both check and uncheck, so only the newly checked toggle acts;
        // other names only broadcast the title colour message.
        if (rToggle.value == true) {
            switch (rToggle.name)
            {
                case "normal":
                    SetShowPanel(true);
                    Init();
                    break;
                case "fast":
                    // Fast mode turns the confirm button back on, which
                    // CheckSynthesisConditionEnough may have disabled for a level limit.
                    ButtonSprite.color = Color.white;
                    ButtonSprite.GetComponent<BoxCollider>().enabled = true;
                    SetShowPanel(false);
                    break;
                default:
                    break;
            }
            GameMessage<MSG_GemTitleColorSet>.Call(new MSG_GemTitleColorSet() { mToggleName = rToggle.name });
        }
    }

    /// <summary>
    /// true shows the normal panel and hides the fast-synthesis and buy-cost objects; false does
    /// the reverse.
    /// </summary>
    public void SetShowPanel(bool show) {
        GemCommonUI.SetUiPosition(show);
        NormalGO.SetActive(show);
        FastSynthesis.gameObject.SetActive(!show);
        BuyGemCostGO.SetActive(!show);
    }

    void OnDisable() {
        ScrollExtension.onUpdateItem -= UpdateItem;
    }

    /// <summary>
    /// Scans column by column and returns the first gem found, skipping cells with id 0, or null if
    /// none.
    /// </summary>
    Item GetGemFromRoom(ITEM_ROOM rRoomType) {
        ItemRoom itemRoom = PlayerItem.GetRoom(rRoomType);
        for (int i = 0; i < itemRoom.width; i++) {
            for (int j = 0; j < itemRoom.height; j++) {
                uint id = itemRoom.GetCell(i, j);
                if (id > 0) {
                    Item item = ItemManager.instance.GetItemByID(id);
                    if (item.index.nGenre == (int)ITEM_GENRE.item_Gem) {
                        return item;
                    }
                }
            }
        }
        return null;
    }

    public void Init() {
        // Selection restarts at the first, lowest-level gem.
        mCurSelectIndex = 0;
        GetAllGemFromBag();
        SetScrollExtension();
        if (mAllGems.Count > 0) {
            SetCurGem(mAllGems[0]);
            // More than three gems keep the list draggable; three or fewer let it lock when it
            // fits.
            if (mAllGems.Count > 3) {
                ScrollView.disableDragIfFits = false;
            } else {
                ScrollView.disableDragIfFits = true;
            }
        } else {
            NoGemCanSynthesis();
        }
    }

    void NoGemCanSynthesis() {
        NoGemRemind.text = StringsMgr.GetString("NormalNoGemCanSynthesis");
        TitleName.text = StringsMgr.GetString("PleaseChooseGem");
        mNextGemPropItem.Release();
        Material.NoMaterial();
        TitleNameTable.Reposition();
    }

    public void UpdateItems() {
        GetAllGemFromBag();
        // Compares index rather than id, so a different item with an equal index can keep the
        // selection after the current one is consumed.
        int index = mAllGems.FindIndex(item => {
            return mCurGem != null && item.index == mCurGem.index;
        });
        // No match, or no current gem, falls back to the first gem; e.g. gems at levels [1, 4]
        // after the level 3 gem was used select level 1.
        if (index == -1) {
            index = 0;
        }
        // index is never -1 here, so the else branch runs only for an empty list or a null entry.
        if (mAllGems.Count > 0 && mAllGems[index] != null) {
            mCurSelectIndex = index;
            ScrollExtension.Init(mAllGems.Count, index);
            SetCurGem(mAllGems[index]);
        } else {
            if (mAllGems.Count > 0) {
                if (mAllGems[index] == null || index == -1) {
                    // 最后一个gem被合成了，
                    ScrollExtension.Init(mAllGems.Count, true); // 会收到onupdateitem事件
                    mCurSelectIndex = 0;
                    SetCurGem(mAllGems[0]);
                    return;
                }
            }
            // Empty list: clears the material and preview views and re-inits the scroller with
            // zero rows.
            RealseMaterialAndNextGem();
            ScrollExtension.Init(mAllGems.Count, index);
        }

    }
    // 这里初始数量为0 会接收一次onupdateitem
    void SetScrollExtension() {
        // itemMax must be set between Release and Init so the scroller builds one row per gem.
        ScrollExtension.Release();
        ScrollExtension.itemMax = mAllGems.Count;
        ScrollExtension.Init();
    }

    void RealseMaterialAndNextGem() {
        Material.NoMaterial();
        mNextGemPropItem.Release();
    }

    public void SetCurGem(Item rGemItem) {
        NoGemRemind.text = string.Empty;
        mCurGem = rGemItem;
        int gemLimitLevel = ItemSetting.GetGemUpgradeLvlLimit(rGemItem.index);
        var comsumeInfo = ItemSetting.GetGemUpgradeCost(rGemItem.index);
        // Takes the cost entry at the gem's own level as the count of this gem one upgrade
        // consumes.
        CommonMaterialData curGemOnMaterial = comsumeInfo.Find(item => {
            return item.itemIndex.nLevel == rGemItem.index.nLevel;
        });
        Material.SetMaterial(rGemItem, curGemOnMaterial.materialNum);

        // The preview keeps genre, detail type and particular and adds one level, so a level 3 gem
        // previews level 4.
        var gemIndex = ItemIndex.CreateNew(rGemItem.index.nGenre, rGemItem.index.nDetailType, rGemItem.index.nParticular, rGemItem.index.nLevel + 1);
        Item nextGem = ItemSetting.CreateItem(gemIndex);
        if (!mNextGemPropItem.gameObject.activeSelf) {
            mNextGemPropItem.gameObject.SetActive(true);
        }
        mNextGemPropItem.Init(nextGem, 0, 2147483647);
        mNextGemPropItem.FastSetClickDefault(null);
        SetRemindInfo(gemLimitLevel);
        CheckSynthesisConditionEnough(mCurGem);
        TitleNameTable.Reposition();
    }
    public void SetRemindInfo(int rLimitLevel) {
        // A limit above the player's level shows the required level; otherwise the reminder is
        // filled with 100%.
        if (rLimitLevel > Player.me.GetLevel()) {
            ReminderInfo.text = string.Format(StringsMgr.GetString("UIGemCurLevelInSufficient"), rLimitLevel);
        } else {
            ReminderInfo.text = string.Format(StringsMgr.GetString("UIGemMaterialRemiandInfo"), "100%");
        }
    }

    public void OnCloseButtonClick(GameObject rGO) {
        // Only the close button hides this panel and restores the target container and title
        // sprite; MakePixelPerfect runs for any button.
        if (rGO.name == "close") {
            this.gameObject.SetActive(false);
            TargetContainer.SetActive(true);
            TitleSprite.spriteName = "font1_lingshi";
        }
        TitleSprite.MakePixelPerfect();
    }

    void UpdateItem(GameObject rGO, int rIndex) {
        GemTemplate gem = rGO.GetComponent<GemTemplate>();
        if (gem != null) {
            // rIndex is a position in mAllGems, so the scroller's count must match mAllGems.Count.
            gem.SetItem(mAllGems[rIndex], rIndex);
        }
    }

    void GetAllGemFromBag() {
        mAllGems.Clear();
        ItemRoom itemRoom = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
        for (int i = 0; i < itemRoom.width; i++) {
            for (int j = 0; j < itemRoom.height; j++) {
                uint id = itemRoom.GetCell(i, j);
                // Unlike GetGemFromRoom, empty cells are looked up too; the null check below
                // guards the result.
                Item rMaterialItem = ItemManager.instance.GetItemByID(id);
                if (rMaterialItem != null && rMaterialItem.index.nGenre == (int)ITEM_GENRE.item_Gem && rMaterialItem.index.nLevel < MAX_GEM_LIMIT_LEVEL) {
                    mAllGems.Add(rMaterialItem);
                }
            }
        }
        // Ascending by level, so index 0 is the lowest-level gem; List.Sort is not stable, so
        // equal levels may come in any order.
        mAllGems.Sort((item1, item2) => {
            return item1.index.nLevel.CompareTo(item2.index.nLevel);
        });
    }

    public void CheckSynthesisConditionEnough(Item rItem) {
        // Below the gem's upgrade level limit the confirm button is blackened and its collider
        // disabled.
        if (Player.me.GetLevel() < ItemSetting.GetGemUpgradeLvlLimit(rItem.index)) {
            ButtonSprite.color = Color.black;
            ButtonSprite.GetComponent<BoxCollider>().enabled = false;
        } else {
            ButtonSprite.color = Color.white;
            ButtonSprite.GetComponent<BoxCollider>().enabled = true;
        }
    }
    //升级
    public void OnConfirmClick() {

        // Acts only while the normal panel is shown; in fast mode this click does nothing.
        if (NormalGO.activeSelf) {
            if (mCurGem == null) {
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("GemSynthesisPleaseChooseGem"));
                return;
            } else if (UIMyBag.BagIsFilled()) {
                UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("MSG_SHOP_NO_ROOM"));
                return;
            } else {
                List<CommonMaterialData> mList = ItemSetting.GetGemUpgradeCost(mCurGem.index);
                for (int i = 0; i < mList.Count; i++) {
                    // Only item-type costs are checked against the bag; the first shortfall opens
                    // the item search tip and stops the upgrade.
                    if (mList[i].materialType == eRewardType.REWARD_Type_Item) {
                        int bagCount = ItemManager.instance.GetItemNumInBag(mList[i].itemIndex);
                        if (bagCount < mList[i].materialNum) {
                            ConditionNotEnoughRemind(mList[i].itemIndex);
                            return;
                        }
                    }
                }
                //播放合成宝石声音
                ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4051);
                // Sends the upgrade for the current gem, passing its id in both id arguments.
                PlayerItem.ApplyGemOption(mCurGem.id, mCurGem.id, eGemOption.BUpgrade, 0);
            }
        }

    }

    public void ConditionNotEnoughRemind(ItemIndex rIndex) {
        UIManager.Instance.ShowSearchItemTip(rIndex);
    }

    public void ShowChooseTip(Item rItem) {
        GemChooseTip.gameObject.SetActive(true);
        GemChooseTip.Init(rItem);
    }
}
