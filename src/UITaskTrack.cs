/*
 * Builds the tracked-task text from TaskManager's tasks and track list using NGUI colour markup.
 * Clicking follows the first target of the first tracked task when its link is an npcpos link.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITaskTrack : MonoBehaviour
{
    public UILabel trackTaskDesc;
    /// <summary>
    /// NGUI markup "[rrggbb]{0}[-]" colours the formatted argument and then restores the previous
    /// colour.
    /// </summary>
    public static string COLOR_TASKNAME = "[feffc7]{0}[-]";
    public static string COLOR_FINISHED = "[00ff00]{0}[-]";
    public static string COLOR_UNFINISHED = "[ff0000]{0}[-]";

    public struct TagInfo
    {
        public bool isDone;
        public string desc;
    }

    public void Refresh()
    {
        RefreshTask();
    }

    /// <summary>
    /// Only the first tracked task and its first current target are used. The target's description
    /// is looked up as a link, and only the "npcpos" flag leads to an action.
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        Dictionary<int, Task> dicTask = TaskManager.Instance.GetPlayerTasks();
        List<int> tracks = TaskManager.Instance.GetPlayerTaskTracks();

        if (tracks.Count > 0)
        {
            // 一期只跟踪一个
            int taskId = tracks[0];
            Task task = null;
            if (dicTask.TryGetValue(taskId, out task))
            {
                List<TaskTarget> targetList = task.curTargets;

                if (targetList.Count > 0)
                {
                    LinkInfo info = LinkManager.Instance.GetLinkInfo(targetList[0].GetDesc());
                    if(info.szFlag == "npcpos")
                    {
                        NpcPosLink.OnClick(info.szInfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// info is reassigned, not appended, for each qualifying task, so the last tracked task with
    /// curStep above 0 decides the text.
    /// </summary>
    protected void RefreshTask()
    {        
        Dictionary<int, Task> dicTask = TaskManager.Instance.GetPlayerTasks();
        List<int> tracks = TaskManager.Instance.GetPlayerTaskTracks();
                
        string info = "";
        for (int i = 0; i < tracks.Count; ++i)
        {
            int curTrackTaskId = tracks[i];
            Task task = null;
            if (dicTask.TryGetValue(curTrackTaskId, out task))
            {
                List<TaskTarget> targetList = task.curTargets;
                string taskName = task.referData.name;

                SubTaskData subDesc = task.subTaskData;

                List<TagInfo> taginfos = new List<TagInfo>();
                // Tasks still at step 0 add nothing to the text.
                if (task.curStep > 0)
                {
                    for (int j = 0; j < targetList.Count; ++j)
                    {
                        if (!string.IsNullOrEmpty(targetList[j].GetDesc()))
                        {
                            if (targetList[j].IsDone())
                            {
                                TagInfo doneInfo = new TagInfo()
                                {
                                    isDone = true,
                                    desc = targetList[j].GetDesc(),
                                };
                                taginfos.Add(doneInfo);
                            }
                            else
                            {
                                TagInfo unDoneInfo = new UITaskTrack.TagInfo()
                                {
                                    isDone = false,
                                    desc = targetList[j].GetDesc(),
                                };
                                // Unfinished targets go to the front in reverse order, e.g. A
                                // (open), B (done), C (open) lists as C, A, B.
                                taginfos.Insert(0, unDoneInfo);
                            }
                        }
                    }
                    // Current step over total steps, e.g. "2/5".
                    string step = string.Format("{0}/{1}", task.curStep, subDesc.lstSteps.Count);
                    string mainType = "[ffaa00][主][-]";
                    string prefix = mainType + taskName + " " + step;
                    // No line break follows the header, so the first target's text continues on
                    // the same line.
                    info = string.Format(COLOR_TASKNAME, prefix);
                    for (int k = 0; k < taginfos.Count; ++k)
                    {
                        if (taginfos[k].isDone)
                        {
                            info = info + string.Format(COLOR_FINISHED, taginfos[k].desc) + "\n";
                        }
                        else
                        {
                            info = info + string.Format(COLOR_UNFINISHED, taginfos[k].desc) + "\n";
                        }
                    }
                }
            }           
        }

        // Empty when no tracked task qualifies.
        trackTaskDesc.text = info;
    }

    protected void RefreshBattle(){}
}
