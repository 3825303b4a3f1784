/*
 * Plays the queue of system-unlock tips after a level-up. Each entry shows in the center panel,
 * then an icon flies to the UI element it names, and the next entry starts. OpenWindow acts only
 * on showType 3: it hides the optional main-UI objects, saving their states in the static dic, and
 * Begin takes entries from the front of slist. Two timers drive each entry: Protecttime blocks
 * skipping until it fires, and exitUItime starts the fly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The payload carried in the window's UIInfo: the queue of entries, the display type checked
/// against 3, and a value string.
/// </summary>
public class UISystemOpentipsData : UIData
{
    public System.Collections.Generic.List<UplevelShowData> showList = new System.Collections.Generic.List<UplevelShowData>();

    public int showType;

    public string value;
}

public class UISystemOpentips : UIBase
{
    public GameObject center;

    //持有者 transform 转移到play new
    public Transform moveobj;

    public UIMainGeneralItem GeneralItem;
    //[2]名称+ 开放功能
    public UILabel sysnamelbl;
    //[3]学习
    public UILabel studylbl;
    //[4]描述
    public UILabel sysdesclbl;
    public UILabel tuijuandulbl;

    public UISprite starsp;

    public UITable table;

    public System.Collections.Generic.List<UplevelShowData> slist = new System.Collections.Generic.List<UplevelShowData>();

    public GameObject[] listmaintx;
    /// <summary>
    ///每次调用都赋值
    /// </summary>
    public Transform targetObj;

    /// <summary>
    /// True while an entry is playing; Begin sets it, and Release, Stop and OnDestroy clear it.
    /// </summary>
    public static bool checkrun { get; set; }

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        UISystemOpentipsData Data = info.mUIData as UISystemOpentipsData;
        int uiIndex = Data.showType;
        // Other show types leave the window open without playing anything.
        if (uiIndex != 3)
        {
            return;
        }
        // Called with true, this clears dic and records each object's active state before hiding
        // it; calls with false only hide.
        beginrecord(true);

        // The list is kept by reference, so Begin's RemoveAt and Release's Clear change the
        // caller's list too.
        slist = Data.showList;

        CheckDataComplete();
    }

    private void CheckDataComplete()
    {
        // A null or empty queue closes the window at once.
        if (slist != null && slist.Count > 0)
        {
            //开始播放
            Begin(true);
        }
        else
        {
            Close();
        }
    }

    private void Awake()
    {
        // Starts with the fly object and the center panel hidden and the shared dic cleared.
        slist = new List<UplevelShowData>();
        moveobj.gameObject.SetActive(false);
        center.SetActive(false);
        checkrun = false;
        dic.Clear();
    }

    void OnDestroy()
    {
        // Teardown cancels both timers, unhides the main UI and resumes auto tasks. It also
        // detaches the pending callback from the target's effect, so that callback can no longer
        // call Begin on this window.
        IsLog("銷毀");
        isProtect = false;
        checkrun = false;
        Singleton<TimeListener>.Instance.RemoveListener("exitUItime");
        Singleton<TimeListener>.Instance.RemoveListener("Protecttime");
        UIManager.Instance.mUIMain.HideUI(false);
        IsLog("恢復自動任務");
        AutoTask.RestoreAutoTask();
        if (targetObj)
        {
            UIShowUplevelEfxOnClick showEfx = targetObj.GetComponent<UIShowUplevelEfxOnClick>();
            if (showEfx)
            {
                showEfx.callback = null;
            }

        }
    }

    /// <summary>
    /// 记录主界面上所有非必要的元素的状态，以方便做隐藏操作
    /// </summary>
    /// <param name="flag"></param>
    private void beginrecord(bool flag)
    {
        if (flag)
        {
            dic.Clear();
        }
        for (int i = 0; i < listmaintx.Length; i++)
        {
            if (listmaintx[i] != null)
            {
                if (flag)
                {
                    dic.Add(listmaintx[i].activeSelf);
                }
                listmaintx[i].SetActive(false);
            }
        }
    }

    private void Endrecord()
    {
        // Re-shows only the objects whose recorded state was active; the rest stay hidden.
        for (int i = 0; i < listmaintx.Length; i++)
        {
            if (listmaintx[i] != null && i < dic.Count && dic[i])
            {
                listmaintx[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 刷新内容
    /// </summary>
    private void Refresh()
    {
        // The label and icon source depend on the entry type. Skill icons go through the dynamic
        // atlas, while UI and activity icons are sprite names in the common atlas.
        sysnamelbl.text = curdata.Name;
        IsLog("名字：" + curdata.Name);
        if (curdata.type == enUplevelShowData.en_skill)
        {
            studylbl.text = StringsMgr.showlevelup_tips1; ;
            DynamicAtlasMgr.Instance.SetUISprite(GeneralItem.mIcon, curdata.icon, null);
        }
        else if (curdata.type == enUplevelShowData.en_ui)
        {
            studylbl.text = StringsMgr.showlevelup_tips2;
            GeneralItem.mIcon.atlas = UIManager.ms_uicommon_atlas;
            GeneralItem.mIcon.spriteName = curdata.icon;
        }
        else if (curdata.type == enUplevelShowData.en_activity)
        {
            studylbl.text = StringsMgr.showlevelup_tips3;
            GeneralItem.mIcon.atlas = UIManager.ms_uicommon_atlas;
            GeneralItem.mIcon.spriteName = curdata.icon;
        }


        sysdesclbl.text = curdata.Desc;
        tuijuandulbl.text = "推薦度  :";

        // The star sprite is 60 units wide per star, so a starlevel of 3 gives a width of 180.
        starsp.width = 60 * curdata.starlevel;
        table.Reposition();
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="flag"></param>
    private void Begin(bool flag)
    {
        //show
        if (flag)
        {
            // With flag true, the center panel appears and the main UI, every upgrade effect and
            // the optional objects are hidden for the tip.
            if (center != null)
            {
                center.SetActive(true);
            }

            if (UIManager.Instance.mUIMain != null)
            {
                UIManager.Instance.mUIMain.HideUI(true);
                UIShowUplevelEfxOnClick.opAllEffect(false);
                beginrecord(false);
            }
        }

        // Both timers are removed before they are added again, so restarting leaves no stale timer
        // behind.
        Singleton<TimeListener>.Instance.RemoveListener("exitUItime");
        Singleton<TimeListener>.Instance.RemoveListener("Protecttime");


        // An empty queue or a missing target ends the sequence through Release, which also
        // broadcasts the end message.
        if (slist == null || slist.Count == 0)
        {
            Debug.LogError(" slist.Count 异常");

            Release();
            return;
        }

        curdata = slist[0];
        // The target is where the icon later flies to and where the effect component gets
        // attached.
        targetObj = GetTarget();

        if (targetObj == null)
        {
            Debug.LogError(  string.Format("no find target obj 異常= >{0}/{1}/{2}/{3}",curdata.Sysname,curdata.Id,curdata.SysId,curdata.type.ToString()));
            Release();
            return;
        }

        IsLog("停止自動任務");
		// Auto tasks are paused for 200 seconds while the tip runs; OnDestroy restores them.
		AutoTask.StopTaskForSeconds(200);
		
        if (moveobj != null)
        {
            moveobj.position = Vector3.zero;
            moveobj.localPosition = Vector3.zero;
            Refresh();
        }

        checkrun = true;
        // isProtect stays true until the Protecttime timer fires, and skipClick ignores input
        // until then.
        isProtect = true;
        Singleton<TimeListener>.Instance.AddTimeListener("exitUItime", OnShowLevelUpExitTimer, curdata.duringtime);
        Singleton<TimeListener>.Instance.AddTimeListener("Protecttime", OnProtecttimeTimer, curdata.Protecttime);

        // The entry is dequeued only once setup has succeeded; curdata keeps it for the fly-end
        // step.
        slist.RemoveAt(0);
    }
    /// <summary>
    /// eff 作用于目标者
    /// </summary>
    /// <returns></returns>
    private Transform GetTarget()
    {
        return OpenSysTipsManager.Instance.GetCurTarget(curdata);
    }

    /// <summary>
    /// 展示光效已到时
    /// 飞行
    /// </summary>
    private void OnShowLevelUpExitTimer()
    {
        BeginFly();
    }
    /// <summary>
    /// 飞行
    /// </summary>
    private void BeginFly()
    {
        if (base.gameObject == null)
        {
            return;
        }
        // The center panel closes and the main UI returns before the fly begins.
        Closecenter();
        // Turning moveobj off and on restarts it. The tween is then rewound to move from moveobj's
        // own transform to targetObj over one second.
        moveobj.gameObject.SetActive(false);
        moveobj.gameObject.SetActive(true);
        TweenTransform TweenTransformEntry = moveobj.GetComponent<TweenTransform>();
        moveobj.position = Vector3.zero;
        moveobj.localPosition = Vector3.zero;
        TweenTransformEntry.from = moveobj;
        TweenTransformEntry.to = targetObj;
        TweenTransformEntry.duration = 1;
        TweenTransformEntry.ResetToBeginning();
        TweenTransformEntry.enabled = true;
    }

    /// <summary>
    /// close the center
    /// </summary>
    private void Closecenter()
    {
        center.SetActive(false);
        if (UIManager.Instance.mUIMain != null)
        {
            UIManager.Instance.mUIMain.HideUI(false);
            UIShowUplevelEfxOnClick.opAllEffect(true);
            Endrecord();
        }
    }

    /// <summary>
    /// move obj 关闭
    /// </summary>
    private void CloseEffect()
    {
        moveobj.gameObject.SetActive(false);

    }

    /// <summary>
    /// Runs when the fly ends. If the target has no effect component and the entry sets showefx,
    /// one is added and the next entry waits for its load callback. In every other case, including
    /// showefx false, the next entry begins at once.
    /// </summary>
    public void OnEffectFlyEnd()
    {
        center.SetActive(false);

        CloseEffect();

        UIShowUplevelEfxOnClick clickItem = targetObj.gameObject.GetComponent<UIShowUplevelEfxOnClick>();
        bool isCallBackItem = false;
        if (clickItem == null && curdata != null && curdata.showefx)
        {
            clickItem = targetObj.gameObject.AddComponent<UIShowUplevelEfxOnClick>();
        }
        else
        {
            //已经有特效脚本
            isCallBackItem = true;
        }


        // When no entries remain, the window closes, even if a newly added effect is still
        // loading.
        if (slist.Count == 0)
        {
            Close();
            return;
        }

        if (isCallBackItem)
        {
            Begin(true);
        }
        else
        {
            clickItem.callback = Begin;
        }
    }

    private void Release()
    {
        // Clears the queue and broadcasts Key_PlayerLevelUpShowTipsEnd, but cancels no timers.
        checkrun = false;

        Closecenter();
        CloseEffect();
        slist.Clear();
        Messenger.Broadcast("Key_PlayerLevelUpShowTipsEnd");
    }

    public override void Close()
    {
        // Close also tells the main UI's system-open widget to show index 0 before the base close
        // runs.
        Release();
        if (UIManager.Instance.mUIMain != null)
        {
            UIManager.Instance.mUIMain.mSystemOpen.Show(0);
        }
        base.Close();
    }
    /// <summary>
    /// 执行情况打断，需要用单例做uimanager调用的适合使用此方法
    /// </summary>
    public void Stop()
    {
        // Cancels only exitUItime, so Protecttime still fires and clears isProtect.
        Singleton<TimeListener>.Instance.RemoveListener("exitUItime");
        Closecenter();
        CloseEffect();
        checkrun = false;
    }

    /// <summary>
    /// allbtn调用 触发跳过
    /// </summary>
    public void skipClick()
    {
        IsLog("isProtect  " + isProtect + "  isHaveClick  " + (center.activeSelf && !isProtect));

        // Skipping works only while the center panel is visible and the protect time has passed;
        // it cancels the exit timer and starts the fly early.
        if (center.activeSelf && !isProtect)
        {
            //打断计时器
            Singleton<TimeListener>.Instance.RemoveListener("exitUItime");
            BeginFly();
        }

    }

    /// <summary>
    /// 保护时间,只调用一次
    /// </summary>
    void OnProtecttimeTimer()
    {
        IsLog("保護時間已到！");
        isProtect = false;
    }

    private UplevelShowData curdata;
    private bool isLog = false;
    private bool isProtect = false;


    private void IsLog(string content)
    {
        if (isLog)
        {
            Debug.Log(content);
        }
    }
    /// <summary>
    /// Static and shared by all instances. Each entry is a state recorded by beginrecord, read back
    /// by Endrecord at the same index.
    /// </summary>
    public static List<bool> dic = new List<bool>();


}
