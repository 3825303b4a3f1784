/*
 * Keeps the rows of tracked tasks in the main UI. Task messages add, refresh or remove one
 * UIMainTaskItem per task id, and removed items are hidden and stacked for reuse by GetTaskItem.
 * Changes set needUpdateView, and LateUpdate then relays the list out at most once per frame. When
 * auto pathing starts, the matching row becomes autoTaskItem, which drives a highlight effect
 * whose panel clip Update keeps in step with the list's panel. Listeners added in Awake are
 * removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMainTaskContainer : UIBase
{
    public GameObject taskItemTemp;
    public UITable itemTable = null;
    public GameObject mTaskEffect;

    public static UIMainTaskContainer Instance = null;
    public GameObject mActiveMainEffect;

    private UIPanel panel;
    private SpringPanel springPanel;
    private UIMainTaskItem autoTaskItem;
    private UIScrollView scrollView;

    /// <summary>
    /// Hidden rows waiting for reuse; RemoveTaskItem and OnDisconect push here the items they take
    /// out of m_TaskItemDict.
    /// </summary>
    private Stack<UIMainTaskItem> m_TaskItemStack = new Stack<UIMainTaskItem>();
    /// <summary>
    /// Active rows keyed by task id, with one item per id.
    /// </summary>
    private Dictionary<int, UIMainTaskItem> m_TaskItemDict = new Dictionary<int, UIMainTaskItem>();

    /// <summary>
    /// Several changes within one frame cost a single UpdateView, because LateUpdate runs it once
    /// and then clears the flag.
    /// </summary>
    public bool needUpdateView { get; set; }

    /// <summary>
    /// An unknown id skips the first block, but the auto-task check below still runs for it.
    /// </summary>
    public void RemoveTaskItem(int taskId)
    {
        if (m_TaskItemDict.ContainsKey(taskId))
        {
            UIMainTaskItem taskItem = m_TaskItemDict[taskId];
            m_TaskItemDict.Remove(taskId);
            if (taskItem != null)
            {
                m_TaskItemStack.Push(taskItem);
                taskItem.gameObject.SetActive(false);
            }
        }
        //停掉任务会触发关闭任务节点的动画，而停掉主线任务，动画会异常的加速。
        //这个代码段的意思，如果取消掉的任务，刚好是正在进行中的任务，而且不是主线
        if (autoTaskItem && autoTaskItem.curTask.taskId == taskId &&
            TaskManager.Instance.GetTaskType(taskId) != TaskManager.TASK_TYPE.emMain)
            AutoTask.StopTask(true);
    }

    void OnEnable()
    {
        needUpdateView = true;
    }

    void Awake()
    {
        GameMessage<MSG_TaskRefresh>.msgHandlers += OnTaskChange;
        GameMessage<MSG_StartAutoTask>.msgHandlers += OnStartAutoTask;
        GameMessage<MSG_StopAutoTask>.msgHandlers += OnStopAutoTask;
        Messenger.AddListener("Key_OnSceneLoaded", OnSceneLoaded);
        Messenger.AddListener("Key_NetDisconnect", OnDisconect);
        // The table's parent holds the scrolling panel. The SpringPanel added here starts disabled
        // and is later replaced by the one that OnClickTaskItem gets back; Update reads its
        // enabled flag.
        panel =  itemTable.transform.parent.gameObject.GetComponent<UIPanel>();
        springPanel = itemTable.transform.parent.gameObject.AddComponent<SpringPanel>();
        springPanel.enabled = false;
        scrollView = itemTable.transform.parent.gameObject.GetComponent<UIScrollView>();
        // When a drag stops, OnDragEnd scrolls the auto task row back into view.
        scrollView.onStoppedMoving = OnDragEnd;

        Instance = this;
		// mEffectPanel clips the highlight effect, and Update ties its clip width to the list
		// panel's width.
		mEffectPanel = mTaskEffect.transform.parent.GetComponent<UIPanel>();
    }

    void OnDestroy()
    {
        GameMessage<MSG_TaskRefresh>.msgHandlers -= OnTaskChange;
        GameMessage<MSG_StartAutoTask>.msgHandlers -= OnStartAutoTask;
        GameMessage<MSG_StopAutoTask>.msgHandlers -= OnStopAutoTask;
        Messenger.RemoveListener("Key_OnSceneLoaded", OnSceneLoaded);
        Messenger.RemoveListener("Key_NetDisconnect", OnDisconect);
        Instance = null;
    }

    void LateUpdate()
    {
        if (needUpdateView)
            UpdateView();

        needUpdateView = false;
    }

    /// <summary>
    /// Clicks the first row whose task is a main task, in dictionary enumeration order, and does
    /// nothing if there is none.
    /// </summary>
    public void OnAutoClickMainTask()
    {
        foreach (KeyValuePair<int, UIMainTaskItem> i in m_TaskItemDict)
        {
            TaskManager.TASK_TYPE type = TaskManager.Instance.GetTaskType(i.Key);
            if (type == TaskManager.TASK_TYPE.emMain)
            {
                i.Value.OnClickEvent(i.Value.gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// On network loss every row is hidden and pooled, the dictionary is emptied and the auto task
    /// is stopped.
    /// </summary>
    public void OnDisconect()
    {

        foreach (KeyValuePair<int, UIMainTaskItem> i in m_TaskItemDict)
        {
            UIMainTaskItem taskItem = i.Value;
            if (taskItem != null)
            {
                m_TaskItemStack.Push(taskItem);
                taskItem.gameObject.SetActive(false);
            }
        }

        m_TaskItemDict.Clear();
        AutoTask.StopTask(false);
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Creates or reuses the row for taskId and re-inits it, or removes the row when TaskManager no
    /// longer knows the task. The row is activated before InitTask runs and then shown or hidden by
    /// map.
    /// </summary>
    void OnRefreshTask(int taskId, bool isNewTask = false)
    {
        if (TaskManager.Instance.GetTask(taskId) != null)
        {
            UIMainTaskItem item = null;
            if (!m_TaskItemDict.TryGetValue(taskId, out item))
            {
                item = GetTaskItem();
                m_TaskItemDict[taskId] = item;
            }

            // Fresh clones and pooled rows are both placed under the table with unit scale and
            // zero position, so Reposition in UpdateView starts from a known state.
            item.transform.parent = itemTable.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.gameObject.SetActive(true);

            item.InitTask(taskId, isNewTask);
            //是否在本地图上显示任务指引
            item.gameObject.SetActive(MapManager.Instance.IsShowTaskTrace(taskId, LevelManager.currentMapId));
        }
        else
        {
            RemoveTaskItem(taskId);
        }
    }

    /// <summary>
    /// A non-zero param means the task was added or changed, and zero means it was dropped. A plain
    /// change updates the row in place; only new and dropped tasks ask for a relayout.
    /// </summary>
    void OnTaskChange(MSG_TaskRefresh data)
    {
        if (data.param != 0)
        {
            this.OnRefreshTask(data.taskId, data.isNewTask);
            Task task = TaskManager.Instance.GetTask(data.taskId);
            if (task != null)
                TaskManager.Instance.DoTaskModel(task.referId, task.curStep);
            if (data.isNewTask)
            {
                needUpdateView = true;
            }
        }
        else
        {
            this.RemoveTaskItem(data.taskId);
            needUpdateView = true;
        }
    }

    void OnSceneLoaded()
    {
        needUpdateView = true;
    }

    /// <summary>
    /// With no tracked tasks, the template object itself is shown under the table as a placeholder
    /// row. Because it never gets a task, its Refresh falls through to ResetTaskInfo and shows the
    /// no-task text.
    /// </summary>
    protected virtual void NonTaskItem(bool isNone)
    {
        if (isNone)
        {
            UITaskItem placeholder = taskItemTemp.GetComponent<UITaskItem>();
            placeholder.Refresh();
            placeholder.transform.parent = itemTable.transform;
            placeholder.transform.localScale = Vector3.one;
        }

        taskItemTemp.SetActive(isNone);
    }

    /// <summary>
    /// Rechecks each row's visibility for the current map, shows the placeholder if the list is
    /// empty, and relays out the table before choosing a scroll position.
    /// </summary>
    public void UpdateView()
    {
        AutoTask.GetAutoTaskInfo();
        foreach (var data in m_TaskItemDict)
        {
            UITaskItem task = data.Value;
            //是否在本地图上显示任务指引
            bool isShow = MapManager.Instance.IsShowTaskTrace(task.curTask.taskId, LevelManager.currentMapId);
            task.gameObject.SetActive(isShow);
        }

        NonTaskItem(m_TaskItemDict.Count == 0);
        this.itemTable.Reposition();
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(panel.cachedTransform, itemTable.transform);
            // b.size.y is the content height and baseClipRegion.w the visible height; for example,
            // 180 < 211 means every row fits, so the list snaps back to its start.
            if (b.size.y < panel.baseClipRegion.w)
            {
                scrollView.ResetPosition();


                if (autoTaskItem)
                    ShowTaskEffect(autoTaskItem.mTaskBoxSpr);
            }
            else
            if (autoTaskItem)
            {
                b = NGUIMath.CalculateRelativeWidgetBounds(panel.cachedTransform, autoTaskItem.transform);
                // The panel is moved by the offset that brings the auto task row's bounds inside
                // the clip, which is zero if the row is already visible.
                var offsetY = panel.CalculateConstrainOffset(b.min, b.max);
                scrollView.MoveRelative(offsetY);
                ShowTaskEffect(autoTaskItem.mTaskBoxSpr);
            }
            else
            {
                scrollView.ResetPosition();
            }

        }
    }

    /// <summary>
    /// Switches the list's clip rectangle between two fixed sizes. Update copies the new width to
    /// the effect panel only while an auto task row exists.
    /// </summary>
    public void ResizeTaskBoxClip( bool showTasktarget )
    {
        if (showTasktarget)
        {
            panel.baseClipRegion = new Vector4(146f, -95, 301, 211);//x,y,w,h
        }
        else
        {
            panel.baseClipRegion = new Vector4(146f, -145, 300, 304);//x,y,w,h
        }
    }

    protected virtual void Init()
    {
        List<int> taskList = TaskManager.Instance.GetPlayerTaskTracks();
        if (taskList.Count > 0)
        {
            for (int i = 0; i < taskList.Count; ++i)
            {
                this.OnRefreshTask(taskList[i]);
            }
        }
        
        needUpdateView = true;
    }

    //获取一个新的任务条目
    protected virtual UIMainTaskItem GetTaskItem()
    {
        if (m_TaskItemStack.Count > 0)
            return m_TaskItemStack.Pop();

        GameObject clone = UnityEngine.Object.Instantiate<GameObject>(taskItemTemp);
        return clone.GetComponent<UIMainTaskItem>();
    }

    public void OnClickTaskItem(UIMainTaskItem item)
    {
		
        // The SpringPanel returned here replaces the stored one, so the enabled check in Update
        // follows the current scroll animation.
        this.springPanel = UIPanelExtension.DragTargetToPanel(this.panel, item.transform, 13f);
    }

    public void OnDragEnd()
    {
		if(autoTaskItem)
        	this.OnClickTaskItem(autoTaskItem);
    }
	UIPanel mEffectPanel;
	
	/// <summary>
	/// While the list springs or is dragged, the effect's clip width equals the list's and the
	/// effect follows its row every frame. At rest, a row whose box is inside the clip gets 60
	/// extra width (211 becomes 271), and a box outside the clip returns it to equal. Widths are
	/// compared first so the clip is written only when it changes.
	/// </summary>
	public void Update()
	{
        if (autoTaskItem)
        {
            var delay = mEffectPanel.baseClipRegion;
            var cur = panel.baseClipRegion;
            if (springPanel.enabled||scrollView.isDragging)
            {//在该状态下不使用弹性系数
                if (delay.w != cur.w)
				{
					delay.w = cur.w;
					mEffectPanel.baseClipRegion = delay;
				}
				FixEffectPos(autoTaskItem.mTaskBoxSpr);
			}
            else
            {
				if(panel.IsVisible(autoTaskItem.mTaskBoxSpr.transform.position))
				{
					if(delay.w==cur.w)
					{
						delay.w = cur.w + 60;//加上弹性系数
						mEffectPanel.baseClipRegion = delay;
					}
				}
				else if(delay.w != cur.w)
				{
					delay.w = cur.w;
					mEffectPanel.baseClipRegion = delay;
				}
            }
        }
	}

	

	/// <summary>
	/// Puts the effect at the bottom edge of the box, in the effect parent's space. A box at local
	/// y 40 with height 51 gives 40 - 25 = 15, since the halving is integer division, and the
	/// result is truncated to an int.
	/// </summary>
	public void FixEffectPos(UISprite spBG)
	{
        Vector3 wpos = mTaskEffect.transform.parent.worldToLocalMatrix.MultiplyPoint3x4(spBG.transform.position);
        wpos.z = 0f;
        wpos.y = (int)(wpos.y - (spBG.height / 2));
        mTaskEffect.transform.localPosition = wpos;
	}
	public void HideTaskEffect()
	{
		mTaskEffect.SetActive(false);
	}
	/// <summary>
	/// Turning the effect off and on again restarts it. Every child sprite is sized to the box plus
	/// 20 by 32, and the scale tween's y target is 1 + 0.15 * width / height: a 300 by 60 box gives
	/// 1 + 45 / 60 = 1.75, with x fixed at 1.15. Both tweens are rewound before the effect is
	/// placed at the box's bottom edge.
	/// </summary>
	public void ShowTaskEffect(UISprite spBG)
	{
		mTaskEffect.SetActive(false);
		mTaskEffect.SetActive(true);
		
		var sprites = mTaskEffect.GetComponentsInChildren<UISprite>(true);
		int w = spBG.width;
		int h = spBG.height;
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].width = w + 20;
			sprites[i].height = h + 32;
		}
		
		TweenScale ts = mTaskEffect.GetComponentInChildren<TweenScale>(true);
		float nw = w * 0.15f;
		nw /= h;
        ts.to = new Vector3(1.15f, nw + 1, 1);

        Vector3 wpos = mTaskEffect.transform.parent.worldToLocalMatrix.MultiplyPoint3x4(spBG.transform.position);
        wpos.z = 0f;
        wpos.y = (int)(wpos.y - (h / 2));
		ts.ResetToBeginning();
		TweenAlpha ta = ts.GetComponent<TweenAlpha>();
		ta.ResetToBeginning();
		mTaskEffect.transform.localPosition = wpos;
	}
    //自动寻路之前的动作

    protected void OnStartAutoTask(MSG_StartAutoTask info)
    {
		// The effect is hidden and autoTaskItem cleared first. A task that is not tracked, or not
		// traced on this map, therefore leaves no highlighted row.
		HideTaskEffect();
		autoTaskItem = null;
		if (m_TaskItemDict.TryGetValue(info.autoTaskInfo.taskID, out autoTaskItem))
        {
            //是否在本地图上显示任务指引
            bool isShow = MapManager.Instance.IsShowTaskTrace(info.autoTaskInfo.taskID, LevelManager.currentMapId);

            if (!isShow)
            {
                autoTaskItem = null;
            }
        }
		if(autoTaskItem)
			ShowTaskEffect(autoTaskItem.mTaskBoxSpr);
			
        if (mActiveMainEffect != null)
        {
            mActiveMainEffect.SetActive(false);
        }
    }

    protected void OnStopAutoTask(MSG_StopAutoTask notuse)
    {
		// Clears the highlighted row and, through OnMainEffect, schedules a main-effect check 2.5
		// seconds later.
		HideTaskEffect();
        autoTaskItem = null;
        OnMainEffect();
    }

    public void OnMainEffect()
    {
        if (mActiveMainEffect != null)
        {
            mActiveMainEffect.SetActive(false);
        }

        // Removing the named listener first leaves at most one pending check, so calling this
        // again restarts the 2.5 second wait.
        Singleton<TimeListener>.Instance.RemoveListener("AutocheckMainEffect");
        Singleton<TimeListener>.Instance.AddTimeListener("AutocheckMainEffect", () => { checkMainEffect(); }, 2.5f, null);
    }

    /// <summary>
    /// Does nothing while an auto task row exists. Otherwise the main effect shows only when the
    /// player's level lies in the inclusive range from ConstDefineMgr.
    /// </summary>
    public void checkMainEffect()
    {
        if (autoTaskItem != null)
            return;

        if (mActiveMainEffect != null)
        {// 主线任务特效
            mActiveMainEffect.SetActive(Player.me.GetLevel()>=ConstDefineMgr.Instance.mtaskeffectlevellimitmin && Player.me.GetLevel()<=ConstDefineMgr.Instance.mMainTaskEffectLimitLevel);
        }
    }
}
