/*
 * Fills one limited-time recharge row: a price text, reward slots up to the prefab's count, and a
 * button whose parent object is renamed by state so OnClickEvent can pick an action from that
 * name. Init must run before any click, because it stores the type sent with the reward claim.
 */
using Networking;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  时限特惠充值Item
/// </summary>
public class LtdRechargeItem : MonoBehaviour
{
    public UILabel mDescLab;
    public UILabel mBtnLab;
    public UIPropItem[] mItemList;    //奖励Item

    private int nType; //Info.Type==>SuperResource.Instance.E_Inner_TestCharge_Type 考虑操作中发生数据变换

    public void Init(LtdRechargeSetting.LtdRechargeInfo info , int btnState)
    {
        nType = info.nType;

        //描述文字
        mDescLab.text = string.Format("儲值{0}元寶即可領取", info.nMoney);

        //奖励物品
        List<CommonMaterialData> dataList = info.mRewardList;
        int i;
        // Rewards go into slots in order. With 3 slots and 2 rewards, slots 0 and 1 are filled
        // here and the next loop hides slot 2.
        for (i = 0; i < mItemList.Length && i < dataList.Count; ++i)
        {
            mItemList[i].Init(dataList[i], 3, 0, false);
            mItemList[i].FastSetClickDefault();
            mItemList[i].gameObject.SetActive(true);
        }

        for (; i < mItemList.Length; i++)
        {
            mItemList[i].gameObject.SetActive(false);
        }

        //按钮状态 0->未达成:前往充值 / 1->已达成领取奖励用 / 2->活动结束or已领取:不可以点击
        switch (btnState)
        {
            case 0:

                mBtnLab.text = "儲值";
                mBtnLab.transform.parent.name = "GotoRecharge";
                break;
            case 1:

                mBtnLab.text = "領取";
                mBtnLab.transform.parent.name = "GetReward";
                break;
            case 2:

                mBtnLab.text = "已領取";
                mBtnLab.transform.parent.name = "HasGeted";
                break;
            // Any other state returns without touching the label or the name, so the button keeps
            // whatever an earlier Init set.
            default:
                return;
        }
    }

    // 点击事件
    public void OnClickEvent(GameObject obj)
    {
        // Only the text before the first '_' selects the action. The "HasGeted" name matches no
        // case, so that button does nothing.
        string[] tmpArr = obj.name.Split('_');

        switch (tmpArr[0])
        {
            case "GotoRecharge"://充值
                UIManager.Instance.OpenPayUI("UILtdRecharge");
                break;

            case "GetReward":   //领取奖励
                RemoteProcedureCall.CallServerScript("InnerTestChargeCmd", "ApplyGetRewards", nType);
                break;
            
            default:
                return;
        }
    }
}
