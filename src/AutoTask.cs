/*
 * Drives automatic task following for the local player through static state polled on a throttled
 * tick. StartTask stores the target AutoTaskInfo and raises dirty and mTaskChange. FixedUpdate
 * runs UpdateDngTask and then UpdateTask. UpdateTask waits until no blocking window, auto-fight,
 * auto-collect or protection is active and the player stands or runs, then passes the info to
 * OnDoTask, which dispatches on the link flag to a link handler. A pending switch can be staged in
 * autoTaskInfoNext by the two-second AutoClickItemLate coroutine; it becomes active when that
 * delay ends or a pause is lifted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class AutoTask
{
    public static bool autoTask { get; private set; }      // have calling startTask with valid taskInfo.
    /// <summary>
    /// Changed only by PauseTask, which compares it with the request so that repeated pause or
    /// resume calls are ignored.
    /// </summary>
    private static bool paused = false;
    /// <summary>
    /// Set when a new task is assigned, and makes UpdateTask call OnDoTask at once instead of
    /// waiting for nextForceDirtyTime. Cleared after each dispatch and whenever more than six UIs
    /// are open.
    /// </summary>
    public static bool dirty = false;
	
	/// <summary>
	/// Handle of the running AutoClickItemLate coroutine, kept so StopTaskLate can cancel it; null
	/// when none is running.
	/// </summary>
	private static Coroutine mCoroutineLateAutoTask = null;

    private static AutoTaskInfo autoTaskInfo = AutoTaskInfo.Empty;
    /// <summary>
    /// Task staged by AutoClickItemLate to replace autoTaskInfo after its delay. While it is
    /// non-empty, GetAutoTaskInfo returns it and UpdateTask skips its work.
    /// </summary>
    private static AutoTaskInfo autoTaskInfoNext = AutoTaskInfo.Empty; 
    /// <summary>
    /// Raised whenever the active info is replaced; UpdateTask returns early while it is false.
    /// This class only ever sets it to true.
    /// </summary>
    public static bool mTaskChange = false;

    /// <summary>
    /// Dungeon auto-task flag, separate from autoTask. While it is set, UpdateDngTask keeps
    /// requesting auto-fight when the player has no target.
    /// </summary>
    private static bool dngAutoTask_ = false;
    public static bool dngAutoTask{ get { return dngAutoTask_; } }

    /// <summary>
    /// When positive, the Time.time at which UpdateDngTask restarts the dungeon auto-task. Set by
    /// StopDngTaskForSeconds and zeroed by StopDngTask.
    /// </summary>
    private static float mStopDngTaskTime = 0f;
    /// <summary>
    /// When positive, UpdateTask waits until Time.time passes it and then restarts the task with
    /// resume; 0 means no timed pause.
    /// </summary>
    private static float mStopTaskTime = 0f;

    /// <summary>
    /// Earliest time for the next periodic re-issue while dirty is false. Blocking UIs push it 3 s
    /// ahead, progress tips in dungeons 5 s, and an auto-fight request 15 s.
    /// </summary>
    private static float nextForceDirtyTime = 0f;
    /// <summary>
    /// Throttle for FixedUpdate, so the work runs at most once per 0.3 s of Time.time.
    /// </summary>
    private static float nextUpdateTime = 0f;

    private static bool mCurTaskFinish = false;

    /// <summary>
    /// Prefers the staged next task, so callers see the task that will run after a pending switch.
    /// </summary>
    public static AutoTaskInfo GetAutoTaskInfo()
    {
        if (!autoTaskInfoNext.IsEmpty())
        {
            return autoTaskInfoNext;
        }
        return autoTaskInfo;
    }


    /// <summary>
    /// With no arguments it only sets the dungeon flag. With an array it parses a battle flag and a
    /// target and dispatches the task immediately. Returns false when the flag is already on and
    /// the player has a target, when the array is too short, or when the target is empty.
    /// </summary>
    public static bool StartDngTask(string[] val=null)
    {
        if (dngAutoTask_ && Player.me.target != null)
        {
            return false;
        }

        if (val == null)
        {
            dngAutoTask_ = true;
        }
        else
        {
            bool battle = false;
            string target = string.Empty;
            // Layouts by length: four or more entries read battle from index 2 and target from
            // index 3; three entries use indexes 1 and 2; two entries give only a target at index
            // 1, with battle false. For example {"a","1","T"} gives battle true and target T. A
            // non-numeric battle field makes int.Parse throw.
            if (val.Length > 3)
            {
                battle = int.Parse(val[2])==1;
                target = val[3];
            }
            else if (val.Length > 2)
            {
                battle = int.Parse(val[1]) == 1;
                target = val[2];
            }
            else if (val.Length == 2)
            {
                target = val[1];
            }
            else
            {
                return false;
            }
        
            if (string.IsNullOrEmpty(target))
            {
                return false;
            }

            if (AutoFight.instance.autoFight)
            {
                AutoFight.instance.StopFight();
            }
            // A battle flag becomes the "KillNpc" info string. The result is OnDoTask's, so an
            // unknown link flag returns false.
            return OnDoTask(new AutoTaskInfo(target, battle?"KillNpc":"", -1, -1));
        }

       
        return true;
    }

    /// <summary>
    /// Clears the dungeon flag and any pending timed restart; hideUi also switches the main UI's
    /// fight toggle off.
    /// </summary>
    public static void StopDngTask(bool hideUi=true)
    {
        dngAutoTask_ = false;

        if (hideUi && UIManager.Instance.mUIMain != null)
        {
            UIManager.Instance.mUIMain.SwitchFight(false);
        }

        mStopDngTaskTime = 0f;
    }


    /// <summary>
    /// Suspends dungeon auto-tasking and schedules UpdateDngTask to restart it after fSecond
    /// seconds, leaving the fight UI as it is. Does nothing when the dungeon auto-task is not
    /// running.
    /// </summary>
    public static void StopDngTaskForSeconds(float fSecond = 0.3f)
    {
        if (dngAutoTask_)
        {
            StopDngTask(false);
            // Has to come after StopDngTask, which resets mStopDngTaskTime to 0.
            mStopDngTaskTime = Time.time + fSecond;
        }
    }


	 /// <summary>
	 /// Finds the first active item in the task tracker whose task has the requested type and
	 /// simulates a click on its box, so the item's own handler starts the task. Returns false if
	 /// the container is missing or no active item matches.
	 /// </summary>
	 public static bool StartTask(TaskManager.TASK_TYPE taskType)
	 {
        if (UIMainTaskContainer.Instance)
        {
            Transform trans = UIMainTaskContainer.Instance.itemTable.transform;
            for (int i = 0; i < trans.childCount; i++)
            {
                Transform mun = trans.GetChild(i);
                if (mun.gameObject.activeSelf)
                {
                    UITaskItem tempItem = mun.GetComponent<UITaskItem>();
                    if (TaskManager.Instance.GetTaskType(tempItem.curTask.taskId) == taskType)
                    {
                        tempItem.OnClickEvent(tempItem.mTaskBoxSpr.gameObject);
                        return true;
                    }
                }
            }
        }
        return false;
	 }

    /// <summary>
    /// Ignored during team follow-battle, and when the same task is already running unless resume
    /// is set. An empty info shows a no-trace tip instead.
    /// </summary>
    public static void StartTask(AutoTaskInfo info, bool resume = false)
    {
        if (TeamFollowBattle.Instance.IsFollowBattle())
            return;

        if (autoTask && info.IsEquals(autoTaskInfo) && !resume)
        {
            return;
        }

        if (info.IsEmpty())
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("TASK_NO_TRACE"));
            return;
        }

        autoTaskInfo = info;
        mTaskChange = true;

        // Any staged next task is dropped, and StopTaskLate cancels a pending late switch, so this
        // choice wins.
        if (!autoTaskInfoNext.IsEmpty())
        {
            autoTaskInfoNext = AutoTaskInfo.Empty;
        }

        autoTask = true;
        dirty = true;

        // Auto-fight and auto-collect are stopped because UpdateTask returns early while either
        // one runs.
        AutoFight.instance.StopFight();
        AutoCollect.instance.StopCollect();
        StopTaskLate();

        GameMessage<MSG_StartAutoTask>.Call(new MSG_StartAutoTask(autoTaskInfo));
    }

    /// <summary>
    /// Unless all is set, a call on a dungeon map is ignored. Otherwise it stops fighting, turns
    /// the fight UI toggle off, clears the task and any timed pause, and notifies listeners.
    /// </summary>
    public static void StopTask(bool all=false)
    {
        if (!all && MapManager.Instance.IsDngMap(LevelManager.currentMapId))
            return;

        if (autoTask)
        {
            AutoFight.instance.StopFight();
            if (UIManager.Instance.mUIMain != null)
            {
                UIManager.Instance.mUIMain.SwitchFight(false);
            }
            autoTask = false;
            StopTaskLate();
            autoTaskInfo = AutoTaskInfo.Empty;

            mStopTaskTime = 0f;
            GameMessage<MSG_StopAutoTask>.Call(new MSG_StopAutoTask());
        }
    }

    /// <summary>
    /// Stops the path for fSecond seconds without clearing the task. UpdateTask resumes it through
    /// StartTask with resume once the time passes.
    /// </summary>
    public static void StopTaskForSeconds(float fSecond=0.3f)
    {
        if (autoTask)
        {
            Player.me.StopAutoPath("User");
            mStopTaskTime = Time.time + fSecond;
        }        
    }


    /// <summary>
    /// Cuts a timed pause short: moving the deadline to now lets the next UpdateTask tick restart
    /// the task.
    /// </summary>
    public static void RestoreAutoTask()
    {
        if (mStopTaskTime > Time.time)
        {
            mStopTaskTime = Time.time;
        }
    }


	/// <summary>
	/// Schedules a deferred switch to the given tracker item and replaces any earlier one. Only
	/// acts while a task is already auto-running.
	/// </summary>
	public static void StartTaskLate(UITaskItem taskitem, bool isNewTask)
	{
		if ( autoTask )
		{
			StopTaskLate();
			
			mCoroutineLateAutoTask = GameClient.Instance.StartCoroutine(AutoClickItemLate(taskitem, isNewTask));
		}
	}
	
	/// <summary>
	/// Cancels the deferred switch. If one was running, its staged next task is dropped as well.
	/// </summary>
	static void StopTaskLate()
	{
		if ( mCoroutineLateAutoTask != null )
		{
			GameClient.Instance.StopCoroutine( mCoroutineLateAutoTask );
			autoTaskInfoNext = AutoTaskInfo.Empty;
		}
		mCoroutineLateAutoTask = null;
	}
	
	/// <summary>
	/// Stops every automatic activity: queued player commands, auto-fight together with its UI
	/// toggle, and auto-collect.
	/// </summary>
	static void CloseAllAuto()
	{
		Player.me.ClearCommand();
		AutoFight.instance.StopFight();
        if (UIManager.Instance.mUIMain != null)
        {
            UIManager.Instance.mUIMain.SwitchFight(false);
        }
        AutoCollect.instance.StopCollect();
	}
	
	/// <summary>
	/// If the item's task equals the current one and is a fight or collect task, the coroutine
	/// exits at once. Otherwise a different task is staged and the path stopped. After two seconds
	/// the staged task becomes active, dirty is set, all automation is closed and listeners are
	/// notified.
	/// </summary>
	static IEnumerator AutoClickItemLate(UITaskItem taskitem, bool isNewTask)
	{
		if ( isNewTask )
		{
			CloseAllAuto();
		}
       AutoTaskInfo autoinfo = taskitem.GetAutoTaskInfo();
       if (!autoinfo.IsEmpty() && autoinfo.IsEquals(autoTaskInfo))
       {
           if (autoinfo.autoFight || autoinfo.autoCollect)
           {
               // Cleared here because this early exit skips the clear at the end.
               mCoroutineLateAutoTask = null;
               yield return null;
               yield break;
           }
       }
		if ( taskitem )
		{
          
            // A different non-empty task is staged and the current path stopped; an identical task
            // leaves nothing staged.
            autoinfo = taskitem.GetAutoTaskInfo();
            if (!autoinfo.IsEmpty() && !autoinfo.IsEquals(autoTaskInfo))
            {
                AutoPath.OnStop("User");
                autoTaskInfoNext = autoinfo;
            }                                     
		}
		yield return new WaitForSeconds(2);
		// The staged task may have been cleared during the wait by StartTask or by PauseTask's
		// resume, and then nothing switches.
		if ( !autoTaskInfoNext.IsEmpty() )
		{
            mTaskChange = true;
            autoTaskInfo = autoTaskInfoNext;
            autoTaskInfoNext = AutoTaskInfo.Empty;
            dirty = true;
            CloseAllAuto();
			GameMessage<MSG_StartAutoTask>.Call(new MSG_StartAutoTask(autoTaskInfo));
		}
		
		mCoroutineLateAutoTask = null;
	}

    /// <summary>
    /// Returns true only when the paused state actually flips. Refused on dungeon maps and while
    /// auto-fight or auto-collect runs. Resuming first promotes a staged task and then restarts
    /// with resume, so the same-task check in StartTask does not block it.
    /// </summary>
    public static bool PauseTask(bool pause = true)
    {
        if (MapManager.Instance.IsDngMap(LevelManager.currentMapId))
            return false;
        if (AutoFight.instance.autoFight)
            return false;
        if (AutoCollect.instance.autoCollect)
            return false;

        if (autoTask && paused != pause)
        {
            if (paused && !pause)
            {
                if (!autoTaskInfoNext.IsEmpty())
                {
                    mTaskChange = true;
                    autoTaskInfo = autoTaskInfoNext;
                    autoTaskInfoNext = new AutoTaskInfo("", "", -1, -1);
                }
				StartTask(autoTaskInfo, true);
            }
            else
            {
                Player.me.StopAutoPath("User");
            }
            paused = pause;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs the dungeon pass before the normal pass.
    /// </summary>
    public static void FixedUpdate()
    {
        if (Time.time < nextUpdateTime)
            return;
        nextUpdateTime = Time.time + 0.3f;

        UpdateDngTask();

        UpdateTask();
    }

    /// <summary>
    /// Re-issues the active task through OnDoTask once nothing else owns control. The checks run in
    /// this order: timed pause, dungeon map, staged switch, empty task, talk or dialog window,
    /// mTaskChange, progress tips, communication, open UI count, auto-collect, auto-fight,
    /// protection.
    /// </summary>
    static void UpdateTask()
    {
        if (!autoTask)
        {
            return;
        }

        // While a timed pause is set, nothing else runs. Once it expires the task restarts with
        // resume, staged task first.
        if (mStopTaskTime > 0f)
        {
            if (mStopTaskTime < Time.time)
            {
                AutoTaskInfo info = GetAutoTaskInfo();
                StartTask(info, true);
                mStopTaskTime = 0f;
                mTaskChange = true;
            }

            return;
        }

        if (MapManager.Instance.IsDngMap(LevelManager.currentMapId))
            return;

        if (!autoTaskInfoNext.IsEmpty())
        {
            return;
        }

        if (autoTaskInfo.IsEmpty())
        {
            return;
        }

        // Blocking windows push nextForceDirtyTime 3 s ahead, so a task that is not dirty waits
        // that long after they close.
        if (UITalk.Instance && UITalk.Instance.gameObject.activeInHierarchy)
        {
            nextForceDirtyTime = Time.time + 3f;
            return;
        }

        if (UIDialog.Instance && UIDialog.Instance.gameObject.activeInHierarchy)
        {
            nextForceDirtyTime = Time.time + 3f;
            return;
        }

        if (!mTaskChange)
        {
            return;
        }
       
        if (MonSingleton<UIProgressTips>.instance && MonSingleton<UIProgressTips>.instance.enabled)
        {
            nextForceDirtyTime = Time.time + 3f;
            return;
        }

        if (Player.me.communication > 0)
        {
            nextForceDirtyTime = Time.time + 3f;
            return;
        }

        List<string> uiNames = UIManager.Instance.getOpenedUiNameList();
        // More than six open UIs cancel a pending dirty request, so the task waits for the
        // periodic re-issue.
        if (uiNames.Count > 6 )
        {
            dirty = false;
            return;
        }

        if (AutoCollect.instance.autoCollect)
        {
            return;
        }

        if (AutoFight.instance.autoFight)
        {
            return;
        }

        if (AutoProtect.instance.protecting)
        {
            return;
        }


        Npc playerNpc = Player.me.GetNpc();
        
        // Only standing or running states dispatch. A dirty task fires at once; otherwise it fires
        // at most every 3 s, e.g. after a dispatch at t=10 the next one comes at t≥13.
        if (playerNpc.doing == NPC_DOING.do_stand || playerNpc.doing == NPC_DOING.do_run)
        {
            if (!dirty && Time.time < nextForceDirtyTime)
            {
                return;
            }
            OnDoTask(autoTaskInfo);
            dirty = false;
            nextForceDirtyTime = Time.time + 3f;
        }
    }

    /// <summary>
    /// When the flag is off, it only restarts after a timed suspension expires. When it is on,
    /// leaving a dungeon map stops it, progress tips and auto-collect make it wait, and fight
    /// skills on a battle-first map take priority. Otherwise, with no target, it asks the main UI
    /// to turn auto-fight on at most every 15 s.
    /// </summary>
    static void UpdateDngTask()
    {
        if (!dngAutoTask_)
        {
            if (mStopDngTaskTime > 0f && mStopDngTaskTime < Time.time)
            {
                StartDngTask();
            }
            return;
        }
            
        if (!MapManager.Instance.IsDngMap(LevelManager.currentMapId))
        {
            StopDngTask();
            return;
        }

        if (MonSingleton<UIProgressTips>.instance.enabled)
        {
            nextForceDirtyTime = Time.time + 5f;
            return;
        }

        if (AutoCollect.instance.autoCollect)
        {
            return;
        }

        MapSettingInfo mapSetting = MapManager.Instance.GetMapSettingInfo(LevelManager.currentMapId);
        if (mapSetting != null && MapManager.Instance.CheckCanBattleFirst(mapSetting.mapType) && AutoFight.instance.CheckAutoFightSkill())
        {
            return;
        }

        if (Player.me.target == null)
        {
            if (Time.time < nextForceDirtyTime)
            {
                return;
            }

            if (UIManager.Instance.mUIMain != null)
                UIManager.Instance.mUIMain.mTaskAndTeam.OnSetAutoFight(1);

            nextForceDirtyTime = Time.time + 15f;
            return;
         }
    }


    // return action is continue.
    public static bool OnDoTask(AutoTaskInfo autoTaskInfo)
    {
        // Queued player commands are cleared before any dispatch.
        Player.me.ClearCommand();

        if (autoTaskInfo.szInfo == "none")
        {
            StopTask();
            AutoPath.OnStop("User");
            return false;
        }

        // pos also passes the task's fight and collect options. note and openfun act once and then
        // stop the task. An unknown flag stops the task and returns false.
        LinkInfo info = autoTaskInfo.linkInfo;
        
        if (info.szFlag == "anim")
        {
            AnimLink.OnClick(info.szInfo);
        }
        else if (info.szFlag == "pos")
        {
            PosLink.OnClick(info.szInfo, autoTaskInfo.autoFight, autoTaskInfo.autoCollect);
        }
        else if (info.szFlag == "posride")
        {
            PosRideLink.OnClick(info.szInfo);
        }
        else if (info.szFlag == "npcpos")
        {
            NpcPosLink.OnClick(info.szInfo);
        }
        else if (info.szFlag == "npcposex")
        {
            NpcPosExLink.OnClick(info.szInfo);
        }
        else if (info.szFlag == "castskill")
        {
            CastLink.OnClick(info.szInfo);
        }
        else if (info.szFlag == "useitem")
        {
            UseItemLink.OnClick(info.szInfo);
        }
        else if (info.szFlag == "note")
        {
            UIManager.Instance.PushScreenTip(info.szInfo);
            StopTask();
            AutoPath.OnStop("User");
        }
        else if (info.szFlag == "askaward")
        {
            AskAwardLink.OnClick(info.szInfo);
        }
        else if (info.szFlag == "openfun")
        {
            OpenFuncLink.OnClick(info.szInfo);
            StopTask();
            AutoPath.OnStop("User");
        }
        else
        {
            StopTask();
            AutoPath.OnStop("User");
            return false;
        }

        // Any successful dispatch on a dungeon map also sets the dungeon flag, which is how the
        // array form of StartDngTask enables it.
        if (MapManager.Instance.IsDngMap(LevelManager.currentMapId))
        {
            StartDngTask();
        }

        Messenger<AutoTaskInfo>.Broadcast("Key_BeginDoTask", autoTaskInfo);

        return true;
    }


    /// <summary>
    /// Parses a world position into targetPos for anim, pos, npcpos, npcposex, castskill and
    /// useitem. Other flags return false with targetPos untouched. Any exception during lookup or
    /// parsing is logged and returns false.
    /// </summary>
    public static bool GetTaskPosition(string szInfo, ref Vector3 targetPos)
    {
        try
        {
            LinkInfo info = LinkManager.Instance.GetLinkInfo(szInfo);
            if (info.szFlag == "anim")
            {
                targetPos =  AnimLink.ParsePos(info.szInfo);
            }
            else if (info.szFlag == "pos")
            {
                targetPos = PosLink.ParsePos(info.szInfo);
            }
            else if (info.szFlag == "npcpos")
            {
                targetPos = NpcPosLink.ParsePos(info.szInfo);
            }
            else if (info.szFlag == "npcposex")
            {
                targetPos = NpcPosExLink.ParsePos(info.szInfo);
			}
			else if (info.szFlag == "castskill")
			{
				targetPos = CastLink.ParsePos(info.szInfo);
			}
			else if (info.szFlag == "useitem")
			{
				targetPos = UseItemLink.ParsePos(info.szInfo);
			}
			else
            {
                return false;
            }
        }
        catch
        {
            Debug.LogError("Task target config error : " + szInfo);
            return false;
        }

        return true;
    }


    public static void StopAutoMainTask(int nTaskId)
    {

    }

}
