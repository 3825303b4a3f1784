/*
 * Shows and buys a paid buff, counting purchases as the task value in group 4451 keyed by BuffId.
 * OnEnable caches the price once, subscribes to task-value changes and refreshes the "used/limit"
 * label. OnDisable unsubscribes, so the label only follows changes while the component is enabled.
 * OnClick checks the count limit and the player's currency on the client, then asks the server to
 * buy; the label updates when the server changes the task value.
 */
using UnityEngine;
public class UIActivityBuff : MonoBehaviour
{
    const int GroupId = 4451;

    public int BuffId;
    public UILabel CountLabel; //次数
    public UILabel MoneyLabel; //钱

    /// <summary>
    /// EC_UnKnown means the price has not been looked up; once the lookup leaves another currency
    /// here, later enables keep the cached price and label.
    /// </summary>
    eCurrencyType mCurrency = eCurrencyType.EC_UnKnown;
    int mCost = 0;
    void OnEnable()
    {
        //设置钱数
        if( mCurrency == eCurrencyType.EC_UnKnown && ActivityMgr.Instance.GetBuffBuyCost(BuffId, out mCurrency, out mCost))
        {
            MoneyLabel.text = string.Format("{0} {1}", UIHelper.ParseCurrency2LabelName((int)mCurrency), mCost);
        }
        //事件
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        //显示
        RefreshCount();
    }

    void OnDisable()
    {
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }

    void OnTaskValueChange(int groupId, int taskId)
    {
        // Only changes for this group and this BuffId refresh the label.
        if (groupId == GroupId && taskId == BuffId)
        {
            RefreshCount();
        }
    }

    void RefreshCount()
    {
        // A BuffId of 0 or below shows an empty label and makes OnClick do nothing.
        if (BuffId > 0)
        {
            CountLabel.text = string.Format("鼓舞次數:{0}/{1}", Player.me.GetTaskValue(GroupId, BuffId), ActivityMgr.Instance.GetBuffBuyLimitNum(BuffId));
        }
        else
        {
            CountLabel.text = string.Empty;
        }
    }


    public void OnClick()
    {
        if (BuffId > 0)
        {
            //检查次数是否已满
            int curNum = Player.me.GetTaskValue(GroupId, BuffId);
            int limitNum = ActivityMgr.Instance.GetBuffBuyLimitNum(BuffId);
            if (curNum < limitNum)
            {
                int totalEc = Player.me.GetMyECNum(mCurrency);

                // Example: a cost of 50 with 50 held sends the request; with 49 held the
                // not-enough prompt is shown.
                if( totalEc >= mCost )
                {
                    Networking.RemoteProcedureCall.CallServerScript("GeneralInspireCmd", "BuyInspire", BuffId);
                }
                else
                {
                    UIManager.Instance.ShowEcNumNotEnough(mCurrency);
                }
                
            }
            else
            {
                UIManager.Instance.PushScreenTip("鼓舞次數已滿");
            }
        }
    }
}
