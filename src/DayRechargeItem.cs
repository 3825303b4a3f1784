/*
 * One row of the daily recharge reward list: it shows a money threshold and its reward icons, and
 * drives a button whose look and click action follow the player's task value for that row. Init
 * must run first, since it stores the data and row type that the button and reward callbacks read.
 */
using UnityEngine;

public class DayRechargeItem : MonoBehaviour
{
    public UIMainGeneralItem info;
    public UIMainGeneralItem btn;
    public UIGrid rewardGrid;
    public UIBase mBaseUI;
    /// <summary>
    /// Kept so OnPropItemCallback can look up rewards by index after Init.
    /// </summary>
    private GrandceremonySettings.DayRechargeData curData;
    /// <summary>
    /// The 0-based row index used with UIDayRecharge.GetState; the server request sends it 1-based.
    /// </summary>
    private int curType;


    /// <summary>
    /// Values match the task value returned by UIDayRecharge.GetState: 0 not yet recharged, 1
    /// reward claimable, 2 already claimed.
    /// </summary>
    public enum BtnState
    {
        emState_None,
        emState_CanAward,
        emState_Awarded,
    }

    public void OnBtnClick()
    {
        // Any other task value matches no case, so the click does nothing.
        int state = UIDayRecharge.GetState(curType);
        BtnState emState = (BtnState)state;

        switch (emState)
        {
            case BtnState.emState_None:
                UIManager.Instance.OpenUI("UIRecharge", null, "");
                break;

            case BtnState.emState_CanAward:
                int id = UIHelper.GetWealId((int)DCMainType.MINOR_TYPE_ACTIVITY, (int)ActId.DayRecharge);

                // The row index is sent 1-based, so row 0 asks for reward 1.
                Networking.RemoteProcedureCall.CallServerScript("WealCmd", 
                    new object[] { "ApplyGetTodayRewards", id, curType + 1});
                break;
        }
    }

    private void UpdateBtnState()
    {
        int state = UIDayRecharge.GetState(curType);
        BtnState emState = (BtnState)state;

        switch (emState)
        {
            case BtnState.emState_None:
                btn.mIcon.gameObject.SetActive(false);
                btn.mExtObj.SetActive(true);
                btn.mDes.text = "儲值";
                break;

            case BtnState.emState_CanAward:
                btn.mIcon.gameObject.SetActive(false);
                btn.mExtObj.SetActive(true);
                btn.mDes.text = "領取";
                break;

            // The label text is left as it was; only the icon is shown and the extra object
            // hidden.
            case BtnState.emState_Awarded:
                btn.mIcon.gameObject.SetActive(true);
                btn.mExtObj.SetActive(false);
                break;
        }
    }

    public void Init(int nType, GrandceremonySettings.DayRechargeData data)
    {
        info.mDes.text = data.money.ToString();

        curData = data;
        curType = nType;

        // Each call passes rewardGrid.transform as parent, and the loop runs until the grid has at
        // least one child per reward; surplus children are not removed here.
        while (rewardGrid.transform.childCount < data.rewards.Count)
        {
            UIPropItemMgr.Instance.GetPropItem(mBaseUI, rewardGrid.transform, Vector3.zero, "item", NGUIPathDefine.NGUI_PATH);
        }

        UIHelper.InitItem<UIPropItem>(rewardGrid.transform, null, data.rewards.Count, OnPropItemCallback);

        rewardGrid.repositionNow = true;

        UpdateBtnState();
    }

    private void OnPropItemCallback(UIPropItem item, int index)
    {
        item.Init(curData.rewards[index], UIHelper.ST_NEW_DAILY, 0, false);
        // Walks three parents up and searches for a child named dragScroll, so the row must sit at
        // that depth under the scroll view.
        GameObject canMoveScrollByItem = GameObjectTools.FindChildByName(transform.parent.parent.parent.gameObject, "dragScroll");
        item.FastSetClickDefault(canMoveScrollByItem);
    }
}
