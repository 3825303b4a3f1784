/*
 * Holds client-side progress for a daily stage challenge in one shared instance: stage, sub-stage,
 * used attempts and two chest flags. Player actions are sent as calls to the server script
 * RequestOnePDailyCmd. Request methods check the attempt count locally first, and new values
 * arrive later through upDataId. upDataId stores them, broadcasts a Lua refresh and recomputes the
 * red notice.
 */
using UnityEngine;
using Networking;

public class Screening
{
    public int m_nNum;
    public bool m_bYinXiangzi;
    public bool m_bJinXiangzi;
    static public readonly Screening instance = new Screening();
    public int m_nScreening = 1;    //　大关
    public int m_nid = 5;           //  小关
    /// <summary>
    /// Static limits: ten attempts, and sub-stage thresholds of 5 and 10 at which the YinXiangzi
    /// and JinXiangzi flags start to affect the red notice.
    /// </summary>
    static public int m_nMaxNum = 10;
    static public int m_nJinXiangzi = 10;
    static public int m_nYinXiangzi = 5;
    public int GetScreening() { return m_nScreening; }
    public int GetScreeningId() { return m_nid; }

    /// <summary>
    /// Shows 10 minus the used count over the maximum; with m_nNum at 3 it reads 7/10.
    /// </summary>
    public string GetNumString() { return string.Format("{0}/{1}", (10 - m_nNum), m_nMaxNum); }
    public int GetNum() { return m_nNum; }
    public int GetMaxNum() { return m_nMaxNum; }
    public bool IsApplyYinXiangzi() { return m_bYinXiangzi; }
    public bool IsApplyJinXiangzi() { return m_bJinXiangzi; }

    //通关进入下一关
    public void AccrssDaily(int id, bool isContinue = false) {
        //判断次数是否足够  
        if (id > m_nMaxNum - 1) { id = m_nMaxNum - 1; }
        // id has already been capped at m_nMaxNum - 1. A count above the max shows a tip, a count
        // exactly at the max opens UIScreening instead, and ids beyond the current sub-stage m_nid
        // send nothing. Example: with m_nid 5, id 3 sends 4, while id 6 is dropped.
        if(m_nNum > m_nMaxNum)
        {
            UIManager.Instance.PushScreenTip("挑戰次數不足,請明天再來");
            return;
        }
        else if(m_nNum == m_nMaxNum)
        {
            UIManager.Instance.OpenUI("UIScreening",null,"");
            return;
        }
        if (id > m_nid) { return; }
        // Both requests send id + 1.
        if(isContinue)
            Networking.RemoteProcedureCall.CallServerScript("RequestOnePDailyCmd", "ApplyContinueAccrssDaily", id + 1);
        else
            Networking.RemoteProcedureCall.CallServerScript("RequestOnePDailyCmd", "ApplyAccrssDaily", id + 1);
    }
    //离开副本
    public void LeaveDaily() {
        Networking.RemoteProcedureCall.CallServerScript("RequestOnePDailyCmd", "ApplyLeaveDaily");
    }
    //领取额外奖励
    public void GetBoxAward(int id)
    {
        // Also sends id + 1.
        Networking.RemoteProcedureCall.CallServerScript("RequestOnePDailyCmd", "ApplyGetBoxAward", id + 1);
    }
    //称号是否有红点
    public void IsTitleTip()
    {
        bool bIftTip = false;
        // Red notice 15 is added when a chest flag is unset and the sub-stage has reached its
        // threshold, and removed otherwise. Example: m_nid 7 with YinXiangzi unset raises it,
        // while JinXiangzi needs 10.
        if (!Screening.instance.IsApplyYinXiangzi() && Screening.instance.GetScreeningId() >= Screening.m_nYinXiangzi)
        {
            bIftTip = true;
        }
        if (!Screening.instance.IsApplyJinXiangzi() && Screening.instance.GetScreeningId() >= Screening.m_nJinXiangzi)
        {
            bIftTip = true;
        }
        if (bIftTip)
        {
            ActivityMgr.Instance.AddRedNotice(15);
            return;
        }
        ActivityMgr.Instance.RemoveRedNotice(15);
    }
    //服务器更新数据后刷新
    public void upDataId(int nScreening, int nid,int nNum,int nYinXiangzi,int nJinXiangzi)
    {
        m_nScreening = nScreening;
        m_nid = nid;
        m_nNum = nNum;
        // Any positive value sets the flag.
        m_bYinXiangzi = nYinXiangzi > 0 ? true : false;
        m_bJinXiangzi = nJinXiangzi > 0 ? true : false;
        LuaMessenger.Broadcast("Key_UIScreeningUpdata");
        // Runs after the assignments so the notice reflects the new values.
        IsTitleTip();
    }
    //扫荡
    public void SweepGame(int nGuangKaIndex)
    {
        // Unlike AccrssDaily, reaching the max here already blocks the request with the tip.
        if (m_nNum >= m_nMaxNum)
        {
            UIManager.Instance.PushScreenTip("挑戰次數不足,請明天再來");
            return;
        }
        Networking.RemoteProcedureCall.CallServerScript("RequestOnePDailyCmd", "ApplySweepGame", nGuangKaIndex);
    }
    /// <summary>
    /// True while m_nNum is below m_nMaxNum.
    /// </summary>
    public bool IsHaveChallengeNum()
    {
        if (m_nNum >= m_nMaxNum)
        {
            return false;
        }
        return true;
    }
}
