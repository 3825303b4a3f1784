/*
 * Drives a dungeon side panel: map close countdown, boss respawn countdown or boss HP list,
 * current task and player-kill progress, all read from Player.me task values in Wuhuigu's group.
 * Listeners live only while enabled, added in OnEnable and removed in OnDisable. UpdateView
 * rebuilds every section and the layout; FixedUpdate calls UpdateViewTime once per second for the
 * timers. Task-value changes only set needResetTable, so the bounds measuring and table reposition
 * run on the next timer tick instead of per event.
 */
using UnityEngine;
using System;
using System.Text;

public class UIMainDngWuhuigu : MonoBehaviour
{
    public GameObject goBoss;
    public GameObject goTask;
    public GameObject goKill;
    public GameObject goCloseTimeDesc;
    public GameObject goBossDesc;
    public GameObject goTaskDesc;
    public GameObject goKillDesc;
    public UITable table;

    public UILabel labelCloseTitle;
    public UILabel labelCloseTime;
    public UISprite spBgClose;

    public UILabel labelBossTitle;
    public UILabel labelTimeTitle;
    public UILabel labelTime;
    public UISprite spBgBoss;

    public UILabel labelTaskTitle;
    public UILabel labelTaskContent;
    public UISprite spBgTask;

    public UILabel labelKillTitle;
    public UILabel labelKillContent;
    public UISprite spBgKill;

    /// <summary>
    /// Absolute boss refresh time in GameUtils.GetTime seconds.
    /// </summary>
    uint bossUpdateTime;
    bool needResetTable = false; // 此标记为true表示下次update的时候需要更新table的布局

    void OnEnable()
    {
        Messenger<int, int>.AddListener(Messenger.Key_TaskValueChange, OnTaskVlueChange);
        GameMessage<MSG_TaskRefresh>.msgHandlers += OnTaskChange;

        labelCloseTitle.text = "[00D9D9]距離地圖關閉剩餘時間[-]";
        labelBossTitle.text = "[00D9D9][名將挑戰][-]";
        labelKillTitle.text = "[00D9D9][爭霸]擊敗玩家[-]";
        labelTime.text = "";

        // Runs after the fixed titles are set, so the first layout pass measures the final text.
        UpdateView();
    }

    void OnDisable()
    {
        Messenger<int, int>.RemoveListener(Messenger.Key_TaskValueChange, OnTaskVlueChange);
        GameMessage<MSG_TaskRefresh>.msgHandlers -= OnTaskChange;
    }

    public void UpdateView()
    {
        labelTimeTitle.text = "[ffff00]等待刷新:[-]";

        bossUpdateTime = Wuhuigu.GetBossUpdateTime();
        UpdateViewTime();

        string key = null;
        string content = null;
        if (Wuhuigu.GetTaskDesc(ref key, ref content))
        {
            goTask.SetActive(true);
            labelTaskTitle.text = string.Format("[00D9D9]{0}[-]", key);
            labelTaskContent.text = content;
        }
        else
        {
            goTask.SetActive(false);
        }

        int count = Wuhuigu.GetKillCount();
        int max = Wuhuigu.GetKillCountMax();
        // Clamped so the shown count never exceeds max; e.g. 7 of 5 becomes 5, and the row then
        // hides because 5 < 5 is false.
        count = count > max ? max : count;
        if (Wuhuigu.HasKillAward() && count < max)
        {
            goKill.SetActive(true);
            labelKillContent.text = string.Format("擊敗其他玩家:[{0}/{1}]", count, max);
        }
        else
        {
            goKill.SetActive(false);
        }

        ResetTable();
    }

    public void ResetTable()
    {
        // Each background is sized to its content's measured height plus 10 px before the table
        // lays rows out, so backgrounds follow text changes.
        spBgClose.height = (int)NGUIMath.CalculateRelativeWidgetBounds(goCloseTimeDesc.transform).size.y + 10;
        spBgBoss.height = (int)NGUIMath.CalculateRelativeWidgetBounds(goBossDesc.transform).size.y + 10;
        spBgTask.height = (int)NGUIMath.CalculateRelativeWidgetBounds(goTaskDesc.transform).size.y + 10;
        spBgKill.height = (int)NGUIMath.CalculateRelativeWidgetBounds(goKillDesc.transform).size.y + 10;
        table.Reposition();
        needResetTable = false;
    }

    void OnTaskChange(MSG_TaskRefresh data)
    {
        // Task id 100000 triggers a full rebuild; a new task starts auto-pathing regardless of id.
        if (data.taskId == 100000)
        {
            UpdateView();
        }
        if (data.isNewTask)
        {
            AutoBtn();
        }
    }

