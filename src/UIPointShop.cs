using System.Collections.Generic;
using UnityEngine;
using IShop;
using FendeDex;

/// <summary>
/// The point shop page of the trading window (tab MyRolePointShop): the shops paid with points
/// (zones 3, 5, 7 and 8 of the shop table), a tab each, the ware pages of the zone shown as
/// buttons, the wares in pages as the item shop shows them, and the condition the chosen ware asks
/// (weekly family contribution, family shop level). TrackZoneType and TrackWareItemId, set before
/// the page opens, pick the zone and the ware shown first.
/// </summary>
public class UIPointShop : UIWareShopBase
{
    public static int TrackWareItemId = -1;
    public static int TrackZoneType = 0;

    /// <summary>The zone tabs, each named after its zone type.</summary>
    public UIToggle[] mZoneToggles;
    public UIGrid mWareBtnGrid;
    public GameObject mWareBtnTemp;
    public UILabel mConditionLabel;

    /// <summary>Ware pages are numbered from 1 in the shop table.</summary>
    const int MaxWareType = byte.MaxValue;

    /// <summary>
    /// The page is a tab of UITrading, not a window that UIManager opens: it starts and stops
    /// with its tab.
    /// </summary>
    void OnEnable()
    {
        RegMsg();
        OnInit();
        TrackWareItem();
    }

    void OnDisable()
    {
        UnRegMsg();
    }

    protected override void OnInit()
    {
        PointShop = this;
        _TrackWareItemId = TrackWareItemId;
        TrackWareItemId = -1;
    }

    protected override void TrackWareItem()
    {
        int zone = TrackZoneType;
        TrackZoneType = 0;
        ShopWareSettingData tracked = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(_TrackWareItemId);
        if (tracked != null)
        {
            zone = tracked.ZoneType;
            _TrackWareMinorId = tracked.WareType;
        }

        UIToggle zoneToggle = null;
        for (int i = 0; i < mZoneToggles.Length; i++)
        {
            if (mZoneToggles[i].name == zone.ToString())
            {
                zoneToggle = mZoneToggles[i];
                break;
            }
        }
        if (zoneToggle == null && mZoneToggles.Length > 0)
        {
            zoneToggle = mZoneToggles[0];
        }
        if (zoneToggle != null)
        {
            zoneToggle.value = true;
            OnZoneToggle(zoneToggle);
        }
    }

    public void OnZoneToggle(UIToggle toggle)
    {
        byte zone;
        if (toggle.value && byte.TryParse(toggle.name, out zone))
        {
            _mCurSelectMajor = zone;
            InitWareTypeBtn(zone);
        }
    }

    /// <summary>A button for each ware page of the zone; the tracked page (or the first) is chosen.</summary>
    private void InitWareTypeBtn(byte zone)
    {
        NGUITools.DestroyChildren(mWareBtnGrid.transform);
        UIToggle firstToggle = null;
        UIToggle trackToggle = null;
        for (int wareType = 1; wareType <= MaxWareType; wareType++)
        {
            if (Singleton<ShopWareSettingDataMgr>.Instance.GetShopWareDataList(zone, (byte)wareType) == null)
            {
                continue;
            }
            GameObject btn = Instantiate(mWareBtnTemp, mWareBtnGrid.transform, wareType.ToString());
            btn.SetActive(true);
            UIToggle toggle = btn.GetComponent<UIToggle>();
            if (firstToggle == null)
            {
                firstToggle = toggle;
            }
            if (_TrackWareMinorId == wareType)
            {
                trackToggle = toggle;
                _TrackWareMinorId = 0;
            }
        }
        UIToggle sel = trackToggle != null ? trackToggle : firstToggle;
        if (sel != null)
        {
            sel.value = true;
            OnWareBtnStateChange(sel);
        }
        mWareBtnGrid.repositionNow = true;
    }

