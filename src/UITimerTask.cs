/*
 * Shows a timed task offer described by UITimerTaskData and sends an accept request either from
 * the accept button or, if that was never pressed, from CloseWindow. While open, it listens to
 * task refresh messages. When the offered task arrives and a matching row exists in the main UI
 * task list, a scale tween plays, and OnTweenScaleOver starts a position tween toward that row.
 * OnTweenPositionOver then closes the window and clicks the row's task box.
 */
using UnityEngine;

public class UITimerTask : UIBase 
{
    public TweenScale TweenScaleObj;
    public TweenPosition TweenPositionObj;
    public GameObject UIBG;

    GameObject mEffect;
    bool bIgnore = true;
    UIMainTaskItem mTweenPositionTarget;
    UITimerTaskData mData;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        PlayerManager.Instance.OnClickStopMainPlayerAI();

        mData = info.mUIData as UITimerTaskData;
        // The handler list is static, so CloseWindow must remove this handler, or refresh messages
        // would keep reaching a closed window.
        GameMessage<MSG_TaskRefresh>.msgHandlers += OnTaskChange;
    }

    public override void OnClickEvent(GameObject objChild)
    {
        string[] ObjName = objChild.name.Split('_');
        switch (ObjName[0])
        {
            case "taskAcceptBtn":
                {
                    // Clearing bIgnore stops CloseWindow from sending the accept a second time.
                    bIgnore = false;
                    OnAccept();

                    ///特效
                    LoadEffect();

                    break;
                }
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        if (bIgnore)
        {
            OnAccept();
        }
        GameMessage<MSG_TaskRefresh>.msgHandlers -= OnTaskChange;
    }




    ///任务刷新，收到任务刷新数据后，界面消失，除非3是只是存储了任务数据，专用于本界面
    void OnTaskChange(MSG_TaskRefresh data)
    {
        // Messages with param 0 are ignored, and only a task matching both taskId and referId of
        // this window goes on.
        if (data.param != 0)        //需要有接收到任务信息，任务数据不存储
        {
            Task task = TaskManager.Instance.GetTask(data.taskId);
            if (task != null)
            {
                if (task.taskId == mData.taskId && task.referId == mData.referId)     //当接收到的任务，是本界面的任务时
                {
                    bool b = false;

                    //接收后，查找对应任务，该任务去除匹配
                    UIMain mainui = UIManager.Instance.mUIMain;
                    if (mainui)
                    {
                        UIMainTaskContainer taskContainer = mainui.mTaskAndTeam.mTask.GetComponent<UIMainTaskContainer>();
                        UIMainTaskItem[] items = taskContainer.itemTable.GetComponentsInChildren<UIMainTaskItem>();
                        for (int i = 0; i < items.Length; ++i)
                        {
                            if (items[i].curTask != null && items[i].curTask.taskId == mData.taskId && items[i].curTask.referId == mData.referId)
                            {
                                b = true;
                                mTweenPositionTarget = items[i];
                                // The matching row is scrolled into its panel so the tween has a
                                // visible target.
                                UIPanelExtension.DragTargetToPanel(taskContainer.itemTable.GetComponentInParent<UIPanel>(), items[i].transform, 13f);
                                break;
                            }
                        }
                    }

                    // With no matching row there is nothing to fly to, so the window closes at
                    // once; otherwise the scale tween starts and the background hides.
                    if (b)
                    {
                        TweenScaleObj.enabled = true;
                        UIBG.SetActive(false);
                    }
                    else
                    {
                        Close();
                    }
                }
            }
        }
    }

    public void OnTweenScaleOver()
    {
        TweenScaleObj.gameObject.SetActive(false);

        if (mTweenPositionTarget.gameObject.activeInHierarchy)
        {
            // The target is converted into the tween object's parent space and lowered by half the
            // task box height. If the row went inactive meanwhile, the window just closes.
            TweenPositionObj.to = TweenPositionObj.transform.parent.InverseTransformPoint(mTweenPositionTarget.mTaskBoxSpr.transform.position);
            TweenPositionObj.to.y -= mTweenPositionTarget.mTaskBoxSpr.height / 2;
            TweenPositionObj.gameObject.SetActive(true);
        }
        else
        {
            Close();
        }

    }

    public void OnTweenPositionOver()
    {
        Close();
        if (mTweenPositionTarget.gameObject.activeInHierarchy)
        {
            mTweenPositionTarget.OnClickEvent(mTweenPositionTarget.mTaskBoxSpr.gameObject);
        }
    }


    private void LoadEffect()
    {
        if (mEffect == null)
        {
            // The effect loads only once, and the loader receives this window as its argument so
            // the static callback can reach it.
            ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(this, "effects/ui/ui_tuowei", "ui_tuowei", OnLoadEffect, this);
        }
    }

    private static void OnLoadEffect(Object rObj, string rAssetBundleName, string rAssetName, object rArg)
    {
        UITimerTask ui = rArg as UITimerTask;
        GameObject gameobJ = rObj as GameObject;
        ui.mEffect = gameobJ;
        ui.mEffect.transform.parent = ui.TweenPositionObj.transform;
        ui.mEffect.transform.localPosition = Vector3.zero;
        ui.mEffect.transform.localScale = Vector3.one;
        ui.mEffect.transform.localRotation = Quaternion.identity;

        resetUIParticleSize(ui.mEffect.transform, 1.0f);
        foreach (Renderer render in ui.mEffect.GetComponentsInChildren<Renderer>(true))
        {
            // Every renderer of the effect, inactive ones included, draws one order above the
            // first panel, so the trail appears over the window.
            render.sortingOrder = ui.mPanels[0].mPanel.sortingOrder + 1;
        }
    }


    void OnAccept()
    {
        TaskManager.SendAccpet(mData.taskId, mData.referId, 1);
    }

    /*
     * 这东西没用了
     */
    void OnIgnore()
    {
        TaskManager.SendAccpet(mData.taskId, mData.referId, 0);
    }
}

public class UITimerTaskData : UIData
{
    public int taskId;
    public int referId;
    public int tempId;
}
