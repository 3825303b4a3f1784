/*
 * Drives the premium shop window by filling in the zone, ware-type and item hooks of
 * UIWareShopBase. A zone change from mBaseWindow calls OnZoneBtnStateChange, which rebuilds the
 * ware-type toggles through InitWareTypeBtn. A toggle turning on shows the cached ware list or a
 * waiting state, and it always asks the server for fresh data. Selecting a ware calls
 * RefreshItemInfo, which fills the name, description, balance, cost and purchase-limit labels and
 * decides whether buying is allowed. TrackWareItemId, set before the window opens, makes the
 * window jump to one ware's zone, type and page.
 */
using UnityEngine;
using IIBShop;
using System.Collections.Generic;
using IShop;
using System;

public class UIIBShop : UIWareShopBase
{
    /// <summary>
    /// A static value, so it can be set before the window exists. OnInit copies it into the
    /// instance, and TrackWareItem resets it to -1 when the ware cannot be placed.
    /// </summary>
    public static int TrackWareItemId = -1;
    UIIBshopData data;
    public UIGrid mWareBtnGrid;
    public GameObject mWareBtnTemp;
    public UILabel mItemLeftLabel;

    public UILabel buyBtnLabel;

    public UIBaseWindow mBaseWindow;


    protected override void OnInit()
    {
        // The base OpenWindow calls OnInit before TrackWareItem, so this copy is ready when
        // tracking runs.
        _TrackWareItemId = TrackWareItemId;

        // Each page of the scroll view holds ten wares. OnUpdateItem and the base page math both
        // use this value.
        _mPerPageCount = 10;

        this.SetName("UIIBShop");
    }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        // This runs after the base OpenWindow has already called TrackWareItem, so an open type
        // passed in UI data replaces the zone that tracking picked.
        if (info != null && info.mUIData != null)
        {
            UIIBshopData data = info.mUIData as UIIBshopData;
            if (data.mDisplay == null)
                mBaseWindow.Init(data.mOpenType, false);
            else
            {
                mBaseWindow.Init(data.mOpenType, false);
                // The VIP panel is shown only when mDisplay is exactly the string checked in
                // DisplayVip.
                DisplayVip(data.mDisplay);
            }
               
        }
    }

    private void DisplayVip(string str)
    {
        if (!string.IsNullOrEmpty(str) && str.Equals("vip"))
        {
            LuaScriptMgr.Instance.CallTableFunction<string>("UiRechargeMain", "ShowVip", new object[] { str });
        }
    }

    protected override void RegMsg()
    {
        base.RegMsg();

        // Zone buttons on the shared base window report changes through RefreshEvent, and UnRegMsg
        // removes this handler again.
        mBaseWindow.RefreshEvent += OnZoneBtnStateChange;
    }

    protected override void UnRegMsg()
    {
        base.UnRegMsg();
        mBaseWindow.RefreshEvent -= OnZoneBtnStateChange;
    }

    private void OnZoneBtnStateChange(eFunctionType e)
    {
        if (e >= eFunctionType.IBShop_HotZone && e <= eFunctionType.IBShop_EndZone)
        {
            // The enum offset from HotZone is used as an index into the zone type list. For
            // example, HotZone+2 selects listData[2], and an out-of-range index is ignored.
            int keyId = e - eFunctionType.IBShop_HotZone;
            List<byte> listData = Singleton<IBShopWareSettingMgr>.Instance.GetZoneTypeList();
            if (listData.Count > keyId)
            {
                _mCurSelectMajor = listData[keyId];
                InitWareTypeBtn(_mCurSelectMajor);
            }
        }
    }

    #region
    protected override void OnUpdateItem(GameObject arg, int index)
    {
        UIIBShopItemContainer container = arg.GetComponent<UIIBShopItemContainer>();
        // index is a page number. GetRange returns up to ten ware ids for that page, and the
        // current selection is passed so the cells can mark it.
        container.UpdateShow(GetRange(_mCurWareIdList, index, _mPerPageCount), _mCurSelectWareId);
    }

    protected override void OnServerWareData()
    {
        RefreshItemInfo();
    }

    protected override void TrackWareItem()
    {
        ShopWareSettingData settingData = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(_TrackWareItemId);
        if (settingData != null)
        {
            IBShopZoneWareSettingDatas zoneData = Singleton<IBShopWareSettingMgr>.Instance.GetWareDataByZoneType(settingData.ZoneType);
            if (zoneData != null)
            {
                if (zoneData.WareTypeList.Contains(settingData.WareType))
                {
                    // _TrackWareMajorId stores the zone's position in the zone list, not the zone
                    // type, because HotZone plus that position names the zone button.
                    _TrackWareMajorId = (byte)Singleton<IBShopWareSettingMgr>.Instance.GetZoneTypeList().IndexOf(settingData.ZoneType);
                    _TrackWareMinorId = settingData.WareType;
                    // _TrackWareMinorId stays set so that InitWareTypeBtn can turn on that ware
                    // type's toggle for this zone.
                    mBaseWindow.Init(eFunctionType.IBShop_HotZone + _TrackWareMajorId, false);
                    return;
                }
            }
        }

        // If the ware is unknown, or its zone does not list its type, tracking is dropped: the hot
        // zone opens and both track ids go back to -1.
        _TrackWareMinorId = _TrackWareMajorId = 0;
        mBaseWindow.Init(eFunctionType.IBShop_HotZone, false);
        TrackWareItemId = _TrackWareItemId = -1;
    }

    private void InitWareTypeBtn(byte zoneType)
    {
        // Buttons from the previous zone are removed before the new zone's types are cloned from
        // the template.
        NGUITools.DestroyChildren(mWareBtnGrid.transform);

        UIToggle trackToggle = null;
        UIToggle firstToggle = null;
        IBShopZoneWareSettingDatas wareSettingData = Singleton<IBShopWareSettingMgr>.Instance.GetWareDataByZoneType(zoneType);

        for (int i = 0; i < wareSettingData.WareTypeList.Count; i++)
        {
            byte wareType = wareSettingData.WareTypeList[i];
            // Each button is named after its ware type number, because OnWareBtnStateChange turns
            // the name back into a byte.
            GameObject wareBtnObj = Instantiate(mWareBtnTemp, mWareBtnGrid.transform, string.Format("{0}", wareType.ToString()));
            UILabel label = wareBtnObj.GetComponentInChildren<UILabel>(true);
            label.text = wareSettingData.GetWarePageDatas(wareType).Name;
            wareBtnObj.SetActive(true);
            UIToggle curToggle = wareBtnObj.GetComponent<UIToggle>();
            if (firstToggle == null)
            {
                firstToggle = curToggle;
            }
            if (_TrackWareMinorId == wareType)
            {
                trackToggle = curToggle;
                // The minor track id is used once, so later zone switches select the first type
                // instead.
                _TrackWareMinorId = 0;
            }
        }

        // The tracked type wins over the first button. Only one toggle is turned on per rebuild.
        if (trackToggle != null)
        {
            trackToggle.value = true;
        }
        else
        {
            firstToggle.value = true;
        }
        mWareBtnGrid.repositionNow = true;
    }

    public void OnWareBtnStateChange(UIToggle toggle)
    {
        if (toggle.value)
        {
            // The current zone stays in _mCurSelectMajor, and the new type comes from the button
            // name written in InitWareTypeBtn.
            _mCurSelectMinor = byte.Parse(toggle.name);
            List<int> list = ShopWareServerDataMgr.Instance.GetWareDataList(_mCurSelectMajor, _mCurSelectMinor);
            if (list != null)
            {
                RefreshItemView(list);
            }
            else
            {
                // Nothing is cached for this zone and type yet, so the waiting UI stays up until
                // RefreshItemView hides it.
                SetWaitingUIState(true);
            }
            // A request is sent even when cached data was shown. The reply goes through the base
            // OnGetWareItemData, which only applies it if this zone and type are still selected.
            ShopWareServerDataMgr.Instance.RequestWareItemsData(_mCurSelectMajor, _mCurSelectMinor, 128);
        }
    }

    protected override void GoldMoneyChage(eCurrencyType type)
    {
        base.GoldMoneyChage(type);
        // Balance changes affect both the red or white cost colour and the purchasable count, so
        // the whole panel is rebuilt.
        RefreshItemInfo();
    }

    protected override void RefreshItemInfo()
    {
        bool isCanBuy = false;

        ShopWareSettingData settingData = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(_mCurSelectWareId);
        if (settingData != null)
        {
            costMoneySp.spriteName = ownMoneySp.spriteName = UIHelper.GetEC_IconName((eCurrencyType)settingData.CurrencyType);

            Item item = Item.CreateItem(settingData.GDPL);
            if (item != null)
            {
                itemNameLab.text = item.info.szName;
                itemDescLab.text = item.info.szIntro;

                ownMoneyLab.text = Player.me.GetMyECNum((eCurrencyType)settingData.CurrencyType).ToString();

                ShopWareServerData serverData = ShopWareServerDataMgr.Instance.GetWareDataById(_mCurSelectWareId);
                if (serverData != null)
                {
                    string limitTypeStr = string.Empty;
                    int limitLeftNum = 0;
                    int limitMaxNum = 0;
                    // A personal limit takes priority over a server limit. When neither limit is
                    // set, the ware counts as unlimited.
                    if (settingData.PersonalRefreshType != -1)
                    {
                        limitTypeStr = StringsMgr.GetString(string.Format("IBShopPersonalLimitType{0}", settingData.PersonalRefreshType));

                        limitLeftNum = serverData.PersonalLeftCount;
                        limitMaxNum = serverData.PersonalMaxCount;
                    }
                    else if (settingData.ServerRefreshType != -1)
                    {
                        limitTypeStr = StringsMgr.GetString(string.Format("IBShopServerLimitType{0}", settingData.ServerRefreshType));

                        limitLeftNum = serverData.ServerLeftCount;
                        // The server maximum comes from the setting data, while the remaining
                        // server count comes from the server data.
                        limitMaxNum = settingData.ServerMaxCount;
                    }
                    else
                    {
                        limitTypeStr = string.Empty;
                        // When there is no limit, the left and max counts are int.MaxValue, so the
                        // empty format gives an empty label and the ware stays buyable.
                        limitLeftNum = limitMaxNum = int.MaxValue;
                    }

                    // Below the required VIP level, both counts become VipBuyCount, so buying is
                    // allowed only when VipBuyCount is positive.
                    if (settingData.NeedVipLvl > Player.me.curVipLevel)
                    {
                        var count = settingData.VipBuyCount;

                        limitMaxNum = count;
                        limitLeftNum = count;


                        buyButton.defaultColor = Color.black;
                        buyBtnLabel.text = string.Format("vip{0}可購買", settingData.NeedVipLvl);
                    }
                    else
                    {
                        if (costMoneyLab != null)
                        {
                            // The cost is the input count times the server price. For example, 3 ×
                            // 50 = 150, which turns red if the balance is below 150.
                            int totalCost = keyboardInput.CurValue * serverData.ServerPrice;
                            if (totalCost > Player.me.GetMyECNum((eCurrencyType)settingData.CurrencyType))
                            {
                                costMoneyLab.color = Color.red;
                            }
                            else
                            {
                                costMoneyLab.color = Color.white;
                            }
                            costMoneyLab.text = totalCost.ToString();
                        }
                        buyButton.defaultColor = Color.white;
                        buyBtnLabel.text = StringsMgr.GetString("Recharge_BuyVipBtn");
                    }

                    // limitTypeStr is a format string with the left count as {0} and the maximum
                    // as {1}.
                    mItemLeftLabel.text = string.Format(limitTypeStr, limitLeftNum, limitMaxNum);

                    isCanBuy = limitLeftNum > 0;
                }
            }
        }
        else
        {
            itemNameLab.text = itemDescLab.text = ownMoneyLab.text = mItemLeftLabel.text = string.Empty;
        }
        // The base call runs UpdateButtonState, which sets the keyboard limits and the buy button.
        // The next line then replaces the button state with this method's limit decision.
        base.RefreshItemInfo();

        // isCanBuy stays false when the setting data, the item or the server data is missing.
        buyButton.isEnabled = isCanBuy;
    }
    #endregion
}
