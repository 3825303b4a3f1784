/*
 * Window listing the cards from ExclusiveCardSetting, one ExclusiveCardItemInfo panel per card.
 * Each card's button state is read from player task values in group CardTaskGroup. Each card type
 * has two task ids there: one holds the end time, and the other is nonzero once the reward is
 * claimed. UpdateBtnState encodes the button's action in its parent object's name, and
 * OnClickEvent splits that name on '_' to buy or claim. Task value change messages refresh the
 * affected panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UIExclusiveCard : UIBase
{
    /// <summary>
    /// Values match ExclusiveCardInfo.nType. emType_Num (4) is one past the last type and bounds
    /// the loop in OnTaskValueChange.
    /// </summary>
    enum CardType
    {
        emType_Week = 1,
        emType_Month = 2,
        emType_Permanent = 3,
        emType_Num, 
    }

    public const int CardTaskGroup = 4421;
    private struct CardTaskId
    {
        public int nTimeId;
        public int nAwardId;
    }

    /// <summary>
    /// Maps a card type to its task ids in CardTaskGroup. The time id holds an end time compared
    /// with GameUtils.GetTime, and the award id holds the claim marker.
    /// </summary>
    private Dictionary<int, CardTaskId> mDicTaskId;

    public ExclusiveCardItemInfo[] mCardInfoList;

    private void Awake()
    {
        mDicTaskId = new Dictionary<int, CardTaskId>();
        mDicTaskId.Add(1, new CardTaskId() { nTimeId = 100, nAwardId = 101 });
        mDicTaskId.Add(2, new CardTaskId() { nTimeId = 102, nAwardId = 103 });
        mDicTaskId.Add(3, new CardTaskId() { nTimeId = 104, nAwardId = 105 });

        // Paired with RemoveListener in OnDestroy.
        Messenger<int, int>.AddListener(MessengerKeyDefine.Key_TaskValueChange, OnTaskValueChange);
    }

    private void OnDestroy()
    {
        Messenger<int, int>.RemoveListener(MessengerKeyDefine.Key_TaskValueChange, OnTaskValueChange);
    }

    //改变领取情况
    private void OnTaskValueChange(int groupId, int taskId)
    {
        if(groupId != CardTaskGroup)
        {
            return;
        }

        // Checks types 1..3. Type i is shown by panel i - 1, the same mapping UpdateBtnState uses.
        for (int i = 1; i < (int)CardType.emType_Num; ++i )
        {
            if (mDicTaskId[i].nAwardId == taskId || mDicTaskId[i].nTimeId == taskId)
            {
                UpdateBtnState(i - 1);
            }
        }
    }

    //是否已充值
    private bool Recharged(ExclusiveCardSetting.ExclusiveCardInfo data)
    {
        // The dictionary indexer throws for a type outside 1..3.
        int taskId = mDicTaskId[data.nType].nTimeId;

        // A value of 0 means never bought, and an end time earlier than now means expired. Both
        // count as not recharged.
        long TimeBoxUseEndTime = Player.me.GetTaskValue(CardTaskGroup, taskId);
        if (TimeBoxUseEndTime == 0)
        {
            return false;
        }

        long time = GameUtils.GetTime();
        if (TimeBoxUseEndTime < time)
        {
            return false;
        }

        return true;
    }

    //是否已领取
    private bool HasGetedReward(ExclusiveCardSetting.ExclusiveCardInfo data)
    {
        int taskId = mDicTaskId[data.nType].nAwardId;
        // Any nonzero value counts as claimed.
        int hasUseCount = Player.me.GetTaskValue(CardTaskGroup, taskId);
        if (hasUseCount == 0)
        {
            return false;
        }

        return true;
    }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        InitUI();
    }
     

    private void InitUI()
    {
        Dictionary<int, ExclusiveCardSetting.ExclusiveCardInfo> dicCardInfo = ExclusiveCardSetting.Instance.GetCardData();
        int nIndex = 0;
        // Panels are filled in dictionary enumeration order, while UpdateBtnState looks up type
        // nIndex + 1. The rows therefore need to arrive in type order 1, 2, 3, and mCardInfoList
        // needs one panel per row.
        foreach (var item in dicCardInfo)
        {
            ExclusiveCardSetting.ExclusiveCardInfo tempInfo = item.Value;
            ExclusiveCardItemInfo tempCardInfo = mCardInfoList[nIndex];
            // The description is chosen by duration: 7 and 30 days use fixed bound-currency
            // totals, and any other value uses the lifetime wording.
            if (tempInfo.nDay == 7)
            {
                tempCardInfo.mDescLab.text = string.Format("[232323]立得[00a336]{0}[-]元寶,[00a336]{1}日[-]可領取[00a336]1400綁元[-][-]", tempInfo.nMoney, tempInfo.nDay);
            }
            else if (tempInfo.nDay == 30)
            {
                tempCardInfo.mDescLab.text = string.Format("[232323]立得[00a336]{0}[-]元寶,[00a336]{1}日[-]可領取[00a336]5400綁元[-][-]", tempInfo.nMoney, tempInfo.nDay);
            }
            else
            {
                tempCardInfo.mDescLab.text = string.Format("[232323]立得[00a336]{0}[-]元寶,[00a336]終身[-]每日可領取綁元[-]", tempInfo.nMoney);
            }
            UpdateBtnState(nIndex);
            int i = 0;
            // Shows as many rewards as both the list and the slots allow, and the next loop hides
            // the leftover slots. For example, 2 rewards and 4 slots leave slots 2 and 3 hidden.
            for (i = 0; i < tempInfo.mRewardList.Count && i < tempCardInfo.mItemList.Length; ++i)
            {
                tempCardInfo.mItemList[i].Init(tempInfo.mRewardList[i], 3, 0, false);
                tempCardInfo.mItemList[i].FastSetClickDefault();
                tempCardInfo.mItemList[i].gameObject.SetActive(true);
            }

            for (; i < tempCardInfo.mItemList.Length; ++i)
            {
                tempCardInfo.mItemList[i].gameObject.SetActive(false);
            }

            // Lays the grid out again after the slots were toggled.
            tempCardInfo.mItemGrid.Reposition();

            nIndex++;
        }
    }

    private void UpdateBtnState(int nIndex)
    {
        Dictionary<int, ExclusiveCardSetting.ExclusiveCardInfo> dicCardInfo = ExclusiveCardSetting.Instance.GetCardData();
        ExclusiveCardSetting.ExclusiveCardInfo data = dicCardInfo[nIndex + 1];
        ExclusiveCardItemInfo tempCardInfo = mCardInfoList[nIndex];
        // The button sprite is the label's parent. Its name is what OnClickEvent receives and
        // parses.
        Transform sprTrans = tempCardInfo.mBtnDesc.transform.parent;
        // There are three states. Active and claimed shows the time left under the name Geted,
        // which triggers no action. Active and unclaimed offers claiming. Anything else offers
        // buying.
        if (Recharged(data) && HasGetedReward(data))
        {
            if (data.nType == (int)CardType.emType_Permanent)
            {
                tempCardInfo.mBtnDesc.text = string.Format("永久有效");
            }
            else
            {
                // Days left is the whole-day part of end time minus now, so 2 days 20 hours shows
                // 2.
                DateTime removeTime = GameUtils.UnixTimeToDateTime(Player.me.GetTaskValue(CardTaskGroup, mDicTaskId[data.nType].nTimeId));
                DateTime nowTime = GameUtils.UnixTimeToDateTime(GameUtils.GetTime());
                TimeSpan span = removeTime.Subtract(nowTime);
                tempCardInfo.mBtnDesc.text = string.Format("剩餘{0}天", span.Days);
            }
            tempCardInfo.mBtnDesc.color = GameUtils.HexToColor("915800");
            sprTrans.name = "Geted";
            sprTrans.GetComponent<UISprite>().color = Color.white;
        }
        else if (Recharged(data) && !HasGetedReward(data))
        {
            tempCardInfo.mBtnDesc.color = GameUtils.HexToColor("915800");
            tempCardInfo.mBtnDesc.text = "領取";
            // Produces, for example, GetReward_2 for the month card.
            sprTrans.name = "GetReward" + "_" + data.nType.ToString();
            sprTrans.GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            tempCardInfo.mBtnDesc.text = string.Format("NTD{0}購買", data.nCost);
            tempCardInfo.mBtnDesc.color = GameUtils.HexToColor("4C2700");
            sprTrans.name = "DoPay" + "_" + data.nType.ToString();
            sprTrans.GetComponent<UISprite>().color = Color.white;
        }
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        // arr[1] is the card type that UpdateBtnState appended. A name without '_', such as Geted,
        // matches no case.
        string[] arr = obj.name.Split('_');
        switch (arr[0])
        {
            case "DoPay":
                // Each type buys its own product id with its own number argument through
                // IAPManager.
                CardType type = (CardType)int.Parse(arr[1]);
                if (type == CardType.emType_Week)
                {
                    IAPManager.Instance.DoIapBuy("com.allemex.zhouka", 2);
                }
                else if (type == CardType.emType_Month)
                {
                    IAPManager.Instance.DoIapBuy("com.allemex.yueka", 3);
                }
                else if (type == CardType.emType_Permanent)
                {
                    IAPManager.Instance.DoIapBuy("com.allemex.zhongshenka", 9);
                }
                break;

            case "GetReward":
                // Asks the server to grant this type's reward. The button is not updated here,
                // only through OnTaskValueChange.
                Networking.RemoteProcedureCall.CallServerScript("RequestweekmonthCmd", "ApplyMoneyAward", int.Parse(arr[1]));
                break;
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }
}
