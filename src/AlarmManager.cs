/*
 * Keeps a simulated wall clock in milliseconds and fires named alarms against it, with no time
 * source consulted after start-up. SetSystemTime supplies the base time. Each Update then adds the
 * real seconds elapsed since the last sample, scaled to milliseconds, and walks the alarm table.
 * For each alarm it calls the progress callback and, once the alarm is due, the finish callback.
 * One-shot alarms are removed after they fall due and repeating ones move on by their interval,
 * while AlarmManagerHelper converts between DateTime and the millisecond values the alarms use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 无网络时可执行倒计时，支持计时器和闹钟功能.
/// 当有些计时器需要跨场景时请注意以下事项：
/// A. AlarmManager 需要常驻内存，即 DontDestroyOnLoad，设置标记：hideFlags = HideFlags.DontSave, 
///    因为场景切换时，无引用的物体会被删除，除非当前场景有引用该全局物体的引用，
/// B. 设置计时器的时候不能将计时器的回调函数写在当前场景的类中，设置一个常驻内存的类用于回调；
/// </summary>
public class AlarmManager : MonoBehaviour
{
    /// <summary>
    /// 用于保存设定的闹钟信息
    /// </summary>
    public class AlarmClockInfo
    {
        /// <summary>
        /// 闹钟开始时间
        /// </summary>
        public long startTime;
        /// <summary>
        /// 闹钟触发时间
        /// </summary>
        public long triggerTime;
        /// <summary>
        /// 闹钟间隔时间, 为0则不循环执行, > 0 则循环执行
        /// </summary>
        public long intervalMillis;
        /// <summary>
        /// 倒计时 回调方法，在Update中执行，
        /// 参数（开始时间，实时时间，触发时间）
        /// </summary>
        public Action<long, long, long> updateCallBack;
        /// <summary>
        /// 倒计时 完成后的 回调方法，在Update中执行，
        /// 由于时间计算是通过 Time.realtimeSinceStartup，当界面关闭后会影响结果
        /// </summary>
        public Action finishCallBack;

        public AlarmClockInfo(long startTime, long triggerTime, long intervalMillis, Action<long, long, long> updateCallBack, Action finishCallBack)
        {
            this.startTime = startTime;
            this.triggerTime = triggerTime;
            this.intervalMillis = intervalMillis;
            this.updateCallBack = updateCallBack;
            this.finishCallBack = finishCallBack;
        }
    }

    /// <summary>
    /// 系统时间，需要在用到时调用 SetSystemTime(long)
    /// </summary>
    double mTime = -1;
    /// <summary>
    /// 存储设定好的闹钟
    /// </summary>
    private Dictionary<string, AlarmClockInfo> mClockDic = new Dictionary<string, AlarmClockInfo>();
    /// <summary>
    /// Realtime sample in seconds, taken at the last SetSystemTime or clock advance; the next
    /// advance adds only the gap since this sample.
    /// </summary>
    private float mPreTime;
    #region 单例实现
    private static AlarmManager mInstance = null;
    /// <summary>
    /// Returns an AlarmManager already in the scene, or, only while playing, creates one on a
    /// hidden object marked DontSave; outside play mode with none present it returns null.
    /// </summary>
    public static AlarmManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(AlarmManager)) as AlarmManager;
                if (mInstance == null && Application.isPlaying)
                {
                    GameObject g = new GameObject("_AlarmManagers");
                    g.hideFlags = HideFlags.DontSave;
                    mInstance = g.AddComponent<AlarmManager>();
                }
            }
            return mInstance;
        }
    }
    #endregion

    private void OnApplicationQuit()
    {
        // The object is flagged DontSave, so it is destroyed explicitly here when the application
        // quits.
        DestroyImmediate(this.gameObject);
    }

    public void SetSystemTime(long millis)
    {

        // Taking mPreTime in the same step as the new base means the next advance counts only time
        // after this call.
        mTime = millis;
        mPreTime = Time.realtimeSinceStartup;
        Debug.Log("SetSystemTime");
    }

    /// <summary>
    /// 将会在现实时间为 triggerAtMillis 时通知
    /// </summary>
    /// <param name="name">name 相同时会覆盖掉前一定时器</param>
    public void SetAlarm(string name, long triggerAtMillis, Action<long, long, long> updateCallBack, Action finishCallBack)
    {
        SetImpl(name, triggerAtMillis, 0, updateCallBack, finishCallBack);
    }

    /// <summary>
    /// 将会在现实时间为 triggerAtMillis 时首次通知，触发后每隔 intervalMillis 通知一次
    /// </summary>
    /// <param name="name">name 相同时会覆盖掉前一定时器</param>
    public void SetRepeating(string name, long triggerAtMillis, long intervalMillis, Action<long, long, long> updateCallBack, Action finishCallBack)
    {
        SetImpl(name, triggerAtMillis, intervalMillis, updateCallBack, finishCallBack);
    }

    private void SetImpl(string name, long triggerAtMillis, long intervalMillis, Action<long, long, long> updateCallBack, Action finishCallBack)
    {
        // A negative trigger is clamped to 0, which the clock has already reached whenever alarms
        // are processed, so such an alarm is due on the first advance.
        if (triggerAtMillis < 0)
        {
            triggerAtMillis = 0;
        }

        // Removing first lets Add replace an alarm of the same name, callbacks included, instead
        // of throwing on the duplicate key.
        if (mClockDic.ContainsKey(name))
        {
            mClockDic.Remove(name);
        }

        // startTime is the simulated time now; if SetSystemTime has not been called yet it is -1.
        mClockDic.Add(name, new AlarmClockInfo(currentTimeMillis(), triggerAtMillis, intervalMillis, updateCallBack, finishCallBack));
    }

    /// <summary>
    /// 取消正在进行的定时器 'name定时器'
    /// </summary>
    public void CancelAlarm(string name)
    {
        if (mClockDic.ContainsKey(name))
        {
            mClockDic.Remove(name);
        }
    }

    /// <summary>
    /// 获取模拟的系统时间
    /// </summary>
    public long currentTimeMillis()
    {
        // Truncates the fractional milliseconds accumulated in mTime; returns -1 until
        // SetSystemTime has been called.
        return (long)mTime;
    }
    /// <summary>
    /// 判断是否存在名称为name的定时器
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool isHaveAlarm(string name)
    {
        return mClockDic.ContainsKey(name);
    }

    void Start()
    {

    }
    void Update()
    {
        ClockSwing();
    }
    void ClockSwing()
    {
        // Until then this warning repeats every frame and no alarm advances.
        if (currentTimeMillis() < 0) // 未设置 mTime
        {
            Debug.LogWarning(string.Format("[{0}] need to invoke SetSystemTime(long) at first", typeof(AlarmManager)));
            return;
        }

        float timeNow = Time.realtimeSinceStartup;
        // Example: base 1000000 ms, last sample 10.0 s and now 10.25 s give 1000250 ms.
        mTime += (timeNow - mPreTime) * 1000;
        mPreTime = timeNow;

        // 防止遍历时 升级等问题并改变 字典
        string[] keys = new string[mClockDic.Count];
        mClockDic.Keys.CopyTo(keys, 0);

        foreach (string key in keys)
        {
            AlarmClockInfo info = mClockDic[key];
            // The progress callback runs every frame, including the frame in which the alarm
            // becomes due.
            if (info.updateCallBack != null)
            {
                info.updateCallBack(info.startTime, currentTimeMillis(), info.triggerTime);
            }
            if (currentTimeMillis() >= info.triggerTime)
            {
                // The finish callback is skipped when the alarm is 10000 ms or more overdue, e.g.
                // trigger 5000 first seen at 16000; the alarm is still removed or rescheduled
                // below.
                if (currentTimeMillis() - info.triggerTime < 10000)
                {
                    if (info.finishCallBack != null)
                    {
                        info.finishCallBack();
                    }
                }

                if (info.intervalMillis == 0)
                {
                    CancelAlarm(key);
                }
                else
                {
                    // 更新闹钟时间，开始下一轮计时
                    info.startTime = currentTimeMillis();
                    // The trigger moves on by one interval per frame, so an alarm far behind
                    // catches up one step per frame, with its finish callback suppressed until the
                    // trigger comes within 10000 ms of the clock.
                    info.triggerTime += info.intervalMillis;
                }
            }
        }
    }

}

public class AlarmManagerHelper
{
    /// <summary>
    /// 将 DateTime 直接转换为 Java System.currentTimeMillis 等同的时间。注意：日期类型返回一致但是 UTC 会自动与本地转换，不可用于比较；用于比较时请保证两个时间都是由此方法获得。
    /// 直接转换后得到的示例数值为 1458801309203
    /// </summary>
    public static long DateTimeToUnixTime(DateTime datetime)
    {
        // Subtracting DateTimes ignores Kind, so the count starts from the epoch in the machine's
        // local time: in UTC+8 the reference is 1970-01-01 08:00, and a local input of 08:00:01
        // that day gives 1000.
        DateTime refTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();
        return (long)(datetime - refTime).TotalMilliseconds;
    }
    /// <summary>
    /// 将 Java System.currentTimeMillis 等同的 UnitTime 转换为 DateTime
    /// </summary>
    public static DateTime UnixTimeToDateTime(long unixtime)
    {
        DateTime refTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();
        // Returns a Local-kind DateTime, reversing DateTimeToUnixTime for the same time zone.
        return refTime.AddMilliseconds(unixtime);
    }
}
