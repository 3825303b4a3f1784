/*
 * Shows a tooltip window for an inventory item, picks the action buttons that fit the item and
 * where it sits, and carries out the action the player clicks. The ShowTips overloads choose one
 * sub-panel by item kind (equipment, gem, treasure-map patch, card chip, ghost egg, pet flag or
 * weapon, wrap item, or plain prop) and pass it the list built by GetBtns; RequestTrackId then
 * fills a side list of source buttons from a static dictionary keyed by
 * "genre-detail-particular-level". OnClickEvent maps a clicked object's name to an eBtnType for
 * DoBtnEvent, and OnClickTrackEvent does the same for source buttons from comma-separated names.
 * Per-show state (mItemId, mCallUI, mforcetrack) is cleared by CloseTips, so actions fetch the
 * item before closing. Ids that must outlive a confirmation box are kept in mConfirmItemId or
 * mInheritItemId and read by the named callbacks registered in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Networking;
using ITrading;
using Mall;
using IShop;
using System.Linq;

/// <summary>
/// A single tips window shared by the game: Awake stores the instance in UIManager.mTips and
/// deactivates it, so it stays hidden until one of the Show methods activates it, and CloseTips
/// hides it again.
/// </summary>
public class UITips : UIBase
{
    #region defines
    /// <summary>
    /// Action a tips button performs. ParseBtnEvent maps a button's GameObject name to a value and
    /// SetBtnType writes the name back, so the name strings in those two methods must stay paired.
    /// None means the name was not recognized and OnClickEvent ignores it. More has a name but no
    /// DoBtnEvent case, so it falls to the default branch.
    /// </summary>
    public enum eBtnType
    {
        None,
        Equip,      //装备
        UnEquip,    //卸下
        Sell,       //出售
        Use,        //使用
        Make,
        Recycle,    //分解
        Cancel,
        Studd,      //镶嵌
        UnEquipGem, //拆卸
        GemUpgrade,
        GemUpgradeOnEquip,
        Repair,     //修理
        More,
        deposit,    //存入仓库
        extraction, //从仓库取出
        groupItem,     //集字
        ExchangeSell,     //交易行出售
        MallSell,         //商会出售
        EquipUpStar,     //装备升星
        EquipStudded,    //装备镶嵌
        EquipRefinement, //装备洗链
        RenewDemonEquip, //续时装备

    }

    public enum eRecommendType
    {
        SeekWay = 0,
        Activity = 1,
        OpenUi = 2,
        Ship = 3,
    }
    #endregion

    /// <summary>
    /// One button entry passed to a sub-tip's Init: the action and whether it can be used. GetBtns
    /// keeps the availability with the entry, so an action that is not allowed right now (for
    /// example Use while the item's cooldown runs) is still listed, carrying isEnabled false.
    /// </summary>
    public struct UITipsBtnInfo
    {
        public eBtnType btnType;
        public bool isEnabled;

        public UITipsBtnInfo(eBtnType type, bool canUse)
        {
            this.btnType = type;
            this.isEnabled = canUse;
        }
    }

    /// <summary>
    /// Panel for the item being inspected. When equipment in the bag has a worn counterpart in the
    /// same slot, mEquipedTips shows the worn one beside it and this panel is shifted 190 units
    /// right to leave room.
    /// </summary>
    public UIEquipTips mSelectEquipTips;
    /// <summary>
    /// Panel for the worn item in the same slot, used only for comparison; it always gets null
    /// buttons and a flag telling it whether the inspected item is not better.
    /// </summary>
    public UIEquipTips mEquipedTips;
    public UIPropTips mPropTips;
    public UISellTips mSellTips;
    public UIGemTips mGemTips;
    public UISklTips mSklTips;
    public UIPotentialTips mPotentialTips;
    public UIGroupTips mGroupTips;

    public UIQuickBuy mUIQuickBuy;
    public UICardTips mCardTips;
    public UIGhostEggTip mGhostEggTip;
    public UIPetFlagItemTips mPetFlagItemTip;

    /// <summary>
    /// Panel holding the source buttons. RequestTrackId hides it first and SetItemTrackBtnType
    /// shows it only if at least one button was filled; each ShowTips branch moves it to suit the
    /// sub-panel's size.
    /// </summary>
    public GameObject mItemTrackUI;
    public UIScrollView mItemScrollView;
    public UIGrid mItemGrid;
    /// <summary>
    /// Pool of source buttons filled from index 0 upward. SetItemTrackBtnType indexes it by a
    /// running count, so its length caps how many sources one item can show.
    /// </summary>
    public UIButton[] mItemUIButton;

    /// <summary>
    /// Window that asked for the tips. GetBtns, studded and CanTracksubSystem act differently when
    /// it is a UIMyRole or a UIEquipDevelop; the Make action closes it. Cleared by CloseTips.
    /// </summary>
    UIBase mCallUI = null;
    /// <summary>
    /// Id of the item whose tips are shown, read by every button action. CloseTips resets it to 0,
    /// which is why the actions look the item up before they close the window.
    /// </summary>
    uint mItemId = 0;

    /// <summary>
    /// Item id kept across a confirmation box. Unlike mItemId it is not reset by CloseTips, so
    /// useCount and OnReNewDemonEquip can still find the item after the tips have closed.
    /// </summary>
    uint mConfirmItemId = 0;
    /// <summary>
    /// When false, SetItemTrackBtnType stops before filling source buttons for an item whose IsTrak
    /// is false. Set by ShowTips(Item, bool) and SetIsCanBuy; no other path resets it.
    /// </summary>
    bool m_isCanBuy = true;
    /// <summary>
    /// Selector passed to Deposit. DoBtnEvent and Deposit both read this field and strExtraction,
    /// so the two values only need to differ from each other.
    /// </summary>
    private string strDepos = "deposit";
    private string strExtraction = "extraction";
    /// <summary>
    /// When true, SetItemTrackBtnType fills source buttons even if no window listed in
    /// mTrackWinName is open and reports the shortage message; if the item has no source data at
    /// all it instead closes the tips and broadcasts key_OpenGemSynthesis.
    /// </summary>
    bool mforcetrack = false;
    /// <summary>
    /// Static list handed to mSelectEquipTips.Init by ShowTips(Item, bool). It is assigned outside
    /// the shown code and set to null by every CloseTips.
    /// </summary>
    public static List<Item> EquipedList = null;
    /// <summary>
    /// Gem slot index object given to ShowTips(Item, object, bool). OnGemUpgrade passes it back
    /// when it reopens the same equipment's gem tip after a failed upgrade.
    /// </summary>
    object mCurParam = null;

    /// <summary>
    /// Candidate item id and the continue-to-sell flag for the inherit flow. equipInheritOpt sets
    /// both before any confirmation box, and OnEquipInheritOpt reads and then resets both,
    /// whichever button was pressed.
    /// </summary>
    uint mInheritItemId = 0;
    bool mCancleInheritAndContinueOpt = false;

    /// <summary>
    /// Item whose source buttons were last filled. CloseTips does not clear it, so
    /// OnClickTrackEvent can still read its index after closing the tips, and GetItem returns it.
    /// </summary>
    Item mItem = null;

    public UIWrapItemTips mWarpItemTips;

    /// <summary>
    /// Subscribes CloseTips to "Key_CloseAllUI"; CloseWindow removes the same listener, so each
    /// open needs its matching close to avoid a double subscription.
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        Messenger.AddListener("Key_CloseAllUI",CloseTips);
    }

    /// <summary>
    /// Confirms a paid use. param is "itemId" or "itemId_count"; for example "1234_5" gives id 1234
    /// and count 5, and "1234" gives count 1. The count is parsed as a byte, so a value above 255
    /// throws.
    /// </summary>
    private void UseMsgCallBack(bool isOk, object param)
    {
        if(isOk)
        {
            string[] tmpStrs = param.ToString().Split('_');
            byte cnt = 1;
            if (tmpStrs.Length > 1)
            {
                cnt = byte.Parse(tmpStrs[1]);
            }
            uint itemId = uint.Parse(tmpStrs[0]);

            Item tempItem = ItemManager.instance.GetItemByID(itemId);

            // Funds needed are reqCurrencyNum times the count. With reqCurrencyNum 20, count 5 and
            // 60 held, 100 is needed and the exchange window opens for the missing 40.
            var needTotalFund = Player.me.GetMyECNum((int)tempItem.info.reqCurrencyType);
            if (needTotalFund < tempItem.info.reqCurrencyNum * cnt)
            {
                var needFund0 = tempItem.info.reqCurrencyNum * cnt - needTotalFund;
                UIManager.Instance.ShowDirectExchange(tempItem.info.reqCurrencyType, needFund0);
                // Returning here skips CloseTips, so the tips stay open while the player gets more
                // currency.
                return;
            }
            else
            {
                ItemPos itemPos = PlayerItem.GetItemPos(itemId);
                ProtocolFuns.UseItem(itemPos, Player.me.GetNpc().id, cnt);
                // Sound id 4044 is the same clip use() plays after a successful use request.
                ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4044);
            }
        }
        // Runs for both answers, so cancelling the box also closes the tips.
        CloseTips();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger.RemoveListener("Key_CloseAllUI",CloseTips);
    }
    /// <summary>
    /// Registers the instance with UIManager and hides it at once. The message-box callback names
    /// given here ("UpgradeGem", "OnEquipInheritOpt", "OnReNewDemonEquip", "useCount") must match
    /// the names later passed to ShowMessageBox, or the answers never reach this window.
    /// </summary>
    void Awake()
    {
        UIManager.mTips = this;
        this.gameObject.SetActive(false);
        UIManager.Instance.AddMessageBoxListener("UpgradeGem", OnGemUpgrade);

        // When a cooldown type ends, OnCDTimeOver rebuilds the prop tips so the Use button is
        // checked again.
        Messenger<int>.AddListener("Key_CDTypeTimeOver", OnCDTimeOver);
        // Lets other windows ask for the source list of a given item through the messenger.
        Messenger<Item>.AddListener("SetItemTrackBtnType", SetItemTrackBtnType);
        Messenger<uint>.AddListener("Key_EquipGC", equipGC);

        // recycle broadcasts this key with continueOpt true; equipInheritOpt then decides whether
        // a confirmation box is needed.
        Messenger<uint,bool>.AddListener("Key_EquipInheritOpt", equipInheritOpt);
        UIManager.Instance.AddMessageBoxListener("OnEquipInheritOpt", OnEquipInheritOpt);

        UIManager.Instance.AddMessageBoxListener("OnReNewDemonEquip", OnReNewDemonEquip);

        UIManager.Instance.AddMessageBoxListener("useCount",useCount);
        // Fills the static dictionary with Trading1 flags for every market item before any tip is
        // shown.
        LoadMarketItems();
    }

    /// <summary>
    /// The clicked object's name is split on '_' and only the first part is used, so "useBtn" and
    /// "useBtn_2" both resolve to Use. The background, share and view names are handled here; every
    /// other name goes through ParseBtnEvent.
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        string[] splits = obj.name.Split('_');
        switch(splits[0])
        {
            case "itemInfoTips":
                {
                    DoCloseEvent();
                }
                break;
            case "shareBtn":
                {
                    // Share toggles the share info panel on the selected equipment tip.
                    if (mSelectEquipTips.mShareBtnInfo.gameObject.activeSelf)
                    {
                        mSelectEquipTips.SetShareBtnState(false);
                    }
                    else
                    {
                        mSelectEquipTips.SetShareBtnState(true);
                    }
                }
                break;
            case "viewBtn":
                {
                        // Opening the detail view hides the worn-item comparison panel and closing
                        // it shows that panel again; both steps only touch mEquipedTips when it
                        // holds an item, so a single-panel tip does not get an empty panel shown.
                        if (mSelectEquipTips.mDetailInfoTips.gameObject.activeSelf)
                        {
                            if (mEquipedTips.CurItem != null)
                            {
                                mEquipedTips.gameObject.SetActive(true);
                            }
                            mSelectEquipTips.SetViewBtnState(false);
                        }
                        else
                        {
                            if (mEquipedTips.CurItem != null)
                            {
                                mEquipedTips.gameObject.SetActive(false);
                            }
                            mSelectEquipTips.SetViewBtnState(true);
                        }
                    
                }
                break;
            default:
                {
                    var tmpEventType = ParseBtnEvent(splits[0]);
                    if (tmpEventType != eBtnType.None)
                        DoBtnEvent(tmpEventType);
                }
                break;

        }

    }

    /// <summary>
    /// Closes the tips and then raycasts at the last input position. If that point lies on a
    /// UIPropItem, OnClick is forwarded to it, so tapping another bag item while tips are open both
    /// closes them and opens the new item's tips.
    /// </summary>
    void DoCloseEvent()
    {
        CloseTips();

        UICamera.MouseOrTouch click = new UICamera.MouseOrTouch();
        click.pos = UICamera.lastEventPosition;
        UICamera.Raycast(click);
        if (click.current)
        {
            UIPropItem item = click.current.GetComponent<UIPropItem>();
            if (item)
            {
                UIButton btn = item.GetComponent<UIButton>();
                if (btn)
                {
                    // UIButton.current is cleared only when the item also carries a UIButton,
                    // before OnClick is sent to it.
                    UIButton.current = null;
                }
                click.current.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Reverse of SetBtnType's naming: every name SetBtnType assigns appears here. Unknown names
    /// return None, which OnClickEvent drops.
    /// </summary>
    public eBtnType ParseBtnEvent(string btnName)
    {
        switch (btnName)
        {
            case "cancelBtn":
                return eBtnType.Cancel;
            case "equipBtn":
                return eBtnType.Equip;
            case "unEquipBtn":
                return eBtnType.UnEquip;
            case "sellBtn":
                return eBtnType.Sell;
            case "useBtn":
                return eBtnType.Use;
            case "makeBtn":
                return eBtnType.Make;
            case "repairBtn":
                return eBtnType.Repair;
            case "bGemUpgradeBtn":
                return eBtnType.GemUpgrade;
            case "eGemUpgradeBtn":
                return eBtnType.GemUpgradeOnEquip;
            case "studdedBtn":
                return eBtnType.Studd;
            case "unEquipGemBtn":
                return eBtnType.UnEquipGem;
            case "moreBtn":
                return eBtnType.More;
            case "depositBtn":
                return eBtnType.deposit;
            case "extractionBtn":
                return eBtnType.extraction;
            case "recycleBtn":
                return eBtnType.Recycle;
            case "groupItem":
                return eBtnType.groupItem;
            case "exchangeSellBtn":
                return eBtnType.ExchangeSell;
            case "mallSellBtn":
                return eBtnType.MallSell;
            case "equipUpStarBtn":
                return eBtnType.EquipUpStar;
            case "equipStuddedBtn":
                return eBtnType.EquipStudded;
            case "equipRefinementBtn":
                return eBtnType.EquipRefinement;
            case "renewDemonEquip":
                return eBtnType.RenewDemonEquip;
        }

        return eBtnType.None;
    }

    /// <summary>
    /// Runs one action. Most handlers close the tips themselves; the default branch (None, More and
    /// any unhandled value) shows "功能暫未開放" and closes.
    /// </summary>
    public void DoBtnEvent(eBtnType type)
    {
        switch (type)
        {
            case eBtnType.Cancel:
                CloseTips();
                break;
            case eBtnType.Equip:
                equip();
                break;
            case eBtnType.UnEquip:
                unEquip();
                break;
            case eBtnType.Recycle:
                recycle();
                break;
            case eBtnType.Sell:
                sell();
                break;
            case eBtnType.Use:
                use();
                break;
            // Make only closes the calling window; the tips themselves stay open.
            case eBtnType.Make:
                if (mCallUI)
                    mCallUI.Close();
                break;
            case eBtnType.Studd:
                studded();
                break;
            case eBtnType.UnEquipGem:
                unEquipGem();
                break;
            case eBtnType.GemUpgrade:
                bGemUpgrade();
                break;
            case eBtnType.GemUpgradeOnEquip:
                eGemUpgrade();
                break;
            // Repair and the three equipment development actions all open UIEquipDevelop through
            // equipOpt, differing only in the page requested.
            case eBtnType.Repair:
                equipOpt(eFunctionType.ReFine);
                break;
            // Both storage actions share Deposit, which decides the direction from the selector
            // string.
            case eBtnType.deposit:
                Deposit(strDepos);
                break;
            case eBtnType.extraction:
                Deposit(strExtraction);
                break;
            case eBtnType.groupItem:
                GroupItemBtn();
                break;
            case eBtnType.ExchangeSell:
                exchangeSell();
                break;
            case eBtnType.MallSell:
                mallSell();
                break;
            case eBtnType.EquipUpStar:
                equipOpt(eFunctionType.EquipEnhance);
                break;
            case eBtnType.EquipStudded:
                equipOpt(eFunctionType.EquipGemStudding);
                break;
            case eBtnType.EquipRefinement:
                equipOpt(eFunctionType.GemPolish);
                break;
            case eBtnType.RenewDemonEquip:
                reNewDemonEquip();
                break;
            default:
                {
                    UIManager.Instance.PushScreenTip("功能暫未開放");
                    CloseTips();
                }
                break;
        }
    }

    /// <summary>
    /// Builds the ordered button list for an item; sub-panels receive it as given, so the first
    /// entry added is the first button. Flow: the bag page of a UIMyRole caller returns only
    /// deposit or extraction; otherwise a kind-specific block (equipment, gem, treasure-map patch
    /// or usable item) adds its buttons, and a trading block appends MallSell, Sell or
    /// ExchangeSell. Some early returns in the treasure-map block skip the trading block.
    /// </summary>
    List<UITipsBtnInfo> GetBtns(Item item)
    {
        List<UITipsBtnInfo> btns = new List<UITipsBtnInfo>();
        var tmpItemPos = PlayerItem.GetItemPos(item.id);

        UIMyRole ur = mCallUI as UIMyRole;

        //需要判断下当前主角系统界面是否显示的背包栏
        if (ur && ur.mBaseWindow.curOpen == eFunctionType.MyRoleBag)
        {
            // Repository items get extraction and all others get deposit; returning here keeps
            // use, sell and trade actions off the storage page.
            if (tmpItemPos.room == ITEM_ROOM.REPOSITORY)
            {
                btns.Add(new UITipsBtnInfo(eBtnType.extraction, true));
            }
            else
            {
                btns.Add(new UITipsBtnInfo(eBtnType.deposit, true));
            }
            return btns;
        }
        // Equipment in the main bag gets Equip plus at most one of renew, recycle or sell, tried
        // in that order. Equipment in any other room gets UnEquip plus either renew or the
        // development buttons whose systems are open.
        if (item.IsEquip)
        {
            if (tmpItemPos.room == ITEM_ROOM.MAINBAG)
            {
                btns.Add(new UITipsBtnInfo(eBtnType.Equip, true));
                // Detail types 15 and 16 get RenewDemonEquip in place of recycle or sell.
                if(item.index.nDetailType == 16 || item.index.nDetailType == 15)
                {
                    btns.Add(new UITipsBtnInfo(eBtnType.RenewDemonEquip, true));
                }
                else if(item.CanBeAdvanced)
                {
                    btns.Add(new UITipsBtnInfo(eBtnType.Recycle, true));
                }
                else if(item.CanSellToNPC)
                {
                    btns.Add(new UITipsBtnInfo(eBtnType.Sell, true));
                }
            }
            else
            {
                btns.Add(new UITipsBtnInfo(eBtnType.UnEquip, true));
                if (item.index.nDetailType == 16 || item.index.nDetailType == 15)
                {
                    btns.Add(new UITipsBtnInfo(eBtnType.RenewDemonEquip, true));
                }
                else if (item.CanBeAdvanced)
                {
                    // Each development button appears only when OpenSystemManager reports its
                    // system open, so a worn item can show from one to four buttons.
                    if (OpenSystemManager.Instance.IsOpened(eFunctionType.EquipEnhance))
                    {
                        btns.Add(new UITipsBtnInfo(eBtnType.EquipUpStar, true));
                    }

                    if (OpenSystemManager.Instance.IsOpened(eFunctionType.EquipGemStudding))
                    {
                        btns.Add(new UITipsBtnInfo(eBtnType.EquipStudded, true));
                    }
                         
                    if (OpenSystemManager.Instance.IsOpened(eFunctionType.GemPolish))
                    {
                        btns.Add(new UITipsBtnInfo(eBtnType.EquipRefinement, true));
                    }
                }
            }
        }
        else if (item.index.nGenre == (int)ITEM_GENRE.item_Gem)
        {
            // Studd is added even when not allowed, with isEnabled false. It is blocked when the
            // caller is a UIEquipDevelop whose slot cannot take a gem, when
            // UIGemTips.GemCanStudded rejects the gem, or when the studding system is closed.
            bool canStud = true;
            if (mCallUI != null)
            {
                var equipDevUI = mCallUI as UIEquipDevelop;
                if (equipDevUI && !equipDevUI.mEquipSlot.CanStudded())
                    canStud = false;
            }

            if (canStud)
            {
                if (UIGemTips.GemCanStudded(item) == false || !OpenSystemManager.Instance.IsOpened(eFunctionType.EquipGemStudding))
                {
                    canStud = false;
                }
            }

            btns.Add(new UITipsBtnInfo(eBtnType.Studd, canStud));
            // GemUpgrade's availability comes from UIGemTips.GemCanUpgrade with false for a gem
            // that is not on equipment.
            btns.Add(new UITipsBtnInfo(eBtnType.GemUpgrade, UIGemTips.GemCanUpgrade(item, false)));
        }
        else if (item.info.szClass == "treasuremappatch")
        {
            // The patch needs BASICPROP_OTHER info whose first extra parameter names a group
            // record. If any lookup fails, or mGroupTips is not assigned, an empty list is
            // returned and no trading buttons are added.
            ItemSetting.BASICPROP_BASEDATA iteminfo = item.info as ItemSetting.BASICPROP_OTHER;
            if (iteminfo == null) { return btns; }
            if (iteminfo.aryExtParam == null || iteminfo.aryExtParam.Length < 1) { return btns; }

            GroupItemData data = GroupItemDataMgr.Get(iteminfo.aryExtParam[0]);
            if (data == null) { return btns; }

            if (null == mGroupTips) { return btns; }

            // needup is overwritten at once; the button's availability is whatever CanGroupItem
            // reports for the group record.
            bool needup = true;
            needup = GroupItem.instance.CanGroupItem(data);
            btns.Add(new UITipsBtnInfo(eBtnType.groupItem, needup));

        }
        else if (item.index.nGenre != (int)ITEM_GENRE.item_equip_wrap
                    && !string.IsNullOrEmpty(item.info.szClass))
        {
            // Use is offered for any other item with a class name, except the equipment-wrap
            // genre. It is disabled when the player's level is below nReqLevel, when a cooldown
            // item still has time left, or when an absolute-timeout item has expired.
            var itemInfo = item.info as ItemSetting.BASICPROP_OTHER;
            bool canUse = true;
            // timeOut 0 means no expiry. With timeOut 1000 and GameUtils.GetTime() at 1200 the
            // item has expired and Use is disabled.
            if (
                    (itemInfo != null && Player.me.GetNpc().level < itemInfo.nReqLevel)
                    ||
                    (item.timeOutType == (byte)item_timeout_type.Time_CD && item.CurCDTime > 0.0f)
                    ||
                    (item.timeOutType == (byte)item_timeout_type.Time_Absolute && item.timeOut != 0 && GameUtils.GetTime() > item.timeOut)
               )
                canUse = false;
            // CanItemUse is asked only when the level and time checks pass, so a closed system
            // never re-enables the button.
            if (canUse)
                canUse = CanItemUse(item.index, item.info.szClass, item.info.aryExtParam);

            btns.Add(new UITipsBtnInfo(eBtnType.Use, canUse));
        }

        // Only unbound non-equipment items are looked up in TradingMarket. A match gives MallSell
        // alone; no match allows NPC sell and the exchange stall.
        bool tradingFlag = false;
        if (!item.IsEquip && !item.bind)
        {
            tradingFlag = !(TradingMarket.FindItem(item.index.nGenre, item.index.nDetailType, item.index.nParticular, item.index.nLevel) == null);
        }

        if (tradingFlag)
        {
            // MallSell is listed even while the Mall system is closed, with isEnabled false.
            btns.Add(new UITipsBtnInfo(eBtnType.MallSell, OpenSystemManager.Instance.IsOpened(eFunctionType.Mall)));
        }
        else
        {
            // Equipment is excluded here because the equipment block above already decides its
            // Sell button, which keeps Sell from appearing twice.
            if (!item.IsEquip && item.index.nGenre != (int)ITEM_GENRE.item_equip_wrap && item.CanSellToNPC)
            {
                btns.Add(new UITipsBtnInfo(eBtnType.Sell, true));
            }
            // ExchangeSell is offered only from the main bag. It is enabled when the exchange is
            // open and exchangeForbiddenTime has passed; with forbidden time 500 and now 600 it is
            // enabled.
            if (tmpItemPos.room == ITEM_ROOM.MAINBAG && Singleton<ExchangeMgr>.Instance.CanSel(item))
            {
                var nowTime = GameUtils.GetTime();
                btns.Add(new UITipsBtnInfo(eBtnType.ExchangeSell, OpenSystemManager.Instance.IsOpened(eFunctionType.Exchange) && item.exchangeForbiddenTime < nowTime));
            }
        }
        return btns;
    }

    /// <summary>
    /// Main entry: looks the item up by id and returns silently if it does not exist. It records
    /// the caller, id and force-track flag, activates the sub-panel that fits the item with GetBtns
    /// buttons, and finally asks for the item's source list.
    /// </summary>
    public void ShowTips(uint id, UIBase org = null, bool forcetrack = false)
    {
        Item item = ItemManager.instance.GetItemByID(id);
        if (null == item)
            return;

        mforcetrack = forcetrack;
        mCallUI = org;
        mItemId = id;

        if (item.IsEquip)
        {
            this.gameObject.SetActive(true);
            mSelectEquipTips.gameObject.SetActive(true);
            // The 190-unit right shift is applied to all equipment here, whether or not a
            // comparison panel is shown.
            mSelectEquipTips.transform.localPosition = Vector3.right * 190.0f;
            // pos
            ItemPos posTemp = PlayerItem.GetItemPos(id);
            // For equipment whose room is NONE, neither panel is initialised; only the window and
            // the selected panel were activated above.
            if (posTemp.room != ITEM_ROOM.NONE)
            {
                if (posTemp.room == ITEM_ROOM.MAINBAG)
                {
                    // better compares baseBattlePoint and the worn panel gets its opposite. With
                    // 1200 against 1000, better is true and the worn panel gets false; with equal
                    // values better is false and the worn panel gets true.
                    bool better = false;
                    Item equiped = getEquipedEquipment(item);
                    if (equiped != null)
                    {
                        better = item.baseBattlePoint > equiped.baseBattlePoint;
                        mEquipedTips.gameObject.SetActive(true);
                        mEquipedTips.Init(equiped, null, true, !better);
                    }
                    else
                        mEquipedTips.gameObject.SetActive(false);
                    mSelectEquipTips.Init(item, GetBtns(item), false, better); // btns[0] = equip
                }
                else if (posTemp.room == ITEM_ROOM.EQUIP)
                {
                    mEquipedTips.gameObject.SetActive(false);
                    mSelectEquipTips.Init(item, GetBtns(item), true); // btns[0] = unequip
                }
                else if (posTemp.room == ITEM_ROOM.REPOSITORY) //仓库的装备
                {
                    mEquipedTips.gameObject.SetActive(false);
                    mSelectEquipTips.Init(item, GetBtns(item), false);
                }
                else
                {
                    mEquipedTips.gameObject.SetActive(false);
                    // Equipment in any room other than bag, equip or repository is shown without
                    // buttons.
                    mSelectEquipTips.Init(item, null, false);
                }
            }
            mItemTrackUI.transform.localPosition = new Vector3(650, 264.0f);
        }
        else if (item.index.nGenre == (int)ITEM_GENRE.item_Gem)
        {
            this.gameObject.SetActive(true);
            mGemTips.gameObject.SetActive(true);
            mGemTips.Init(item, GetBtns(item), -1);
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 178.0f);
        }
        else if (item.info.szClass == "treasuremappatch")
        {
            // Same lookups as GetBtns. Returning here happens before the window is activated, so
            // nothing shows and no source list is requested.
            ItemSetting.BASICPROP_BASEDATA iteminfo = item.info as ItemSetting.BASICPROP_OTHER;
            if (iteminfo == null) { return; }
            if (iteminfo.aryExtParam == null || iteminfo.aryExtParam.Length < 1) { return; }

            GroupItemData data = GroupItemDataMgr.Get(iteminfo.aryExtParam[0]);
            if (data == null) { return; }

            this.gameObject.SetActive(true);
            mGroupTips.gameObject.SetActive(true);
            mGroupTips.Init(item, GetBtns(item), data);
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 110.0f);
        }
        else if (item.info.szClass.Equals("cardchip"))
        {
            this.gameObject.SetActive(true);
            mCardTips.gameObject.SetActive(true);
            mCardTips.Init(item, GetBtns(item));
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 110.0f);
        }
        else if (item.info.szClass.Equals("ghostegg"))
        {
            this.gameObject.SetActive(true);
            mGhostEggTip.gameObject.SetActive(true);
            mGhostEggTip.Init(item, GetBtns(item));
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 110.0f);
        }
        else if (item.info.szClass.Equals("petflagitem") || item.info.szClass.Equals("petweaponitem"))
        {
            this.gameObject.SetActive(true);
            mPetFlagItemTip.gameObject.SetActive(true);
            mPetFlagItemTip.Init(item, GetBtns(item));
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 110.0f);
        }
        else if (item.IsWrapItem)
        {
            // The wrap panel itself is centred here; the track panel keeps its last position.
            this.gameObject.SetActive(true);
            mWarpItemTips.gameObject.SetActive(true);
            mWarpItemTips.Init(item, GetBtns(item));
            mWarpItemTips.transform.localPosition = Vector3.zero;
        }
        else
        {
            this.gameObject.SetActive(true);
            mPropTips.gameObject.SetActive(true);
            mPropTips.Init(item, GetBtns(item));
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 110.0f);
        }

        // Runs for every branch that did not return early; it hides the source panel first and
        // reshows it only if sources exist.
        RequestTrackId(item);
    }

    /// <summary>
    /// Shows a gem without buttons or sources. It does not set mItemId or mCallUI, so actions that
    /// read them see whatever the last tip left.
    /// </summary>
    public void ShowGemTipNoTrack(Item rItem)
    {
        this.gameObject.SetActive(true);
        mGemTips.gameObject.SetActive(true);
        mGemTips.Init(rItem, null, -1);
        mItemTrackUI.SetActive(false);
    }

    /// <summary>
    /// Read-only preview: CloseTips clears the previous tip's state first and every sub-panel gets
    /// null buttons. mItemId stays 0 because it is never set here. Branch order differs from the id
    /// overload: there is no treasure-map branch, and wrap items are tested before pet items.
    /// </summary>
    public void ShowTips(Item item, bool _isCanBuy = true)
    {
        CloseTips();
        
        if (item.IsEquip)
        {
            this.gameObject.SetActive(true);
            mSelectEquipTips.gameObject.SetActive(true);
            // Equipment the player is wearing is shown alone and centred; anything else is
            // compared with the worn item when one exists.
            if (PlayerItem.allItems.ContainsKey(item.id) && PlayerItem.allItems[item.id].room == ITEM_ROOM.EQUIP)
            {
                mSelectEquipTips.Init(item, null, true);
                mSelectEquipTips.transform.localPosition = Vector3.zero;
            }
            else
            {
                bool better = false;
                Item equiped = getEquipedEquipment(item);
                if (equiped != null)
                {
                    better = item.baseBattlePoint > equiped.baseBattlePoint;
                    mEquipedTips.gameObject.SetActive(true);
                    mEquipedTips.Init(equiped, null, true, !better);
                    mSelectEquipTips.transform.localPosition = Vector3.right * 190.0f;
                }
                else
                {
                    mSelectEquipTips.transform.localPosition = Vector3.zero;
                }
                // Only this overload passes EquipedList to the selected panel.
                mSelectEquipTips.Init(item, null, false, better, EquipedList);
            }
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 264.0f);
        }
        else if (item.index.nGenre == (int)ITEM_GENRE.item_Gem)
        {
            this.gameObject.SetActive(true);
            mGemTips.gameObject.SetActive(true);
            mGemTips.Init(item, null, -1);
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 178.0f);
        }
        else if (item.info.szClass.Equals("cardchip"))
        {
            this.gameObject.SetActive(true);
            mCardTips.gameObject.SetActive(true);
            mCardTips.Init(item, null);
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 110.0f);
        }
        else if (item.info.szClass.Equals("ghostegg"))
        {
            this.gameObject.SetActive(true);
            mGhostEggTip.gameObject.SetActive(true);
            mGhostEggTip.Init(item, null);
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 110.0f);
        }
        else if (item.IsWrapItem)
        {
            this.gameObject.SetActive(true);
            mWarpItemTips.gameObject.SetActive(true);
            mWarpItemTips.Init(item, null);
            mItemTrackUI.transform.localPosition = new Vector3(420.0f, 228.0f);
        }
        else if (item.info.szClass.Equals("petflagitem") || item.info.szClass.Equals("petweaponitem"))
        {
            this.gameObject.SetActive(true);
            mPetFlagItemTip.gameObject.SetActive(true);
            mPetFlagItemTip.Init(item, null);
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 110.0f);
        }
        else
        {
            this.gameObject.SetActive(true);
            mPropTips.gameObject.SetActive(true);
            mPropTips.Init(item, null);
            // Choice boxes place the source panel on the left side instead of the right.
            if(item.IsProSelBox)
            {
                mItemTrackUI.transform.localPosition = new Vector3(-400.0f, 110.0f);
            }
            else
            {
                mItemTrackUI.transform.localPosition = new Vector3(400.0f, 110.0f);
            }
        }
        // m_isCanBuy is stored before RequestTrackId because SetItemTrackBtnType reads it while
        // filling the source list.
        m_isCanBuy = _isCanBuy;
        RequestTrackId(item);
        // Runs after RequestTrackId so activeSelf tells whether sources were shown: the wrap panel
        // moves 210 units left to make room for them, otherwise it stays centred.
        if (item.IsWrapItem)
        {
            mWarpItemTips.transform.localPosition = mItemTrackUI.activeSelf ? Vector3.left * 210f : Vector3.zero;
        }
    }

    /// <summary>
    /// Gem-in-equipment tip. For equipment, data must be a boxed int gem slot index; any other type
    /// throws on the unboxing cast. An index out of range or an empty slot returns before anything
    /// is shown. For non-equipment items only the source list is requested, and the window itself
    /// is not activated here.
    /// </summary>
    public void ShowTips(Item item, object data, bool forcetrack = false)
    {
        Item showWinItem = item;
        mCurParam = data;
        mforcetrack = forcetrack;
        if (item.IsEquip)
        {
            int index = (int)data;
            if (index < 0 || index >= item.gemData.Length) { return; }

            Item gem = item.gemData[index].mGem;
            if (gem == null) { return; }

            this.gameObject.SetActive(true);
            mGemTips.gameObject.SetActive(true);
            List<UITipsBtnInfo> btns = new List<UITipsBtnInfo>();
            
            // A socketed gem always offers removal; its upgrade button uses GemCanUpgrade with
            // true for a gem on equipment.
            btns.Add(new UITipsBtnInfo(eBtnType.UnEquipGem, true));
            btns.Add(new UITipsBtnInfo(eBtnType.GemUpgradeOnEquip, UIGemTips.GemCanUpgrade(gem, true)));
            // The panel gets the equipment and slot index rather than the gem, so unEquipGem,
            // GemUpgrade and OnGemUpgrade find the gem through mGemTips.CurItem and
            // mGemTips.Index.
            mGemTips.Init(item, btns, (int)data);
            showWinItem = gem;
            mItemTrackUI.transform.localPosition = new Vector3(400.0f, 177.0f);
        }
        // Sources are requested for the gem itself, not for the equipment holding it.
        RequestTrackId(showWinItem);
    }

    public void ShowSkillTips(int sklId)
    {
        mSklTips.Show(sklId);
        this.gameObject.SetActive(true);
        mItemTrackUI.SetActive(false);
    }

    public void ShowPotentialTips(int nFactionId)
    {
        mPotentialTips.ShowPotentialTips(nFactionId);
        this.gameObject.SetActive(true);
        mItemTrackUI.SetActive(false);
    }

    public void ShowAddPitchTips(int nFactionId, string num)
    {
        mPotentialTips.ShowAddPitchTips(nFactionId, num);
        this.gameObject.SetActive(true);
        mItemTrackUI.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the tips only while the prop panel shows the item whose cooldown type just ended,
    /// so GetBtns can re-enable Use. The rebuild uses ShowTips's default forcetrack of false.
    /// </summary>
    void OnCDTimeOver(int cdType)
    {
        Item item = ItemManager.instance.GetItemByID(mItemId);
        if (item != null && item.CurCDType == cdType && mPropTips.gameObject.activeSelf)
        {
            ShowTips(mItemId, mCallUI);
        }
    }

    /// <summary>
    /// The slot comes from the item's detail type and the worn item sits at row 0 of that column in
    /// the EQUIP room. Cell value 0 means an empty slot, giving null.
    /// </summary>
    Item getEquipedEquipment(Item item)
    {
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        uint equipedItemId = room.GetCell(ItemManager.GetEquipPos(item.index.nDetailType), 0);
        Item equiped = null;
        if (equipedItemId > 0)
            equiped = ItemManager.instance.GetItemByID(equipedItemId);
        return equiped;
    }

    /// <summary>
    /// Closes the tips first; the item was fetched before that, so clearing mItemId does no harm. A
    /// non-empty reason from GetEquipReqTips is shown and stops the request.
    /// </summary>
    void equip()
    {
        Item item = ItemManager.instance.GetItemByID(mItemId);
        if (item == null || !item.IsEquip)
            return;
        CloseTips();

        // check req
        ItemSetting.BASICPROP_EQUIPMENT info = item.info as ItemSetting.BASICPROP_EQUIPMENT;
        string failedreason = ItemManager.GetEquipReqTips(info.aryReq);
        if (!string.IsNullOrEmpty(failedreason)) {
            UIManager.Instance.PushScreenTip(failedreason);
            return;
        }

        ItemPos posTemp;
        // Equipping is sent as a use-item request with count 1, and only for items in the main
        // bag.
        if (PlayerItem.allItems.TryGetValue(item.id, out posTemp) && posTemp.room == ITEM_ROOM.MAINBAG)
        {
            ProtocolFuns.UseItem(posTemp, Player.me.GetNpc().id, 1);
        }
    }

    void unEquip()
    {
        // Only unlocked bag rows are searched: rows from 0 to height minus (10 minus extend
        // count). With a room height of 10 and 4 extensions, 6 rows are locked and rows 0 to 3 are
        // searched.
        int lockedRows = 10 - Player.me.GetmBagExtendCount();
        Item item = ItemManager.instance.GetItemByID(mItemId);

        if (item == null || !item.IsEquip)
            return;

        ItemPos posTemp;
        if (PlayerItem.allItems.TryGetValue(item.id, out posTemp) && posTemp.room == ITEM_ROOM.EQUIP)
        {
            ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
            bool isPick = false;
            // Scans row by row and moves the item to the first empty cell found; only one switch
            // request is sent, and "背包已滿" is shown if none is free.
            for (int y = 0; y < (room.height - lockedRows); ++y)
            {
                for (int x = 0; x < room.width; ++x)
                {
                    if (room.GetCell(x, y) == 0)
                    {
                        ProtocolFuns.ItemSwitch(posTemp, new ItemPos { room = ITEM_ROOM.MAINBAG, x = x, y = y });
                        isPick = true;
                        break;
                    }
                }
                if (isPick)
                    break;
            }
            if(!isPick)
            {
                UIManager.Instance.PushScreenTip("背包已滿");
            }
        }
        CloseTips();
    }

    /// <summary>
    /// Recycling normally falls through to selling. When the slot already holds a worn item, the
    /// player meets the candidate's requirements, the candidate's level is not above the worn
    /// item's and its enhance level is higher, an inherit is offered first instead.
    /// </summary>
    void recycle()
    {
        Item item = ItemManager.instance.GetItemByID(mItemId);
        if (item == null || !item.CanSellToNPC || !item.IsEquip)
            return;

        int tmpPos = ItemManager.GetEquipPos(item.index.nDetailType);
        var tmpRoom = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);

        //获取身上已装备的装备
        uint cell = tmpRoom.GetCell(tmpPos, 0);
        bool needSell = true;
        if (cell > 0)
        {
            Item curEquip = ItemManager.instance.GetItemByID(cell);
            bool meetLv = ItemManager.IsMatchReq((item.info as ItemSetting.BASICPROP_EQUIPMENT).aryReq);
            // For example a candidate of level 50 at enhance 8 against a worn level-60 item at
            // enhance 5 qualifies, since 50 ≤ 60 and 8 > 5.
            if (curEquip != null && meetLv
                                 && item.index.nLevel <= curEquip.index.nLevel
                                 && item.enhance > curEquip.enhance)
            {
                // continueOpt true means that declining the inherit still leads on to the sell
                // panel (see OnEquipInheritOpt).
                Messenger<uint, bool>.Broadcast("Key_EquipInheritOpt", mItemId, true);
                needSell = false;
            }
        }

        if (needSell)
        {
            sell();
        }
        else
        {
            CloseTips();
        }
    }

    /// <summary>
    /// Swaps the tips for the sell panel: the sub-panels and source panel close but the window
    /// stays active and mItemId is kept, so the sell panel works on the same item.
    /// </summary>
    void sell()
    {
        Item item = ItemManager.instance.GetItemByID(mItemId);
        if (item == null || !item.CanSellToNPC)
            return;
        CloseAllSubTips();
        mItemTrackUI.SetActive(false);
        mSellTips.Init(item);
    }

    //擺攤出售
    void exchangeSell()
    {
        var item = ItemManager.instance.GetItemByID(mItemId);
        if (item == null)
        {
            return;
        }

        // An item ExchangeMgr allows to sell is refused while any open gem slot still holds a gem;
        // the tips stay open with the message.
        if (Singleton<ExchangeMgr>.Instance.CanSel(item) && item.IsEquip && item.gemData != null)
        {
            for (int i = 0; i < item.gemData.Length; i++)
            {
                if (item.gemData[i].mGemSlotState == EquipGemSlotState.Open && item.gemData[i].mGem != null)
                {
                    UIManager.Instance.PushScreenTip("請先卸下已裝備的寶石");
                    return;
                }
            }
        }

        // The trading window receives the item id so its sell page can preselect it.
        UIManager.Instance.OpenUI("UITrading", new UITradingData(eFunctionType.Exchange, eExchangeState.Sell, eCommodityType.PropItem, (int)item.id));
        CloseTips();
    }

    //商城出售
    void mallSell()
    {
        var item = ItemManager.instance.GetItemByID(mItemId);
        if (item != null)
        {
            // The static TrackCommodityId and PageIndex are set before OpenUI, so the trading
            // window finds them when it opens.
            var tradingItem = TradingMarket.FindItem(item.index.nGenre, item.index.nDetailType, item.index.nParticular, item.info.nLevel);
            if (tradingItem != null)
            {
                UITradingSellPage.TrackCommodityId = tradingItem.id;
            }

            UITradingMarket.PageIndex = 1;
            UIManager.Instance.OpenUI("UITrading", new UITradingData(eFunctionType.Mall));
        }
        CloseTips();
    }

    /// <summary>
    /// 续时装备
    /// </summary>
    void reNewDemonEquip()
    {
        var item = ItemManager.instance.GetItemByID(mItemId);
        if (item != null)
        {
            mConfirmItemId = mItemId;
            // The lookup key is the item's four index numbers and 1, joined by commas; an index of
            // 1,2,3,4 gives "1,2,3,4,1". OnReNewDemonEquip rebuilds the same key from
            // mConfirmItemId.
            var id = LittleDemonManager.Instance.GetIdByItem(item.index.nGenre + "," + item.index.nDetailType + "," + item.index.nParticular + "," + item.index.nLevel + "," + 1);
            var data = LittleDemonManager.Instance.GetData(id);

            // renewTime is divided by 1440 for the day count shown, so 43200 is displayed as 30.
            UIManager.Instance.ShowMessageBox(string.Format("[9b5c25]花費{0}{1}續時{2}天，是否確定續時？", UIHelper.ParseCurrency2LabelName((int)data.reNewCostType), data.cost, data.renewTime / 1440), "OnReNewDemonEquip", global::eBtnType.Both, "確定", "取消", "提 示", null);
        }

        CloseTips();
    }

    /// <summary>
    /// Runs on the renewal box answer. The cost is checked again at confirm time; with cost 300 and
    /// 120 held, the exchange window opens for the missing 180 and no request is sent.
    /// </summary>
    void OnReNewDemonEquip(bool isOk)
    {
        if (!isOk)
        {
            return;
        }

        var item = ItemManager.instance.GetItemByID(mConfirmItemId);
        if (item != null)
        {
            var id = LittleDemonManager.Instance.GetIdByItem(item.index.nGenre + "," + item.index.nDetailType + "," + item.index.nParticular + "," + item.index.nLevel + "," + 1);
            var data = LittleDemonManager.Instance.GetData(id);

            var curNum = Player.me.GetMyECNum(data.reNewCostType);
            if (curNum < data.cost)
            {
                UIManager.Instance.ShowDirectExchange(data.reNewCostType, data.cost - curNum);
                return;
            }

            RemoteProcedureCall.CallServerScript("LittleDemonCmd", new object[] { "ApplyReNewTime", id });
        }
    }

    /// <summary>
    /// Handles "Key_EquipInheritOpt". If the candidate's enhance level is above the worn item's
    /// nEnhanceLimit, a confirmation box names the stars that survive; otherwise the inherit runs
    /// directly. For example enhance 12 against a limit of 10 asks first, while 8 against 10 does
    /// not.
    /// </summary>
    void equipInheritOpt(uint id,bool continueOpt)
    {
        Item item = ItemManager.instance.GetItemByID(id);
        int tmpPos = ItemManager.GetEquipPos(item.index.nDetailType);
        var tmpRoom = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        Item curEquip = ItemManager.instance.GetItemByID(tmpRoom.GetCell(tmpPos, 0));

        // Stored before the box is shown because OnEquipInheritOpt only receives the answer.
        mInheritItemId = id;
        mCancleInheritAndContinueOpt = continueOpt;
        int limit = (curEquip.info as ItemSetting.BASICPROP_EQUIPMENT).nEnhanceLimit;
        if (item.enhance > limit)
        {
            int s,n;
            // GetStarInfo turns the limit into the star icon and count shown in the message.
            ItemManager.GetStarInfo(limit, out s, out n);
            UIManager.Instance.ShowMessageBox(string.Format("[9b5c25]{1}最大星級低於{0}星級，只能繼承【<star{2}> x{3}】,多餘星級將損毀，是否確認執行傳承？", ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality), ItemManager.GetColorStr(curEquip.info.szName, curEquip.info.mPropQuality), s,n) , "OnEquipInheritOpt", global::eBtnType.Both, "確定", "取消", "提 示", null);
        }
        else
        {
            OnEquipInheritOpt(true);
        }
    }

    /// <summary>
    /// Confirming sends ApplyInherit from the candidate into the worn item of the same slot, paid
    /// in bound money. Declining with the continue flag set reopens the window on the sell panel
    /// for the candidate.
    /// </summary>
    void OnEquipInheritOpt(bool isOk)
    {
        if(isOk)
        {
            Item item = ItemManager.instance.GetItemByID(mInheritItemId);
            if (item != null)
            {
                int tmpPos = ItemManager.GetEquipPos(item.index.nDetailType);
                var tmpRoom = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
                Item curEquip = ItemManager.instance.GetItemByID(tmpRoom.GetCell(tmpPos, 0));
                if (curEquip != null)
                {
                    PlayerItem.ApplyInherit(PlayerItem.MONEYTYPE.emBIND_MONEY, item.id, curEquip.id);
                }
            }
        }
        else
        {
            if(mCancleInheritAndContinueOpt)
            {
                // recycle has already closed the tips, which cleared mItemId, so the window is
                // reactivated and the id restored before sell runs.
                this.gameObject.SetActive(true);
                mItemId = mInheritItemId;
                sell();
            }
        }
        // Reset on every answer so a later box cannot reuse a stale candidate.
        mInheritItemId = 0;
        mCancleInheritAndContinueOpt = false;
    }

    /// <summary>
    /// Opens the sell panel in its second mode for the given item when the player has reached
    /// mEquipGCLvl. It neither activates this window nor sets mItemId.
    /// </summary>
    void equipGC(uint id)
    {
        if(Player.me.GetLevel() < ConstDefineMgr.Instance.mEquipGCLvl)
        {
            return;
        }

        Item item = ItemManager.instance.GetItemByID(id);
        if (item == null)
            return;
        mSellTips.Init(item, true);
    }

    /// <summary>
    /// Items with a currency price go to the sale tip. Otherwise ProcessUse either handles the
    /// class by opening a window (true) or leaves it to a plain use request. Before that request,
    /// stacks that allow batch use ask for a count, and a missing first material opens a search tip
    /// instead.
    /// </summary>
    void use()
    {
        ItemPos itemPos = PlayerItem.GetItemPos(mItemId);
        Item item = ItemManager.instance.GetItemByID(mItemId);
        if (null == item)
        {
            return;
        }

        if (item.info.reqCurrencyType != eCurrencyType.EC_UnKnown && item.info.reqCurrencyNum > 0)
        {
            UIManager.Instance.ShowSaleTip(item, 1);
            CloseTips();
            return;
        }

        if (!ProcessUse(item.index, item.info.szClass, item.info.aryExtParam))
        {
            // Batch use applies only to stacks of more than one whose class has a batch count
            // above 0. The id is copied to mConfirmItemId before CloseTips clears mItemId, for
            // useCount to read.
            if (item.count > 1 && ItemSetting.GetBatchUseCnt(item.info.szClass) > 0)
            {
                mConfirmItemId = mItemId;
                UIManager.Instance.ShowMessageBox("請選擇使用道具數量。", "useCount", global::eBtnType.Both, "全部使用", "只用1個", "使用數量", null);
                this.CloseTips();
                return;
            }

            CommonMaterialData[] materials = Singleton<QuicklyUseItemMgr>.Instance.GetFirstMaterials(item.index);
            if (materials != null)
            {
                for (int i = 0; i < materials.Length; ++i)
                {
                    // Materials that are the item itself are skipped; if any other item material
                    // is short (for example 3 needed and 1 in the bag), a search tip opens for it
                    // and nothing is sent.
                    if (materials[i].materialType == eRewardType.REWARD_Type_Item && materials[i].itemIndex != item.index
                        && ItemManager.instance.GetItemNumInBag(materials[i].itemIndex) < materials[i].materialNum)
                    {
                        this.CloseTips();
                        UIManager.Instance.ShowSearchItemTip(materials[i].itemIndex);
                        return;
                    }
                }
            }
            ProtocolFuns.UseItem(itemPos, Player.me.GetNpc().id, 1);
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4044);
            CloseTips();
        }
        else
        {
            CloseTips();
        }
    }

    /// <summary>
    /// Answer to the count box: the first button ("全部使用") returns true and uses the whole stack up
    /// to the class's batch limit, and the second uses 1. With 40 in the stack and a limit of 20,
    /// 20 are used.
    /// </summary>
    void useCount(bool isOk)
    {
         ItemPos itemPos = PlayerItem.GetItemPos(mConfirmItemId);
         Item item = ItemManager.instance.GetItemByID(mConfirmItemId);
         if(null == item)
         {
             return;
         }

         byte cnt = 1;
         if (isOk)
         {
             int maxCnt = ItemSetting.GetBatchUseCnt(item.info.szClass);
             // The byte casts keep only the low 8 bits, so a count of 300 becomes 44 before the
             // limit is applied.
             cnt = (byte)item.count;
             if (cnt > maxCnt)
                 cnt = (byte)maxCnt;
         }

         if (item.info.reqCurrencyType != eCurrencyType.EC_UnKnown && item.info.reqCurrencyNum > 0)
         {
             UIManager.Instance.ShowSaleTip(mItem, cnt);
             return;
         }

         ProtocolFuns.UseItem(itemPos, Player.me.GetNpc().id, cnt);
         return;
    }

    /// <summary>
    /// Maps a class name to the system that must be open before the item can be used. Class names
    /// not listed return true, so only these classes depend on a system being open.
    /// </summary>
    static bool CanItemUse(ItemIndex index,string className,int[] param)
    {
        switch(className)
        {
            case "RepairItem":  //修理
                return OpenSystemManager.Instance.IsOpened(eFunctionType.ReFine);
            case "EquipEnhanceItem":  //升星
                return OpenSystemManager.Instance.IsOpened(eFunctionType.EquipEnhance);
            case "csuititem":  //符文
                return OpenSystemManager.Instance.IsOpened(eFunctionType.RuneTransform);
            case "Gemzone":  //宝石区
                return OpenSystemManager.Instance.IsOpened(eFunctionType.EquipGemStudding);
            case "LifeSkillItem"://技能
                return OpenSystemManager.Instance.IsOpened("UILifeSkill");
            case "RealmEnhanceItem":  //增加三界
                return OpenSystemManager.Instance.IsOpened("UIABTitle");
            case "BagEnhanceItem":  //背包
                return OpenSystemManager.Instance.IsOpened(eFunctionType.MyRoleBag);
            case "PotencyResetItem":  //主角潜能
                return OpenSystemManager.Instance.IsOpened(eFunctionType.MyRolePotential);
            case "SkillResetItem": //技能
                return OpenSystemManager.Instance.IsOpened("UISkill");
            case "PetFoodItem":  //回复
            case "PetSkillItem": //技能
            case "PetPotencyResetItem": //潜能重置
            case "PetSkillLockItem": //技能锁定
            case "PetExpItem":   //经验
                return OpenSystemManager.Instance.IsOpened(eFunctionType.Pet);  //宠物界面
            case "PetAptitudeGrowItem":  //提升资质
            case "PetAptitudeLimitItem": //突破资质
                return OpenSystemManager.Instance.IsOpened(eFunctionType.Pet);  //宠物界面
            case "PetXilianItem":  //洗练点
                return OpenSystemManager.Instance.IsOpened(eFunctionType.PetWash);
            case "petflagitem":  //战旗
                return OpenSystemManager.Instance.IsOpened(eFunctionType.PetFlagArms);
            case "petweaponitem": //武器
                return OpenSystemManager.Instance.IsOpened(eFunctionType.PetFlagArms);
            case "WrapItem":     //衣物
            case "WrapColorItem": //染色剂
                return OpenSystemManager.Instance.IsOpened(eFunctionType.MyRoleCloth);
            case "WrapTimeItem":  //时装时效
                return OpenSystemManager.Instance.IsOpened(eFunctionType.MyRoleCloth);
            case "WrapWeaponItem": //武器
                return OpenSystemManager.Instance.IsOpened(eFunctionType.MyRoleWeapon);
            case "WrapWingItem":    //翅膀
                return OpenSystemManager.Instance.IsOpened(eFunctionType.MyRoleWing);
            case "Wrapgodequipitem":    //神器
                return OpenSystemManager.Instance.IsOpened(eFunctionType.God_FaBao);
            case "WarpMountItem":  //座骑
                return OpenSystemManager.Instance.IsOpened(eFunctionType.God_Ride);
            case "WarpMountTimeItem":  //座骑时效
                return OpenSystemManager.Instance.IsOpened(eFunctionType.God_Ride);
            case "chibangitem":   //翅膀经验
                return OpenSystemManager.Instance.IsOpened(eFunctionType.WingEnhance);
            case "shenbingitem":   //神兵经验
                return OpenSystemManager.Instance.IsOpened(eFunctionType.WeaponEnhance);
            case "shenqiitem":
                return OpenSystemManager.Instance.IsOpened(eFunctionType.EquipmentEnhance);
            case "MountItem":
                return OpenSystemManager.Instance.IsOpened(eFunctionType.MountEnhance);
            case "ringItem":  //仙缘
                return OpenSystemManager.Instance.IsOpened(eFunctionType.TheRing_CoupleRing);
            case "Seriesbook":
                return OpenSystemManager.Instance.IsOpened(eFunctionType.SeriesMeridian_SeriesMeridian);
            case "SeriesItem":
                return OpenSystemManager.Instance.IsOpened(eFunctionType.SeriesMeridian_SeriesState);
            case "CharmEnhanceItem":   //增加魅力
                return OpenSystemManager.Instance.IsOpened("UICharm");
            case "FamalyStudyItem":  //知识
                return OpenSystemManager.Instance.IsOpened("UIFamily");
            case "qinmiduitem":   //增加肉麻值
                return OpenSystemManager.Instance.IsOpened("UIRelations");
            case "yipindan":      //一品丹
                return OpenSystemManager.Instance.IsOpened("UIWeal");
            case "pkvalue":
                return OpenSystemManager.Instance.IsOpened("UINotoriety");
            case "cardchip":
                return OpenSystemManager.Instance.IsOpened("UICard");
            case "welfarelockbox":
                return OpenSystemManager.Instance.IsOpened("UIWealBox");
        }
        return true;
    }

    public static bool ProcessUse(ItemIndex index, string className, int[] param)
    {
        // A closed system shows "系統功能暫未開放" and returns false, the same result as an unhandled
        // class.
        if (!CanItemUse(index, className, param))
        {
            UIManager.Instance.PushScreenTip("系統功能暫未開放");
            return false;
        }

        // Each handled class opens the window it belongs to and returns true, even when only a
        // message is shown because its precondition failed (no worn equipment, no pets). false is
        // returned only for closed systems and unlisted classes.
        if (className.Equals("RepairItem"))  //修理
        {
            //有装备则打开主角界面
            if (ItemManager.instance.IsEquippedEquipment(true))
            {
                // The four equipment-development classes share this pattern: open UIEquipDevelop
                // at their page for the current job when the player wears equipment, or show a
                // message otherwise.
                UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.ReFine, KE_EQUIP_POSITION.equip_pos_cur_job));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您還沒有穿戴可以煉器的裝備，無法進行修理操作。");
            }
            return true;
        }
        else if (className.Equals("EquipEnhanceItem"))  //升星
        {
            if (ItemManager.instance.IsEquippedEquipment(true))
            {
                UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.EquipEnhance, KE_EQUIP_POSITION.equip_pos_cur_job));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您還沒有穿戴可以煉器的裝備，無法進行升星操作。");
            }
            return true;
        }
        else if (className.Equals("csuititem"))   //神器符文
        {           
            if (ItemManager.instance.IsEquippedEquipment(true))
            {
                UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.RuneTransform, KE_EQUIP_POSITION.equip_pos_cur_job));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您還沒有穿戴可以煉器的裝備，無法進行符文操作。");
            }
            return true;
        }
        else if (className.Equals("Gemzone"))  //宝石区
        {
            if (ItemManager.instance.IsEquippedEquipment(true))
            {
                UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.EquipGemStudding, KE_EQUIP_POSITION.equip_pos_cur_job));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您還沒有穿戴可以煉器的裝備，無法進行寶石鑲嵌操作。");
            }
            return true;
        }
        else if (className.Equals("LifeSkillItem"))  //技能
        {
            UIData data = null;
            // A throw-away item is created from the index to read its recipes. The first produce
            // recipe is opened, with highID 0 passed as true; an item without recipes opens the
            // recipe page instead.
            Item item = Item.CreateItem(index);
            if (item.info.ProduceRecipes != null)
            {
                LinkedListNode<Recipe> first = item.info.ProduceRecipes.First;
                data = new UILifeSkillData(first.Value.id, first.Value.highID == 0);
            }
            else
            {
                data = new UILifeSkillData(eFunctionType.Life_Recipe);
            }
            UIManager.Instance.OpenUI("UILifeSkill", data);
            return true;
        }
        else if (className.Equals("RealmEnhanceItem"))  //增加三界
        {
            UIMyRole myRoleInfo = UIManager.Instance.GetUIByName("UIMyRole") as UIMyRole;
            if (myRoleInfo)
            {
                UIBaseWindow curWin = myRoleInfo.mBaseWindow;
                if (curWin)
                {
                    // If UIMyRole is already open, its realm tab is clicked by sending OnClick to
                    // the button at the same index as the matching type entry; the index guard
                    // keeps a missing button from being addressed.
                    for (int i = 0; i < curWin.mTypeInfos.Count; ++i)
                    {
                        if (curWin.mTypeInfos[i].mType == eFunctionType.MyRoleRealm && i < curWin.mTypeBtns.Count)
                        {
                            UIButton.current = null;
                            curWin.mTypeBtns[i].SendMessage("OnClick");
                            break;
                        }
                    }
                }
            }
            // Opened whether or not UIMyRole was found.
            UIManager.Instance.OpenUI("UIABTitle");
            return true;
        }
        else if (className.Equals("BagEnhanceItem"))  //增加背包
        {
             UIMyRole myRoleInfo = UIManager.Instance.GetUIByName("UIMyRole") as UIMyRole;

            if (myRoleInfo)
            {
                UIBaseWindow curWin = myRoleInfo.mBaseWindow;
                if (curWin)
                {
                    for (int i = 0; i < curWin.mTypeInfos.Count; ++i)
                    {
                        if (curWin.mTypeInfos[i].mType == eFunctionType.MyRoleBag && i < curWin.mTypeBtns.Count)
                        {
                            UIButton.current = null;
                            curWin.mTypeBtns[i].SendMessage("OnClick");
                            break;
                        }
                    }
                }

            }
            else
            {
                // Unlike the realm case, the bag and potential classes open UIMyRole at their page
                // when it is not already open.
                UIManager.Instance.OpenUI("UIMyRole", new UIMyRoleData(eFunctionType.MyRoleBag));
            }
            return true;
        }
        else if (className.Equals("PotencyResetItem"))  //主角潜能
        {
            UIMyRole myRoleInfo = UIManager.Instance.GetUIByName("UIMyRole") as UIMyRole;

            if (myRoleInfo)
            {
                UIBaseWindow curWin = myRoleInfo.mBaseWindow;
                if (curWin)
                {
                    for (int i = 0; i < curWin.mTypeInfos.Count; ++i)
                    {
                        if (curWin.mTypeInfos[i].mType == eFunctionType.MyRolePotential && i < curWin.mTypeBtns.Count)
                        {
                            UIButton.current = null;
                            curWin.mTypeBtns[i].SendMessage("OnClick");
                            break;
                        }
                    }
                }

            }
            else
            {
                UIManager.Instance.OpenUI("UIMyRole", new UIMyRoleData(eFunctionType.MyRolePotential));
            }
            return true;
        }
        else if (className.Equals("SkillResetItem"))  //技能
        {
            UIManager.Instance.OpenUI("UISkill");
            return true;
        }
        else if (className.Equals("PetFoodItem"))  //回复
        {
            // Every pet class needs at least one pet; without one only a message is shown, and
            // true is still returned.
            if (Player.me.mPets.GetDicAllPetData().Count > 0)
            {
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.Pet));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您目前沒有同伴，無法進行回復操作。");
            }
            return true;
        }
        else if (className.Equals("PetSkillItem"))  //技能
        {
            if (Player.me.mPets.GetDicAllPetData().Count > 0)
            {
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.Pet));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您目前沒有同伴，無法學習技能。");
            }
            return true;
        }
        else if (className.Equals("PetPotencyResetItem")) //潜能重置
        {
            if (Player.me.mPets.GetDicAllPetData().Count > 0)
            {
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.Pet));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您目前沒有同伴，無法重置潛能。");
            }
            return true;
        }
        else if (className.Equals("PetSkillLockItem"))  //技能锁定
        {
            if (Player.me.mPets.GetDicAllPetData().Count > 0)
            {
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.Pet));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您目前沒有同伴，無法鎖定技能。");
            }
            return true;
        }
        else if (className.Equals("PetExpItem"))  //经验
        {
            if (Player.me.mPets.GetDicAllPetData().Count > 0)
            {
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.Pet));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您目前沒有同伴，無法提升經驗。");
            }
            return true;
        }
        else if (className.Equals("petflagitem")) //战旗
        {
            if (Player.me.mPets.GetDicAllPetData().Count > 0)
            {
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.PetFlagArms));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您目前沒有同伴，無法使用戰旗。");
            }
            return true;
        }
        else if (className.Equals("petweaponitem"))  //武器
        {
            if (Player.me.mPets.GetDicAllPetData().Count > 0)
            {
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.PetFlagArms));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您目前沒有同伴，無法使用武器。");
            }
            return true;
        }
        else if (className.Equals("PetAptitudeGrowItem"))  //提升资质
        {
            if (Player.me.mPets.GetDicAllPetData().Count > 0)
            {
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.Pet));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您目前沒有同伴，無法提升資質。");
            }
            return true;
        }
        else if (className.Equals("PetAptitudeLimitItem"))  //突破资质
        {
            if (Player.me.mPets.GetDicAllPetData().Count > 0)
            {
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.Pet));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您目前沒有同伴，無法突破資質上限。");
            }
            return true;
        }
        else if (className.Equals("PetXilianItem"))  //洗链
        {
            if (Player.me.mPets.GetDicAllPetData().Count > 0)
            {
                UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.PetWash));
            }
            else
            {
                UIManager.Instance.PushScreenTip("您目前沒有同伴，無法進行洗鍊。");
            }
            return true;
        }
        else if (className.Equals("CharmEnhanceItem"))  //增加魅力
        {
            UIManager.Instance.OpenUI("UICharm");
            return true;
        }
        else if (className.Equals("PetRecruitItem"))  //收宝宝道具
        {
            UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.PetRecruit));
            return true;
        }
        else if (className.Equals("ExpMapResetItem"))  //洗经脉点
        {
            //修炼洗经脉点
            UIManager.Instance.OpenUI("UIExpmap");
            return true;
        }
        else if (className.Equals("FamalyStudyItem"))  //知识
        {
            UIManager.Instance.OpenUI("UIFamily");
            return true;
        }
        else if (className.Equals("qinmiduitem"))  //增加肉麻值
        {
            // Opens the relations window on its friends contacts page.
            UIRelations.ShowPage(UIRelationsData.RelationState.Friends_Contacts);
            return true;
        }
        else if (className.Equals("yipindan"))//仙府一品丹
        {
            UIManager.Instance.OpenUI("UIWeal");
            return true;
        }
        //新时装系统  时装道具
        else if (className.Equals("WrapItem"))
        {
            UIManager.Instance.OpenUI("UIWardrobe", new UIWardrobeExData(eFunctionType.MyRoleCloth));
            return true;
        }
        //新时装系统  染色剂
        else if (className.Equals("WrapColorItem"))
        {
            UIManager.Instance.OpenUI("UIWardrobe", new UIWardrobeExData(eFunctionType.MyRoleCloth));
            return true;
        }
        //新时装系统  时装时效
        else if (className.Equals("WrapTimeItem"))
        {
            UIManager.Instance.OpenUI("UIWardrobe", new UIWardrobeExData(eFunctionType.MyRoleCloth));
            return true;
        }
        //神兵系统
        else if (className.Equals("WrapWeaponItem"))
        {
            UIManager.Instance.OpenUI("UIGodWeaponSystem", new UIWingSystemBaseData(eFunctionType.MyRoleWeapon));
            return true;
        }
        //时装系统  翅膀
        else if (className.Equals("WrapWingItem"))
        {
            UIManager.Instance.OpenUI("UIWingSystem", new UIWingSystemBaseData(eFunctionType.MyRoleWing));
            return true;
        }
        //神器
        else if (className.Equals("Wrapgodequipitem"))
        {
            UIManager.Instance.OpenUI("UIGodEquipmentSystem", new UIGodEquipmentSystemData(eFunctionType.God_FaBao));
            return true;
        }
        //座骑
        else if (className.Equals("WarpMountItem"))
        {
            UIManager.Instance.OpenUI("UIGodRideSystem", new UIGodRideSystemData(eFunctionType.God_Ride));
            return true;
        }
        //座骑时效
        else if (className.Equals("WarpMountTimeItem"))
        {
            UIManager.Instance.OpenUI("UIGodRideSystem", new UIGodRideSystemData(eFunctionType.God_Ride));
            return true;
        }

        //翅膀经验
        else if (className.Equals("chibangitem"))
        {
            UIManager.Instance.OpenUI("UIWingSystem", new UIWingSystemBaseData(eFunctionType.WingEnhance));
            return true;
        }
        //神兵经验
        else if (className.Equals("shenbingitem"))
        {
            UIManager.Instance.OpenUI("UIGodWeaponSystem", new UIWingSystemBaseData(eFunctionType.WeaponEnhance));
            return true;
        }
        else if (className.Equals("shenqiitem"))
        {
            UIManager.Instance.OpenUI("UIGodEquipmentSystem", new UIGodEquipmentSystemData(eFunctionType.EquipmentEnhance));
            return true;
        }
        else if (className.Equals("MountItem"))
        {
            UIManager.Instance.OpenUI("UIGodRideSystem", new UIGodRideSystemData(eFunctionType.MountEnhance));
            return true;
        }
        else if (className.Equals("ringItem"))
        {
            UIManager.Instance.OpenUI("UICoupleRing", new UICoupleRingData(eFunctionType.TheRing_CoupleRing));
            return true;
        }
        else if (className.Equals("Seriesbook"))
        {
            UIManager.Instance.OpenUI("UISeriesMeridian", new UISeriesMeridianData(eFunctionType.SeriesMeridian_SeriesMeridian));
            return true;
        }
        else if (className.Equals("SeriesItem"))
        {
            UIManager.Instance.OpenUI("UISeriesMeridian", new UISeriesMeridianData(eFunctionType.SeriesMeridian_SeriesState));
            return true;
        }
        else if (className.Equals("cardchip"))
        {
            UIManager.Instance.OpenUI("UICard");
            return true;
        }
        else if (className.Equals("pkvalue"))
        {
            UIMyRole myRoleInfo = UIManager.Instance.GetUIByName("UIMyRole") as UIMyRole;
            if (myRoleInfo)
            {
                UIBaseWindow curWin = myRoleInfo.mBaseWindow;
                if (curWin)
                {
                    for (int i = 0; i < curWin.mTypeInfos.Count; ++i)
                    {
                        // pkvalue also switches an open UIMyRole to its realm tab before opening
                        // UINotoriety.
                        if (curWin.mTypeInfos[i].mType ==  eFunctionType.MyRoleRealm && i < curWin.mTypeBtns.Count)
                        {
                            UIButton.current = null;
                            curWin.mTypeBtns[i].SendMessage("OnClick");
                            break;
                        }
                    }
                }

            }
            UIManager.Instance.OpenUI("UINotoriety");
            return true;
        }
        else if (className.Equals("welfarelockbox"))
        {
            // The lock box window receives the item's index so it knows which box to open.
            UIManager.Instance.OpenUI("UIWealBox", new UIWealBoxData(index));
            return true;
        }
        return false;
    }

    void equipOpt(eFunctionType func)
    {
        KE_EQUIP_POSITION tmpPos = KE_EQUIP_POSITION.equip_pos_cur_job;
        Item item = ItemManager.instance.GetItemByID(mItemId);
        if (item != null)
        {
            // Worn equipment opens the development window on its own slot; anything else, or an id
            // that is no longer found, opens it for the current job.
            if (PlayerItem.GetItemPos(mItemId).room == ITEM_ROOM.EQUIP)
            {
                tmpPos = (KE_EQUIP_POSITION)ItemManager.GetEquipPos(item.index.nDetailType);
            }
            else
            {
                tmpPos = KE_EQUIP_POSITION.equip_pos_cur_job;
            }
        }
        
        UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(func, tmpPos ));
        CloseTips();
    }

    /// <summary>
    /// When the caller is a UIEquipDevelop, the gem goes straight into its current slot; any other
    /// caller is closed and the development window opens on the studding page.
    /// </summary>
    void studded()
    {
        bool openNew = true;
        if (mCallUI != null)
        {
            var equipDevUI = mCallUI as UIEquipDevelop;
            if (equipDevUI)
            {
                equipDevUI.mEquipSlot.StuddedCurSlot(mItemId);
                openNew = false;
            }
        }

        if (openNew)
        {
            if (mCallUI)
                mCallUI.Close();
            UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(eFunctionType.EquipGemStudding, KE_EQUIP_POSITION.equip_pos_cur_job));
        }
        CloseTips();
    }

    void unEquipGem()
    {
        if (mGemTips.CurItem != null)
        {
            int gemIndex = mGemTips.Index;
            // The server call uses 1-based slot numbers, so panel index 0 is sent as slot 1.
            // Source and target ids are both the equipment.
            if (gemIndex >= 0 && gemIndex < mGemTips.CurItem.gemData.Length)
            {
                Item gem = mGemTips.CurItem.gemData[gemIndex].mGem;
                if (gem != null)
                    PlayerItem.ApplyGemOption(mGemTips.CurItem.id, mGemTips.CurItem.id, eGemOption.UnAttach, gemIndex+1);
            }
        }

        CloseTips();
    }

    /// <summary>
    /// Tries to merge the moved item into partial stacks in the drop room. Items missing from
    /// allItems, or with nStackMax of 1 or less, return at once. Every matching cell found in the
    /// scan gets its own DealWithStackItems packet sent from the item's current position. Deposit
    /// ignores the result and goes on to the empty-cell move in any case.
    /// </summary>
    bool TryStackItem(uint itemId, ITEM_ROOM from, ITEM_ROOM drop)
    {
        Item itemTemp = ItemManager.instance.GetItemByID(itemId);
        ItemSetting.BASICPROP_OTHER infoTemp = itemTemp.info as ItemSetting.BASICPROP_OTHER;
        ItemRoom room = PlayerItem.GetRoom(drop);
        ItemPos firstRoom;
        if (!PlayerItem.allItems.TryGetValue(itemId, out firstRoom))
            return false;

        if (null == infoTemp || infoTemp.nStackMax <= 1)
            return false;
        for (int j = 0; j < room.height; ++j)
        {
            for (int i = 0; i < room.width; ++i)
            {
                Item item = ItemManager.instance.GetItemByID(room.GetCell(i, j));
                if (null != item)
                {
                    ItemSetting.BASICPROP_BASEDATA info = item.info;
                    // Matching compares the cell item's info with the moved item's info, and the
                    // cell item's stack count with the stack limit.
                    if (item.count != infoTemp.nStackMax
                        && info.nItemGenre == infoTemp.nItemGenre
                        && info.nDetailType == infoTemp.nDetailType
                        && info.nParticular == infoTemp.nParticular
                        && info.nLevel == infoTemp.nLevel)
                    {

                        // Each packet carries a single pick and drop pair, with room and
                        // coordinates cast to bytes.
                        List<StackItem> _list = new List<StackItem>();
                        var item_tmp = new StackItem();
                        item_tmp.byDropRoom = (byte)drop;
                        item_tmp.byDropX = (byte)i;
                        item_tmp.byDropY = (byte)j;
                        item_tmp.byPickRoom = (byte)from;
                        item_tmp.byPickX = (byte)firstRoom.x;
                        item_tmp.byPickY = (byte)firstRoom.y;
                        _list.Add(item_tmp);
                        var packet = new DealWithStackItems();
                        packet.byCount = (byte)_list.Count;

                        packet.asStackItems = _list.ToArray();
                        KgNetAgent.Instance.Send(packet);
                    }
                }
            }
        }

        return false;
 }

    /// <summary>
    /// Moves the shown item between the main bag and the repository. The content panels close
    /// first, then the direction is chosen from the selector; the tips always close at the end.
    /// </summary>
    void Deposit(string str)
    {
       
        Item item = ItemManager.instance.GetItemByID(mItemId);
        mSelectEquipTips.Close();
        mEquipedTips.Close();
        mPropTips.Close();
        mGemTips.Close();
        mGroupTips.Close();
        mWarpItemTips.Close();

        if (str.Equals(strDepos))
        {
            // Only unlocked repository rows are searched: height minus (17 minus extend count).
            // With height 17 and 5 extensions, 12 rows are locked and rows 0 to 4 are searched.
            int nowRepCount = 17 - Player.me.GetRepExtendCount();
            ItemPos posTemp;
            if (PlayerItem.allItems.TryGetValue(item.id, out posTemp) && posTemp.room == ITEM_ROOM.MAINBAG)
            {
                // Stacking is attempted before looking for an empty cell, whatever its outcome.
                TryStackItem(item.id, ITEM_ROOM.MAINBAG, ITEM_ROOM.REPOSITORY);
                ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.REPOSITORY);
                bool isPick = false;
                for (int y = 0; y < (room.height - nowRepCount); ++y)
                {
                    for (int x = 0; x < room.width; ++x)
                    {
                        if (room.GetCell(x, y) == 0)
                        {
                            ProtocolFuns.ItemSwitch(posTemp, new ItemPos { room = ITEM_ROOM.REPOSITORY, x = x, y = y });
                            isPick = true;
                            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4071);
                            break;
                        }
                    }
                    if (isPick)
                        break;
                }
                if (!isPick)
                {
                    UIManager.Instance.PushScreenTip("倉庫已滿");
                }
            }
        }
        else if (str.Equals(strExtraction))
        {
            // Same pattern for the bag with 10 as the base: height 10 and 3 extensions lock 7 rows
            // and leave rows 0 to 2.
            int nowBagCount = 10 - Player.me.GetmBagExtendCount();
            ItemPos posTemp;
            if (PlayerItem.allItems.TryGetValue(item.id, out posTemp) && posTemp.room == ITEM_ROOM.REPOSITORY)
            {
                TryStackItem(item.id, ITEM_ROOM.REPOSITORY, ITEM_ROOM.MAINBAG);
                ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);

                bool isPick = false;
                for (int y = 0; y < (room.height-nowBagCount); ++y)
                {
                    for (int x = 0; x < room.width; ++x)
                    {
                        if (room.GetCell(x, y) == 0)
                        {
                            ProtocolFuns.ItemSwitch(posTemp, new ItemPos { room = ITEM_ROOM.MAINBAG, x = x, y = y });
                            // After a move into the bag, its filled state is broadcast; the
                            // deposit path plays a sound instead.
                            Messenger<bool>.Broadcast("Key_CheckBagIsFilled", UIMyBag.BagIsFilled());
                            isPick = true;
                            break;
                        }
                    }
                    if (isPick)
                        break;
                }
                if (!isPick)
                {
                    UIManager.Instance.PushScreenTip("背包已滿");
                }
            }
        }
        CloseTips();
    } 

    void GroupItemBtn()
    {
        if (mGroupTips)
            mGroupTips.RequestGroupItem();
        CloseTips();
    }

    /// <summary>
    /// Both upgrade buttons share GemUpgrade, which tells a socketed gem from a loose one by
    /// checking whether mGemTips.CurItem is equipment.
    /// </summary>
    void bGemUpgrade()
    {
        GemUpgrade();
    }

    void eGemUpgrade()
    {
        GemUpgrade();
    }

    /// <summary>
    /// Resolves the gem, stops if the player's level is below the upgrade limit, then lists the
    /// costs in a confirmation box whose answer goes to OnGemUpgrade through "UpgradeGem". With no
    /// costs the upgrade runs at once.
    /// </summary>
    void GemUpgrade()
    {
        Item curGem = null;

        if (mGemTips.CurItem != null)
        {
            if (mGemTips.CurItem.IsEquip)
            {
                int gemIndex = mGemTips.Index;
                if (gemIndex >= 0 && gemIndex < mGemTips.CurItem.gemData.Length)
                {
                    curGem = mGemTips.CurItem.gemData[gemIndex].mGem;
                }
            }
            else if (mGemTips.CurItem.index.nGenre == (int)ITEM_GENRE.item_Gem)
            {
                curGem = mGemTips.CurItem;
            }
        }
        if (curGem != null)
        {
            int nLimitLevel = ItemSetting.GetGemUpgradeLvlLimit(curGem.index);
            if (CheckDiamondComposeLevel(nLimitLevel, curGem))
                return;

            // The window is hidden with SetActive instead of CloseTips, so mGemTips keeps its item
            // and index for OnGemUpgrade.
            this.gameObject.SetActive(false);

            string costStr = "";

            List<CommonMaterialData> costs = ItemSetting.GetGemUpgradeCost(curGem.index);
            for (int i = 0; i < costs.Count; i++)
            {
                CommonMaterialData tmpcost = costs[i];
                string t = "";
                if (tmpcost.materialType == eRewardType.REWARD_Type_Item)
                {
                    // Item costs are labelled with the gem's own name and quality colour; currency
                    // costs use the money sprite for their type.
                    t = string.Format("{0}x{1}", ItemManager.GetColorStr(curGem.info.szName, curGem.info.mPropQuality), tmpcost.materialNum);
                }
                else
                {
                    t = string.Format("{0}x{1}", UIHelper.GetMoneyLableSprite(tmpcost.materialType), tmpcost.materialNum);
                }

                // Entries are joined with commas, for example "gem x2,coin x100".
                if (string.IsNullOrEmpty(costStr))
                    costStr = t;
                else
                    costStr = string.Format("{0},{1}", costStr, t);
            }

            if (string.IsNullOrEmpty(costStr))
            {
                OnGemUpgrade(true);
            }
            else
            {
                UIManager.Instance.ShowMessageBox(string.Format("升級{0}將消耗：\n\n{1}", ItemManager.GetColorStr(curGem.info.szName, curGem.info.mPropQuality), costStr), "UpgradeGem", global::eBtnType.Both, "升級", "取消", "提 示", null);
            }
        }
        else
        {
            CloseTips();
        }
    }
 
    /// <summary>
    /// Returns true and closes the tips when the upgrade limit level is above the player's level,
    /// for example a limit of 40 with the player at 35. The message names the gem one level up,
    /// built from the same index with its level plus 1.
    /// </summary>
    bool CheckDiamondComposeLevel(int rLimitLevel, Item rItem)
    {
        if (rLimitLevel > Player.me.GetLevel())
        {
            ItemIndex nextGemIndex = rItem.index;
            nextGemIndex.nLevel += 1;
            Item nextGem = Item.CreateItem(nextGemIndex);
            if (null != nextGem)
            {
                UIManager.Instance.PushScreenTip(string.Format("合成{0}需要角色達到{1}級", ItemManager.GetColorStr(nextGem.info.szName, nextGem.info.mPropQuality), rLimitLevel));
            }
            this.CloseTips();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Performs the upgrade after the box. posIndex 0 means a loose gem (BUpgrade), otherwise it is
    /// the 1-based slot (EUpgrade), so slot index 2 is sent as 3. Failed checks reopen the tips
    /// through UIManager with force-track on, so the source list for the missing material appears.
    /// </summary>
    void OnGemUpgrade(bool up)
    {
        if (up && mGemTips.CurItem != null)
        {
            Item curGem = null;
            int posIndex = 0;
            if (mGemTips.CurItem.IsEquip)
            {
                posIndex = mGemTips.Index;
                if (posIndex >= 0 && posIndex < mGemTips.CurItem.gemData.Length)
                {
                    curGem = mGemTips.CurItem.gemData[posIndex].mGem;
                    posIndex += 1;
                }
            }
            else if (mGemTips.CurItem.index.nGenre == (int)ITEM_GENRE.item_Gem)
            {
                curGem = mGemTips.CurItem;

            }

            if (curGem != null)
            {
                List<CommonMaterialData> costs = ItemSetting.GetGemUpgradeCost(curGem.index);
                if (costs.Count > 0)
                {
                    bool canUp = true;
                    for (int i = 0; i < costs.Count; ++i)
                    {
                        // Only currency costs are checked here; the shortfall goes to the exchange
                        // window, for example 500 needed with 320 held asks for 180. Item costs
                        // are left to GemCanUpgradeAllLimit.
                        if (costs[i].materialType != eRewardType.REWARD_Type_Item)
                        {
                            eCurrencyType moneyType = UIHelper.RewardType2CurrencyType(costs[i].materialType);
                            if (Player.me.GetMyECNum(moneyType) < costs[i].materialNum)
                            {

                                UIManager.Instance.ShowDirectExchange(moneyType, costs[i].materialNum - Player.me.GetMyECNum(moneyType));
                                canUp = false;
                                break;
                            }
                        }
                    }
                    if (canUp && UIGemTips.GemCanUpgradeAllLimit(curGem, posIndex > 0))
                    {
                        PlayerItem.ApplyGemOption(mGemTips.CurItem.id, mGemTips.CurItem.id, posIndex == 0 ? eGemOption.BUpgrade : eGemOption.EUpgrade, posIndex);
                    }
                    else
                    {
                        if (mGemTips.CurItem.IsEquip)
                        {
                            // A socketed gem is reopened through the equipment and the stored slot
                            // object; a loose gem by its id.
                            UIManager.Instance.ShowTips(mGemTips.CurItem, mCurParam, true);
                        }
                        else
                        {
                            uint tmpCurGemID = curGem.id;
                            UIManager.Instance.ShowTips(tmpCurGemID, null, true);
                        }
                        return;
                    }
                }
                else if (UIGemTips.GemUpgradeCount(curGem, true) == -1)
                {
                    // With no upgrade cost, a GemUpgradeCount of -1 from GemUpgradeCount means
                    // full level, and the full-level message is shown.
                    ItemSetting.BASICPROP_BASEDATA info = curGem.info;
                    string colorStr = ItemManager.GetColorStr(info.szName, info.mPropQuality);
                    UIManager.Instance.PushScreenTip(string.Format(StringsMgr.item_fulllevel, colorStr));
                }
            }
        }
        CloseTips();
    }

    /// <summary>
    /// Hides the window and resets the per-show state. It leaves mConfirmItemId, mInheritItemId,
    /// mItem, mCurParam and m_isCanBuy as they are, so callbacks and source clicks that run after
    /// closing can still use them.
    /// </summary>
    public void CloseTips()
    {
        this.gameObject.SetActive(false);
        CloseAllSubTips();
        mCallUI = null;
        mItemId = 0;
        mforcetrack = false;
        EquipedList = null;
    }

    /// <summary>
    /// Closes every sub-panel, including the sell and quick-buy panels; the source panel is not
    /// touched here.
    /// </summary>
    void CloseAllSubTips()
    {
        mSelectEquipTips.Close();
        mEquipedTips.Close();
        mPropTips.Close();
        mSellTips.Close();
        mGemTips.Close();
        mSklTips.Close();
        mPotentialTips.Close();
        mGroupTips.Close();
        mUIQuickBuy.Close();
        mCardTips.Close();
        mGhostEggTip.Close();
        mWarpItemTips.Close();
        mPetFlagItemTip.Close();
    }

    /// <summary>
    /// Configures a pooled button: its GameObject name is what ParseBtnEvent later reads, and its
    /// label is the UILabel on the first child. The audio name is cleared first so only Equip and
    /// Recycle keep a click sound; unlisted types leave name and label unchanged.
    /// </summary>
    public void SetBtnType(UIButton btn, eBtnType type)
    {
        UILabel il = btn.transform.GetChild(0).GetComponent<UILabel>();
        btn.audioResName = "";
        switch (type)
        {
            case eBtnType.Equip:
                btn.name = "equipBtn";
                il.text = "裝 備";
                btn.audioResName = "gear_up";
                break;
            case eBtnType.UnEquip:
                btn.name = "unEquipBtn";
                il.text = "卸 下";
                break;
            case eBtnType.Sell:
                btn.name = "sellBtn";
                il.text = "出 售";
                break;
            case eBtnType.Make:
                btn.name = "makeBtn";
                il.text = "打 造";
                break;
            case eBtnType.Use:
                btn.name = "useBtn";
                il.text = "使 用";
                break;
            case eBtnType.Recycle:
                btn.name = "recycleBtn";
                btn.audioResName = "zhuangbei_fenjie";
                il.text = "分 解";
                break;
            case eBtnType.GemUpgrade:
                btn.name = "bGemUpgradeBtn";
                il.text = "升 級";
                break;
            case eBtnType.Studd:
                btn.name = "studdedBtn";
                il.text = "鑲 嵌";
                break;
            case eBtnType.UnEquipGem:
                btn.name = "unEquipGemBtn";
                il.text = "拆 卸";
                break;
            case eBtnType.GemUpgradeOnEquip:
                btn.name = "eGemUpgradeBtn";
                il.text = "升 級";
                break;
            case eBtnType.Cancel:
                btn.name = "cancelBtn";
                il.text = "確 定";
                break;
            case eBtnType.Repair:
                btn.name = "repairBtn";
                il.text = "修 理";
                break;
            case eBtnType.More:
                btn.name = "moreBtn";
                il.text = "更多";
                break;
            case eBtnType.deposit:
                btn.name = "depositBtn";
                il.text = "存 入";
                break;
            case eBtnType.extraction:
                btn.name = "extractionBtn";
                il.text = "取 出";
                break;
            case eBtnType.groupItem:
                btn.name = "groupItem";
                il.text = "兌 換";
                break;
            case eBtnType.ExchangeSell:
                btn.name = "exchangeSellBtn";
                il.text = "擺攤出售";
                break;
            case eBtnType.MallSell:
                btn.name = "mallSellBtn";
                il.text = "商會出售";
                break;
            case eBtnType.EquipUpStar:
                btn.name = "equipUpStarBtn";
                il.text = "升 星";
                break;
            case eBtnType.EquipStudded:
                btn.name = "equipStuddedBtn";
                il.text = "寶 石";
                break;
            case eBtnType.EquipRefinement:
                btn.name = "equipRefinementBtn";
                il.text = "洗 鍊";
                break;
            case eBtnType.RenewDemonEquip:
                btn.name = "renewDemonEquip";
                // The renew label always shows 30 days, while reNewDemonEquip shows the duration
                // from the renewal data.
                il.text = "續時(30天)";
                break;
            default:
                break;
        }
    }

    #region track

    /// <summary>
    /// Counts the sources an entry can show: one for each true flag, one per ';'-separated activity
    /// id (so "101;102" adds 2), and one each for a recipe and a quick-buy record. TrackKJShop is
    /// created by the TrackData constructor, so it counts unless set to null.
    /// </summary>
    int GetItemTrackNum(TrackData data)
    {
        int num = 0;
        if (data.Trading1) { num += 1; }
        if (data.Trading2) { num += 1; }
        if (data.Activiy) { num += 1; }
        if (data.BShop) { num += 1; }
        if (data.JShop) { num += 1; }
        if(data.TrackActvity !=null)
        {
            var tmpStrs = data.TrackActvity.ActivityIdActvity.Split(';');
            num += tmpStrs.Length;
        }
        if(data.TrackRecipe != null)
        {
            num += 1;
        }
        if (data.TrackKJShop != null)
        {
            num += 1;
        }
        return num;
    }

    /// <summary>
    /// Fills the source buttons for an item. Items whose IsTrak is false only get sources while a
    /// window named in mTrackWinName is open or force-track is on, and only while m_isCanBuy holds.
    /// Buttons are filled in a fixed order: quick buy, Trading1, Trading2, activity, BShop, JShop,
    /// each listed activity, then recipe. Every button's name encodes "kind,parameter" for
    /// OnClickTrackEvent.
    /// </summary>
    void SetItemTrackBtnType(Item itemTemp)
    {
        if(!itemTemp.IsTrak)
        {
            // mTrackWinName is a '|'-separated list such as "A|B"; any open window whose name
            // matches one entry exactly counts.
            var tmpstrwins = mTrackWinName.Split('|');
            List<string> lOpenName = UIManager.Instance.getOpenedUiNameList();
            bool bOpened = false;
            for (int i = 0; i < lOpenName.Count; i++)
            {
                for (int j = 0; j < tmpstrwins.Length; j++)
                {
                    if (lOpenName[i] == tmpstrwins[j])
                    {
                        bOpened = true;
                        break;
                    }
                }
                if (bOpened)
                {
                    break;
                }
            }

            // Checked after the window scan, so a false value stops untracked items even with
            // force-track on.
            if (!m_isCanBuy) return;

            if (!bOpened && !mforcetrack)
                return;
        }

        Item item = null;
        if(itemTemp == null)
        {
            item = ItemManager.instance.GetItemByID(mItemId);
        }
        else
        {
            item = itemTemp;
        }

        TrackData data = GetItemTrackData(item);

        int num = 0;
        // An item with no entry gets no buttons. Under force-track the tips close and the gem
        // synthesis broadcast and no-enough-to-compose message follow.
        if (data == null)
        {
            if (mforcetrack)
            {
                CloseTips();
                Messenger.Broadcast("key_OpenGemSynthesis");
                UIManager.Instance.PushScreenTip(StringsMgr.item_noEnough_hecheng);
            }
            return;
        }

        // Set only when source data exists, so mItem keeps the previous item otherwise.
        mItem = item;

        // All pooled buttons are hidden first so buttons from the previous item do not show.
        for (int i = 0; i < mItemUIButton.Length; i++)
        {
            mItemUIButton[i].gameObject.SetActive(false);
        }

        if(data.TrackKJShop != null && data.TrackKJShop.mShopType.Count != 0)
        {
            // The fixed sources all read their label, seek-way id and icon from track config row
            // 1; if that row is missing the source is skipped without using a button.
            var trackData = ItemTrackDataMgr.Get(1);
            if(trackData != null)
            {
                var btn = mItemUIButton[num];
                var lb_quick = btn.transform.GetChild(0).GetComponent<UILabel>();
                var sp = btn.transform.GetChild(1).GetComponent<UISprite>();
                lb_quick.text = "快捷購買";
                // The quick-buy button uses the fourth icon, the same one BShop uses.
                btn.name = "KJShop," + trackData.nSeekWayID4;
                sp.atlas = UIManager.ms_uicommon_atlas;
                sp.spriteName = trackData.nActivityIcon4;

                btn.gameObject.SetActive(true);
                btn.enabled = true;
                ++num;
            }
        }
        //滙通
        if (data.Trading1)
        {
            var trackData = ItemTrackDataMgr.Get(1);
            if(trackData != null)
            {
                var btn = mItemUIButton[num];
                var lb_train1 = btn.transform.GetChild(0).GetComponent<UILabel>();
                var sp_train1 = btn.transform.GetChild(1).GetComponent<UISprite>();
                lb_train1.text = trackData.szActivityName1;
                // OnClickTrackEvent passes the part after the comma to OpenUI as a window name.
                btn.name = "track," + trackData.nSeekWayID1;
                sp_train1.atlas = UIManager.ms_uicommon_atlas;
                sp_train1.spriteName = trackData.nActivityIcon1;

                btn.gameObject.SetActive(true);
                btn.enabled = true;
                ++num;
            }
        }
        //商行
        if (data.Trading2)
        {
            var trackData = ItemTrackDataMgr.Get(1);
            if(trackData != null)
            {
                var btn = mItemUIButton[num];
                var lb_train2 = btn.transform.GetChild(0).GetComponent<UILabel>();
                var sp_train2 = btn.transform.GetChild(1).GetComponent<UISprite>();
                lb_train2.text = trackData.szActivityName2;
                // No parameter here; the click looks up the exchange commodity from mItem.
                btn.name = "tracknpc2";
                sp_train2.atlas = UIManager.ms_uicommon_atlas;
                sp_train2.spriteName = trackData.nActivityIcon2;

                btn.gameObject.SetActive(true);
                btn.enabled = true;
                ++num;
            }
        }
        //活动

        if (data.Activiy)
        {
            var trackData = ItemTrackDataMgr.Get(1);
            if (trackData != null)
            {
                var btn = mItemUIButton[num];
                var lb_Activiy = btn.transform.GetChild(0).GetComponent<UILabel>();
                var sp_train2 = btn.transform.GetChild(1).GetComponent<UISprite>();
                lb_Activiy.text = data.mActName;
                // The activity id and name come from the values stored by AddDataItemActvity,
                // while the icon comes from the config row.
                btn.name = "Activiy," + data.Activiyid2;
                sp_train2.atlas = UIManager.ms_uicommon_atlas;
                sp_train2.spriteName = trackData.nActivityIcon3;

                btn.gameObject.SetActive(true);
                btn.enabled = true;
                ++num;
            }
        }

        // B Shop
        if (data.BShop)
        {
            var trackData = ItemTrackDataMgr.Get(1);
            if(trackData != null)
            {
                var btn = mItemUIButton[num];
                var lb_train3 = btn.transform.GetChild(0).GetComponent<UILabel>();
                var sp_train3 = btn.transform.GetChild(1).GetComponent<UISprite>();
                lb_train3.text = trackData.szActivityName4;
                btn.name = "BShop," + trackData.nSeekWayID4;
                sp_train3.atlas = UIManager.ms_uicommon_atlas;
                sp_train3.spriteName = trackData.nActivityIcon4;

                btn.gameObject.SetActive(true);
                btn.enabled = true;
                ++num;
            }
        }
        // J Shop
        if (data.JShop)
        {
            var trackData = ItemTrackDataMgr.Get(1);
            if(trackData != null)
            {
                var btn = mItemUIButton[num];
                var lb_train3 = btn.transform.GetChild(0).GetComponent<UILabel>();
                var sp_train3 = btn.transform.GetChild(1).GetComponent<UISprite>();
                lb_train3.text = trackData.szActivityName5;
                btn.name = "JShop," + trackData.nSeekWayID5;
                sp_train3.atlas = UIManager.ms_uicommon_atlas;
                sp_train3.spriteName = trackData.nActivityIcon5;
                btn.gameObject.SetActive(true);
                btn.enabled = true;
                ++num;
            }
        }

        //活动跳转
        if(data.TrackActvity != null)
        {
            // Each id is parsed with int.Parse, so a non-numeric entry throws FormatException. Ids
            // ActivityMgr does not know are skipped without using a button.
            var tmpStrs = data.TrackActvity.ActivityIdActvity.Split(';');
            for (int i = 0; i < tmpStrs.Length; ++i)
            {
                ActivityInfo tmpAinfo = ActivityMgr.Instance.GetActivityInfo(int.Parse(tmpStrs[i]));
                if (tmpAinfo != null)
                {
                    var btn = mItemUIButton[num];
                    var lb_train3 = btn.transform.GetChild(0).GetComponent<UILabel>();
                    var sp_train3 = btn.transform.GetChild(1).GetComponent<UISprite>();
                    lb_train3.text = tmpAinfo.mActName;
                    btn.name = "TrackActvity," + tmpAinfo.mActId;
                    sp_train3.atlas = UIManager.ms_uicommon_atlas;
                    sp_train3.spriteName = tmpAinfo.mTrackImg;

                    btn.gameObject.SetActive(true);
                    btn.enabled = true;
                    ++num;
                }
            }
        }
        //生产跳转
        if(data.TrackRecipe != null)
        {
            // The recipe button is left out while UILifeSkill is already open.
            bool CanTrck = true;
            List<string> lOpenName = UIManager.Instance.getOpenedUiNameList();
            for(int i=0;i<lOpenName.Count;i++)
            {
                if(lOpenName[i] == "UILifeSkill")
                {
                    CanTrck = false;
                    break;
                }
            }
            if(CanTrck)
            {
                var btn = mItemUIButton[num];
                var lb_train3 = btn.transform.GetChild(0).GetComponent<UILabel>();
                var sp_train3 = btn.transform.GetChild(1).GetComponent<UISprite>();
                int id = data.TrackRecipe.mnBeLong;
                var t_lifeSkill = LifeSkillManager.Instance.GetLifeSkill(id);
                if (t_lifeSkill == null)
                {
                    // An unknown life skill returns before the grid is repositioned and before the
                    // panel is activated, so buttons filled earlier in this call are not
                    // displayed.
                    return;
                }
                lb_train3.text = t_lifeSkill.name;
                btn.name = string.Format("TrackRecipe,{0}", id);
                sp_train3.atlas = UIManager.ms_uicommon_atlas;
                sp_train3.spriteName = t_lifeSkill.spriteName;

                btn.gameObject.SetActive(true);
                btn.enabled = true;
                ++num;
            }
            
        }

        // The scroll view is reset to its start and the grid laid out again after the buttons were
        // toggled.
        mItemScrollView.SetDragAmount(0, 0, false);
        mItemGrid.Reposition();
        // RequestTrackId hid the panel, so with no filled button it stays hidden.
        if (num > 0)
        {
            mItemTrackUI.SetActive(true);
        }
        // Force-track closes the gem panel's buttons and names the item the player lacks.
        if (mforcetrack)
        {
            mGemTips.CloseBtn();
            ItemSetting.BASICPROP_BASEDATA info = item.info;
            string colorStr = ItemManager.GetColorStr(info.szName, info.mPropQuality);
            UIManager.Instance.PushScreenTip(string.Format(StringsMgr.item_noEnough, colorStr));
        }
    }

    /// <summary>
    /// Handles a source button: its name is split on ',' into kind and parameter. The tips and all
    /// other tips close first; mItem survives CloseTips, so the branches can still use the item's
    /// index.
    /// </summary>
    public void OnClickTrackEvent(GameObject obj)
    {
        string[] splits = obj.name.Split(',');
        CloseTips();
        UIManager.Instance.CloseAllTips();
        if(splits[0].Equals("track"))
        {
            // Names without exactly one parameter are ignored.
            if(2 == splits.Length)
            {
                NotifyUIClosedByTips(splits[1]);
                UIManager.Instance.CloseAllUI(false);
                UIManager.Instance.OpenUI(splits[1]);
                if (mItem != null)
                {
                    // The market track id and page are set after OpenUI, for the trading market
                    // window to read later.
                    TradingMarketItem item = TradingMarket.FindItem(mItem.info.nItemGenre, mItem.info.nDetailType, mItem.info.nParticular, mItem.info.nLevel);
                    if (item != null)
                    {
                        UITradingMarketData.TrackItemId = item.id;
                        UITradingMarket.PageIndex = 0;
                    }
                }
            }
        }
        else if(splits[0].Equals("tracknpc2"))
        {
            // The exchange buy page opens only when the item is a known commodity and the exchange
            // is open; the close notice for "UITrading" is sent in every case.
            var commodity = Singleton<ExchangeMgr>.Instance.GetCommodityData(new ItemIndex { nGenre = mItem.info.nItemGenre, nDetailType = mItem.info.nDetailType, nParticular = mItem.info.nParticular, nLevel = mItem.info.nLevel });   
            if(commodity!=null)
            {
                if (OpenSystemManager.Instance.IsOpened(eFunctionType.Exchange))
                {
                    UIManager.Instance.OpenUI("UITrading", new UITradingData(eFunctionType.Exchange,eExchangeState.Buy, commodity));
                }
                else
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_NO_OPEN"));
                }
            }
            
            NotifyUIClosedByTips("UITrading");
        }
        else if (splits[0].Equals("Activiy"))
        {
            // The wardrobe is closed before jumping to an activity.
            if (UIManager.Instance.IsOpen("UIWardrobe")) UIManager.Instance.CloseUI("UIWardrobe", true);
            if (mItem != null)
            {
                int id = int.Parse(splits[1]);
                ActivityInfo activity = ActivityMgr.Instance.GetActivityInfo(id);
                if (activity != null)
                {
                    ActivityMgr.ParseClickEvent(activity.mSignType, activity.mSignInfo, "UIActiveEventTips", activity);
                    UIManager.Instance.CloseAllUI(false);
                }
            }
        }
        else if (splits[0].Equals("BShop"))
        {
            if (mItem != null)
            {
                int id = Singleton<ShopWareSettingDataMgr>.Instance.GetWareId(mItem.info.nItemGenre, mItem.info.nDetailType, mItem.info.nParticular, mItem.info.nLevel);
                // -1 means the item is not sold in that shop, and nothing happens. Otherwise all
                // windows close and the static ware id is set before the shop opens, so it can
                // preselect the ware.
                if (-1 != id)
                {
                    if (splits.Length > 1)
                    {
                        NotifyUIClosedByTips(splits[1]);
                    }
                    UIManager.Instance.CloseAllUI(false);

                    UIIBShop.TrackWareItemId = id;
                    UIManager.Instance.OpenUI("UIIBShop");
                }
            }
        }else if (splits[0].Equals("JShop"))
        {
            if (mItem != null)
            {
                int id = Singleton<ShopWareSettingDataMgr>.Instance.GetJShopWareId(mItem.info.nItemGenre, mItem.info.nDetailType, mItem.info.nParticular, mItem.info.nLevel);
                if (-1 != id)
                {
                    if (splits.Length > 1)
                    {
                        NotifyUIClosedByTips(splits[1]);
                    }
                    UIManager.Instance.CloseAllUI(false);
                    UIPointShop.TrackWareItemId = id;
                    UIManager.Instance.OpenUI("UITrading", new UITradingData(eFunctionType.MyRolePointShop));
                }
            }
        }
        else if (splits[0].Equals("TrackActvity"))
        {
            if (UIManager.Instance.IsOpen("UIWardrobe")) UIManager.Instance.CloseUI("UIWardrobe", true);
            if (mItem != null)
            {
                int id = int.Parse(splits[1]);
                ActivityInfo activity = ActivityMgr.Instance.GetActivityInfo(id);
                if (activity != null)
                {
                    // The activity jump happens only when ActivityMgr allows the activity to be
                    // shown; otherwise "當前活動還沒有開啟" is shown.
                    if(ActivityMgr.Instance.CanShowActivity(activity))
                    {
                        UIManager.Instance.CloseAllUI(false);
                        ActivityMgr.ParseClickEvent(activity.mSignType, activity.mSignInfo, "UIActiveEventTips", activity);
                    }
                    else
                    {
                        UIManager.Instance.PushScreenTip("當前活動還沒有開啟");
                    }
                   
                }
            }
        }
        else if (splits[0].Equals("TrackRecipe"))
        {
            // The tips are already closed by this point, so a closed life-skill system leaves only
            // the message.
            if(!OpenSystemManager.Instance.IsOpened("UILifeSkill"))
            {
                UIManager.Instance.PushScreenTip("製造功能沒有開啟");
                return;
            }

            if (UIManager.Instance.IsOpen("UIWardrobe")) UIManager.Instance.CloseUI("UIWardrobe", true);
            if (UIManager.Instance.IsOpen("UILifeSkill")) UIManager.Instance.CloseUI("UILifeSkill", true);
            if (mItem != null)
            {
                int id = LifeSkillManager.Instance.GetRecipeId(mItem.index);
                UIManager.Instance.OpenUI("UILifeSkill", new UILifeSkillData(id,false)); 
            }
        }
        else if (splits[0].Equals("KJShop"))
        {
            if (mItem != null)
            {
                // The quick-buy request goes to the server; CloseTips runs again and has no
                // further effect.
                RequestQuickbuy(mItem.index.nGenre, mItem.index.nDetailType, mItem.index.nParticular, mItem.index.nLevel);
                CloseTips();
            }
        }
    }

    void NotifyUIClosedByTips(string s)
    {
        Messenger<string>.Broadcast("Key_Msg_NotifyUIClosedByTips", s);
    }

    public static void RequestQuickbuy(int nItemGenre, int nDetailType, int nParticular, int nLevel)
    {
        // Sends a quick-buy request with the shop types and shop ids in the same order, each
        // joined by '-'. With types [5, 1] and ids {5: 30, 1: 12} it sends "5-1" and "30-12".
        // Items without a record, or with no shop types, send nothing.
        string sID = GDPLToStringID(nItemGenre, nDetailType, nParticular, nLevel);

        TrackKJShopData tkjdata = GetTrackKJShopData(sID);
        if(tkjdata == null)
        {
            return;
        }
        if (tkjdata.mShopType.Count == 0)
            return;
        string[] arrayShopType = new string[tkjdata.mShopType.Count];
        string[] arreyShopID = new string[tkjdata.mShopType.Count];
        for (int i = 0; i < tkjdata.mShopType.Count; i++)
        {
            // A type added twice appears twice in the list, each time with the last id stored for
            // it.
            arrayShopType[i] = ((int)tkjdata.mShopType[i]).ToString();
            arreyShopID[i] = tkjdata.dicShopID[tkjdata.mShopType[i]].ToString();
        }
        string szShopType = string.Join("-", arrayShopType);
        string szShopID = string.Join("-", arreyShopID);
        RemoteProcedureCall.CallServerScript("RequestQuickbuyCmd", new object[] { "RequestMoney", sID, szShopType, szShopID });
    }

    /// <summary>
    /// Static registry of source data keyed by GDPLToStringID, shared by all loaders and by every
    /// instance; ClearDataItemTrack empties it.
    /// </summary>
    static Dictionary<string, TrackData> m_TrackDataDict = new Dictionary<string, TrackData>();
    /// <summary>
    /// Window names separated by '|'; SetItemTrackBtnType lists sources for untracked items only
    /// while one of them is open.
    /// </summary>
    public static string mTrackWinName = "";
    /// <summary>
    /// Builds the registry key from the four index numbers, for example 1, 2, 3, 4 gives "1-2-3-4".
    /// Callers build it from item.info or item.index fields, and both must give the same numbers
    /// for the lookups to meet.
    /// </summary>
    public static string GDPLToStringID(int nItemGenre, int nDetailType, int nParticular, int nLevel)
    {
        string sID = string.Format("{0}-{1}-{2}-{3}", nItemGenre, nDetailType, nParticular, nLevel);
        return sID;
    }

    /// <summary>
    /// Upserts one flag: an existing entry keeps its other sources and only Trading1 changes, while
    /// an unknown key gets a new entry with every other source at its default.
    /// </summary>
    public static void AddDataItemTrading1(string szItemId, bool bIsTrack)
    {
        TrackData data;
        if (m_TrackDataDict.ContainsKey(szItemId))
        {
            data = m_TrackDataDict[szItemId];
            data.Trading1 = bIsTrack;
            m_TrackDataDict[szItemId] = data;
        }
        else
        {
            TrackData data1 = new TrackData();
            data1.Trading1 = bIsTrack;
            m_TrackDataDict[szItemId] = data1;
        }
    }

    /// <summary>
    /// Same upsert for Trading2; RequestTrackId sets it for every item the exchange knows.
    /// </summary>
    public static void AddDataItemTrading2(string szItemId, bool bIsTrack)
    {
        TrackData data;
        if (m_TrackDataDict.ContainsKey(szItemId))
        {
            data = m_TrackDataDict[szItemId];
            data.Trading2 = bIsTrack;
            m_TrackDataDict[szItemId] = data;
        }
        else
        {
            TrackData data1 = new TrackData();
            data1.Trading2 = bIsTrack;
            m_TrackDataDict[szItemId] = data1;
        }
    }

    /// <summary>
    /// Same upsert for the activity source. A later call for the same key replaces the activity id
    /// and name, so only the last activity registered for an item is kept.
    /// </summary>
    public static void AddDataItemActvity(string szItemId, bool bIsTrack,int id,string mActName)
    {
        TrackData data;
        if (m_TrackDataDict.ContainsKey(szItemId))
        {
            data = m_TrackDataDict[szItemId];
            data.Activiy = bIsTrack;
            data.mActName = mActName;
            data.Activiyid2 = id;
            m_TrackDataDict[szItemId] = data;
        }
        else
        {
            TrackData data1 = new TrackData();
            data1.Activiy = bIsTrack;
            data1.mActName = mActName;
            data1.Activiyid2 = id;
            m_TrackDataDict[szItemId] = data1;
        }
    }
    /// <summary>
    /// Same upsert for the BShop flag.
    /// </summary>
    public static void AddDataItemBShop(string szItemId, bool bIsTrack)
    {
        TrackData data;
        if (m_TrackDataDict.ContainsKey(szItemId))
        {
            data = m_TrackDataDict[szItemId];
            data.BShop = bIsTrack;
            m_TrackDataDict[szItemId] = data;
        }
        else
        {
            TrackData data1 = new TrackData();
            data1.BShop = bIsTrack;
            m_TrackDataDict[szItemId] = data1;
        }
    }

    /// <summary>
    /// Same upsert for the JShop flag.
    /// </summary>
    public static void AddDataItemJShop(string szItemId, bool bIsTrack)
    {
        TrackData data;
        if (m_TrackDataDict.ContainsKey(szItemId))
        {
            data = m_TrackDataDict[szItemId];
            data.JShop = bIsTrack;
            m_TrackDataDict[szItemId] = data;
        }
        else
        {
            TrackData data1 = new TrackData();
            data1.JShop = bIsTrack;
            m_TrackDataDict[szItemId] = data1;
        }
    }

    public static void ClearDataItemTrack()
    {
        m_TrackDataDict.Clear();
    }

    /// <summary>
    /// Looks up by the item's info fields; a null item or an unknown key gives null, which
    /// SetItemTrackBtnType treats as no sources.
    /// </summary>
    public static TrackData GetItemTrackData(Item item)
    {
        if(item == null)
        {
            return null;
        }
        string strIndex = GDPLToStringID(item.info.nItemGenre, item.info.nDetailType,item.info.nParticular, item.info.nLevel);
        if(m_TrackDataDict.ContainsKey(strIndex))
        {
            return m_TrackDataDict[strIndex];
        }
        return null;
    }

    public void RequestTrackId(Item item)
    {
        // Hidden first so a previous item's sources never stay visible; equipment returns with the
        // panel hidden.
        mItemTrackUI.SetActive(false);
        if (item.IsEquip)
        {
            return;
        }
        else
        {
            string sID;

            // Any item the exchange knows as a commodity is marked Trading2 in the shared
            // registry. The mark stays until ClearDataItemTrack, since nothing in this class sets
            // it back to false.
            var commodity = Singleton<ExchangeMgr>.Instance.GetCommodityData(new ItemIndex { nGenre = item.info.nItemGenre, nDetailType = item.info.nDetailType, nParticular = item.info.nParticular, nLevel = item.info.nLevel  });   
            if (item != null && commodity != null)
            {
                sID = GDPLToStringID(item.index.nGenre, item.index.nDetailType, item.index.nParticular, item.index.nLevel);
                AddDataItemTrading2(sID, true);
            }

            SetItemTrackBtnType(item);
        }
    }

    /// <summary>
    /// Marks every trading market item as a Trading1 source; runs from Awake and can run again,
    /// since setting the flag a second time changes nothing.
    /// </summary>
    public static void LoadMarketItems()
    {
        List<TradingMarketItem> lista = TradingMarket.GetMarketItemList();
        for (int i = 0; i < lista.Count; ++i)
        {
            TradingMarketItem item = lista[i];
            if (null != item)
            {
                string sID = GDPLToStringID(item.itemIndex.nGenre, item.itemIndex.nDetailType, item.itemIndex.nParticular, item.itemIndex.nLevel);
                AddDataItemTrading1(sID, true);
            }
        }
    }

    //初始加载活动产出道具
    public static void LoadActvityItems(CommonMaterialData[] Rewards, int id, string mActName)
    {
        // Marks each reward of one activity with that activity; when several activities reward the
        // same item, the last one loaded wins.
        for (int i = 0; i < Rewards.Length; ++i)
        {
            string sID = GDPLToStringID(Rewards[i].itemIndex.nGenre, Rewards[i].itemIndex.nDetailType, Rewards[i].itemIndex.nParticular, Rewards[i].itemIndex.nLevel);
            AddDataItemActvity(sID, true, id, mActName);
        }
    }

    /// <summary>
    /// Replaces the activity list of an entry, creating the entry if needed.
    /// </summary>
    public static void AddTrackActvityData(string szItemId, TrackActvityData data)
    {
        TrackData data1;
        if (m_TrackDataDict.ContainsKey(szItemId))
        {
            data1 = m_TrackDataDict[szItemId];
            data1.TrackActvity = data;
            m_TrackDataDict[szItemId] = data1;
        }
        else
        {
            TrackData data2 = new TrackData();
            data2.TrackActvity = data;
            m_TrackDataDict[szItemId] = data2;
        }
    }

    /// <summary>
    /// Replaces the recipe record of an entry, creating the entry if needed.
    /// </summary>
    public static void AddTrackRecipeDataData(string szItemId, TrackRecipeData data)
    {
        TrackData data1;
        if (m_TrackDataDict.ContainsKey(szItemId))
        {
            data1 = m_TrackDataDict[szItemId];
            data1.TrackRecipe = data;
            m_TrackDataDict[szItemId] = data1;
        }
        else
        {
            TrackData data2 = new TrackData();
            data2.TrackRecipe = data;
            m_TrackDataDict[szItemId] = data2;
        }
    }

    /// <summary>
    /// The int is cast to ShopType without a range check. For an existing key the shop is added to
    /// the current quick-buy record, so repeated calls build up its list.
    /// </summary>
    public static void AddTrackKJShopDataData(string szItemId, int ShopType, int id)
    {
        TrackKJShopData.ShopType shoptype = (TrackKJShopData.ShopType)ShopType;
        TrackData data;
        if (m_TrackDataDict.ContainsKey(szItemId))
        {
            data = m_TrackDataDict[szItemId];
            data.TrackKJShop.AddShopType(shoptype, id);
            m_TrackDataDict[szItemId] = data;
        }
        else
        {
            TrackData data2 = new TrackData();
            data2.TrackKJShop.AddShopType(shoptype, id);
            m_TrackDataDict[szItemId] = data2;
        }
    }

    public static TrackKJShopData GetTrackKJShopData(string szItemId)
    {
        if(m_TrackDataDict.ContainsKey(szItemId))
        {
            return m_TrackDataDict[szItemId].TrackKJShop;
        }
        return null;
    }

    /// <summary>
    /// All sources of one item. Flags default to false and the optional records to null, except the
    /// quick-buy record, which the constructor always creates so the add methods can use it at
    /// once.
    /// </summary>
    public class TrackData
    {
        public bool Trading1;
        public bool Trading2;
        public bool Activiy;
        public string mActName;
        public int Activiyid2;
        public bool BShop;
        public bool JShop;
        public TrackActvityData TrackActvity;
        public TrackRecipeData TrackRecipe;
        public TrackKJShopData TrackKJShop;
        public TrackData()
        {
            this.Trading1 = false;
            this.Trading2 = false;
            this.Activiy = false;
            this.JShop = false;
            this.mActName = "";
            this.Activiyid2 = 0;
            this.BShop = false;
            this.TrackActvity = null;
            this.TrackRecipe = null;
            this.TrackKJShop = new TrackKJShopData();
        }
    }

    /// <summary>
    /// Recipe source; mnBeLong is the life skill id SetItemTrackBtnType looks up for the button's
    /// name and icon.
    /// </summary>
    public class TrackRecipeData
    {
        public int mnBeLong;
        public TrackRecipeData(int nBeLong)
        {
            this.mnBeLong = nBeLong;
        }
    }

    /// <summary>
    /// Quick-buy shops for one item: an ordered list of shop types and a map from type to shop id,
    /// read together by RequestQuickbuy.
    /// </summary>
    public class TrackKJShopData
    {
        public enum ShopType
        {
            yuanbaoShop = 1,
            bangyuanShop = 2,
            jiazbiShop = 3,
            zhengqiShop = 4,
            zahuoShop = 5,
            wuxunShop = 7,
            xunbaobiShop = 8,
        }
        /// <summary>
        /// Order matters: RequestQuickbuy sends the shops in this order.
        /// </summary>
        public List<ShopType> mShopType;
        public Dictionary<ShopType, int> dicShopID = new Dictionary<ShopType, int>();
        public TrackKJShopData()
        {
            mShopType = new List<ShopType>();
            dicShopID.Clear();
        }
        /// <summary>
        /// zahuoShop and bangyuanShop are put at the front and every other type at the end, so
        /// later front inserts go ahead of earlier ones. Adding yuanbaoShop, then zahuoShop, then
        /// bangyuanShop gives [bangyuanShop, zahuoShop, yuanbaoShop].
        /// </summary>
        public void AddShopType(ShopType type, int id)
        {
            if(type == TrackKJShopData.ShopType.zahuoShop || type == TrackKJShopData.ShopType.bangyuanShop)
            {
                mShopType.Insert(0, type);
            }else
            {
                mShopType.Add(type);
            }
            // The map keeps one id per type, the last one given, while the list keeps every
            // insertion.
            if (dicShopID.ContainsKey(type))
            {
                dicShopID[type] = id;
            }else
            {
                dicShopID.Add(type, id);
            }
        }
    }
   #endregion

    #region UIQickBuy
    /// <summary>
    /// Turns the window into the quick-buy panel: the item and source panels close, the price is
    /// passed to the quick-buy panel and it is shown.
    /// </summary>
    public void InitQuickBuy(string szItemId, string szMoney)
    {
        gameObject.SetActive(true);
        mSelectEquipTips.Close();
        mEquipedTips.Close();
        mPropTips.Close();
        mSellTips.Close();
        mGemTips.Close();
        mSklTips.Close();
        mPotentialTips.Close();
        mGroupTips.Close();
        mItemTrackUI.SetActive(false);
        mUIQuickBuy.SetMoney(szItemId, szMoney);
        mUIQuickBuy.gameObject.SetActive(true);
        // Static flags on the bag and depot windows are set to true alongside the quick-buy panel.
        UIMyBag.IsMyBagTip = true;
        UIMyDepot.IsMyDepot = true;
    }
    #endregion

    /// <summary>
    /// Returns the item whose source buttons were last filled, which can differ from the item shown
    /// by mItemId.
    /// </summary>
    public Item GetItem(){
        return mItem;
    }

    /// <summary>
    /// Changes the buy flag that SetItemTrackBtnType reads the next time it fills sources.
    /// </summary>
    public void SetIsCanBuy(bool _state){
        m_isCanBuy = _state;
    }

    /// <summary>
    /// Returns false only when asked about UIEquipDevelop while the calling window is a
    /// UIEquipDevelop already on its studding page; every other case returns true.
    /// </summary>
    public bool CanTracksubSystem(string uiname)
    {
        if (uiname == "UIEquipDevelop")
        {
            UIEquipDevelop equipdevwin = mCallUI as UIEquipDevelop;
            if(equipdevwin != null && equipdevwin.GetComponent<UIBaseWindow>().curOpen == eFunctionType.EquipGemStudding)
            {
                return false;
            }
        }
        return true;
    }
}