    void OnTaskVlueChange(int nGroup, int nTaskId)
    {
        if (nGroup != Wuhuigu.TASK_GROUP)
        {
            return;
        }
        switch (nTaskId)
        {
            case Wuhuigu.TASK_KILL_PLAYER_SCORE:
                {
                    int count = Wuhuigu.GetKillCount();
                    int max = Wuhuigu.GetKillCountMax();
                    count = count > max ? max : count;
                    if (Wuhuigu.HasKillAward() && count < max)
                    {
                        goKill.SetActive(true);
                        labelKillContent.text = string.Format("擊敗其他玩家:[{0}/{1}]", count, max);
                    }
                    else
                    {
                        goKill.SetActive(false);
                    }
                    // 这里不马上调用UpdateView,update的时候再判断
                    needResetTable = true;
                }
                break;
            case Wuhuigu.TASK_BOSS_APPEAR:
                //名将状态变化，update的时候再更新布局
                needResetTable = true;
                break;
        }
    }

    float nextUpdateTime = 0;
    void FixedUpdate()
    {
        // nextUpdateTime starts at 0, so the first fixed step refreshes at once, then once per
        // second of fixed time.
        if (Time.fixedTime > nextUpdateTime)
        {
            nextUpdateTime = Time.fixedTime + 1;
            UpdateViewTime();
        }
    }

    void UpdateViewTime()
    {
        uint now = (uint)GameUtils.GetTime();
        // The task value holds an absolute end time, not a duration; the difference gives seconds
        // left.
        uint remainTime = (uint)Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_CLOSE_TIME);
        if (remainTime > now)
        {
            // Seconds are converted to ticks for TimeSpan; e.g. 3725 s shows 01:02:05.
            TimeSpan ts = new TimeSpan((remainTime - now) * TimeSpan.TicksPerSecond);
            labelCloseTime.text = string.Format("[ffff00]{0:D2}:{1:D2}:{2:D2}[-]", ts.Hours, ts.Minutes, ts.Seconds);
        }
        else
        {
            labelCloseTime.text = "[ffff00]00:00:00[-]";
        }

        // Re-read on every tick so server changes to the respawn time show without an UpdateView.
        bossUpdateTime = (uint)Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_BOSS_TIME);

        // A positive appear value means bosses are up: labelTime is blanked and labelTimeTitle
        // carries one line per boss instead of a countdown.
        bool isMulti = Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_BOSS_APPEAR) > 0;
        if (isMulti)
        {
            labelTime.text = "";
            StringBuilder stringBuilder = new StringBuilder();
            int index = 0;
            // The sub-boss count excludes the main body, hence + 1; HP rates sit at consecutive
            // task ids. Example: 2 sub-bosses give 3 lines reading TASK_BOSS_HP_RATE1, +1 and +2,
            // the first labelled as the main body.
            int bossCount = Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_SUB_BOSS_COUNT) + 1;
            for (; index < bossCount; ++index)
            {
                if (index == 0)
                {
                    stringBuilder.Append("[FFFF00]名將·真身：[-]");
                }
                else
                {
                    stringBuilder.Append("[FFFF00]名將·分身：[-]");
                }
                int hpPerent = Player.me.GetTaskValue(Wuhuigu.TASK_GROUP, Wuhuigu.TASK_BOSS_HP_RATE1 + index);
                // Zero or less prints the defeated text instead of a percentage.
                if (hpPerent <= 0)
                {
                    stringBuilder.Append("已擊敗");
                }
                else
                {
                    stringBuilder.Append(hpPerent).Append("%");
                }
                if (index != bossCount - 1)
                {
                    stringBuilder.Append("\n");
                }
                // Written every iteration; the value after the last iteration holds all lines.
                labelTimeTitle.text = stringBuilder.ToString();
            }
        }
        else if (bossUpdateTime > now)
        {
            TimeSpan ts = new TimeSpan((bossUpdateTime - now) * TimeSpan.TicksPerSecond);
            labelTimeTitle.text = "[ffff00]等待刷新:[-]";
            labelTime.text = string.Format("[ffff00]{0:D2}:{1:D2}:{2:D2}[-]", ts.Hours, ts.Minutes, ts.Seconds);
        }
        else
        {
            labelTimeTitle.text = "[ffff00]等待刷新:[-]";
            labelTime.text = "[ffff00]00:00:00[-]";
        }
        // Deferred layout from task-value events is applied here, at most once per tick.
        if (needResetTable) ResetTable();
    }

    public void OnClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "task":
                TaskTarget task = null;
                if (Wuhuigu.GetTaskDynamicDesc(ref task))
                {
                    // The task description is split on '_' and the parts are handed to
                    // AutoTask.StartDngTask; AutoBtn does the same when a new task arrives.
                    string[] taskInfo = task.GetDesc().Split('_');
                    AutoTask.StartDngTask(taskInfo);
                }
                break;
        }
    }

    private void AutoBtn()
    {
        TaskTarget target = null;
        if (Wuhuigu.GetTaskDynamicDesc(ref target))
        {
            string[] taskInfo = target.GetDesc().Split('_');
            AutoTask.StartDngTask(taskInfo);
        }
    }
}
