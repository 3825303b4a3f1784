/*
 * Collects announcements for newly reached levels and newly opened systems, then shows them as one
 * batch in the "UISystemOpentips" window once the player is in the world. UplevelShowData holds
 * one tip row read from a tab file, and it sorts by reqlevel. Level-up events and Key_OpenSystem
 * events append tips to mShowList. Update hands the whole queue to the tips window whenever that
 * window is closed, then empties the queue. GetCurTarget finds the main-UI button a tip points at,
 * making that button's grid visible first.
 */
using UnityEngine;

//游戏内处理开放系统的顺序及。。。
///需要调用  OnLevelUp    OnOpenSystem
public class UplevelShowData : System.IComparable
{
    /// <summary>
    /// The constructor leaves type, faction, skillid, Id, SysId and Sysname unset, so they keep
    /// their defaults unless assigned after construction.
    /// </summary>
    public enUplevelShowData type;
    public string Name;
    public int reqlevel;
    public string icon;
    public string Desc;
    public int faction { get; set; }

    public int starlevel;
    public float duringtime;
    public int skillid { get; set; }
    public bool show;
    public bool showefx;
    public int Id { get; set; }
    public int SysId { get; set; }
    public string Sysname { get; set; }

    public float Protecttime;

    /// <summary>
    /// Reads one row by column name. duringtime and Protecttime fall back to 0 when absent, and any
    /// non-zero integer in show or showefx means true.
    /// </summary>
    public UplevelShowData(TabFileEx file, int row)
    {
        this.Name = file.GetString(row, "Name");
        this.reqlevel = file.GetInteger(row, "reqlevel");
        this.icon = file.GetString(row, "icon");
        this.Desc = file.GetString(row, "Desc");
        this.starlevel = file.GetInteger(row, "starlevel");

        float vfloat = 0;

        this.duringtime = file.GetFloat(row, "duringtime", vfloat);
        this.show = file.GetInteger(row, "show") == 0 ? false : true;
        this.showefx = file.GetInteger(row, "showefx") == 0 ? false : true;
        this.Protecttime = file.GetFloat(row, "Protecttime", vfloat);
    }
    /// <summary>
    /// Compares by reqlevel only, ascending: 10 against 20 gives -1, and equal levels give 0.
    /// List.Sort is unstable, so tips with the same level may change relative order. A null or
    /// non-UplevelShowData argument fails inside the try and comes out as a System.Exception.
    /// </summary>
    public int CompareTo(object obj)
    {
        int order = 0;
        try
        {
            UplevelShowData data = (UplevelShowData)obj;
            if (this.reqlevel > data.reqlevel)
            {
                order = 1;
            }
            else if (this.reqlevel < data.reqlevel)
            {
                order = -1;
            }
        }
        catch (System.Exception ex)
        {
            throw new System.Exception("比較異常", ex.InnerException);
        }
        return order;
    }
}

public class OpenSysTipsManager : IManager
{

    /// <summary>
    /// Assigned in the constructor, so Instance is null until an OpenSysTipsManager is built, and
    /// it refers to the last one built.
    /// </summary>
    private static OpenSysTipsManager instance_;
    public static OpenSysTipsManager Instance
    {
        get { return instance_; }
    }

    /// <summary>
    /// True while tips are queued here. When the queue is null or empty, it is true only if the
    /// tips window's data still holds entries.
    /// </summary>
    public bool IsAnimationPlaying
    {
        get
        {
            if (mShowList == null || mShowList.Count == 0)
            {
                UISystemOpentipsData data = UIManager.Instance.GetUIData("UISystemOpentips") as UISystemOpentipsData;
                return (data != null && data.showList != null && data.showList.Count > 0);
            }
            else
            {
                return true;
            }
        }
    }
    /// <summary>
    /// Created lazily by OnOpenSystem or OnLevelUp, so it stays null until the first accepted
    /// event. Update and OnLogout empty it.
    /// </summary>
    private System.Collections.Generic.List<UplevelShowData> mShowList;

