/*
 * Drives a collapsible side panel that shows an activity widget chosen by the map the player is
 * in. On Start, on scene load and on some broadcast events, ResetRecipe asks SpecialMap for a UI
 * name. SpecialMap looks that name up in TelescopicPanelItemInfo, which is loaded from the
 * "map_special_ui" table and keyed by the map's mapType. A hit shows mapPanel and opens the
 * matching widget through OpenActiveUI; a miss hides the panel and closes every widget. The panel
 * counts as expanded when mTween's local y is 0, while IsShowBtn holds the inverse of the last
 * state given to SpriteBtnState and decides which way a reset plays the tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class TelescopicPanelItem : MonoBehaviour
{
    public UnityEngine.GameObject[] mWgukUI;//武馆ui 屌图的  用数组吧
    public UnityEngine.GameObject mTween;
    public UnityEngine.GameObject mSprite;
    public UnityEngine.GameObject mRedSpot;
    public UnityEngine.GameObject mMap_special_ui;
    public UnityEngine.GameObject mapPanel;
    public UISprite mSpr;
    public UnityEngine.GameObject mBossUI;
    public UnityEngine.GameObject mFactionBatte;
    public UnityEngine.GameObject mFamilyBattle;
    public UnityEngine.GameObject mCountryGuarding;
    public UnityEngine.GameObject mUItianbofu;
    public UnityEngine.GameObject mUIfb;
    public UnityEngine.GameObject mXuanWuTai;
    public UnityEngine.GameObject mAterialUI;
    public UnityEngine.GameObject mHomeWorldBossUI;
    public UnityEngine.GameObject mLockMonsterUI;
    public UnityEngine.GameObject mWuhuiguinfo;
    public UnityEngine.GameObject mJianghushilian;
    public UnityEngine.GameObject mHomeWorldBossGlbUI;

    /// <summary>
    /// SpriteBtnState sets this to the negation of its argument, and ResetRecipe tests it to choose
    /// whether and which way to play the tween.
    /// </summary>
    public bool IsShowBtn = true;

    #region Instance
    /// <summary>
    /// Holds the last instance to run Awake; it is overwritten if another instance wakes and is not
    /// cleared on destroy.
    /// </summary>
    public static TelescopicPanelItem Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        Instance = this;
        // Listeners are added in Awake and removed in OnDestroy, so they stay subscribed while the
        // object is disabled.
        RegisterEvent();
    }
    #endregion Instance
    #region EventRegister
    void Start()
    {
        // Seeded with the current expanded state before the first reset, then OnSceneLoaded
        // applies the current map.
        IsShowBtn = IsShowPanel();
        OnSceneLoaded();
    }
    void OnDestroy()
    {
        UnRegisterEvent();
    }

    void RegisterEvent()
    {
        // Each AddListener here has a matching RemoveListener in UnRegisterEvent with the same key
        // and delegate; changing one without the other leaves a listener pointing at a destroyed
        // object.
        Messenger<bool>.AddListener("Key_NewbieGuideShowTopRightFunc", ShowFuncUI);
        Messenger.AddListener("Key_UpdateFamilyOpen", OpenBoss);
        Messenger.AddListener("Key_UpdateFamilyClose", CloseBoss);
        Messenger.AddListener("Key_OnSceneLoaded", OnSceneLoaded);
        Messenger.AddListener("key_MaterialInfoall", ShowTitle);
        Messenger<FamilyBattleProgressInfo>.AddListener("FamilyMsg_FamilyBattleProgress", RefreshFamilyBattle);//打开的时候状态进度
        Messenger<CountryGuardingData, string>.AddListener("Key_CountryGuarding", RefreshCountryGuarding);//打开的时候状态进度
        // mBossUI must carry a UIFamilyBossUI, otherwise GetComponent returns null and the call
        // throws; the boss widget's events then follow this panel's Awake/OnDestroy lifetime.
        mBossUI.transform.GetComponent<UIFamilyBossUI>().RegEvent();
    }

    void UnRegisterEvent()
    {
        Messenger<bool>.RemoveListener("Key_NewbieGuideShowTopRightFunc", ShowFuncUI);
        Messenger.RemoveListener("Key_UpdateFamilyOpen", OpenBoss);
        Messenger.RemoveListener("Key_UpdateFamilyClose", CloseBoss);
        Messenger.RemoveListener("Key_OnSceneLoaded", OnSceneLoaded);
        Messenger.RemoveListener("key_MaterialInfoall", ShowTitle);
        Messenger<FamilyBattleProgressInfo>.RemoveListener("FamilyMsg_FamilyBattleProgress", RefreshFamilyBattle);
        Messenger<CountryGuardingData, string>.RemoveListener("Key_CountryGuarding", RefreshCountryGuarding);//打开的时候状态进度
        mBossUI.transform.GetComponent<UIFamilyBossUI>().UnRegEvent();
    }
    #endregion EventRegister
    #region EventResponse
    void RefreshCountryGuarding(CountryGuardingData rData, string rState)
    {
        // The data and state string are passed on unchanged, whether or not mCountryGuarding is
        // currently active.
        mCountryGuarding.GetComponent<CountryGuarding>().Refresh(rData, rState);
    }
    void RefreshFamilyBattle(FamilyBattleProgressInfo rInfo)
    {
        mFamilyBattle.GetComponent<FamilyBattleProgressTip>().RefreshInfo(rInfo);
    }
    public void ShowSpr()//点击按钮事件
    {

        SpriteBtnState(IsShowPanel());  
        //根据特殊地图显示隐藏功能按钮

        string specialMap = SpecialMap();
        // SpecialMap may already have hidden mapPanel on a non-special map, but this line runs
        // after it, so the panel is shown whenever the tween is expanded. Example: non-special map
        // with tween y == 0, so SpecialMap hides the panel and this line shows it again.
        mapPanel.SetActive(IsShowPanel());
        // Only a special map broadcasts the notice-time flag; nothing is broadcast otherwise.
        if (!string.IsNullOrEmpty(specialMap))
            Messenger<bool>.Broadcast("Key_ActiveNoticeTime", true);
    }

    public bool IsShowPanel()
    {
        // Exact float compare: only a y of exactly 0 counts as expanded, so a tween still in
        // motion (for example y = 0.3) reads as folded.
        if (mTween.transform.localPosition.y == 0)//展开
        {
            return true;
        }
        return false;//收起
    }

    public void SpriteBtnState(bool state)
    {
        // SpriteBtnState(true) leaves IsShowBtn false and SpriteBtnState(false) leaves it true.
        IsShowBtn = !state;
        if (state)//展开
        {
            mSprite.transform.eulerAngles = new Vector3(0, 0, -90);
        }
        else//收起
        {
            mSprite.transform.eulerAngles = new Vector3(0, 0, 90);
        }
    }
    /// <summary>
    /// Example: on a non-special map with IsShowBtn true, ResetRecipe(true) plays the tween forward
    /// and clears IsShowBtn, while ResetRecipe(false) leaves the tween where it is.
    /// </summary>
    public void ResetRecipe(bool forceFold)
    {
        // When the map has no table entry, SpecialMap may also hide mBossUI and mapPanel as a side
        // effect.
        string mapType = SpecialMap();
        if (!string.IsNullOrEmpty(mapType))
        {
            mapPanel.SetActive(true);
            Messenger<bool>.Broadcast("Key_ActiveNoticeTime", true);
            // OpenActiveUI only turns the matching widget on and never turns others off;
            // OnSceneLoaded closes all widgets before it gets here.
            OpenActiveUI(mapType);
            if (IsShowBtn)
            {
                // SpriteBtnState(true) then clears IsShowBtn, so a second reset on the same map
                // does not replay the tween.
                TweenFuncUI(true);
                SpriteBtnState(true);
            }
        }
        else
        { //为关闭所有ui
            mapPanel.SetActive(false);
            if (forceFold)
            {
                if (IsShowBtn)
                {//强制关闭所有ui
                    TweenFuncUI(true);
                    SpriteBtnState(true);
                }
            }
            else
            {
                if (IsShowBtn == false)//当前为显示状态
                {
                    TweenFuncUI(false);
                    SpriteBtnState(false); //则关闭
                }
            }
            // Runs after the tween choice in both forceFold branches, so a non-special map always
            // ends with every activity widget off, mBossUI included.
            closeActiveUI();
            Messenger<bool>.Broadcast("Key_ActiveNoticeTime", false);
        }
    }

    /// <summary>
    /// Deactivates the 13 activity widgets; mapPanel, mRedSpot, mMap_special_ui, mWgukUI and mSpr
    /// are left as they are.
    /// </summary>
    void closeActiveUI()
    {
        if (mFactionBatte.gameObject.activeSelf)//帮派战活动
        {
            mFactionBatte.SetActive(false);
        }
        if (mBossUI.gameObject.activeSelf)//boss
        {
            mBossUI.gameObject.SetActive(false);
        }
        if (mUIfb.gameObject.activeSelf)//副本
        {
            mUIfb.gameObject.SetActive(false);
        }
        if (mUItianbofu.gameObject.activeSelf)//天剥副本
        {
            mUItianbofu.gameObject.SetActive(false);
        }
        if (mFamilyBattle.gameObject.activeSelf)//家族争斗副本
        {
            mFamilyBattle.SetActive(false);
        }
        if (mXuanWuTai.activeSelf) //玄武台
        {
            mXuanWuTai.SetActive(false);
        }
        if (mAterialUI.activeSelf) //活动
        {
            mAterialUI.SetActive(false);
        }
        if (mCountryGuarding.activeSelf) //活动
        {
            mCountryGuarding.SetActive(false);
        }
        if (mHomeWorldBossUI.activeSelf) //活动
        {
            mHomeWorldBossUI.SetActive(false);
        }
        if (mHomeWorldBossGlbUI.activeSelf) //活动
        {
            mHomeWorldBossGlbUI.SetActive(false);
        }
        if (mLockMonsterUI.activeSelf) //活动
        {
            mLockMonsterUI.SetActive(false);
        }
        if (mWuhuiguinfo.activeSelf) //活动
        {
            mWuhuiguinfo.SetActive(false);
        }
        if (mJianghushilian.activeSelf) //活动
        {
            mJianghushilian.SetActive(false);
        }
    }


    /// <summary>
    /// 进入地图的时候检测是否为特殊地图,返回name
    /// </summary>
    public string SpecialMap()
    {
        // The map id comes from LevelManager; a map with no setting entry returns null with no
        // side effects.
        int mapId = LevelManager.currentMapId;
        MapSettingInfo info = MapManager.Instance.GetMapSettingInfo(mapId);
        if (info == null)
        {
            return null;
        }
        // GetTeleInfo returns the UIName configured for this mapType, or null when the table has
        // no row for it.
        string mapType = TelescopicPanelItemInfo.Instance.GetTeleInfo(info.mapType);
        if (mapType != null)
        {
            UnityEngine.Debug.Log("Open UIName" + mapType);
            return mapType;
        }
        else
        {
            // On a miss, an open panel is closed together with the boss widget.
            if (mapPanel.activeSelf)
            {
                mBossUI.gameObject.SetActive(false);
                mapPanel.SetActive(false);
            }
            return null;
        }
    }

    /// <summary>
    /// Matching is exact and case-sensitive against the table's UIName values, so each case label
    /// must appear in the table spelled exactly as written here.
    /// </summary>
    void OpenActiveUI(string str)//暂时做特殊处理
    {
        switch (str)//根据服务器参数类型执行对应UI打开,
        {
            case "factionbattle"://帮派战
                if (!mFactionBatte.gameObject.activeSelf)
                {
                    mFactionBatte.gameObject.SetActive(true);
                    // Faction battle also switches the main task/team panel to DngTask, but only
                    // when the widget is activated, not when it is already open.
                    UIMain.Instance.mTaskAndTeam.SetShowType(UIMainTaskTeam.ShowType.DngTask);
                }
                break;

            case "familybattle"://家族争斗
                if (!mFamilyBattle.activeSelf)
                {
                    mFamilyBattle.SetActive(true);
                }
                break;

            case "UIfb":
                if (!mUIfb.gameObject.activeSelf)
                {
                    mUIfb.gameObject.SetActive(true);
                }
                break;

            case "UItianbofu":
                if (!mUItianbofu.gameObject.activeSelf)
                {
                    mUItianbofu.gameObject.SetActive(true);
                }
                break;

            case "xuanWuTai":
                if (!mXuanWuTai.activeSelf)
                {
                    mXuanWuTai.SetActive(true);
                }
                break;

            case "materialUI":
                if (!mAterialUI.activeSelf)
                {
                    mAterialUI.SetActive(true);
                }
                break;

            case "CountryGuarding":
                if (!mCountryGuarding.activeSelf)
                {
                    mCountryGuarding.SetActive(true);
                }
                break;


            case "HomeWolrdBossUI":
                if (!mHomeWorldBossUI.activeSelf)
                {
                    mHomeWorldBossUI.SetActive(true);
                }
                break;

            case "HomeWolrdBossGlbUI":
                if (!mHomeWorldBossGlbUI.activeSelf)
                {
                    mHomeWorldBossGlbUI.SetActive(true);
                }
                break;

            case "LockMonsterUI":
                if (!mLockMonsterUI.activeSelf)
                {
                    mLockMonsterUI.SetActive(true);
                }
                break;

            case "Wuhuiguinfo":
                if (!mWuhuiguinfo.activeSelf)
                {
                    mWuhuiguinfo.SetActive(true);
                }
                break;

            case "Jianghushilian":
                if (!mJianghushilian.activeSelf)
                {
                    mJianghushilian.SetActive(true);
                }
                break;


            // "familyBossUI" is accepted but opens nothing here; OpenBoss turns the boss widget on
            // when "Key_UpdateFamilyOpen" fires.
            case "familyBossUI":
                break;

            default:
                {
                    // Any other name, including one that differs only in case, only logs, and no
                    // widget opens.
                    Debug.Log("為何沒執行:" + str);
                }
                break;
        }
    }

    /// <summary>
    /// ResetRecipe(true) must run first because on a non-special map it closes every widget,
    /// mBossUI included; activating afterwards keeps the boss widget on.
    /// </summary>
    void OpenBoss()
    {
        ResetRecipe(true);
        if (!mBossUI.gameObject.activeSelf)
        {
            mBossUI.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Only mBossUI is hidden; mapPanel and the tween keep their state.
    /// </summary>
    void CloseBoss()
    {
        if (mBossUI.gameObject.activeSelf)
        {
            mBossUI.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 设置控制功能显示状态
    /// </summary>
    public void ShowFuncUI(bool show)
    {
        // Only a request to show is handled; a false argument, or a panel that is already
        // expanded, does nothing.
        if (show && !IsShowPanel())
        {
            mapPanel.SetActive(false);
            TweenFuncUI(false);
            SpriteBtnState(false);
        }
    }

    public void TweenFuncUI(bool fold)//缓动
    {
        // mTween must carry a TweenPosition; Play(true) runs it forward and Play(false) runs it in
        // reverse.
        TweenPosition tw = mTween.GetComponent<TweenPosition>();
        tw.Play(fold);
    }

    void OnSceneLoaded()
    {
        // Closing first matters on special maps, where ResetRecipe opens the new map's widget
        // without closing the previous map's one.
        closeActiveUI();
        ResetRecipe(false);
    }

    void ShowTitle()
    {
        // Shows the panel and material widget whatever the map type or tween position; a later
        // reset on a non-special map closes them again.
        if (!mapPanel.activeSelf)
        {
            mapPanel.SetActive(true);
        }
        if (!mAterialUI.activeSelf)
        {
            mAterialUI.SetActive(true);
        }
    }

    public void HideAll(bool hide)
    {
        // hide is passed on as forceFold.
        ResetRecipe(hide);
    }
    #endregion EventResponse
}

//加载表文件
public class TelescopicPanelItemInfo
{
    protected static TelescopicPanelItemInfo mInstance;
    /// <summary>
    /// Created lazily on first access; every TelescopicPanelItem reads the same table.
    /// </summary>
    public static TelescopicPanelItemInfo Instance     //单例
    {
        get
        {
            if (mInstance == null)
                mInstance = new TelescopicPanelItemInfo();
            return mInstance;
        }
    }

    public void StartLoad(Dictionary<string, TextAsset> dicData)
    {
        TextAsset mPointInfoTextAsset = null;
        // Without a "map_special_ui" entry nothing is loaded, so every GetTeleInfo call returns
        // null and no map counts as special.
        if (dicData.TryGetValue("map_special_ui", out mPointInfoTextAsset))
        {
            LoadTelescopicPanelItemInfo(mPointInfoTextAsset.bytes);
        }
    }
    //核心，加载该面板类表的地方
    protected void LoadTelescopicPanelItemInfo(byte[] tabData)
    {

        TabFileEx tbScrollDialogFile = new TabFileEx(tabData);

        int iTableHeight = tbScrollDialogFile.GetHeight();
       
        // Reading starts at row index 3 and runs through rows inclusive; rows below 3 are skipped.
        for (int nRecordID = 3; nRecordID <= tbScrollDialogFile.rows; nRecordID++)//按行读取数据
        {
            string mapType = tbScrollDialogFile.GetString(nRecordID, "MapType", "");
            string uiName = tbScrollDialogFile.GetString(nRecordID, "UIName", "");

            Map_special tabFile = new Map_special();//实例化容器把对应的数据放进去
            tabFile.id = tbScrollDialogFile.GetInteger(nRecordID, "Id", 0);
            tabFile.mapType = mapType;
            tabFile.mapType = tbScrollDialogFile.GetString(nRecordID, "UIName", "");
            tabFile.reserve1 = tbScrollDialogFile.GetString(nRecordID, "Reserve1", "");
           
            // Dictionary.Add throws ArgumentException on a repeated MapType, so each MapType may
            // appear only once, and loading twice into this instance throws on the first row.
            DicTelescInfo_str.Add(mapType, uiName);//放入字典
           
        }
    }

    public string GetTeleInfo(string str)
    {
        string info = string.Empty;
        // A stored empty UIName comes back as ""; SpecialMap passes it through without hiding the
        // panel, and ResetRecipe's IsNullOrEmpty check then treats the map as non-special.
        if (DicTelescInfo_str.TryGetValue(str, out info))
        {
            return info;
        }
        return null;

    }

    //表存成字典形式
    protected Dictionary<string, Map_special> DicTelescInfo = new Dictionary<string, Map_special>();
    /// <summary>
    /// Maps the table's MapType column to its UIName column; GetTeleInfo reads only this
    /// dictionary.
    /// </summary>
    protected Dictionary<string, string> DicTelescInfo_str = new Dictionary<string, string>();
    //容器
    public class Map_special
    {
        public int id;
        public string mapType;
        public string openUIName;
        public string reserve1;
        public string reserve2;
        public string reserve3;
    }
}
