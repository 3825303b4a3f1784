/*
 * Keeps the set of currently open activity event ids and announces every change through Messenger
 * broadcasts. NoticeActiveEvent with a positive duration adds the id and restarts a per-event
 * countdown in TimeListener; when it expires, RemoveEvent runs, and a duration of zero or less
 * removes the id at once. After any add or remove, listeners get the affected id and then the new
 * count. Timer keys combine the local player's id, job and event id.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

public class ActiveEventTipsData : Singleton<ActiveEventTipsData>
{
    private List<uint> _mOpenedEventIdList = new List<uint>();
	private string TipsKey = "UIActivityTips_{0}_{1}_{2}";

    public override void Release()
    {
        _mOpenedEventIdList.Clear();
        base.Release();
    }

	/// <summary>
	/// 通知活动开启
	/// </summary>
	public void NoticeActiveEvent(uint eventId, int leftTime)
	{
		AddOpenedEvent(eventId, leftTime);
	}

    /// <summary>
    /// 添加某活动
    /// </summary>
	/// <param name="leftTime">持续时间</param>
	private void AddOpenedEvent(uint eventId, int leftTime)
	{
        UnityAction removeTimeHandle = null;
        if (leftTime > 0)
		{
			if(Singleton<TimeListener>.Instance!=null)
				Singleton<TimeListener>.Instance.RemoveListener(ParseTimerKey(eventId));
			if (!_mOpenedEventIdList.Contains(eventId))
			{
                _mOpenedEventIdList.Add(eventId);
				// This notice is sent only the first time an id enters the list. The add and count
				// notices below are also sent on refreshes.
				Messenger<bool>.Broadcast("ActiveEvent_NewActiveEventNotice",true);
			}
            Singleton<TimeListener>.Instance.AddTimeListener(ParseTimerKey(eventId), removeTimeHandle = () =>
            {
                RemoveEvent(eventId);
            }, leftTime, null);
            Messenger<uint>.Broadcast("ActiveEvent_AddActiveEventNotice", eventId);
            Messenger<int>.Broadcast("ActiveEvent_ActiveEventCountNotice", _mOpenedEventIdList.Count);
        }
		else
            RemoveEvent(eventId);
    }

    private void RemoveEvent(uint eventId)
    {
        _mOpenedEventIdList.Remove(eventId);
        if (Singleton<TimeListener>.Instance != null)
            Singleton<TimeListener>.Instance.RemoveListener(ParseTimerKey(eventId));
        Messenger<uint>.Broadcast("ActiveEvent_RemoveActiveEventNotice", eventId);
        Messenger<int>.Broadcast("ActiveEvent_ActiveEventCountNotice", _mOpenedEventIdList.Count);
    }

    /// <summary>
    /// 获取当前开启的活动列表
    /// </summary>
    public List<uint> GetOpenedEventIdList()
    {
        // Returns the live list, not a copy, so callers see later adds and removes and must not
        // change it.
        return _mOpenedEventIdList;
    }

    /// <summary>
    /// 判断某活动是否开启
    /// </summary>
    public bool ContainsEventId(uint eventId)
    {
		return _mOpenedEventIdList.Contains(eventId);
    }

	/// <summary>
	/// Formats TipsKey with the player id, the NPC job and the event id, so timers are separate per
	/// character and event.
	/// </summary>
	private string ParseTimerKey(uint eventId)
	{
		return string.Format(TipsKey, Player.me.nId, Player.me.GetNpc().job, eventId);
	}
}
