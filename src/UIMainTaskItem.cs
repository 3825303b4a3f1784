/*
 * Shows one main-UI task row: it puts all target text in a label, sizes the box sprite to fit the
 * printed text, and decides whether to resume automatic task movement when it initializes or is
 * clicked. It works with a UIMainTaskContainer. A main-type task hands its highlight object to the
 * container and fits that object's clip panel and sweep tween to the box, and a click reports back
 * to the container. For time-type tasks at curStep -1, RefreshTaskTitle loads an effect from an
 * asset bundle. The static callback gets the row as its argument and either attaches the effect or
 * destroys and releases it.
 */
using UnityEngine;

public class UIMainTaskItem : UITaskItem
{
    //----------------------------------------
    public UILabel mTaskContent;

    public GameObject mTaskEffect;
    public UIMainTaskContainer mTaskContainer;
    public GameObject mmaintaskeffect;

    const string XianShiRenWuEffectAbName = "effects/ui/xianshirenwu";
    const string XianShiRenWuEffectResName = "xian_shi_ren_wu";
    GameObject mXianShiRenWuEffects = null;
    /// <summary>
    /// Set while a load is pending so that no second load starts; SetXianShiRenWuEffect clears it.
    /// </summary>
    bool mEffectLoading = false;

    void OnDisable()
    {
        // Hides the main-task highlight whenever this row is disabled.
        mmaintaskeffect.SetActive(false);
    }

    
    protected override void OnInitTaskEffect(TaskManager.TASK_TYPE type)
    {
        base.OnInitTaskEffect(type);
        if (TaskManager.TASK_TYPE.emMain == type)
        {
            mTaskContainer.mActiveMainEffect = mmaintaskeffect;
            mTaskContainer.OnMainEffect();
            CalPanlSize();
        }
    }

    void CalPanlSize()
    {
        UIPanel panel = mTaskContainer.mActiveMainEffect.GetComponent<UIPanel>();
        if (panel != null)
        {
            Transform psp = mTaskContainer.mActiveMainEffect.transform.Find("sptask");
            if (psp != null)
            {
                UISprite spMaintask = psp.GetComponent<UISprite>();
                // The sweep sprite is kept 8 units taller than the task box.
                spMaintask.height = this.mTaskBoxSpr.height + 8;
                TweenPosition tp = psp.GetComponent<TweenPosition>();

                if (null == tp)
                    return;

                int interval = 5;
                // Estimates the number of text lines from the box height. For example, height 90
                // gives (90-42)/24 = 2 lines, so startY = -32 - 5 = -37, and the sweep runs from x
                // -300 to x 420 at that height.
                int NormalLine = (this.mTaskBoxSpr.height - 42) / 24;
                int startY = -32 - (NormalLine - 1) * interval;
                tp.from = new Vector3(-300, startY, tp.from.z);
                tp.to = new Vector3(420, startY, tp.to.z);
                tp.ResetToBeginning();
                tp.Play(true);
            }
            // The hard-edged clip region is centred on the box. A 300x90 box gives centre (150,
            // -47) and size 300x98.
            panel.clipSoftness = new Vector2(0,0);

            panel.baseClipRegion = new Vector4(this.mTaskBoxSpr.width / 2f, -this.mTaskBoxSpr.height / 2f - 2f, //x,y偏移
                this.mTaskBoxSpr.width, this.mTaskBoxSpr.height + 8);//width,height

            mTaskContainer.itemTable.Reposition();
        }
    }
    
    protected override void OnInitTask(bool isNewTask)
    {
        base.OnInitTask(isNewTask);

		mTaskContent.text = m_CurTaskAllTargetsContent;
                
		// Resize task item UI
		this.mTaskBoxSpr.height = (int)mTaskContent.printedSize.y + 22 + 12;

        Transform sprite = transform.Find("Sprite");
        // Places the "Sprite" child at the bottom edge of the box.
        sprite.localPosition = this.mTaskBoxSpr.transform.localPosition - new Vector3(0, this.mTaskBoxSpr.height, 0);

        // Auto Task
        AutoTaskInfo newAutoTaskInfo = AutoTask.GetAutoTaskInfo();
        AutoTaskInfo iAutoTaskInfo = GetAutoTaskInfo();
        bool line = false;
        // If this row has an auto task and the running auto task has the same id, or both tasks
        // are main-type, StartTaskLate re-launches for this row. If nothing is running and this is
        // a new team task, it starts at once.
        if (!iAutoTaskInfo.IsEmpty())
        {
            if (!newAutoTaskInfo.IsEmpty())
            {
                if (newAutoTaskInfo.taskID == iAutoTaskInfo.taskID)
                    line = true;
                else
                {
					if (TaskManager.Instance.GetTaskType(newAutoTaskInfo.taskID) == TaskManager.TASK_TYPE.emMain &&
						TaskManager.Instance.GetTaskType(iAutoTaskInfo.taskID) == TaskManager.TASK_TYPE.emMain)
                        line = true;
                }
            }
            else
            {
                if (isNewTask)
                {
                    if(TaskManager.TASK_TYPE.emTeam == TaskManager.Instance.GetTaskType(iAutoTaskInfo.taskID))
                        AutoTask.StartTask(iAutoTaskInfo);
                }
            }
        }
        if (line) AutoTask.StartTaskLate(this, isNewTask);
        mTaskContainer.itemTable.Reposition();
    }

