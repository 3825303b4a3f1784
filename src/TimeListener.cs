/*
 * Keeps named Listener countdowns and polls them from FixedUpdate, at most once per realtime
 * second. During a pass, additions and removals are queued instead of applied, because callbacks
 * may call back into this class while its dictionary is being enumerated. After the pass, queued
 * additions are merged, and finished or removed keys are dropped. Dispose marks the whole table to
 * be cleared on the next pass.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
public class TimeListener : Singleton<TimeListener>
{
    private Dictionary<string, Listener> mListenerDic = new Dictionary<string, Listener>();
    private List<string> removeKeys = new List<string>();
    private Dictionary<string, Listener> addKeys = new Dictionary<string, Listener>();
    ///<remarks> 设置刷新频率1秒一次 </remarks>
    private float mFixedTime = 1;
    private bool bDispose; // 释放
    private bool bInSwitch; // 正处于switch的标记，此时不做移除操作

    /// <summary>添加计时器监听</summary>
    /// <param name="key">索引</param>
    /// <param name="onEnd">到时完成回调</param>
    /// <param name="timeOffset">计时</param>
    /// <param name="onUpdate">刷新时间回调</param>
    public void AddTimeListener(string key, UnityAction onEnd, float timeOffset, UnityAction<float> onUpdate = null)
    {
        Listener mLister = new Listener(onEnd, timeOffset, onUpdate);
        AddListener(key, mLister);
    }
    public void AddFixedTimeListener(string key, byte fixedTime, UnityAction onEnd, float timeOffset, UnityAction<float> onUpdate = null)
    {
        FixedListener mLister = new FixedListener(fixedTime, onEnd, timeOffset, onUpdate);
        AddListener(key, mLister);
    }

    void AddListener(string key, Listener listener)
    {
        if (bInSwitch)
        {
            addKeys[key] = listener;
        }
        else
        {
            mListenerDic[key] = listener;
        }

        // Adding a listener cancels a pending Dispose, so the table is kept.
        if (bDispose)
            bDispose = false;
    }

    public void AddUpdateEvent(string key, UnityAction<float> OnUpdate)
    {
        // Only listeners already in the main table are found; one queued in addKeys during a pass
        // is not changed.
        if (mListenerDic.ContainsKey(key))
        {
            mListenerDic[key].AddUpdateEvent(OnUpdate);
        }
    }
    public void RemoveUpdateEvent(string key, UnityAction<float> OnUpdate)
    {
        if (mListenerDic.ContainsKey(key))
        {
            mListenerDic[key].RemoveUpdateEvent(OnUpdate);
        }
    }
    public void AddFinishEvent(string key, UnityAction timerFinish)
    {
        if (mListenerDic.ContainsKey(key))
        {
            mListenerDic[key].AddFinishEvent(timerFinish);
        }
    }
    public void RemoveFinishEvent(string key, UnityAction timerFinish)
    {
        if (mListenerDic.ContainsKey(key))
        {
            mListenerDic[key].RemoveFinishEvent(timerFinish);
        }
    }
    /// <summary>移除计时器监听</summary>
    /// <param name="key">索引</param>
    public void RemoveListener(string key)
    {
        if (!bInSwitch)
        {
            if (mListenerDic.ContainsKey(key))
                mListenerDic.Remove(key);
        }
        else
        {
            removeKeys.Add(key);
        }
    }
    public void FixedUpdate()
    {
        ProcessListeners();
    }
    void ProcessListeners()
    {
        // An empty table returns before the Dispose check, so the flag stays set until a listener
        // is added, which clears it.
        if (mListenerDic.Count == 0)
            return;
        //释放计时器
        if (bDispose)
        {
            mListenerDic.Clear();
            removeKeys.Clear();
            return;
        }
        //计时器
        if (mFixedTime - Time.realtimeSinceStartup > 0f) //相同目标时间，忽略
            return;

        // mFixedTime holds the realtime at which the next pass may run; it starts at 1, so nothing
        // is polled before one second after start-up. With one-second passes, a Listener's update
        // callback runs about once a second, and a FixedListener with fixedNum 5 about every five
        // seconds.
        mFixedTime = Time.realtimeSinceStartup + 1;
        //处理移除队列
        bInSwitch = true;
        foreach (var item in mListenerDic.Keys)
        {
            if (mListenerDic[item].Process())
            {
                mListenerDic[item].Dispose();
                if (!removeKeys.Contains(item))
                {
                    removeKeys.Add(item);
                }
            }
        }
        bInSwitch = false;
        RemoveInvaild();
    }
    void RemoveInvaild()
    {
        // 将切换期间添加的项目加入到字典
        Dictionary<string, Listener>.Enumerator it = addKeys.GetEnumerator();
        while (it.MoveNext())
        {
            // A key re-added during the pass cancels its pending removal, so a listener that
            // re-adds its own key from its finish callback keeps the new listener.
            if (removeKeys.Contains(it.Current.Key))
            {
                removeKeys.Remove(it.Current.Key);
            }
            mListenerDic[it.Current.Key] = it.Current.Value;
        }

        for (int i = 0, imax = removeKeys.Count; i < imax; ++i)
        {
            mListenerDic.Remove(removeKeys[i]);
        }
        removeKeys.Clear();
        addKeys.Clear();
    }
    public void Dispose()
    {
        bDispose = true;
    }
}
