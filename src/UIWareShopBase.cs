/*
 * Provides the shared logic for ware shop windows and their item cells. OpenWindow registers
 * message handlers, then calls the subclass OnInit and TrackWareItem. A ware list arriving from
 * the server goes through RefreshItemView, which sets up the pages and broadcasts MSG_SelectItem
 * for the first or tracked ware. SelectWareItem stores that id and calls RefreshItemInfo, whose
 * base form, UpdateButtonState, sets the quantity limits on keyboardInput. After a purchase
 * succeeds, the cached server counts are updated and a per-ware message lets each visible
 * UIWareShopItemInfoBase cell redraw itself.
 */
using UnityEngine;
using System.Collections.Generic;
using IIBShop;
using IShop;
using Networking;
using System;
using System.Linq;

#region UIWareShopBase
public abstract class UIWareShopBase : UIBase
{
    #region public param
    public ScrollViewExtension itemViewEx;
    public UIKeyboardInput keyboardInput;
    public UIButton buyButton;
    public UILabel itemDescLab;
    public UILabel itemNameLab;
    public UILabel ownMoneyLab;
    public UILabel costMoneyLab;
    public UISprite costMoneySp;
    public UISprite ownMoneySp;
    public GameObject waitingUI;

    public UIPointShop PointShop;
    #endregion

    #region protect param
    /// <summary>
    /// This id drives every label, the button state and the purchase. SelectWareItem changes it.
    /// </summary>
    protected int _mCurSelectWareId = 0;
    protected byte _mCurSelectMajor = 0;
    protected byte _mCurSelectMinor = 0;
    protected List<int> _mCurWareIdList = new List<int>();
    protected byte _mPerPageCount = 9;
    /// <summary>
    /// These hold tracking targets for subclasses, and _TrackWareItemId is cleared after
    /// RefreshItemView uses it once.
    /// </summary>
    protected byte _TrackWareMajorId = 0;
    protected byte _TrackWareMinorId = 0;
    protected int _TrackWareItemId = -1;
    #endregion

    #region public method
    protected abstract void OnUpdateItem(GameObject arg, int index);
    protected abstract void OnInit();
    #endregion

    #region protect method
    protected virtual void RegMsg()
    {
        Messenger.AddListener("IBShopMsg_OnGetServerWareData", OnServerWareData);
        Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", GoldMoneyChage);
        Messenger<byte, byte, List<int>>.AddListener("IBShopMsg_GetWareItemData", OnGetWareItemData);

        // Server purchase results and item selections arrive as GameMessage events, and UnRegMsg
        // removes both.
        GameMessage<IBSHOP_S2C_BUYSUCCESS>.msgHandlers += BuyWareSuccessed;
        GameMessage<MSG_SelectItem>.msgHandlers += SelectWareItem;

        itemViewEx.onUpdateItem += OnUpdateItem;
        keyboardInput.OnValueChange += OnInputValueChange;
    }

    protected virtual void UnRegMsg()
    {
        Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", GoldMoneyChage);
        Messenger.RemoveListener("IBShopMsg_OnGetServerWareData", OnServerWareData);
        Messenger<byte, byte, List<int>>.RemoveListener("IBShopMsg_GetWareItemData", OnGetWareItemData);

        GameMessage<IBSHOP_S2C_BUYSUCCESS>.msgHandlers -= BuyWareSuccessed;
        GameMessage<MSG_SelectItem>.msgHandlers -= SelectWareItem;            
    }

    protected virtual void OnServerWareData()
    {
    }

    protected virtual void GoldMoneyChage(eCurrencyType type)
    {
    }

