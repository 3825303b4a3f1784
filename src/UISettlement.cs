/*
 * Hosts one result panel out of several children of settlementTable. On open it activates and
 * initialises the child whose type matches the data and hides the rest. It forwards clicks to the
 * chosen child and closes itself after an eight-second countdown. On close it calls OnCancel on
 * every child, whether it is active or not.
 */
using UnityEngine;
using LuaInterface;

public class UISettlement : UIBase
{
    const float maxTime = 8.0f;

    private float mCloseTime;

    //结算组件
    private SettlementBase curSettlement;

    public UIMainGeneralItem coolDown;

    public UITable settlementTable;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        // The timer is reset before the data check, so the window still closes on its own when no
        // data is passed.
        mCloseTime = maxTime;

        UISettlementData data = info.mUIData as UISettlementData;
        if (data == null)
            return;

        for (int i = 0; i < settlementTable.transform.childCount; ++i)
        {
            SettlementBase settlement = settlementTable.transform.GetChild(i).GetComponent<SettlementBase>();
            // Each matching child is initialised. If more than one child matches, curSettlement
            // ends up as the last of them.
            if (settlement.GetSettlementType() == data.type)
            {
                curSettlement = settlement;
                settlement.Init(this, data.param);
                settlement.gameObject.SetActive(true);
            }
            else
            {
                settlement.gameObject.SetActive(false);
            }
        }
        settlementTable.repositionNow = true;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        // Setting the timer to zero stops the countdown text in FixedUpdate.
        mCloseTime = 0.0f;

        //关闭时调用
        for (int i = 0; i < settlementTable.transform.childCount; ++i)
        {
            SettlementBase settlement = settlementTable.transform.GetChild(i).GetComponent<SettlementBase>();
            settlement.OnCancel();
        }
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        if (curSettlement == null)
            return;
        curSettlement.OnClickEvent(obj);

    }

    private void FixedUpdate()
    {
        if (mCloseTime > 0)
        {
            // The remaining time is truncated for display: 7.9 shows as 7. Inside FixedUpdate,
            // Time.deltaTime returns the fixed timestep.
            coolDown.mDes.text = string.Format("[ff0000]{0} [-]秒後自動關閉介面", (int)mCloseTime);
            mCloseTime -= Time.deltaTime;
        }
        else if (mCloseTime <= 0)
        {
            this.Close();
        }
    }
}
