/*
 * Shows one row of cumulative recharge rewards. It fills the label and the reward icon from a
 * table row, then reads that day's claim state from the player's task values. It renames the
 * button's parent object, and OnClickEvent later splits that name on '_' to choose the action.
 */
using UnityEngine;

public class ContinueItem : MonoBehaviour {

    public UILabel labDesc;
    public UIPropItem mReward;
    public UILabel btnLab;

    private int nDay = 1;
    public void OnInit(ContinousRechargeSetting.ContinousRechargeInfo info)
    {
        int curProgress = Player.me.GetTaskValue(UIContinousRecharge.TASKGROUPID,UIContinousRecharge.TSK_COUNT);
        // The arguments are not in display order: nMoney fills {2}, while the progress value and
        // the required days fill {0}/{1}.
        labDesc.text = string.Format("每日儲值{2}元寶({0}/{1})", curProgress, info.nDay, info.nMoney);

        // info.mReward must hold at least one reward.
        mReward.Init(info.mReward[0], 3);
        mReward.FastSetClickDefault(null);
        
        nDay = info.nDay;

        // The state task id is TSK_COUNT + day, so day 3 reads task 503; a value outside 0..2
        // leaves the button as it was.
        int state = Player.me.GetTaskValue(UIContinousRecharge.TASKGROUPID, UIContinousRecharge.GetTotalTaskId(info.nDay));
        UISprite icon = btnLab.transform.parent.GetComponent<UIMainGeneralItem>().mIcon;
        switch (state)
        {
            case 0:// 未達成
                btnLab.text = "未達成";
                btnLab.transform.parent.name = "GotoRecharge";
                btnLab.color = Color.white;
                icon.color = UIHelper.GrayColor;
                break;
            case 1://可領取
                btnLab.text = "領取";
                btnLab.transform.parent.name = "GetReward";
                btnLab.color = Color.white;
                icon.color = Color.white;
                break;
            case 2:// 已領取
                btnLab.text = "已領取";
                btnLab.transform.parent.name = "NoReward";
                icon.color = UIHelper.GrayColor;
                break;
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // Only the part before the first '_' picks the case; any other name does nothing.
        string[] split = obj.name.Split('_');
        switch (split[0])
        {
            case "GetReward"://領取
                {
                    
                    // Sends the day stored by OnInit as the argument.
                    Networking.RemoteProcedureCall.CallServerScript("ContinousChargeCmd",
                        "ApplyGetRewards",
                        nDay);
                }
                break;
            case "GotoRecharge":// 去儲值
                {
                    
                }
                break;
            default:
                break;
        }
    }
}