    protected virtual void RefreshItemView(List<int> dataList)
    {
        SetWaitingUIState(false);

        // The list is stored so OnUpdateItem can cut pages out of it later.
        _mCurWareIdList = dataList;

        int pageIndex = 0;
        int curWareId = 0;

        // Rounds up to whole pages. For example, 23 ids at 10 per page give 3 pages, and 20 ids
        // give 2.
        int newMaxPage = _mCurWareIdList.Count % _mPerPageCount == 0 ? _mCurWareIdList.Count / _mPerPageCount : _mCurWareIdList.Count / _mPerPageCount + 1;

        if (dataList.Count > 0)
        {
            if (_TrackWareItemId != -1)
            {
                int index = dataList.IndexOf(_TrackWareItemId);
                if (index != -1)
                {
                    index = index + 1;
                    // Turns a zero-based position into a zero-based page. Position 19 becomes 20,
                    // which gives page 2 and then page 1 after the minus one. Position 20 becomes
                    // 21, which gives page 3 and then page 2.
                    pageIndex = index % _mPerPageCount == 0 ? index / _mPerPageCount : index / _mPerPageCount + 1;
                    pageIndex -= 1;
                    curWareId = _TrackWareItemId;
                }
                else
                {
                    curWareId = dataList[0];
                    // If the tracked ware is not in this list, the first ware is selected and a
                    // tip is shown.
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("IBShopTrackWareErrorTips"));
                }

                _TrackWareItemId = -1;
            }
            else
            {
                curWareId = dataList[0];
            }

            itemViewEx.Init(newMaxPage, pageIndex);
            // The sender is this window, so SelectWareItem and the cells accept the message.
            // SelectWareItem only refreshes if the id differs from the current selection.
            GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem() { sender = this, selectIdx = curWareId });
            itemViewEx.mScrollView.ResetPosition();
        }
        else
        {
            // An empty list clears the scroll view and leaves the selection unchanged.
            itemViewEx.Release();
        }
    }

    protected virtual void RefreshItemInfo()
    {
        UpdateButtonState();
    }

    protected virtual void TrackWareItem()
    {
    }

    void BuyWareSuccessed(IBSHOP_S2C_BUYSUCCESS param)
    {
        ShopWareServerData serverData = ShopWareServerDataMgr.Instance.GetWareDataById(param.nWareID);
        if (serverData != null)
        {
            // The new left counts are written into the cached server data so that limit checks and
            // labels use them right away.
            serverData.PersonalLeftCount = param.nPersonalLeftCount;
            serverData.ServerLeftCount = param.nLeftCount;
            RefreshItemInfo();
            // Cells compare this id with their own ware and redraw only on a match.
            Messenger<int>.Broadcast("IBShopMsg_OnServerWareData", param.nWareID);
        }
    }

    void SelectWareItem(MSG_SelectItem param)
    {
        // Selections from other senders are ignored.
        if (param.sender is UIWareShopItemInfoBase || param.sender is UIWareShopBase)
        {
            if (_mCurSelectWareId != param.selectIdx)
            {
                _mCurSelectWareId = param.selectIdx;
                RefreshItemInfo();
                if (PointShop != null)
                {
                    PointShop.UpdateCondition();
                }
            }
        }
    }
    #endregion

    #region override method

    public override void OpenWindow(UIFont font, UIInfo info)
    {
         // Handlers are registered first, so messages sent during OnInit or TrackWareItem are
         // caught.
         RegMsg();
        base.OpenWindow(font, info);
        OnInit();
        TrackWareItem();
    }

    public override void CloseWindow()
    {
        UnRegMsg();
        base.CloseWindow();
    }
    #endregion

    #region internal method
    void OnGetWareItemData(byte zoneType, byte wareType, List<int> dataList)
    {
        // Replies for a zone or type that is no longer selected are dropped.
        if (_mCurSelectMajor == zoneType && _mCurSelectMinor == wareType)
        {
            RefreshItemView(dataList);
        }
    }

    void OnInputValueChange(UIKeyboardInput input)
    {
        ShopWareServerData serverData = ShopWareServerDataMgr.Instance.GetWareDataById(_mCurSelectWareId);
        if (serverData != null)
        {

            ShopWareSettingData data = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(_mCurSelectWareId);

            // Recomputed whenever the count changes. The cost turns red when it is above the
            // balance in the ware's currency.
            int num = input.CurValue * serverData.ServerPrice;
            costMoneyLab.text = (input.CurValue * serverData.ServerPrice).ToString();
            if (num > Player.me.GetMyECNum((eCurrencyType)data.CurrencyType))
            {
                costMoneyLab.color = Color.red;
            }
            else
            {
                costMoneyLab.color = Color.white;
            }
        }
    }

    protected void UpdateButtonState()
    {
        ShopWareServerData serverData = ShopWareServerDataMgr.Instance.GetWareDataById(_mCurSelectWareId);
        ShopWareSettingData settingData = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(_mCurSelectWareId);
        if (serverData != null)
        {
            int kuCun = 1;

            bool isUnLimit = true;

            // Starts with how many wares the balance can buy, with a minimum of 1. For example,
            // balance 500 at price 40 gives 12.
            kuCun = Mathf.Max((Player.me.GetMyECNum((eCurrencyType)settingData.CurrencyType) / serverData.ServerPrice), 1);

            if (settingData.PersonalRefreshType != -1)
            {
                isUnLimit = false;
                // A personal limit replaces the affordable count with the personal left count,
                // capped at 99.
                kuCun = Mathf.Min(99, serverData.PersonalLeftCount);             
            }
            if (settingData.ServerRefreshType != -1)
            {
                // The server stock caps the count; a used-up personal limit (0) stays at 0.
                kuCun = Mathf.Min(kuCun, serverData.ServerLeftCount);

                isUnLimit = false;
            }

            // For example, with personal left 5 and server left 3, the maximum is 3. With StackNum
            // 2, it is rounded down to 2.
            if (kuCun > 0 || (kuCun == 0 && isUnLimit == true))
            {
                kuCun = kuCun % settingData.StackNum == 0 ? kuCun : kuCun - kuCun % settingData.StackNum;

                if (!isUnLimit)
                {
                    keyboardInput.SetVal(1, 1, kuCun, settingData.StackNum, true);
                }
                else
                {
                    // Only wares with no limit pass the extra 99 argument.
                    keyboardInput.SetVal(1, 1, kuCun, settingData.StackNum, true, 99);
                }
                buyButton.isEnabled = true;
            }
            else
            {
                SetButtonStaeDefault();
            }
        }
        else
        {
            SetButtonStaeDefault();
        }

        // Updates the cost label for whatever value the input now holds.
        OnInputValueChange(keyboardInput);
    }

    void SetButtonStaeDefault()
    {
        // The input is zeroed and the button turned off when nothing is selected or the stock is
        // used up.
        keyboardInput.SetVal(0, 0, 0, 1, true);
        buyButton.isEnabled = false;
    }

    protected void SetWaitingUIState(bool state)
    {
        waitingUI.SetActive(state);
    }

    public void BuyWare()
    {
        ShopWareServerData serverData = ShopWareServerDataMgr.Instance.GetWareDataById(_mCurSelectWareId);
        if (serverData != null)
        {

            // The total price is the server price times the chosen count.
            int useNum = serverData.ServerPrice * keyboardInput.CurValue;

            ShopWareSettingData settingData = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(_mCurSelectWareId);
            if (settingData != null)
            {
                if (Player.me.curVipLevel < settingData.NeedVipLvl)
                {
                    // The VIP level is checked before money, so a player below the required level
                    // sees the VIP tip even when short of money.
                    UIManager.Instance.PushScreenTip((string.Format(StringsMgr.GetString("IBShopVipNotEnough"), settingData.NeedVipLvl)));
                    return;
                }

                if (!UIHelper.CheckMoney(settingData.CurrencyType, useNum))
                {
                    // The amount passed is the shortfall. For example, 4 × 30 = 120 against a
                    // balance of 100 passes 20. The ware id, count and currency are handed to
                    // ApplyBuy for use after the exchange.
                    UIManager.Instance.ShowDirectExchange((eCurrencyType)settingData.CurrencyType, useNum - Player.me.GetMyECNum((eCurrencyType)settingData.CurrencyType), ApplyBuy, _mCurSelectWareId, keyboardInput.CurValue, settingData.CurrencyType);
                    return;
                }

                ProtocolFuns.ApplyBuy(_mCurSelectWareId, keyboardInput.CurValue, settingData.CurrencyType);
            }
        }
    }

    void ApplyBuy(params object[] values)
    {
        // Turns the three values from ShowDirectExchange back into the ware id, count and currency
        // for the buy request.
        ProtocolFuns.ApplyBuy(int.Parse(values[0].ToString()), int.Parse(values[1].ToString()), int.Parse(values[2].ToString()));
    }

    public static List<T> GetRange<T>(List<T> collection, int pageIndex, int prepageCout)
    {
        if (collection != null)
        {
            int startWareIndex = pageIndex * prepageCout;
            // With 23 items at 10 per page, page 2 starts at 20 and returns 3 items, while page 3
            // returns null. With 20 items, page 2 returns an empty list.
            int maxPageNum = collection.Count / prepageCout + 1;
            if (maxPageNum > pageIndex)
            {
                int count = collection.Count - pageIndex * prepageCout;

                if (count < 0)
                {
                    return null;
                }

                count = count > prepageCout ? prepageCout : count;

                return collection.GetRange(startWareIndex, count);
            }
        }
        return null;
    }
    #endregion
}
#endregion

