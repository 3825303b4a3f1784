/*
 * Shows a task-list window with one pooled row per tracked task id, and a detail panel for the
 * selected row with its title, target text, description and fixed awards. Rows come from a Stack
 * pool or are cloned from the template, and the dictionary indexes them by task id.
 * MSG_TaskRefresh messages are subscribed in Awake and removed in OnDestroy; each one adds,
 * reinitializes or recycles a row, then UpdateView toggles the empty placeholder. UITaskListItem
 * rows call back into ShowTaskInfo when clicked. The first row to initialize selects itself while
 * nothing is selected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITaskList : UIBase
{

    public GameObject taskItemTemp;
    public UITable itemTable;

    public UITable mCanAcceptTaskTab;
    public UIPlayTween mPlayTween;

    public UILabel mTaskName;
    public UILabel mTaskTarget;
    public UILabel mTaskDesc;
    public GameObject mNoTask;

    public UILabel mTaskAwardNonItem;
    public GameObject mTaskAwardItemTemp;
    public UIGrid mTaskAwardGrid;
    #region (TaskItem)//任务栏
    //-----------------------------
    //任务物品池
    private Stack<UITaskItem> m_TaskItemStack = new Stack<UITaskItem>();
    /// <summary>
    /// Holds the active rows by task id; a recycled row leaves this map and goes onto
    /// m_TaskItemStack.
    /// </summary>
    private Dictionary<int, UITaskItem> m_TaskItemDict = new Dictionary<int, UITaskItem>();
    #endregion

    /// <summary>
    /// Null until the first row initializes, and null again when the selected row is removed and no
    /// other rows are left.
    /// </summary>
    private UITaskListItem mCurrentSelectItem = null;
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
    }

    #region (TaskInfo)
    //------------------------------------------

    public bool initSelectItem
    {
        get { return (mCurrentSelectItem != null); }
    }
    public void ShowTaskInfo(UITaskItem itemBase)
    {
        UITaskListItem item = itemBase as UITaskListItem;

        // Clicking the row that is already selected returns early, so the labels and award grid
        // are not rebuilt.
        if (item == mCurrentSelectItem)
            return;

        if ((mCurrentSelectItem != null) && (item != mCurrentSelectItem))
        {
            mCurrentSelectItem.SelectThis(false);
        }
        mCurrentSelectItem = item;
        mCurrentSelectItem.SelectThis(true);

        mTaskName.text = item.mTaskTitle.text;
        mTaskTarget.text = item.curTaskContent;
        mTaskDesc.text = item.curTask.referData.taskDesc.mainDesc;

        // Awards are looked up by the task's referId, not by its taskId.
        List<TaskAward> taskAward = TaskManager.Instance.GetTaskFixAward(item.curTask.referId);
        TaskAwardItemHelper.AttachAwardItem(this, mTaskAwardGrid, mTaskAwardItemTemp, taskAward, mTaskAwardNonItem);
        mPlayTween.gameObject.SetActive(true);
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Buttons are matched by the part of the GameObject name before the first underscore, so
        // "btnGo_1" counts as "btnGo".
        string[] args = obj.name.Split('_');

        if (args[0].CompareTo("closeBtn") == 0)
        {
            UIManager.Instance.CloseUI(name);
            return;
        }

        if (args[0].CompareTo("btnGo") == 0)
        {
            // Needs a selected row. If that row has no target, the window only closes and no auto
            // task starts.
            if (mCurrentSelectItem.curTaskTaget != null)
            {
                string targetDesc = mCurrentSelectItem.curTaskTaget.GetDesc();
                string targetName = mCurrentSelectItem.curTaskTaget.GetTargetName();

                var iAutoTaskInfo = new AutoTaskInfo(targetDesc, targetName, mCurrentSelectItem.curTask.taskId, mCurrentSelectItem.curTask.curStep);

                // Do Auto Task
                AutoTask.StartTask(iAutoTaskInfo);
            }
            UIManager.Instance.CloseUI("UITaskList");
        }
    }
    #endregion

    #region (TaskItem)
    //------------------------------------------------------

    protected void NonTaskItem(bool isNone)
    {
        // Passing true shows the placeholder and hides the detail panel (the mPlayTween object);
        // passing false does the reverse.
        mNoTask.SetActive(isNone);
        itemTable.Reposition();
        mPlayTween.gameObject.SetActive(!isNone);
    }

    //移除任务,回收任务Item
    public void RemoveTaskItem(int taskId)
    {
        if (m_TaskItemDict.ContainsKey(taskId))
        {
            var taskItem = m_TaskItemDict[taskId];
            m_TaskItemDict.Remove(taskId);
            if (taskItem != null)
            {
                // If the removed row was the one on show, selection moves to the first row the
                // dictionary enumerates, and the loop stops after one. With no rows left,
                // selection stays null.
                if (taskItem == mCurrentSelectItem)
                {
                    mCurrentSelectItem.SelectThis(false);
                    mCurrentSelectItem = null;
                    foreach (var other in m_TaskItemDict.Values)
                    {
                        ShowTaskInfo(other);
                        break;
                    }
                }
                // The row is deactivated and kept for GetTaskItem to reuse, not destroyed.
                m_TaskItemStack.Push(taskItem);
                taskItem.gameObject.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        UpdateView();
    }

    void Awake()
    {
        GameMessage<MSG_TaskRefresh>.msgHandlers += OnTaskChange;
    }

    void OnDestroy()
    {
        GameMessage<MSG_TaskRefresh>.msgHandlers -= OnTaskChange;
    }

    void Start()
    {
        Init();
    }

    void OnRefreshTask(int taskId, bool isNewTask = false)
    {
        // If the task still exists in TaskManager, its row is reused or a new one is taken;
        // otherwise the row is recycled.
        if (TaskManager.Instance.GetTask(taskId) != null)
        {
            UITaskItem item;
            if (!m_TaskItemDict.TryGetValue(taskId, out item))
            {
                item = GetTaskItem();
                m_TaskItemDict[taskId] = item;
            }
            // parent
            item.transform.parent = itemTable.transform;
            // New and pooled rows get the same reset placement, and itemTable.Reposition later
            // lays them out.
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.gameObject.SetActive(true);

            // init
            item.InitTask(taskId, isNewTask);
        }
        else
        {
            RemoveTaskItem(taskId);
        }
    }

    void OnTaskChange(MSG_TaskRefresh data)
    {
        // A param of zero means the task was removed; any other value refreshes or adds its row.
        if (data.param != 0)
            OnRefreshTask(data.taskId, data.isNewTask);

        else
            RemoveTaskItem(data.taskId);

        UpdateView();
    }

    void OnSceneLoaded()
    {
        UpdateView();
    }

    void UpdateView()
    {
        NonTaskItem(m_TaskItemDict.Count == 0);
        itemTable.Reposition();
    }

    protected virtual void Init()
    {
        // Called from Start, which runs after OnEnable. The first OnEnable therefore sees an empty
        // map and shows the placeholder until the UpdateView below runs.
        var taskIdList = TaskManager.Instance.GetPlayerTaskTracks();
        if (taskIdList.Count > 0)
        {
            for (int i = 0; i < taskIdList.Count; ++i)
            {
                OnRefreshTask(taskIdList[i]);
            }
        }
        UpdateView();
    }

    protected virtual UITaskItem GetTaskItem()
    {
        // Pooled rows are used first; the template is cloned only when the pool is empty.
        if (m_TaskItemStack.Count > 0)
            return m_TaskItemStack.Pop();
        var go = GameObject.Instantiate(taskItemTemp);
        return go.GetComponent<UITaskItem>();
    }
    #endregion
}
public class UITaskListItem : UITaskItem
{
    public UITaskList mTaskList;
    public UISprite mSelMask;
    protected override void Awake()
    {
        base.Awake();
        SelectThis(false);
    }
    protected override void OnInitTask(bool isNewTask)
    {
        base.OnInitTask(isNewTask);
        // The first row to initialize while nothing is selected becomes the selection and fills
        // the detail panel.
        if (!mTaskList.initSelectItem)
            OnClickTask();
    }
    protected override void OnClickTask()
    {
        mTaskList.ShowTaskInfo(this);
    }

    public void SelectThis(bool b)
    {
        // The selection highlight is shown by swapping the mask sprite between these two names.
        if (b) mSelMask.spriteName = "ts_sbtn01";
        else mSelMask.spriteName = "ts_sbtn01_zi";
    }

}
