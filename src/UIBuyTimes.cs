/*
 * Shows a confirmation window for buying extra instance entries. The title gives the cost and
 * remaining purchases, and two BuyTimesInfo rows show the player's current VIP tier and the next
 * tier with their daily purchase counts. The caller supplies callbacks through UIBuyTimesData. The
 * buy button runs the confirm callback when purchases remain and opens recharge otherwise, and
 * each of the three buttons closes the window.
 */
using UnityEngine;
using LuaInterface;
using UnityEngine.Events;

public class BuyTimesInfo : MonoBehaviour
{
    public UIMainGeneralItem curVipInfo;
    public UIMainGeneralItem canEnterCount;

    public void Init(UIBase uiBase, BuyVipData vipData, bool isNext = true)
    {
        // VIP level 0 shows the alternate label instead of a level for both rows and leaves the
        // count label unchanged.
        if (vipData.vipLevel == 0)
        {
            curVipInfo.mDes.gameObject.SetActive(false);
            curVipInfo.mExtLabel.gameObject.SetActive(true);
            return;
        }
        if (isNext)
        {
            // For the next-tier row, a level at or below the player's, or -1, means no higher
            // tier: both labels are hidden and a fixed message is shown.
            if (vipData.vipLevel <= Player.me.vipLevel || vipData.vipLevel == -1)
            {
                curVipInfo.mDes.gameObject.SetActive(false);
                curVipInfo.mExtLabel.gameObject.SetActive(false);
                canEnterCount.mDes.text = "更多福利敬請期待";
                return;
            }
            curVipInfo.mDes.gameObject.SetActive(true);
            curVipInfo.mExtLabel.gameObject.SetActive(false);
            curVipInfo.mDes.text = string.Format("VIP{0}級", vipData.vipLevel);
            canEnterCount.mDes.text = string.Format("每天可購買{0}次", vipData.count);
        }
        else
        {
            curVipInfo.mDes.gameObject.SetActive(true);
            curVipInfo.mExtLabel.gameObject.SetActive(false);
            curVipInfo.mDes.text = string.Format("VIP{0}級", vipData.vipLevel);
            canEnterCount.mDes.text = string.Format("每天可購買{0}次", vipData.count);
        }
    }
}

public class UIBuyTimes : UIBase
{
    public UIMainGeneralItem title;
    public BuyTimesInfo current;
    public BuyTimesInfo next;
    public UILabel btnLabel;

    bool canBuy;

    UnityAction onClickSureBtn;
    UnityAction onClickCancleBtn;

	public override void OpenWindow(UIFont font, UIInfo info)
	{
	    base.OpenWindow(font, info);
        UIBuyTimesData uiData = info.mUIData as UIBuyTimesData;
        if (uiData == null)
        {
            return;
        }
        InitCurrent(uiData.current);
        InitSelf(uiData.self);
        InitNext(uiData.next);

        // Callbacks are stored after the rows are filled; the early return above leaves any
        // earlier callbacks and labels in place.
        onClickSureBtn = uiData.onClickSureBtn;
        onClickCancleBtn = uiData.onClickCancleBtn;
	}

    void InitCurrent(BuyTimesData data)
    {
        string strName = UIHelper.ParseCurrency2LabelName((int)data.costType);
        title.mDes.text = string.Format("[3B437A]花費{0}[AC0909]{1}[-]購買[AC0909]1[-]次副本", strName, data.cost);
        title.mExtLabel.text = string.Format("(今天还可购买{0}次)[-]", data.times);
        // canBuy depends only on the remaining count, so 0 purchases left turns the button into a
        // recharge button.
        if (data.times > 0)
        {
            canBuy = true;
        }
        else
        {
            canBuy = false;
        }


        if (canBuy)
        {
            btnLabel.text = "確定";
        }
        else
        {
            btnLabel.text = "儲值";
        }
    }

    void InitSelf(BuyVipData data)
    {
        current.Init(this, data, false);
    }

    void InitNext(BuyVipData data)
    {
        next.Init(this, data);
    }

	public override void OnClickEvent(GameObject obj)
	{
        // Matches the whole object name, not a prefix before an underscore.
        switch (obj.name)
        {
            case "closeBtn":
                Close();
                break;
            case "CancelBtn":
                if (onClickCancleBtn != null)
                {
                    onClickCancleBtn();
                }
                Close();
                break;
            case "BuyBtn":
                if (canBuy)
                {
                    if (onClickSureBtn != null)
                    {
                        onClickSureBtn();
                    }
                }
                else
                {
                    Recharge();
                }
                Close();
                break;
            default:
                break;
        }
	}

    void Recharge()
    {
        UIManager.Instance.OpenUI("UIRecharge");
    }
}


/// <summary>
/// current feeds the title and buy state, self the current-tier row and next the next-tier row;
/// either callback may be null.
/// </summary>
public class UIBuyTimesData : UIData
{
    public BuyTimesData current;
    public BuyVipData self;
    public BuyVipData next;

    public UnityAction onClickSureBtn;
    public UnityAction onClickCancleBtn;
}