public class UIWareShopItemInfoBase : MonoBehaviour
{
    public UIPropItem propItem;
    public UISprite flagSp;
    public UISprite mCurrencySp;
    public UILabel mOrgPriceLab;
    public UILabel mServerPriceLab;
    public UISprite disFlagSp;
    public GameObject selectObj;
    public ScrollerViewItem mItemView;

    protected int _mWareId = 0;

    #region override method
    /// <summary>
    /// Cells listen only while enabled, so hidden cells ignore selection and server data messages.
    /// </summary>
    protected virtual void OnDisable()
    {
        UnRegMsg();
    }

    protected virtual void OnEnable()
    {
        RegMsg();
    }
    #endregion

    #region internal method
    public void UpdateShow(int wareId, int selectWareId)
    {
        _mWareId = wareId;

        ShopWareSettingData settingData = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(_mWareId);

        Item item = Item.CreateItem(settingData.GDPL);
        propItem.Init(item, 0, 1, null);
        propItem.FastSetClickDefault(null);

        propItem.mPropName.text = string.Format("[FFFFFF]{0}[-]", item.info.szName);

        ShopWareServerData serverData = ShopWareServerDataMgr.Instance.GetWareDataById(_mWareId);

        // A discount flag is shown when the server price is below the original price. Otherwise a
        // recommend flag is shown when Recommend is neither 0 nor int.MaxValue.
        if (serverData.ServerPrice < settingData.OrgPrice)
        {
            flagSp.spriteName = "wareFlag_0";
            flagSp.enabled = true;
        }
        else if (settingData.Recommend != 0 && settingData.Recommend != int.MaxValue)
        {
            flagSp.spriteName = "wareFlag_3";
            flagSp.enabled = true;
        }
        else
        {
            flagSp.enabled = false;
        }

        selectObj.SetActive(wareId == selectWareId);

        OnUpdateShow(settingData, serverData);
    }