    /// <summary>
    /// Set by OnLoginOver and cleared by OnLogout. While false, both event handlers drop their
    /// input and Update does nothing.
    /// </summary>
    private bool mIsReady = false;
    /// <summary>
    /// Tracks whether OnOpenSystem is attached to Key_OpenSystem, so registration and removal each
    /// happen once.
    /// </summary>
    private bool mIsRegisterOpenSystem = false;

    public OpenSysTipsManager()
    {
        instance_ = this;
    }
    public string GetName()
    {
        return "OpenSysTipsManager";
    }
    public bool Init()
    {
        // Key_OpenSystem is not attached here. It is attached only through
        // RegisterOpenSystemEvent, at login or when a server exchange finishes.
        Messenger.AddListener("Key_ExchangeServerOver", RegisterOpenSystemEvent);
        Messenger.AddListener("Key_ExchangeServer", UnRegisterOpenSystemEvent);
        Messenger<int>.AddListener("Key_PlayerUpdateLevel", OnLevelUp);
        return true;
    }
    public void UnInit()
    {
        Messenger.RemoveListener("Key_ExchangeServerOver", RegisterOpenSystemEvent);
        Messenger.RemoveListener("Key_ExchangeServer", UnRegisterOpenSystemEvent);
        Messenger<int>.RemoveListener("Key_PlayerUpdateLevel", OnLevelUp);
    }

    //等进入游戏世界才注册开放系统的监听事件
    private void RegisterOpenSystemEvent()
    {
        // Login and Key_ExchangeServerOver can both call this, and the flag keeps the listener
        // from being added a second time.
        if (mIsRegisterOpenSystem) return;
        mIsRegisterOpenSystem = true;
        Messenger<int>.AddListener("Key_OpenSystem", OnOpenSystem);
    }
    
    //当角色切换服务器的时候，不监听系统开放
    private void UnRegisterOpenSystemEvent()
    {
        // Guards against removing a listener that was never added, for example on a logout during
        // a server exchange.
        if (!mIsRegisterOpenSystem) return;
        mIsRegisterOpenSystem = false;
        Messenger<int>.RemoveListener("Key_OpenSystem", OnOpenSystem);
    }

    public void Update()
    {
        // Nothing is shown before login completes or while a map load or new-world transition is
        // in progress. Tips stay queued until then.
        if (!mIsReady || LevelManager.isLoadingMap || LevelManager.playerNewWorld) return;
        if(mShowList == null || mShowList.Count == 0)
        {
            return;
        }
        // Hands off only when the tips window is closed. Tips that arrive while it is open wait
        // here and form the next batch.
        if(!UIManager.Instance.IsOpen("UISystemOpentips"))
        {
            UIInfo uiInfo = UIManager.Instance.GetUIInfo("UITaskSelect");
            // Read before CloseAllUI runs, so it reflects the task-select window's state before
            // everything is closed.
            bool isWaitingOpen = uiInfo != null && uiInfo.mUIOpenState == eUIState.WaitingForLoad;
            UIManager.Instance.CloseAllUI(false);
            UISystemOpentipsData data = new UISystemOpentipsData();
            data.showType = 3;
            // The entries are copied into the window's own list, so clearing mShowList below does
            // not empty what the window shows.
            data.showList.AddRange(mShowList);
            UIManager.Instance.OpenUI("UISystemOpentips", data, isWaitingOpen ? "UITaskSelect" : string.Empty);
            mShowList.Clear();
        }
    }

    public void OnLoginOver()
    {
        // Becoming ready and attaching Key_OpenSystem happen together, so system-open events are
        // accepted from this point on.
        mIsReady = true;
        RegisterOpenSystemEvent();
    }
    public void OnLogout()
    {
        // Pending tips are discarded so they are not carried into the next login.
        mIsReady = false;
        if (mShowList != null)
        {
            mShowList.Clear();
        }
        UnRegisterOpenSystemEvent();
    }
    public void OnSwitchServer()
    {
    }
    public void OnSwitchServerOver()
    {
    }

