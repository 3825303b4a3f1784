/*
 * Fills the detail panel for one red packet: sender, type, message, claim progress, the local
 * player's share and one list row per claimer. Display stores the packet and the best index, and
 * the grid's row callback reads both to fill each row. Close hides the panel and resets those
 * fields. The best claimer is marked only once every packet has been taken.
 */
using UnityEngine;
using System;

public class UIRedPacketInfo : MonoBehaviour {

    public UILabel mTypeLabel;
    public UISprite mHeadSpr;
    public UISprite mFactionSpr;
    public UILabel mNameLable;
    public UILabel mLvlLabel;
    public UILabel mContentLabel;
    public UILabel mMoneyLabel;
    public UILabel mRedPacketInfoLabel;
    public UIScrollView mScrollView;
    public UIGrid mInfoListGrid;
    public UIRedPacketPlayerInfoItem mInfoTemp;


    RedPacketMgr.RedPacketData mCurDisplayData;

    /// <summary>
    /// Row index of the largest claim, or -1. Display sets it only when it finds a winner, so it
    /// depends on Close having reset it since the last packet.
    /// </summary>
    int mBestIndex = -1;
    public void Display(RedPacketMgr.RedPacketData data)
    {
        gameObject.SetActive(true);
        mCurDisplayData = data;

        mTypeLabel.text = GetTypeString(data.redPacketCustomType);

        UIHelper.SetJobHeadSprite(mHeadSpr, data.faction);
        UIHelper.SetJobSmallIcon(mFactionSpr, data.faction);
        mNameLable.text = string.Format("{0}的紅包", data.playerName);
        mLvlLabel.text = data.playerLvl.ToString();
        mContentLabel.text = string.IsNullOrEmpty(data.redPacketContent)? StringsMgr.GetString("RedPacketDefaultContent") : data.redPacketContent;

        eCurrencyType type = data.currency == eCurrencyType.EC_TYPE_XIANYU ? eCurrencyType.EC_TYPE_LINGYU : data.currency;
        // Shows claimed count against packet count, then claimed money against total money, in the
        // packet's currency with XIANYU shown as LINGYU.
        mRedPacketInfoLabel.text = string.Format("[572508]已領 [ac0909]{0}/{1}[-] 個,共 {2} [ac0909]{3}/{4}[-][-]", data.gotCount, data.packetCount, UIHelper.ParseCurrency2LabelName((int)type), data.gotMoney, data.totalMoney);

        int money = 0;
        int bestMoney = 0;
        for (int i = 0; i < data.getList.Count; i++)
        {
            RedPacketMgr.PlayerRedPacketInfoData info = data.getList[i];
            // The best claim is picked only when gotCount equals packetCount. Because the test is
            // strictly greater, a tie keeps the earliest row: amounts 5, 8, 8 give index 1.
            if (data.gotCount == data.packetCount)
            {
                if (info.money > bestMoney)
                {
                    bestMoney = info.money;
                    mBestIndex = i;
                }
            }

            // The local player's share is found by matching player names. If no row matches, money
            // stays 0.
            if (info.playerName.Equals(Player.me.GetPlayerName()))
            {
                money = info.money;
            }
        }

        UIHelper.InitItem<UIRedPacketPlayerInfoItem>(mInfoListGrid.transform, mInfoTemp, data.getList.Count, OnItemCallBack);

        // The grid is laid out before the scroll view resets, so the reset uses the new rows'
        // bounds.
        mInfoListGrid.Reposition();
        mScrollView.ResetPosition();

        // A zero amount, whether there was no match or the share was 0, shows the all-claimed text
        // instead of a figure.
        if (money == 0)
        {
            mMoneyLabel.text = "已領光";
        }
        else
        {
            // Arguments are swapped so the amount comes first and the currency name after it.
            mMoneyLabel.text = string.Format("{1}{0}", UIHelper.ParseCurrency2LabelName((int)type), money);
        }
    }

    private void OnItemCallBack(UIRedPacketPlayerInfoItem item, int index)
    {
        item.SetItem(mCurDisplayData.getList[index], mBestIndex == index);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        mCurDisplayData = null;
        mBestIndex = -1;
    }

    private string GetTypeString(RedPacketMgr.eCustomRedPacketType custom)
    {
        switch (custom)
        {
            case RedPacketMgr.eCustomRedPacketType.Family:
                return "家族紅包";
            case RedPacketMgr.eCustomRedPacketType.System:
                return "獎勵紅包";
            case RedPacketMgr.eCustomRedPacketType.World:
            // None and any value without its own case fall back to the world label.
            case RedPacketMgr.eCustomRedPacketType.None:
            default:
                return "世界紅包";
        }
    }
}