    public void OnWareBtnStateChange(UIToggle toggle)
    {
        if (!toggle.value)
        {
            return;
        }
        _mCurSelectMinor = byte.Parse(toggle.name);
        List<int> list = ShopWareServerDataMgr.Instance.GetWareDataList(_mCurSelectMajor, _mCurSelectMinor);
        if (list != null)
        {
            RefreshItemView(list);
        }
        else
        {
            SetWaitingUIState(true);
        }
        ShopWareServerDataMgr.Instance.RequestWareItemsData(_mCurSelectMajor, _mCurSelectMinor, 128);
    }

    protected override void OnUpdateItem(GameObject arg, int index)
    {
        UIIBShopItemContainer container = arg.GetComponent<UIIBShopItemContainer>();
        container.UpdateShow(GetRange(_mCurWareIdList, index, _mPerPageCount), _mCurSelectWareId);
    }

    protected override void OnServerWareData()
    {
        RefreshItemInfo();
    }

    protected override void RefreshItemInfo()
    {
        ShopWareSettingData settingData = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(_mCurSelectWareId);
        if (settingData != null)
        {
            costMoneySp.spriteName = ownMoneySp.spriteName = UIHelper.GetEC_IconName((eCurrencyType)settingData.CurrencyType);
            ownMoneyLab.text = Player.me.GetMyECNum((eCurrencyType)settingData.CurrencyType).ToString();
            Item item = Item.CreateItem(settingData.GDPL);
            if (item != null)
            {
                itemNameLab.text = item.info.szName;
                itemDescLab.text = item.info.szIntro;
            }
        }
        else
        {
            itemNameLab.text = itemDescLab.text = ownMoneyLab.text = string.Empty;
        }
        base.RefreshItemInfo();
        UpdateCondition();
    }

    /// <summary>
    /// Shows the condition of the chosen ware, and lets it be bought only when the player meets it.
    /// </summary>
    public void UpdateCondition()
    {
        bool met = CheckCondition(_mCurSelectWareId);
        string desc = Singleton<ShopWareSettingDataMgr>.Instance.GetWareDataById(_mCurSelectWareId) != null
            ? GetConditionDesc(_mCurSelectWareId) : string.Empty;
        if (mConditionLabel != null)
        {
            mConditionLabel.text = desc;
            mConditionLabel.color = met ? Color.white : Color.red;
        }
        if (!met)
        {
            buyButton.isEnabled = false;
        }
    }

    /// <summary>
    /// As the quick buy checks a ware: met when the ware asks nothing it knows, or when the weekly
    /// family contribution (ConditionParams[0]) or the family shop's level (ConditionParams[1]) reaches it.
    /// </summary>
    static bool CheckCondition(int wareId)
    {
        var data = ShopWareSettingDataMgr.Instance.GetWareDataById(wareId);
        if (data == null)
            return true;
        switch (data.ConditionType)
        {
            case ShopWareSettingData.ConditionEnum.WeeklyContributionSum:
                var self = FamilyManager.Instance.SelfMember;
                return self == null || self.WeeklyContributionSum >= data.ConditionParams[0];
            case ShopWareSettingData.ConditionEnum.FamilyBuildingLevel:
                return FamilyManager.Instance.SelfFamily.BuildingLv[(int)FamilyBuildingType.Shop] >= data.ConditionParams[1];
        }
        return true;
    }

    static string GetConditionDesc(int wareId)
    {
        var data = ShopWareSettingDataMgr.Instance.GetWareDataById(wareId);
        switch (data.ConditionType)
        {
            case ShopWareSettingData.ConditionEnum.WeeklyContributionSum:
                var self = FamilyManager.Instance.SelfMember;
                return self == null ? string.Empty
                    : string.Format(StringsMgr.GetString("IPointShopCondotion1"), data.ConditionParams[0], self.WeeklyContributionSum);
            case ShopWareSettingData.ConditionEnum.FamilyBuildingLevel:
                return string.Format(StringsMgr.GetString("IPointShopCondotion2"), data.ConditionParams[1]);
        }
        return string.Empty;
    }
}
