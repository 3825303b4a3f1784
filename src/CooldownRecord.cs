/*
 * Runs a countdown against Unity's Time.time and reports progress through callbacks.
 * CooldownRecord adds saving of the end time to PlayerPrefs, so a countdown can go on after a
 * restart. Cooldown keeps a total length and an end time. The owner must call Update every frame;
 * it passes the remaining and total seconds to onUpdate until the end time passes, then resets the
 * state and fires onUpdateEnd. CooldownRecord writes every accepted start to PlayerPrefs and
 * deletes the record when the countdown ends. Its Resume rebuilds the countdown from that record
 * using wall-clock time.
 */
using System;
using UnityEngine;

public class Cooldown
{
    public Action<float, float> onUpdate;
    public Action onUpdateEnd;

    /// <summary>
    /// Total length, passed to onUpdate as its second argument.
    /// </summary>
    protected float mCDTime = 0;
    /// <summary>
    /// End time in Time.time seconds; 0 when idle.
    /// </summary>
    protected float mCDEndTime = 0;

    /// <summary>
    /// 开始冷却倒计时
    /// </summary>
    /// <param name="leftSeconds"></param>
    public virtual bool SetCDTime(float leftSeconds)
    {
        // Starts only when the new time is longer than what remains, so a running countdown is
        // never shortened. With 5 s left, 3 returns false and 8 restarts at 8 s. When idle, the
        // left side is negative, so any positive value starts.
        if (mCDEndTime - Time.time < leftSeconds)
        {
            mCDTime = leftSeconds;
            mCDEndTime = Time.time + leftSeconds;
            isEnabled = true;
            return true;
        }

        return false;
    }

    public virtual bool DecCDTime(float seconds)
    {
        // Moves the end time earlier without changing isEnabled or firing the end callback; the
        // next Update ends the countdown if the time has passed.
        mCDTime -= seconds;
        mCDEndTime -= seconds;
        return true;
    }

    /// <summary>
    /// 开始冷却倒计时
    /// </summary>
    /// <param name="leftSeconds">剩余时间</param>
    /// <param name="totalSeconds">总时间</param>
    public virtual bool SetCDTime(float leftSeconds, float totalSeconds)
    {
        // Sets the times with no check, so a shorter time can replace a running one; total and
        // remaining may differ so that progress can be shown.
        mCDTime = totalSeconds;
        mCDEndTime = Time.time + leftSeconds;
        isEnabled = true;
        return true;
    }

    /// <summary>
	/// 暂停倒计时
	/// </summary>
    public virtual void Pause()
    {
        // Only stops Update from reporting. The end time is unchanged, so time keeps running while
        // paused.
        isEnabled = false;
    }

    /// <summary>
    /// 继续倒计时
    /// </summary>
    public virtual bool Resume()
    {
        isEnabled = true;
        return true;
    }

    public void Update()
    {
        if (isEnabled)
        {
            float leftTime = mCDEndTime - Time.time;
            if (leftTime > 0)
            {
                if (onUpdate != null)
                    onUpdate(leftTime, mCDTime);
            }
            else
            {
                // Runs once, because UpdateEnd clears isEnabled and later Updates then do nothing.
                UpdateEnd();
            }
        }
    }

    public void EndUpdate()
    {
        UpdateEnd();
    }

    protected virtual void UpdateEnd()
    {
        mCDTime = 0;
        mCDEndTime = 0;
        isEnabled = false;
        if (onUpdateEnd != null)
            onUpdateEnd();
    }

    /// <summary>
    /// 判断时间是否过了剩余CD时间
    /// </summary>
    public virtual bool isCooldown
    {
        get
        {
            // True once the end time is reached, and also when idle, since the end time is then 0.
            return mCDEndTime - Time.time < float.Epsilon;
        }
    }

    /// <summary>
    /// 冷却的总时间
    /// </summary>
    public float cooldownTime
    {
        get
        {
            return mCDTime;
        }
    }

    /// <summary>
    /// 冷却结束时间
    /// </summary>
    public float cooldownEndTime
    {
        get
        {
            return mCDEndTime;
        }
    }

    /// <summary>
    /// 是否开启倒计时
    /// </summary>
    public bool isEnabled { get; private set; }
}

