/*
 * A daily-recharge reward row like DayRechargeItem, that also refreshes its button whenever a task
 * value in the recharge task group changes. Init stores the row type and data, builds the reward
 * icons and sets the button; while the object is enabled it listens for task value change messages
 * and recomputes the button state from UIDayRecharge.GetState. Clicking either opens the recharge
 * screen or asks the server for that row's reward.
 */
using UnityEngine;

public class InvestFundItem : MonoBehaviour
{
    public UIMainGeneralItem info;
    public UIMainGeneralItem btn;
    public UIGrid rewardGrid;
    public UIBase mBaseUI;
    /// <summary>
    /// Set in Init and read by OnPropItemCallback for the reward at each index.
    /// </summary>
    private GrandceremonySettings.DayRechargeData curData;
    /// <summary>
    /// Defaults to 0, so a task change that arrives before Init updates the button for row 0.
    /// </summary>
    private int curType;


    public enum BtnState
    {
        emState_None,
        emState_CanAward,
        emState_Awarded,
    }
    /// <summary>
    /// Subscribing only while enabled means hidden rows ignore task changes.
    /// </summary>
    void OnEnable()
    {
        Messenger<int, int>.AddListener(MessengerKeyDefine.Key_TaskValueChange, OnTaskValueChange);
    }
    void OnDisable()
    {
        Messenger<int, int>.RemoveListener(MessengerKeyDefine.Key_TaskValueChange, OnTaskValueChange);
    }

    void OnTaskValueChange(int groupId, int taskId)
    {
        // Changes in other task groups can't affect this button, so they are skipped.
        if (groupId != UIDayRecharge.TASK_GROUP)
        {
            return;
        }
        UpdateBtnState();
    }

    public void OnBtnClick()
    {
        // Reads the state afresh on each click rather than trusting the last drawn button.
        int state = UIDayRecharge.GetState(curType);
        BtnState emState = (BtnState)state;

        switch (emState)
        {
            case BtnState.emState_None:
                UIManager.Instance.OpenUI("UIRecharge", null, "");
                break;

            case BtnState.emState_CanAward:
                int id = UIHelper.GetWealId((int)DCMainType.MINOR_TYPE_ACTIVITY, (int)ActId.DayRecharge);

                // curType + 1 makes the server-side reward number 1-based.
                Networking.RemoteProcedureCall.CallServerScript("WealCmd",
                    new object[] { "ApplyGetTodayRewards", id, curType + 1 });
                break;
        }
    }

    private void UpdateBtnState()
    {
        int state = UIDayRecharge.GetState(curType);
        BtnState emState = (BtnState)state;

        // A task value outside 0 to 2 leaves the button as it was.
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

        // Grows the grid to at least one child per reward; GetPropItem is given the grid as parent
        // on each pass.
        while (rewardGrid.transform.childCount < data.rewards.Count)
        {
            UIPropItemMgr.Instance.GetPropItem(mBaseUI, rewardGrid.transform, Vector3.zero, "item", NGUIPathDefine.NGUI_PATH);
        }

        UIHelper.InitItem<UIPropItem>(rewardGrid.transform, null, data.rewards.Count, OnPropItemCallback);

        // Asks the grid to lay its children out again now that icons may have been added.
        rewardGrid.repositionNow = true;

        UpdateBtnState();
    }

    private void OnPropItemCallback(UIPropItem item, int index)
    {
        item.Init(curData.rewards[index], UIHelper.ST_NEW_DAILY, 0, false);
        // Looks three levels up for a child named dragScroll, so the row's place in the hierarchy
        // matters.
        GameObject canMoveScrollByItem = GameObjectTools.FindChildByName(transform.parent.parent.parent.gameObject, "dragScroll");
        item.FastSetClickDefault(canMoveScrollByItem);
    }
}
