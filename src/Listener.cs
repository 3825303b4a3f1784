/*
 * Countdown objects polled from outside. Each Process call either fires the finish callbacks and
 * returns true once the realtime deadline has passed, or passes the seconds left to the update
 * callbacks and returns false. FixedListener reports the remaining time only on every n-th poll.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class Listener
{
    protected UnityAction mCallBack;
    protected UnityAction<float> mOnUpdate;
    protected float mTimer;
    public Listener()
    {

    }
    public Listener(UnityAction callBack, float timer, UnityAction<float> onUpdate)
    {
        // The deadline is absolute realtime: a listener created at 10 s with timer 5 gets 15, and
        // a poll at 12 s reports 3.
        mTimer = Time.realtimeSinceStartup + timer;
        AddFinishEvent(callBack);
        AddUpdateEvent(onUpdate);
    }
    public void AddUpdateEvent(UnityAction<float> action)
    {
        if (action != null)
        {
            mOnUpdate = (UnityAction<float>)Delegate.Combine(mOnUpdate, action);
        }
    }
    public void RemoveUpdateEvent(UnityAction<float> action)
    {
        if (action != null)
        {
            mOnUpdate = (UnityAction<float>)Delegate.Remove(mOnUpdate, action);
        }
    }
    public void AddFinishEvent(UnityAction action)
    {
        if (action != null)
        {
            mCallBack = (UnityAction)Delegate.Combine(mCallBack, action);
        }
    }
    public void RemoveFinishEvent(UnityAction action)
    {
        if (action != null)
        {
            mCallBack = (UnityAction)Delegate.Remove(mCallBack, action);
        }
    }
    public virtual bool Process()
    {
        if (Time.realtimeSinceStartup - mTimer >= Mathf.Epsilon)
        {
            if (mCallBack != null)
                mCallBack();
            return true;
        }
        if (mOnUpdate != null)
            mOnUpdate(mTimer - Time.realtimeSinceStartup);
        return false;
    }

    public void Dispose()
    {
        // Clears both callback chains so that a finished listener calls nothing further.
        mCallBack = null;
        mOnUpdate = null;
    }
}

public class FixedListener : Listener
{

    byte mFixedTime;
    byte mFixedNum;
    public FixedListener(byte fixedNum, UnityAction callBack, float timer, UnityAction<float> onUpdate)
        : base(callBack, timer, onUpdate)
    {
        mFixedNum = mFixedTime = fixedNum;
    }

    public override bool Process()
    {
        if (Time.realtimeSinceStartup - mTimer >= Mathf.Epsilon)
        {
            if (mCallBack != null)
                mCallBack();
            return true;
        }
        // With fixedNum 3, the first and second polls count down to 2 and 1; the third reaches 0,
        // reports the remaining time and restarts the count.
        mFixedTime--;
        if (mFixedTime <= 0)
        {
            if (mOnUpdate != null)
                mOnUpdate(mTimer - Time.realtimeSinceStartup);
            mFixedTime = mFixedNum;

        }
        return false;
    }
}
