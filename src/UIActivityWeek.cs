/*
 * Shows a weekly calendar of seven day cells, each with a description from ActivityMgr. Below it
 * are a list of upcoming timed activities with countdowns to their opening and a label with the
 * server level cap. Start loads the time frames, builds the week row, works out today's weekday in
 * the server time zone and calls DisplayWeekDay. That method drops frames already past, sorts the
 * rest, fills the list and moves the selection marker onto the day's cell. Activity rows load
 * their textures as they are filled and keep the contexts in a cache keyed by row, released in
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIActivityWeek : MonoBehaviour
{
    public UIGrid mWeekGrid;

    public UIMainGeneralItem mWeekItem;

    public GameObject mDaySelObj;

    public UIScrollView mActView;

    public UIGrid mActGrid;

    public UIMainGeneralItem mActItem;

    public GameObject mNoActObj;

    public UILabel mMaxLevel;

    /// <summary>
    /// Index of the highlighted day, from 0 for Monday to 6 for Sunday.
    /// </summary>
    private int mCurDisplayDay;

    /// <summary>
    /// Activities to list. DisplayWeekDay replaces it with only the frames still in the future,
    /// sorted.
    /// </summary>
    private List<ActTimeFrameDisplayData> mCurDisplayData;

    /// <summary>
    /// One texture context per activity row, so a reused row can release its old texture before
    /// loading a new one.
    /// </summary>
    private Dictionary<UIMainGeneralItem, UITextureContext> mTextureContextCache = new Dictionary<UIMainGeneralItem, UITextureContext>();

    public void OnClickEvent(GameObject obj)
    {
    }

    private void Start()
    {
        this.mCurDisplayData = TimeFrameProxy.GetAllDisplayTimeFrame();
        UIHelper.InitItem<UIMainGeneralItem>(this.mWeekGrid.transform, this.mWeekItem, 7, new Callback<UIMainGeneralItem, int>(this.OnWeekDayCallBack));
        this.mWeekGrid.Reposition();
        // Server time is seconds since 1970 plus Utils.TimeZone hours; e.g. TimeZone 8 adds 28800
        // seconds before the weekday is read.
        DateTime dateTime = Utils.dateTime1970;
        dateTime = dateTime.AddSeconds(GameUtils.GetTime() + Utils.TimeZone * 3600);
        int day = 0;
        // DayOfWeek counts from Sunday, so the switch remaps it to a Monday-first index matching
        // the week cells: Monday is 0 and Sunday is 6.
        switch (dateTime.DayOfWeek)
        {
            case DayOfWeek.Monday:
                day = 0;
                break;
            case DayOfWeek.Tuesday:
                day = 1;
                break;
            case DayOfWeek.Wednesday:
                day = 2;
                break;
            case DayOfWeek.Thursday:
                day = 3;
                break;
            case DayOfWeek.Friday:
                day = 4;
                break;
            case DayOfWeek.Saturday:
                day = 5;
                break;
            case DayOfWeek.Sunday:
                day = 6;
                break;
        }
        this.DisplayWeekDay(day);
        this.mMaxLevel.text = string.Format("[232323]當前伺服器等級上限為：[-][ac0909]{0}[-]", TimeFrameProxy.GetMaxLevelLimit());
    }

    private void OnWeekDayCallBack(UIMainGeneralItem item, int day)
    {
        // The sprite suffix is day % 6 + 7: Monday gives 7, Saturday 12, and Sunday wraps back to
        // 7.
        item.mIcon.spriteName = string.Format("hd_{0}", day % 6 + 7);
        string dayName = string.Empty;
        switch (day)
        {
            case 0:
                dayName = "周一";
                break;
            case 1:
                dayName = "周二";
                break;
            case 2:
                dayName = "周三";
                break;
            case 3:
                dayName = "周四";
                break;
            case 4:
                dayName = "周五";
                break;
            case 5:
                dayName = "周六";
                break;
            case 6:
                dayName = "周日";
                break;
        }
        item.mDes.text = string.Format("[ffffff]{0}[-]", dayName);
        // The calendar description is looked up by a 1-based day, and literal backslash-n
        // sequences in it become real line breaks.
        string describe = ActivityMgr.Instance.GetWeekCalendarDescribe(day + 1);
        item.mExtLabel.text = string.Format("[ffffff]{0}[-]", describe.Replace("\\n", "\n"));
        // The "day_{n}" name lets DisplayWeekDay find the cell for the selection marker.
        item.name = string.Format("day_{0}", day);
    }

    private void DisplayWeekDay(int day)
    {
        this.mCurDisplayDay = day;
        int actCount = 0;
        if (this.mCurDisplayData != null)
        {
            List<ActTimeFrameDisplayData> list = this.mCurDisplayData;
            this.mCurDisplayData = new List<ActTimeFrameDisplayData>();
            int time = (int)GameUtils.GetTime();
            foreach (ActTimeFrameDisplayData current in list)
            {
                // Only frames whose opening time is still ahead are kept; the day argument only
                // moves the marker.
                int needTime = current.TimeFrame - time;
                if (needTime > 0)
                {
                    this.mCurDisplayData.Add(current);
                }
            }
            actCount = this.mCurDisplayData.Count;
            // Sorted by opening time, earliest first, with id breaking ties.
            this.mCurDisplayData.Sort(delegate (ActTimeFrameDisplayData x, ActTimeFrameDisplayData y)
            {
                if (x.TimeFrame != y.TimeFrame)
                {
                    return x.TimeFrame.CompareTo(y.TimeFrame);
                }
                return x.Id.CompareTo(y.Id);
            });
        }
        UIHelper.InitItem<UIMainGeneralItem>(this.mActGrid.transform, this.mActItem, actCount, new Callback<UIMainGeneralItem, int>(this.OnActItemCallBack));
        this.mActGrid.Reposition();
        this.mActView.ResetPosition();
        this.mNoActObj.SetActive(actCount == 0);
        Transform dayItem = this.mWeekGrid.transform.Find(string.Format("day_{0}", day));
        if (dayItem)
        {
            this.mDaySelObj.transform.parent = dayItem;
            this.mDaySelObj.transform.localPosition = Vector3.zero;
        }
        // The marker shows only when a matching day cell was found.
        this.mDaySelObj.SetActive(dayItem);
    }

    private void OnActItemCallBack(UIMainGeneralItem item, int index)
    {
        ActTimeFrameDisplayData actTimeFrameDisplayData = this.mCurDisplayData[index];
        item.mDes.text = string.Format("{0}", actTimeFrameDisplayData.Name);
        int time = (int)GameUtils.GetTime();
        int needTime = actTimeFrameDisplayData.TimeFrame - time;
        // The countdown uses the largest whole unit, truncated: 90000 seconds gives 1 day, 7200
        // gives 02 hours and 125 gives 02 minutes.
        if (needTime >= 86400)
        {
            item.mExtLabel.text = string.Format("開啟時間：{0}天后", needTime / 86400);
        }
        else if (needTime >= 3600)
        {
            item.mExtLabel.text = string.Format("開啟時間：{0:00}小時後", needTime / 3600);
        }
        else if (needTime >= 60)
        {
            item.mExtLabel.text = string.Format("開啟時間：{0:00}分鐘後", needTime / 60);
        }
        else
        {
            item.mExtLabel.text = string.Format("開啟時間：{0:00}秒後", needTime);
        }
        // Rows without a texture name keep whatever texture they showed before.
        if (actTimeFrameDisplayData.TexName != null)
        {
            UITextureContext texContext = null;
            // A cached context for this row is released before loading. If the row has no
            // UITexture or loading yields nothing, the cache entry is dropped.
            if (this.mTextureContextCache.TryGetValue(item, out texContext))
            {
                texContext.Release();
                texContext = null;
            }
            UITexture texture = item.mExtObj.GetComponent<UITexture>();
            if (texture != null)
            {
                string path = string.Format("textures/huodong/{0}", actTimeFrameDisplayData.TexName);
                texContext = UIHelper.LoadTex(path, actTimeFrameDisplayData.TexName, texture, true);
            }
            if (texContext == null)
            {
                this.mTextureContextCache.Remove(item);
            }
            else
            {
                this.mTextureContextCache[item] = texContext;
            }
        }
    }

    /// <summary>
    /// Releases every texture context still held for activity rows, then empties the cache.
    /// </summary>
    private void OnDestroy()
    {
        using (Dictionary<UIMainGeneralItem, UITextureContext>.Enumerator enumerator = this.mTextureContextCache.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<UIMainGeneralItem, UITextureContext> current = enumerator.Current;
                if (current.Value != null)
                {
                    enumerator.Current.Value.Release();
                }
            }
        }
        this.mTextureContextCache.Clear();
    }
}