    public void ProtocolProcess(byte[] packet, int startIndex)
    {

    }
    private void OnOpenSystem(int sysId)
    {
        if (!mIsReady) return;
        // Only systems that map to a UI name queue tips. An id missing from the open-system table,
        // such as the -1 broadcast at login, gets null here and is dropped.
        string uiName = OpenSystemManager.Instance.GetUIName(sysId);
        if (string.IsNullOrEmpty(uiName)) return;
        if(mShowList == null)
        {
            mShowList = new System.Collections.Generic.List<UplevelShowData>();
        }
        // The list is not sorted here, so these tips sit in arrival order until the next OnLevelUp
        // sorts the whole queue.
        mShowList.AddRange(c_showuitips.GetShowDataBySysId(sysId));
    }
    private void OnLevelUp(int newLevel)
    {
        if (!mIsReady) return;
        if(mShowList == null)
        {
            mShowList = new System.Collections.Generic.List<UplevelShowData>();
        }
        // Adds both skill and activity tips for the new level, then re-sorts every queued entry by
        // reqlevel ascending.
        mShowList.AddRange(c_showskilltips.GetShowDataByLevel(newLevel));
        mShowList.AddRange(c_showuiactiviytips.GetShowDataByLevel(newLevel));
        mShowList.Sort();
    }

