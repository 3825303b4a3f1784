/*
 * Shows the world boss next-refresh time and the activity red dot on a main-screen item. Awake
 * subscribes to level-up and red-dot-state messages, and OnDestroy removes the same pair. Start,
 * level-up and a countdown reaching zero all go through ImmeRefresh, which, when the activity
 * system is open, recomputes the next refresh from local boss config and asks the server for
 * red-dot state. FixedUpdate ticks once per real second, turning the label into a green mm:ss
 * countdown in the last 1800 seconds and re-requesting the red dot every 60 seconds while a target
 * time exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 世界boss刷新倒计时 活动红点
/// </summary>
public class UIMainBossTips : MonoBehaviour
{
    public UIMainGeneralItem mBossTipsItem;
    /// <summary>
    /// Throttle stamps in Time.realtimeSinceStartup seconds: this one for the 1 s tick, the next
    /// for the 60 s red-dot request.
    /// </summary>
    float mLastRefreshTime = 0;
    float mLastRequestTipsTime = 0;
    /// <summary>
    /// Next refresh as minutes of the day, e.g. 1260 for 21:00; 0 when no boss fits the player's
    /// level.
    /// </summary>
    int mNextRefreshTime = 0;
    float mGameRefreshTime = 0;    //游戏内世界boss下次刷新的时间  当前时间+这个数字=游戏内显示的时间

    void Awake()
    {
        Messenger.AddListener(Messenger.Key_PlayerLevelUp, ImmeRefresh); //玩家升级
        Messenger<List<int>>.AddListener(Messenger.Key_GetWorldBossRedTipsState, OnRefreshTips);
    }

    // Use this for initialization
    void Start()
    {
        ImmeRefresh();
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(Messenger.Key_PlayerLevelUp, ImmeRefresh); //玩家升级
        Messenger<List<int>>.RemoveListener(Messenger.Key_GetWorldBossRedTipsState, OnRefreshTips);
    }

    void FixedUpdate()
    {
        if (Time.realtimeSinceStartup - mLastRefreshTime > 1)
        {
            mLastRefreshTime = Time.realtimeSinceStartup;
            if (mGameRefreshTime > 0) //有刷新时间才倒计时
            {
                int fGameTime = Mathf.CeilToInt(mGameRefreshTime - Time.realtimeSinceStartup);
                fGameTime = fGameTime > 0 ? fGameTime : 0;
                if (fGameTime < 1800)
                {
                    var who = mBossTipsItem.mExtLabel;
                    // applyGradient doubles as a marker that the label still has the white style
                    // from RefreshTime, so the switch to green happens once per countdown.
                    if (who.applyGradient)
                    {
                        who.applyGradient = false;
                        who.color = Color.green;
                    }
                    who.text = string.Format("{0:00}:{1:00}", fGameTime / 60, fGameTime % 60);
                }
                // At zero the next slot is recomputed; if the activity system is not open,
                // ImmeRefresh does nothing and this branch runs again each second.
                if (fGameTime == 0)
                {
                    ImmeRefresh();
                }
                else
                {
                    if (Time.realtimeSinceStartup - mLastRequestTipsTime > 60) //1分钟请求一次
                    {
                        RefreshTips();
                    }
                }
            }
        }
    }

    public void SetActive(bool active)
    {
        if (this.gameObject.activeSelf != active)
        {
            this.gameObject.SetActive(active);
        }
    }

    void ImmeRefresh()
    {
        if (OpenSystemManager.Instance.IsOpened("UIActivity"))
        {
            RefreshTime();
            RefreshTips();
        }
    }

    void RefreshTips()
    {
        Networking.RemoteProcedureCall.CallServerScript("WorldBossCmd", "GetRedTipsState"); //请求红点  红点没改变的话  不会通知我
        mLastRequestTipsTime = Time.realtimeSinceStartup;
    }

    void OnRefreshTips(List<int> bossState)
    {
        bool enableTip = false;
        // Any positive entry turns the dot on; an empty list hides it.
        for (int i = 0; i < bossState.Count; ++i)
        {
            if (bossState[i] > 0) //后台处理过回复  别处理  不会通知来这里  可以不处理
            {
                enableTip = true;
                break;
            }
        }

        mBossTipsItem.mExtSpr.transform.gameObject.SetActive(enableTip);
    }

    void RefreshTime()
    {
        SetRefreshTime();
        if (mGameRefreshTime > 0)
        {
            if (!mBossTipsItem.mExtLabel.gameObject.activeSelf)
            {
                mBossTipsItem.mExtLabel.gameObject.SetActive(true);
            }
            int fGameTime = Mathf.CeilToInt(mGameRefreshTime - Time.realtimeSinceStartup);
            UILabel who = mBossTipsItem.mExtLabel;
            // Below 1800 s the text is left for FixedUpdate, which writes the countdown on its
            // next tick.
            if (fGameTime >= 1800) //半小时内为刷新时间  半小时外是白色  倒计时
            {
                who.applyGradient = true;
                who.color = Color.white;
                // Shows hh:mm of the slot, e.g. 1260 minutes gives 21:00.
                who.text = string.Format("{0:00}:{1:00}", mNextRefreshTime / 60, mNextRefreshTime % 60);
            }
        }
        else
        {
            if (mBossTipsItem.mExtLabel.gameObject.activeSelf)
            {
                mBossTipsItem.mExtLabel.gameObject.SetActive(false);
            }
        }
    }

    void SetRefreshTime() //本地设置刷新时间
    {
        int playerLevel = Player.me.GetLevel();

        List<WorldBossItemInfo> bosses = Singleton<WorldBossSetting>.Instance.GetBossList(eFunctionType.BOSS);
        List<int> refreshTimes = new List<int>();
        for (int i = 0; i < bosses.Count; ++i)
        {
            WorldBossItemInfo tmpInfo = bosses[i];
            if (tmpInfo.noticeLvlRange.nMin <= playerLevel && playerLevel <= tmpInfo.noticeLvlRange.nMax)
            {
                refreshTimes.AddRange(tmpInfo.RefreshTimeList);
            }
        }
        mNextRefreshTime = 0;
        mGameRefreshTime = 0;
        if (refreshTimes.Count > 0)
        {
            // Ascending order makes the first later slot found the next one today, and index 0
            // tomorrow's first.
            refreshTimes.Sort((x, y) => { return x.CompareTo(y); });
            var pGameTimet = Utils.dateTime1970;
            // Game time in epoch seconds, shifted by Utils.TimeZone hours, gives the wall clock
            // whose seconds-of-day are compared with the slots.
            pGameTimet = pGameTimet.AddSeconds(GameUtils.GetTime() + Utils.TimeZone * 3600);
            int iPlayerTime = (pGameTimet.Hour * 3600 + pGameTimet.Minute * 60 + pGameTimet.Second);
            for (int i = 0; i < refreshTimes.Count; ++i)
            {
                // Slots are minutes of the day. Example: slots 720 and 1260 at 13:00 (46800 s):
                // 43200 is past, 75600 is not, so the target is 28800 s from now.
                int time = refreshTimes[i] * 60;
                if (iPlayerTime < time)
                {
                    mGameRefreshTime = time - iPlayerTime + Time.realtimeSinceStartup;
                    mNextRefreshTime = refreshTimes[i];
                    break;
                }
            }

            // No slot left today, so wrap to the first slot tomorrow. At 22:00 (79200 s) with
            // first slot 720: 86400 - 79200 + 43200 = 50400 s from now.
            if (mGameRefreshTime == 0)
            {
                mGameRefreshTime = 86400 - iPlayerTime + refreshTimes[0] * 60 + Time.realtimeSinceStartup;
                mNextRefreshTime = refreshTimes[0];
            }
        }
    }
}