    protected override void OnClickTask()
    {
        // Clicks are refused with an on-screen tip during forced path movement or while the
        // progress tips are shown.
        if (AutoForcePath.instance.IsForcePath)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("ForbidFlyForceMove"));
            return;
        }

        if (MonSingleton<UIProgressTips>.instance && MonSingleton<UIProgressTips>.instance.enabled)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("ForbidFlyTimerProgress"));
            return;
        }

        // Base OnClick
        base.OnClickTask();

        // Start Auto Task
        AutoTaskInfo autoTaskInfo = GetAutoTaskInfo();
        AutoTask.StartTask(autoTaskInfo);

        mTaskContainer.OnClickTaskItem(this);

        if (m_CurTask != null)
        {
            // Sends a guide keyword built from referId; referId 1001 gives "taskclick_1001".
            Messenger<string>.Broadcast("Key_NewbieGuideKeyWord", string.Format("taskclick_{0}", m_CurTask.referId));
        }

        // For time-type tasks, the container's OnAutoClickMainTask also runs, unless the task is
        // at step -1.
        if (TaskManager.TASK_TYPE.emTime == TaskManager.Instance.GetTaskType(autoTaskInfo.taskID))
        {
            if (null != m_CurTask
                && m_CurTask.curStep == -1)
                return;

            mTaskContainer.OnAutoClickMainTask();
        }
    }

    public override AutoTaskInfo GetAutoTaskInfo()
    {
        // There are three results. With a target, the info uses the target's description and name
        // at the current step. With no target and curStep -1, it uses the reply description, or a
        // generated askaward tag if that is empty, at step -1. Otherwise the info is empty with id
        // -1.
        if (null != m_CurTaskTarget)
        {
            string targetDesc = m_CurTaskTarget.GetDesc();
            string targetName = m_CurTaskTarget.GetTargetName();
            return new AutoTaskInfo(targetDesc, targetName, m_CurTask.taskId, m_CurTask.curStep);
        }
        else
        {
            if (null != m_CurTask &&
                m_CurTask.curStep == -1)
            {
                string replay = m_CurTask.referData.replyDynamicDesc;
                string targetName = "";
                if (string.IsNullOrEmpty(replay))
                {
                    // For example, taskId 12 and referId 3 give "[askaward=12,3]".
                    replay = string.Format("[askaward={0},{1}]", m_CurTask.taskId, m_CurTask.referId);                    
                    return new AutoTaskInfo(replay, targetName, m_CurTask.taskId, -1);
                }
                else
                {
                    return new AutoTaskInfo(replay, targetName, m_CurTask.taskId, -1);
                }
            }
        }

        return new AutoTaskInfo("", "", -1, -1);
    }

    protected override void ResetTaskInfo()
    {
        base.ResetTaskInfo();
    }

    protected override void RefreshTaskTitle()
    {
        base.RefreshTaskTitle();

		if (NeedXianShiRenWuEffect())
		{
			// A load starts only when no effect is attached; LoadEffect also skips the call while
			// a load is pending.
			if (!mXianShiRenWuEffects)
			{
				LoadEffect();
			}
		}
		else
		{
			if (mXianShiRenWuEffects)
			{
				ReleaseXianShiRenWuEffect(mXianShiRenWuEffects);
				mXianShiRenWuEffects = null;
			}
		}
    }

	bool NeedXianShiRenWuEffect()
	{
		// The effect is needed only for a time-type task whose curStep is -1.
		if (null != m_CurTask
			&& m_CurTask.curStep == -1)
		{
			TaskManager.TASK_TYPE eTaskType = TaskManager.Instance.GetTaskType(m_CurTask.taskId);
			if (TaskManager.TASK_TYPE.emTime == eTaskType)
			{
				return true;
			}
		}

		return false;
	}

	void SetXianShiRenWuEffect(GameObject obj)
	{
		mEffectLoading = false;

		// The check runs again because the task may have changed while the effect was loading; an
		// effect that is no longer needed is released at once.
		if (NeedXianShiRenWuEffect())
		{
			mXianShiRenWuEffects = obj;
			mXianShiRenWuEffects.transform.parent = transform;
			mXianShiRenWuEffects.transform.localPosition = Vector3.zero;
			mXianShiRenWuEffects.transform.localScale = Vector3.one;
		}
		else
		{
			ReleaseXianShiRenWuEffect(obj);
		}
	}

	void LoadEffect()
	{
		if (!mEffectLoading)
		{
			ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(
				UIManager.Instance.mUIMain,
				XianShiRenWuEffectAbName,
				XianShiRenWuEffectResName,
				ResourceLoadCallback,
				this
				);
			mEffectLoading = true;
		}
	}

	static void ResourceLoadCallback(Object obj, string rssetBundleName, string assetName, object arg)
	{
		// The row is a Unity object, so if it was destroyed while loading, the check fails and the
		// loaded effect is released instead.
		UIMainTaskItem self = arg as UIMainTaskItem;

		GameObject go = obj as GameObject;
		if (self)
		{
			self.SetXianShiRenWuEffect(go);
		}
		else
		{
			ReleaseXianShiRenWuEffect(go);
		}
	}

	static void ReleaseXianShiRenWuEffect(GameObject obj)
	{
		// Destroys the instance, then releases the bundle entry under the same names and owner
		// that LoadEffect used.
		GameObject.Destroy(obj);
		ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().ReleaseEffect(
			UIManager.Instance.mUIMain,
			XianShiRenWuEffectAbName,
			XianShiRenWuEffectResName
			);
	}

}