    /// <summary>
    /// Resolves a system id to its main-UI entry through the system's UI name.
    /// </summary>
    UIMainSystemInfo getsubUITrans(int sysId)
    {
        var sysUIName = OpenSystemManager.Instance.GetUIName(sysId);
        return getsubUITrans(sysUIName);
    }
    UIMainSystemInfo getsubUITrans(string sysUIName)
    {
        // Unity's object test in the next line also treats a destroyed main UI as absent, giving
        // null.
        var ui = UIManager.Instance.mUIMain;
        if (ui)
        {
            return ui.GetMainSystemInfo(sysUIName);
        }
        return null;
    }
    /// <summary>
    /// On a hit, the method activates the button's parent grid, flags it for repositioning and
    /// shows the function panel if hidden. It then returns the button's transform.
    /// </summary>
    Transform getUITrans(UplevelShowData data)
    {
        var trans = getsubUITrans(data.SysId);
        if (null != trans)
        {
            var grid = trans.ParentGrid;
            if (grid)
            {
                if (!grid.gameObject.activeSelf)
                {
                    grid.gameObject.SetActive(true);
                }
                grid.repositionNow = true;
                if (!TelescopicPanelItem.Instance.IsShowBtn)
                {
                    TelescopicPanelItem.Instance.ShowFuncUI(true);
                }
            }
            return trans.mBtnInfo.transform;
        }
        trans = getsubUITrans(data.SysId);
        if (null != trans)
        {
            var grid = trans.ParentGrid;
            if (grid)
            {
                if (!grid.gameObject.activeSelf)
                {
                    grid.gameObject.SetActive(true);
                }
                grid.repositionNow = true;
                if (!TelescopicPanelItem.Instance.IsShowBtn)
                {
                    TelescopicPanelItem.Instance.ShowFuncUI(true);
                }
            }
            return trans.mBtnInfo.transform;
        }
        trans = getsubUITrans(data.SysId);
        if (null != trans)
        {
            var grid = trans.ParentGrid;
            if (grid)
            {
                if (!grid.gameObject.activeSelf)
                {
                    grid.gameObject.SetActive(true);
                }
                grid.repositionNow = true;
                UIManager.Instance.mUIMain.switchFightState(false);
                UIManager.Instance.mUIMain.mRed.SetActive(false);
            }
            return trans.mBtnInfo.transform;
        }
        trans = getsubUITrans(data.SysId);
        if (null != trans)
        {
            var grid = trans.ParentGrid;
            if (grid)
            {
                if (!grid.gameObject.activeSelf)
                {
                    grid.gameObject.SetActive(true);
                }
                grid.repositionNow = true;
                UIManager.Instance.mUIMain.switchFightState(false);
                UIManager.Instance.mUIMain.mRed.SetActive(false);
            }
            return trans.mBtnInfo.transform;
        }

        trans = getsubUITrans(data.SysId);
        if (null != trans)
        {
            var grid = trans.ParentGrid;
            if (grid)
            {
                if (!grid.gameObject.activeSelf)
                {
                    grid.gameObject.SetActive(true);
                }
                grid.repositionNow = true;
                UIManager.Instance.mUIMain.switchFightState(false);
                UIManager.Instance.mUIMain.mRed.SetActive(false);
            }
            return trans.mBtnInfo.transform;
        }
        // Reached only when the system has no entry in the main UI.
        return null;
    }
    /// <summary>
    /// Looks first for skillid among the skill shortcut buttons. A hit switches the main UI into
    /// fight state with mRed shown. Otherwise it falls back to the UISkill button with fight state
    /// off.
    /// </summary>
    Transform getgitem(int skillid)
    {
        var btns = UIManager.Instance.mUIMain.allSkillBtns;
        int slotIndex;
        for (int i = 0; i < btns.Length; i++)
        {
            slotIndex = FightSkillShortCut.Instance.GetSkillIdBySlot(btns[i].mCurSklIdx);
            // slotIndex holds the skill id for the button's slot. The -1 check keeps a skillid of
            // -1 from matching an empty slot.
            if (slotIndex != -1 && skillid == slotIndex)
            {
                UIManager.Instance.mUIMain.switchFightState(true);
                UIManager.Instance.mUIMain.mRed.SetActive(true);
                return btns[i].mGeneralItem.transform;
            }
        }
        var trans = getsubUITrans("UISkill");
        if (null != trans)
        {
            var grid = trans.ParentGrid;
            if (grid)
            {
                if (!grid.gameObject.activeSelf)
                {
                    grid.gameObject.SetActive(true);
                }
                grid.repositionNow = true;
                UIManager.Instance.mUIMain.switchFightState(false);
                UIManager.Instance.mUIMain.mRed.SetActive(false);
            }
            return trans.mBtnInfo.transform;
        }
        return null;
    }
    Transform getskillTrans(UplevelShowData data)
    {
        Transform trans = null;
        trans = getgitem(data.skillid);
        if (trans != null)
        {
            return trans;
        }
        return null;
    }
    /// <summary>
    /// Dispatches on type: en_skill goes to the skill lookup, en_ui to the system button lookup,
    /// and every other value to the UIActivity button. Returns null when nothing is found.
    /// </summary>
    public Transform GetCurTarget(UplevelShowData data)
    {
        if (data.type == enUplevelShowData.en_skill)
        {
            Transform trans = null;
            trans = getskillTrans(data);
            if (trans != null)
            {
                return trans.transform;
            }
        }
        else if (data.type == enUplevelShowData.en_ui)
        {
            Transform trans = null;
            trans = getUITrans(data);
            if (trans != null)
            {
                return trans;
            }
        }
        else
        {
            Transform trans = null;
            var tempTrans = getsubUITrans("UIActivity");
            if (null != tempTrans)
            {
                var grid = tempTrans.ParentGrid;
                if (grid)
                {
                    if (!grid.gameObject.activeSelf)
                    {
                        grid.gameObject.SetActive(true);
                    }
                    grid.repositionNow = true;
                    UIManager.Instance.mUIMain.switchFightState(false);
                    UIManager.Instance.mUIMain.mRed.SetActive(false);
                }
                trans = tempTrans.mBtnInfo.transform;
            }
            if (null != trans)
            {
                return trans;
            }
        }
        return null;
    }
}