    /// <summary>
    /// This overload works like the two-argument UpdateShow, except that the name uses a different
    /// colour tag.
    /// </summary>
    public void UpdateShow(int wareId, int selectWareId, string str)
    {
        _mWareId = wareId;

        ShopWareSettingData settingData = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(_mWareId);

        Item item = Item.CreateItem(settingData.GDPL);
        propItem.Init(item, 0, 1, null);
        propItem.FastSetClickDefault(null);

        propItem.mPropName.text = string.Format("[9B5C25FF]{0}[-]", item.info.szName);

        ShopWareServerData serverData = ShopWareServerDataMgr.Instance.GetWareDataById(_mWareId);

        if (serverData.ServerPrice < settingData.OrgPrice)
        {
            flagSp.spriteName = "wareFlag_0";
            flagSp.enabled = true;
        }
        else if (settingData.Recommend != 0 && settingData.Recommend != int.MaxValue)
        {
            flagSp.spriteName = "wareFlag_3";
            flagSp.enabled = true;
        }
        else
        {
            flagSp.enabled = false;
        }

        selectObj.SetActive(wareId == selectWareId);

        OnUpdateShow(settingData, serverData);
    }

    /// <summary>
    /// Subclasses fill in price and stock details here. It also runs after purchase updates for
    /// this cell's ware.
    /// </summary>
    protected virtual void OnUpdateShow(ShopWareSettingData settingData, ShopWareServerData serverData)
    {

    }
    #endregion

    #region method
    void RegMsg()
    {
        Messenger<int>.AddListener("IBShopMsg_OnServerWareData", OnServerWareData);
        GameMessage<MSG_SelectItem>.msgHandlers += OnUpdateSelectState;
    }

    void UnRegMsg()
    {
        Messenger<int>.RemoveListener("IBShopMsg_OnServerWareData", OnServerWareData);
        GameMessage<MSG_SelectItem>.msgHandlers -= OnUpdateSelectState;
    }

    void OnUpdateSelectState(MSG_SelectItem param)
    {
        if (param.sender is UIWareShopItemInfoBase || param.sender is UIWareShopBase)
        {
            // Every active cell gets each selection message, and only the cell whose ware matches
            // turns on its highlight.
            selectObj.SetActive((param.selectIdx == _mWareId));
        }

        // The sound plays whenever this cell is selected after any selection message, including
        // repeats of the same id.
        if (selectObj.activeSelf)
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4045);
        }
    }

    void OnServerWareData(int wareId)
    {
        // Only the cell showing the purchased ware redraws.
        if (wareId == _mWareId)
        {
            ShopWareSettingData settingData = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(_mWareId);
            ShopWareServerData serverData = ShopWareServerDataMgr.Instance.GetWareDataById(_mWareId);
            OnUpdateShow(settingData, serverData);
        }
    }
    #endregion

}
