/*
 * Static hub for game notifications about UI, scene, task, attribute, item selection and notice
 * changes. Listeners subscribe to one of the static events, and the sender calls the matching
 * static method. That method invokes the subscribers only when at least one is registered. Because
 * the events are static, they hold their subscribers across scenes until the subscribers are
 * removed or Clear runs.
 */
using UnityEngine;

public class GameEventTrigger {
    #region delegate
    public delegate void AfterUIClosed(string name);
    public static event AfterUIClosed OnAfterUIClosedEvent;
    public delegate void AfterUIOpened(string name);
    public static event AfterUIOpened OnAfterUIOpenedEvent;
    public delegate void SceneChangeEvent(eMapType mapType, int MapId);
    public static event SceneChangeEvent OnSceneChangeEvent;
    /// <summary>
    /// Carries both the previous and the new map type, while SceneChangeEvent carries the new map
    /// type and its id.
    /// </summary>
    public delegate void PSceneStartChange(eMapType lastMapType, eMapType curMapType);
    public static event PSceneStartChange OnSceneStartChange;
    public delegate void TaskTrackEvent(int taskId);
    public delegate void TaskRefreshEvent(int taskId, int referId, int param);
    public delegate void TaskUpdateEvent(TaskInfoUpdate task);
    public static event TaskUpdateEvent OnTaskUpdateEvent;
    public delegate void AttrChangedEvent(string attrType, int inc, int total);
    public static event AttrChangedEvent OnAttrChangeEvent;
    public delegate void PItemSelect(int itemIndex);
    public static event PItemSelect OnItemSelect;
    public delegate void PNoticeUpdate(NoticeUpdate nu);
    public static event PNoticeUpdate OnNoticeUpdate;
    public delegate void PNoticeTalentUpdate(Error result, int roleIndex, int id, int pos, string des);
    public static event PNoticeTalentUpdate OnNoticeTalentUpdate;
    public delegate void PNoticeDialogueOver();
    public static event PNoticeDialogueOver OnNoticeDialogueOver;

    public delegate void PNoticeNewRole(Job job, int roleIndex);
    public static event PNoticeNewRole OnNoticeNewRole;

    public delegate void PNoticeFeats(int num);
    public static event PNoticeFeats OnNoticeFeats;

    /// <summary>
    /// Drops the subscribers of every event listed here. OnTaskUpdateEvent is not in the list, so
    /// its handlers stay registered after Clear.
    /// </summary>
    public static void Clear()
    {
        OnAfterUIClosedEvent = null;
        OnAfterUIOpenedEvent = null;
        OnSceneChangeEvent = null;
        OnSceneStartChange = null;
        OnAttrChangeEvent = null;
        OnItemSelect = null;
        OnNoticeUpdate = null;
        OnNoticeTalentUpdate = null;
        OnNoticeDialogueOver = null;
        OnNoticeNewRole = null;
        OnNoticeFeats = null;
    }
    #endregion
    #region interface
    /// <summary>
    /// The null check avoids invoking an event that has no subscribers. Subscribers run in the
    /// order they were added; if one throws, the rest are skipped and the exception reaches the
    /// caller. The other raise methods below work the same way.
    /// </summary>
    public static void UIClose(string name)
    {
        if(OnAfterUIClosedEvent != null)
        {
            OnAfterUIClosedEvent(name);
        }

    }
    public static void UIOpen(string name)
    {
        if(OnAfterUIOpenedEvent != null)
        {
            OnAfterUIOpenedEvent(name);
        }

    }
    public static void SceneChange(eMapType mapType, int MapId) {
        if (OnSceneChangeEvent != null)
            OnSceneChangeEvent(mapType, MapId);
    }
    public static void SceneStartChange(eMapType last, eMapType curMapType) {
        if (OnSceneStartChange != null)
            OnSceneStartChange(last, curMapType);
    }
    /// <summary>
    /// Raises the one event that Clear leaves in place.
    /// </summary>
    public static void TaskUpdate(TaskInfoUpdate task)
    {
        if (OnTaskUpdateEvent != null)
            OnTaskUpdateEvent(task);
    }
    public static void ItemSelect(int itemIndex)
    {
        if (OnItemSelect != null)
            OnItemSelect(itemIndex);
    }

    public static void NoticeUpdateInfo(NoticeUpdate nu)
    {
        if (OnNoticeUpdate != null)
            OnNoticeUpdate(nu);
    }

    public static void NoticeBattleFeats(int value)
    {
        if (OnNoticeFeats != null)
        {
            OnNoticeFeats(value);
        }
    }

    /// <summary>
    /// Returns whether any subscriber was called, so the caller can tell a delivered update from
    /// one no listener heard. des defaults to an empty string.
    /// </summary>
    public static bool NoticeTalentUpdate(Error result, int roleIndex, int id, int pos, string des = "")
    {
        if (OnNoticeTalentUpdate != null)
        {
            OnNoticeTalentUpdate(result, roleIndex, id, pos, des);
            return true;
        }
        return false;
    }

    public static void NoticDialogueOver()
    {
        if (OnNoticeDialogueOver != null)
        {
            OnNoticeDialogueOver();
        }
    }

    public static void NoticeNewRole(Job job, int roleIndex)
    {
        if (OnNoticeNewRole != null)
        {
            OnNoticeNewRole(job, roleIndex);
        }
    }
    #endregion
}
