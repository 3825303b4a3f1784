/*
 * Shows one family activity row and keeps its button red dot tied to the UIMainTips entry named by
 * the activity's tipsType. Clicking runs the activity's sign action, either through UIHelper or by
 * asking UIFamily to open one of its single pages.
 */
using System;
using FendeDex;
using UnityEngine;

public class UIFamilyActivityItem : ScrollerViewItem
{
    public UILabel actNameLab;
    public UILabel actTimeLab;
    public UILabel actDescLab;
    public UILabel actBtnLab;
    public GameObject btnTipsObj;

    FamilyActivityData _mData;

    /// <summary>
    /// tipsType is parsed by enum name each time, so it must match a MainTipType member exactly, or
    /// Enum.Parse throws.
    /// </summary>
    void RegMsg()
    {
        if (!string.IsNullOrEmpty(_mData.tipsType))
        {
            UIMainTips.Instance.AddMsg((UIMainTips.MainTipType)Enum.Parse(typeof(UIMainTips.MainTipType), _mData.tipsType), OnTipStateChange);
        }
    }

    void UnRegMsg()
    {
        if (!string.IsNullOrEmpty(_mData.tipsType))
        {
            UIMainTips.Instance.RemoveMsg((UIMainTips.MainTipType)Enum.Parse(typeof(UIMainTips.MainTipType), _mData.tipsType), OnTipStateChange);
        }
    }

    void OnTipStateChange(bool state)
    {
        if (btnTipsObj != null)
        {
            btnTipsObj.SetActive(state);
        }
    }

    /// <summary>
    /// UpdateShow removes the listener of the previous data before registering a tip listener,
    /// and the listener is also removed on disable.
    /// </summary>
    public void UpdateShow(FamilyActivityData data)
    {
        if (_mData != null)
        {
            UnRegMsg();
        }
        _mData = data;

        actNameLab.text = data.actName;
        actDescLab.text = data.actDesc;
        actBtnLab.text = data.signBtnName;

        // Trailing whitespace is trimmed from the day part. When that part is empty only the time
        // text is shown; otherwise day and time are joined with no separator.
        string tDay = ActivityMgr.Instance.ParseDayParam(data.dateType, data.dayParam1, data.dayParam2).TrimEnd();
        if (string.IsNullOrEmpty(tDay))
        {
            actTimeLab.text = ActivityMgr.Instance.ParseTimeParam(data.timeType, data.timeParam1, data.timeParam2);
        }
        else
        {
            actTimeLab.text = $"{tDay}{ActivityMgr.Instance.ParseTimeParam(data.timeType, data.timeParam1, data.timeParam2)}";
        }

        // The current state is applied before subscribing, since the listener only reports later
        // changes.
        if (!string.IsNullOrEmpty(_mData.tipsType))
        {
            OnTipStateChange(UIMainTips.Instance.GetTipState((UIMainTips.MainTipType)Enum.Parse(typeof(UIMainTips.MainTipType), _mData.tipsType)));
        }
            

        RegMsg();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        UnRegMsg();
    }

    public void OnClickButton()
    {
        // signType is cast to eActBtnClickEventType, so these cases rely on both enums sharing
        // numeric values. npcPos and openUI set the shop zone to 3 and close UIFamily, useItem
        // leaves the window open, showUIInSelfPage asks UIFamily to activate the page named by
        // signParam, and other types do nothing.
        switch (_mData.signType)
        {
            case eFamilySignType.npcPos:
            case eFamilySignType.openUI:
                UIPointShop.TrackZoneType = 3;
                UIHelper.ParseSignAction((eActBtnClickEventType)_mData.signType, _mData.signParam, new UITradingData(eFunctionType.FamilyRangePrincess));
                UIManager.Instance.CloseUI("UIFamily");
                break;

            case eFamilySignType.useItem:
                UIHelper.ParseSignAction((eActBtnClickEventType)_mData.signType, _mData.signParam, null);
                break;

            case eFamilySignType.showUIInSelfPage:
                Messenger<string>.Broadcast("FamilyMsg_OpenSinglePage", _mData.signParam);
                break;
        }
    }
    
}