public class CooldownRecord : Cooldown
{
    public Func<string> onGetRecordTimeKey;
    public Func<string> onGetRecordEndTimeKey;

    /// <summary>
    /// Wall-clock end time, used because Time.time starts again on each run and cannot be saved.
    /// </summary>
    private DateTime _mEndTime;

    public override bool Resume()
    {
        base.Resume();

        // Key callbacks are used when set, else the overridable key methods; with no saved
        // value, the time is now, which ends the timer.
        string endTimeData = PlayerPrefs.GetString(onGetRecordEndTimeKey != null ? onGetRecordEndTimeKey() : GetRecordEndTimeKey(), DateTime.Now.ToString());
        // Parsed from the default DateTime text that OnSaveTimeData wrote.
        DateTime endTimeTmp = DateTime.Parse(endTimeData);
        double leftTime = (endTimeTmp - DateTime.Now).TotalSeconds;
        
        if (leftTime > 0)
        {
            float cdTime = PlayerPrefs.GetFloat(onGetRecordTimeKey != null ? onGetRecordTimeKey() : GetRecordTimeKey(), 0);
            // A missing saved total reads as 0, which ends the countdown and deletes the record,
            // as a past end time does.
            if (cdTime > 0)
            {
                // Restarts with the remaining wall-clock time and the saved total; this also
                // writes the record again.
                return SetCDTime((float)leftTime, cdTime);
            }
            else
                UpdateEnd();
        }
        else
        {
            UpdateEnd();
        }

        return false;
    }

    /// <summary>
    /// 设置CD倒计时，需要先获得TimeKey
    /// </summary>
    /// <param name="leftSeconds"></param>
    public override bool SetCDTime(float leftSeconds)
    {
        // Saves only when the base class accepted the new time.
        if (base.SetCDTime(leftSeconds))
        {
            _mEndTime = DateTime.Now.AddSeconds(leftSeconds);
            SaveTimeData();
            return true;
        }

        return false;
    }

    public override bool SetCDTime(float leftSeconds, float totalSeconds)
    {
        if (base.SetCDTime(leftSeconds, totalSeconds))
        {
            _mEndTime = DateTime.Now.AddSeconds(leftSeconds);
            SaveTimeData();
            return true;
        }

        return false;
    }

    protected override void UpdateEnd()
    {
        base.UpdateEnd();
        // Deleting the record means a later Resume finds no end time and stays ended.
        DeleteTimeData();
    }

    protected void SaveTimeData()
    {
        // Skips saving when the countdown is already over, for example after a zero or negative
        // time.
        if (!isCooldown)
        {
            // Writes under the callback keys when both callbacks are set, and also under the
            // overridable keys; with the default null keys, the second call returns early.
            if (onGetRecordTimeKey != null && onGetRecordEndTimeKey != null)
                OnSaveTimeData(onGetRecordTimeKey(), onGetRecordEndTimeKey());

            OnSaveTimeData(GetRecordTimeKey(), GetRecordEndTimeKey());
        }
    }

    private void OnSaveTimeData(string timeKey, string endTimeKey)
    {
        // A null or empty key means nothing is saved.
        if (string.IsNullOrEmpty(timeKey) || string.IsNullOrEmpty(endTimeKey))
        {
            return;
        }

        PlayerPrefs.SetFloat(timeKey, cooldownTime);
        PlayerPrefs.SetString(endTimeKey, _mEndTime.ToString());
    }

    protected void DeleteTimeData()
    {
        if (onGetRecordTimeKey != null && onGetRecordEndTimeKey != null)
            OnDeleteTimeData(onGetRecordTimeKey(), onGetRecordEndTimeKey());

        OnDeleteTimeData(GetRecordTimeKey(), GetRecordEndTimeKey());
    }

    private void OnDeleteTimeData(string timeKey, string endTimeKey)
    {
        if (string.IsNullOrEmpty(timeKey) || string.IsNullOrEmpty(endTimeKey))
        {
            return;
        }

        PlayerPrefs.DeleteKey(timeKey);
        PlayerPrefs.DeleteKey(endTimeKey);
    }

    /// <summary>
    /// Subclasses return a key to save under without callbacks; null turns this path off.
    /// </summary>
    protected virtual string GetRecordTimeKey()
    {
        return null;
    }

    protected virtual string GetRecordEndTimeKey()
    {
        return null;
    }
}
