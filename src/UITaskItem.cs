/*
 * Shows one tracked task as a row. InitTask loads the task, and Refresh rebuilds the target text,
 * title and item awards from it. The object is renamed to encode the task type's order and then a
 * per-task order. The box sprite is named task while a task is shown and null otherwise, which
 * decides whether OnClickEvent acts. Empty virtual hooks let subclasses add effects and click
 * behavior.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UITaskItem : MonoBehaviour
{
	public UILabel mTaskTitle;
	public UISprite mTaskBoxSpr;
    public UISprite taskTag;

    public UIGrid mItemAwardGrid;
	public List<TaskAward> mItemAwards;

    protected Task m_CurTask;
    protected TaskTarget m_CurTaskTarget;

    protected string m_CurTaskAllTargetsContent = string.Empty;

    public Task curTask
    {
        get { return m_CurTask; }
    }

    public TaskTarget curTaskTaget
    {
        get { return m_CurTaskTarget; }
    }


    public string curTaskContent
    {
        get { return m_CurTaskAllTargetsContent;}
    }

    public void InitTask(int taskId, bool isNewTask)
    {
        int type = (int)TaskManager.Instance.GetTaskType(taskId);
        TaskTypeTemplate typetemp = TaskTypeSetting.Instance.Get(type);
        // Types without a TaskTypeTemplate fall back to order 99.
        int typeOrder = 99;
        if (typetemp != null) { typeOrder = typetemp.nOrder; }
        this.m_CurTask = TaskManager.Instance.GetTask(taskId);

        int ownerTeamOrder = this.m_CurTask.referId;
        TeachTaskInfo teachTask = TaskTypeSetting.Instance.GetTeachTaskInfo(taskId);
        if (teachTask != null)
        {
            ownerTeamOrder = teachTask.nSort;
        }

        m_CurTaskAllTargetsContent = string.Empty;
        this.Refresh();

        // Type order 3 with order 7 gives task_03_07; values of 100 or more print in full, because
        // the 00 format only pads.
        name = string.Format("task_{0}_{1}", typeOrder.ToString("00"), ownerTeamOrder.ToString("00"));
        this.OnInitTask(isNewTask);
        this.OnInitTaskEffect((TaskManager.TASK_TYPE)type);
    }

    /// <summary>
    /// A curStep above 0 is a step in progress, -1 adds a done mark, and any other value shows an
    /// error title. Fenjin, team and daily tasks use the current step's name as the title. A count
    /// such as [2/5] appears only when there is more than one step. In the error case the box is
    /// renamed task after ResetTaskInfo named it null, so the row stays clickable.
    /// </summary>
    protected virtual void RefreshTaskTitle()
    {
        if (m_CurTask != null)
        {
            var strIcon = TaskManager.Instance.GetTaskTypeIcon(m_CurTask.taskId);
            var strcolor = TaskManager.Instance.GetTaskColor(m_CurTask.taskId);
            this.taskTag.spriteName = strIcon;
            this.taskTag.MakePixelPerfect();
            int step = m_CurTask.curStep;
            string strtitle = m_CurTask.referData.name;
            switch (TaskManager.Instance.GetTaskType(m_CurTask.taskId))
            {
                case TaskManager.TASK_TYPE.emFenjin:
                case TaskManager.TASK_TYPE.emTeam:
				case TaskManager.TASK_TYPE.emDaily:
                    if (step > 0)
                        strtitle = m_CurTask.subTaskData.lstSteps[step - 1].stepName;
                    break;
            }
            if (step > 0)
            {
                int totalstep = m_CurTask.subTaskData.lstSteps.Count;
                if (totalstep > 1)
                {
                    mTaskTitle.text = string.Format("[b][{0}]{1} [{2}/{3}][-][-]", strcolor, strtitle, step, totalstep);
                }
                else
                {
                    mTaskTitle.text = string.Format("[b][{0}]{1}[-][-]",strcolor, strtitle);
                }
            }
            else if (step == -1)
            {
                mTaskTitle.text = string.Format("[b][{0}]{1}[-] [00ff00][完][-][-]", strcolor, strtitle);
            }
            else
            {
                ResetTaskInfo();
                mTaskTitle.text = string.Format("[b]錯誤任務：{0}[-]", m_CurTask.referData.name);
            }

            mTaskBoxSpr.name = "task";
        }
        else
        {
            ResetTaskInfo();
        }
    }

    /// <summary>
    /// Joins the static descriptions of targets with newlines, skipping targets whose GetDesc is
    /// empty, and keeps the first unfinished one as m_CurTaskTarget. A newline follows every
    /// non-empty description except one from the last target. For a finished task with a reply NPC,
    /// the text is the reply description or, if that is empty, a string formatted with the NPC's
    /// name.
    /// </summary>
    private void RefreshTaskContent()
    {
        if (m_CurTask != null)
        {
            var tarList = m_CurTask.curTargets;

            if (m_CurTask.curStep > 0 && tarList.Count > 0)
            {
                for (int i = 0; i < tarList.Count; ++i)
                {
                    TaskTarget tempAwardItem = tarList[i];

                    if (String.IsNullOrEmpty(tempAwardItem.GetDesc()))
                    {
                        continue;
                    }

                    if (!tempAwardItem.IsDone() && m_CurTaskTarget == null)
                    {
                        m_CurTaskTarget = tempAwardItem;
                    }

                    string targetDesc = tempAwardItem.GetStaticDesc();
                    if (!String.IsNullOrEmpty(targetDesc))
                    {
                        m_CurTaskAllTargetsContent += targetDesc;
                        if (i != tarList.Count - 1)
                        {
                            m_CurTaskAllTargetsContent += "\n";
                        }
                    }
                }
            }
            else if (m_CurTask.curStep == -1)
            {
                if (m_CurTask.referData.replyNpcId > 0)
                {
                    if (!String.IsNullOrEmpty(m_CurTask.referData.replyDesc))
                    {
                        m_CurTaskAllTargetsContent = m_CurTask.referData.replyDesc;
                    }
                    else
                    {
                        NpcTemplate replyNpc = NpcSet.instance.GetNpcTemplate(m_CurTask.referData.replyNpcId, SERIES_TYPE.series_none, 0);
                        if (replyNpc != null)
                        {
                            m_CurTaskAllTargetsContent = string.Format(StringsMgr.GetString("C_STR_TASK_GETREWARDDESC"), replyNpc.szName);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The cleared list is attached for every task, and a second attach with only the fixed awards
    /// of type item follows for time-type tasks.
    /// </summary>
    private void RefreshAward()
    {
        if (mItemAwardGrid == null)
        {
            return;
        }

        if (m_CurTask != null)
        {
            if (mItemAwards == null)
            {
                mItemAwards = new List<TaskAward>();				
            }
            mItemAwards.Clear();

            TaskAwardItemHelper.AttachAwardItem(UIManager.Instance.mUIMain, mItemAwardGrid, null, mItemAwards, null);
            //需要显示奖励的狂化任务
            TaskManager.TASK_TYPE type = TaskManager.Instance.GetTaskType(m_CurTask.taskId);
            if (type == TaskManager.TASK_TYPE.emTime)
            {
                foreach (var award in m_CurTask.referData.fixAward)
                {
                    if (award.type == "item")
                    {
                        mItemAwards.Add(award);
                    }
                }
                TaskAwardItemHelper.AttachAwardItem(UIManager.Instance.mUIMain, mItemAwardGrid, null, mItemAwards, null);
            }

        }
    }



    /// <summary>
    /// The target and text are cleared first because RefreshTaskContent appends to the text and
    /// sets the target only when none is set.
    /// </summary>
    public void Refresh()
    {
        m_CurTaskTarget = null;
        m_CurTaskAllTargetsContent = string.Empty;

        this.RefreshTaskContent();
        this.RefreshTaskTitle();
        this.RefreshAward();
    }

    //点击事件处理
    public void OnClickEvent(GameObject go)
    {
        //飞行状态不触发操作
        if (GameData.Instance.playerInFlyState)
            return;

        // Only a name whose part before the first underscore is task triggers OnClickTask, so a
        // box named null is ignored.
        string[] key = go.name.Split('_');

        switch (key[0])
        {
            case "task":
                this.OnClickTask();
                break;
        }
    }

    protected virtual void Awake()
    {
    }

    protected virtual void OnInitTask(bool isNewTask) { }

    protected virtual void OnInitTaskEffect(TaskManager.TASK_TYPE type) { }

    public virtual void FixEffectPos() { }

    protected virtual void ResetTaskInfo()
    {
        this.mTaskTitle.text = string.Format("[b][00ff00]{0}[-][-]", StringsMgr.GetString("TASK_TIP_NOTASK"));
        this.mTaskBoxSpr.name = "null";
    }

    protected virtual void OnClickTask() { }

    /// <summary>
    /// Base rows return an info with empty strings and -1 ids; subclasses can override this with
    /// real data.
    /// </summary>
    public virtual AutoTaskInfo GetAutoTaskInfo()
    {
        AutoTaskInfo info = new AutoTaskInfo("", "", -1, -1);
        return info;
    }
}
