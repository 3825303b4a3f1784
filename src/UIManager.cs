#define TEST
using System.Collections.Generic;
using System;
using System.Text;
using System.IO;
using UnityEngine;
using System.Diagnostics;
using System.Reflection;
using ManyMgrs;
#if (U3D_5_x || U3D_2017)
using UnityEngine.Rendering;
#endif

public class UIManager
{
    public class UIModelCameraInfo
    {
        public float fieldofview;
        public Vector3 position;
        public Vector3 rotation;
    }

    public static UIAtlas ms_uicommon_atlas = null;
    public static UIAtlas ms_icon_atlas = null;
    public static UIAtlas ms_equipWrapIcon_atlas = null;
    public static UIAtlas ms_box_atlas = null;
    public static UIAtlas ms_equipIcon_atlas = null; //徽章图标图集
    public static UIAtlas ms_title_atlas = null;
    public static UIFont ms_EmotionFont = null;
    public static UITips mTips = null;
    public static UIMsgBox mMsgBox = null;
    public static UIExchangeTip mExchangeTip = null;
    public static UIItemTipBox mItemTipBox = null;
    public static UIReconnect mReconnect = null;

    private Dictionary<string, List<string>> mutexDict = new Dictionary<string, List<string>>();
    private Dictionary<string, UISystemInfo> mUISystemInfo = new Dictionary<string, UISystemInfo>();
    private Dictionary<string, UIInfo> mUIInfos = new Dictionary<string, UIInfo>();
    public UIFont mFightFont;
    public UIFont mFont;
    public Transform mUIRoot;
    private Camera mUICamera;
    private Camera mTopCamera;
    private Camera mUIMeshCamera;

    public GameObject uiLight;

    public UIMain mUIMain;
    public UINewbieGuide mNewbieGuide;
    public string mCurOpenUIName;
    public Rect SpecialMobilePhoneScreen = Rect.zero;
    private Dictionary<string, string> mUILimitDic = new Dictionary<string, string>();

    private eCurrencyType mTagetType = eCurrencyType.EC_UnKnown;

    //起始目标，起始位置，下一目标，终止位置
    private Dictionary<string, string> _mTrackUI = new Dictionary<string, string>();
    //传递参数  当前位置,参数
    private Dictionary<string, object[]> _mUITrackData = new Dictionary<string, object[]>();
    /// <summary>
    /// 活动组队红点组id
    /// </summary>
    public static int TeampRedTipGroupId = 4432;
    public static UIManager Instance
    {
        get
        {
            if (m_self == null)
            {
                m_self = new UIManager();
            }
            return m_self;
        }
    }

    private static UIManager m_self = null;

    public void LoadUILimit(string str)
    {
        mUILimitDic.Clear();
        string[] items = str.Split(new char[] { ',' });

        for (int i = 0, count = items.Length; i < count; i++)
        {
            string[] ss = items[i].Split(new char[] { '_' });
            if (ss.Length == 2)
            {
                mUILimitDic[ss[0]] = ss[1];
            }
        }
    }

    public void RotateScreen(ScreenOrientation ori)
    {
        if(SpecialMobilePhoneScreen == Rect.zero)
        {
            return;
        }

        bool isExg = ori == ScreenOrientation.LandscapeRight;

        float horizontaloff = isExg ? (-SpecialMobilePhoneScreen.x + SpecialMobilePhoneScreen.width) : (SpecialMobilePhoneScreen.x - SpecialMobilePhoneScreen.width);
        float verticaloff = isExg ? (-SpecialMobilePhoneScreen.y + SpecialMobilePhoneScreen.height) : (SpecialMobilePhoneScreen.y - SpecialMobilePhoneScreen.height);


        UIBase uibase;

        foreach (var ui in mUIInfos)
        {
            uibase = ui.Value.mUI;
            if (uibase != null)
            {
                if(uibase.SpecialMobilePhoneScreenLeft != null && uibase.SpecialMobilePhoneScreenLeft.Length > 0)
                {
                    for(int i = 0; i < uibase.SpecialMobilePhoneScreenLeft.Length; i++)
                    {
                        uibase.SpecialMobilePhoneScreenLeft[i].localPosition += Vector3.right * horizontaloff;
                    }
                }
                if (uibase.SpecialMobilePhoneScreenRight != null && uibase.SpecialMobilePhoneScreenRight.Length > 0)
                {
                    for (int i = 0; i < uibase.SpecialMobilePhoneScreenRight.Length; i++)
                    {
                        uibase.SpecialMobilePhoneScreenRight[i].localPosition += Vector3.right * verticaloff;
                    }
                }
            }
        }
    }

    public void SetSpecialMPValue(Transform[] SpecialMobilePhoneScreenLeft, Transform[] SpecialMobilePhoneScreenRight)
    {
        bool isExg = GameClient.Instance.mCurScreenOrientation == ScreenOrientation.LandscapeRight;

        float horizontaloff = isExg ? SpecialMobilePhoneScreen.width : SpecialMobilePhoneScreen.x;
        float verticaloff = isExg ? SpecialMobilePhoneScreen.height : SpecialMobilePhoneScreen.y;
        for (int i = 0; i < SpecialMobilePhoneScreenLeft.Length; i++)
        {
            SpecialMobilePhoneScreenLeft[i].localPosition = SpecialMobilePhoneScreenLeft[i].localPosition + Vector3.right * horizontaloff;
        }
        for (int i = 0; i < SpecialMobilePhoneScreenRight.Length; i++)
        {
            SpecialMobilePhoneScreenRight[i].localPosition = SpecialMobilePhoneScreenRight[i].localPosition + Vector3.right * verticaloff;
        }
    }

    public void SpecialMobile(byte[] bytes)
    {
        string phoneModle = SystemInfo.deviceModel.ToLower();

        TabFileEx tab = new TabFileEx(bytes);
        int height = tab.GetHeight();
        for(int i = 2; i <= height; i++)
        {
            if(phoneModle.Contains(tab.GetString(i,"phonevender","")) && phoneModle.Contains(tab.GetString(i, "version", "")))
            {
                string[] distance = tab.GetString(i,"distance", "0,0,0,0").Split(new char[] { ',' });
                SpecialMobilePhoneScreen = new Rect(int.Parse(distance[0]), int.Parse(distance[1]), int.Parse(distance[2]), int.Parse(distance[3]));
                return;
            }
        }
    }
    void OnUICommonAtlasCallBack(UnityEngine.Object obj, string path, string itname, object custom)
    {
        if (obj != null)
        {
            ms_uicommon_atlas = (obj as GameObject).GetComponent<UIAtlas>();
        }
    }


    void onIconAtlasResCallBack(string path, string itname, UnityEngine.Object obj, string custom)
    {

        GameObject requestObj = obj as GameObject;

        if (requestObj == null)
        {
            MyDebug.LogError("load item atlas error!");
            return;
        }

        switch (itname)
        {
            case "IconAtlas":
                ms_icon_atlas = requestObj.GetComponent<UIAtlas>();
                break;
        }

    }

    //加载图集
    public void InitBaseAtlas()
    {
        //基础图集
        String commonpath = "ui/uicommonatlas_new";
        if (ms_uicommon_atlas != null)
        {
            ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().Release(commonpath, Path.GetFileNameWithoutExtension(commonpath), ms_uicommon_atlas, true);
            ms_uicommon_atlas = null;
        }

        ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().Load(commonpath, Path.GetFileNameWithoutExtension(commonpath), OnUICommonAtlasCallBack);

        //称号图集
        if (ms_title_atlas != null)
        {
            ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().Release("ui/titlesatlas", "titlesatlas", ms_title_atlas, true);
            ms_title_atlas = null;
        }

        ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().Load("ui/titlesatlas", "titlesatlas", OnTitlesAtlasCallBack);

        //加载表情字体
        ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().Load("ui/emotionfont", "EmotionFont", OnEmotionFontCallBack);
    }


    void OnTitlesAtlasCallBack(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        if (obj != null)
        {
            ms_title_atlas = (obj as GameObject).GetComponent<UIAtlas>();
        }
    }

    void OnEmotionFontCallBack(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        if (obj != null)
        {
            ms_EmotionFont = (obj as GameObject).GetComponent<UIFont>();
            mFont.mEmotionFont = ms_EmotionFont;
        }
    }


    //返回界面是否处于打开状态
    public bool IsOpen(string uiname)
    {
        return mUIInfos.ContainsKey(uiname) && mUIInfos[uiname].mUIOpenState == eUIState.Opened;
    }

    //显示连接Tips
    public void ShowConnectTips(string msg)
    {
        if (UIConnectTips.Instance) UIConnectTips.Instance.ShowMsg(msg);
    }

    // 关闭屏幕连接Tips
    public void CloseConnectTips()
    {
        if (UIConnectTips.Instance) UIConnectTips.Instance.CloseMsg();
    }

    //显示屏幕提示
    public void PushScreenTip(string tips)
    {
        if (UIScreenTips.Instance) UIScreenTips.Instance.AddScreenMsg(tips);
    }
    //显示屏幕提示，带道具点击
    public void PushScreenTip(string tips, uint itemid)
    {
        if (UIScreenTips.Instance) UIScreenTips.Instance.AddScreenMsg(tips, itemid);
    }

    //显示任务提示
    public void PushTaskTip(string tips)
    {
        if (UITaskTips.Instance) UITaskTips.Instance.AddScreenMsg(tips);
    }

    //显示底部提示
    public void PushBottomTips(string tips)
    {
        if (UIBottomTips.Instance) UIBottomTips.Instance.Show(tips);
    }

    //显示经验
    public void PushExpTip(string tips)
    {
        if (UIExpTips.Instance) UIExpTips.Instance.AddScreenMsg(tips);
    }

    //显示连杀提示
    public void PushMultiKillTip(int num)
    {
        String basestr = string.Format("{0}LZ", num);
        if (MultiKill.Instance) MultiKill.Instance.AddScreenMsg(basestr);
    }

    //增加消息盒子的消息显示
    public void PushMsg(int nId, int nParam1, int nParam2, int nParam3)
    {
        if (PushMsgManager.Instance != null)
        {
            PushMsgManager.Instance.PushMsg(nId, nParam1, nParam2, nParam3);
        }

    }

    //跑马灯消息 
    public void ShowHorseMsg(string msg, int num = 1)
    {
        if (UIScreenTips.Instance)
            UIScreenTips.Instance.AddHorseMsg(msg, num);
    }


    //跑马灯消息 文字跑完前会重复走
    public void ShowHorseMsg(string msg, long time)
    {
        if (UIScreenTips.Instance)
            UIScreenTips.Instance.AddHorseMsg(msg, time);
    }

    //跑马灯消息 为了供挖宝后处理跳转点用
    public void ShowHorseMsg(string msg, int mapId, int mapX, int mapY)
    {
        if (UIScreenTips.Instance)
            UIScreenTips.Instance.AddHorseMsg(msg, mapId, mapX, mapY);
    }

    public void ShowSpeakerMsg(string msg, int num = 1, int type = 1)
    {
        if (UIScreenTips.Instance)
            UIScreenTips.Instance.AddSpeakerMsg(msg, num, type);
    }

    public void ShowTeamInviteMsg()
    {
        if (mUIMain)
            mUIMain.mTeamInviteBox.Open();
    }


    public void RefreshRankUI(object dataList)
    {
        if (mUIMain)
        {
            mUIMain.mBossDamageRankObj.RefreshRankUI((LuaInterface.LuaTable)dataList);
        }
    }

    public void PushBattleSay(string szPotrait, string szName, string szContent, string szSound)
    {
        if (UIBattleSay.Instance)
        {
            UIBattleSay.Instance.AddMsg(szPotrait, szName, szContent, szSound);
        }
    }
    public void AddMessageBoxListener(string name, Callback<bool> callback)
    {
        Messenger<bool>.AddListener(name, callback);
    }
    public void RemoveMessageBoxListener(string name, Callback<bool> callback)
    {
        Messenger<bool>.RemoveListener(name, callback);
    }
    public void AddExMessageBoxListener(string name, Callback<bool, object> callback)
    {
        Messenger<bool, object>.AddListener(name, callback);
    }
    public void RemoveExMessageBoxListener(string name, Callback<bool, object> callback)
    {
        Messenger<bool, object>.RemoveListener(name, callback);
    }
    //不带文本框的消息提示
    public void ShowMessageBox(string content, String callback = "", eBtnType type = eBtnType.Both,
                                string okBtnStr = "確定", string cancelBtnStr = "取消", string titleStr = "提 示", object exparam = null)
    {
        if (mMsgBox != null)
            mMsgBox.ShowMessage(content, type, callback, okBtnStr, cancelBtnStr, titleStr, exparam);
    }

    public void ShowMessageBox(UIMsgBox.MsgBoxInfo info)
    {
        if (mMsgBox != null)
            mMsgBox.ShowMessage(info);
    }

    public void ShowMessageBox2(string content, string callback = "")
    {
        if (mMsgBox != null)
            mMsgBox.ShowMessage(content, eBtnType.Both, callback, "確定", "取消", "提 示");
    }

    //显示礼品码奖励消息框
    public void SCShowMessageBox(string content, string CSCallBack = "", string okBtnStr = "確定", string cancelBtnStr = "取消")
    {
        if (mMsgBox != null)
        {
            string SCCallBack = "Key_UIWealShowMessgeBox";
            mMsgBox.SCShowMessage(content, eBtnType.Both, SCCallBack, okBtnStr, cancelBtnStr, "提 示", CSCallBack);
        }
    }

    //显示带物品的tips
    public void ShowItemTipBox(ItmTipInfo info)
    {
        if (mItemTipBox != null)
            mItemTipBox.ShowMessage(info);
    }
    /// <summary>
    /// 通用兑换回调 
    /// </summary>
    public void ShowDirectExchange(eCurrencyType eTarget, int need, DelegateMulti callBack = null, params object[] values)
    {
        if (mExchangeTip != null)
            mExchangeTip.Show(eTarget, need, callBack, values);
    }

    //给lua使用
    public void LuaShowDirectExchange(int nType,int need)
    {
        eCurrencyType eTarget = (eCurrencyType)nType;
        ShowDirectExchange(eTarget, need);
    }

    //显示缺什么物品，点击之后直接寻路
    public void ShowSearchItemTip(ItemIndex item, int haveInbag, int need = 0, bool dirSearch = true)
    {

        if (dirSearch)
        {
            ShowSearchItemTip(item);
        }
        else
        {
            ItmTipInfo info = new ItmTipInfo();
            info.titleStr = "提 示";
            info.content = string.Format("所需材料不足,點擊道具可以查找。");
            info.type = eBtnType.Single;
            info.okBtnStr = "關 閉";
            info.mItem = item;
            if (need != 0)
            {
                info.strLabNum = string.Format("[ff0000]{0}[-][000000]/{1}[-]", haveInbag, need);
            }
            else
            {
                info.strLabNum = string.Empty;
            }
            ShowItemTipBox(info);
        }
    }

    public void ShowSearchItemTip(ItemIndex item)
    {
        Item newItem = Item.CreateItem(item);
        ItemSetting.BASICPROP_BASEDATA oData = newItem.info;
        string colName = ItemManager.GetColorStr(oData.szName, oData.mPropQuality, false);

        //trak
        newItem.IsTrak = true;

        ShowTips(newItem);

        Instance.PushScreenTip(string.Format(StringsMgr.item_noEnough, colName));
    }

    //抛出 messagebox的回调结果,在返回之前把状态再设回来
    public void MessageBoxCallBack(string name, bool isOk)
    {
        if (!string.IsNullOrEmpty(name))
        {
            Messenger<bool>.Broadcast(name, isOk);
        }
    }

    //抛出 messagebox的回调结果,在返回之前把状态再设回来
    public void MessageBoxExCallBack(string name, bool isOk, object param)
    {
        if (!string.IsNullOrEmpty(name))
        {
            Messenger<bool, object>.Broadcast(name, isOk, param);
        }
    }

    //显示Tips
    public void ShowTips(uint id, UIBase org = null, bool forcetrack = false)
    {
        if (null != mTips)
            mTips.ShowTips(id, org, forcetrack);
    }
    //关闭所有Tips
    public void CloseAllTips()
    {
        if (mMsgBox != null)
            mMsgBox.CloseBox();
        if (mItemTipBox != null)
            mItemTipBox.CloseBox();
        if (mExchangeTip != null)
            mExchangeTip.Close();

        if (mUIMain != null)
        {
            mUIMain.mAchieveCompleteTip.Show(false);
            mUIMain.mSaleTipBox.Close();
        }
    }

    /// <summary>
    /// 根据货币类型判断消息提示框类型
    /// </summary>
    /// <param name="mEc_SelectType">货币类型</param>
    /// <param name="needNum">需要判断是否大于当前数量,needNum为0时直接弹出消息弹窗，否则判断needNum是否大于0</param>
    public bool ShowMsgTipsByECType(eCurrencyType mEc_SelectType, int needNum = -1)
    {
        if (needNum > 0)
        {
            int have = Player.me.GetMyECNum(mEc_SelectType);
            if (have >= needNum)
            {
                return false;
            }
        }
        ShowEcNumNotEnough(mEc_SelectType);
        return true;
    }
    /// <summary>
    /// 仙玉不足
    /// </summary>
    public void ShowEcNumNotEnough(eCurrencyType mEc_SelectType = eCurrencyType.EC_TYPE_XIANYU, string customDesc = "")
    {
        AddMessageBoxListener("Key_ECNumNotEnough", GoToECExchange);
        mTagetType = mEc_SelectType;
        UIMsgBox.MsgBoxInfo info = new UIMsgBox.MsgBoxInfo();
        info.titleStr = "提 示";

        if (string.IsNullOrEmpty(customDesc))
        {
            if (mEc_SelectType != eCurrencyType.EC_TYPE_XIANYU)
            {
                info.content = string.Format("{0}不足,是否前往兌換？", GameUtils.GetECName(((int)mEc_SelectType)));
            }
            else
            {
                info.content = string.Format("{0}不足,是否前往儲值？", GameUtils.GetECName(((int)mEc_SelectType)));
            }
        }
        else
        {
            info.content = customDesc;
        }

        info.type = eBtnType.Both;
        info.okBtnStr = "前往";
        info.callback = "Key_ECNumNotEnough";

        if (mMsgBox != null)
            mMsgBox.ShowMessage(info);
    }

    public void ShowSaleTip(Item mItem, int useCount = 1)
    {
        if (mUIMain != null)
            mUIMain.mSaleTipBox.Show(mItem, useCount);
    }

    void GoToECExchange(bool state)
    {
        if (state)
        {
            UIMoneyExchange.mTargetType = mTagetType;
            if (mTagetType != eCurrencyType.EC_TYPE_XIANYU)
            {
                OpenUI("UIMoneyExchange");
            }
            else
            {
                OpenPayUI(string.Empty);
            }
        }
        RemoveMessageBoxListener("Key_ECNumNotEnough", GoToECExchange);
    }


    //显示Tips
    public void ShowTips(Item item)
    {
        if (null != mTips)
            mTips.ShowTips(item, true);
    }

    // 显示非购
    public void ShowTipsNonBuy(Item item)
    {
        if (null != mTips)
            mTips.ShowTips(item, false);
    }
    //显示Tips
    public void ShowTips(Item item, object data, bool forcetrack = false)
    {
        if (null != mTips)
            mTips.ShowTips(item, data, forcetrack);
    }

    //显示技能Tips
    public void ShowSkillTips(int sklId)
    {
        if(null != mTips)
            mTips.ShowSkillTips(sklId);
    }

    //显示潜能Tips
    public void ShowPotentialTips(int nFactionId)
    {
        if (null != mTips)
            mTips.ShowPotentialTips(nFactionId);
    }

    //显示加成Tips
    public void ShowAddPitchTips(int nFactionId, string num)
    {
        if (null != mTips)
            mTips.ShowAddPitchTips(nFactionId, num);
    }
    // 显示剧情对白：NPC对白/NPC头顶文字气泡
    public void ShowDialog(eDialogType type, object[] data)
    {
        //开NPC对话框，如果上一个对话框没关，关闭talkview
        if (CanOpenUI("UIDialog") && UIDialog.Instance && IsOpen("UITalk"))
            CloseUI("UITalk");

        UIDialog.Instance.ShowDialog(type, data);
    }

    public void ShowPropSelBox(List<ItemIndex> indexes, Action<bool, List<uint>> callback)
    {
        if (mUIMain)
        {
            mUIMain.mPropSelObj.ShowSelPropBox(indexes, callback);
        }
    }

    public void SendChat(ChannelType channel, string target, string text, ChatInputLinkInfo info = null)
    {
        List<ChatInputLinkInfo> items = new List<ChatInputLinkInfo>();
        if (info != null)
        {
            items.Add(info);
        }

        ChatManager.instance.SendChat(channel, target, text, items);
    }

    public void AddSelfChat(int channel, string text)
    {
        ChatManager.instance.AddChat(channel, text);
    }

    public void OpenPhotoGraphic()
    {
        var name = "UIPhotoGraphic";
        var info = GetUIInfo(name);
        if (info == null || info.mUIOpenState == eUIState.Closed)
            OpenUI(name);
    }

    public void OpenPlayerInteractUI(string playerName, eInteractCallUI callUI)
    {
        InteractBtnManager.Instance.OpenPlayerInteractUI(playerName, callUI);
    }

    public void OpenPlayerInteractUI(Npc npc, eInteractCallUI callUI = eInteractCallUI.eInteractNPC)
    {
        if (UIPlayerInteract.Instance)
            UIPlayerInteract.Instance.OpenUI(npc, callUI);
    }

    public void OpenPlayerInteractUI(PlayerInteractInfo info)
    {
        if (UIPlayerInteract.Instance)
            UIPlayerInteract.Instance.OpenUI(info);
    }

    public void ClosePlayerInteractUI()
    {
        if (UIPlayerInteract.Instance)
            UIPlayerInteract.Instance.CloseUI();
    }

    //初始化UI
    public void InitUI(Transform uiRoot, UIFont font, Camera camera, Camera meshcamera, Camera top)
    {
        mUIRoot = uiRoot;
        mFont = font;
        mUICamera = camera;
        mUIMeshCamera = meshcamera;
        mTopCamera = top;

        uiLight = PrefabManager.Instantiate("SceneLight/Light_UImesh") as GameObject;
        GameObject.DontDestroyOnLoad(uiLight);
    }
    public Camera uicamera
    {
        get { return mUICamera; }
    }

    public Camera topcamera
    {
        get { return mTopCamera; }
    }

    public Camera meshcamera
    {
        get
        {
            if (mUIMeshCamera == null)
            {
                //没有UIMeshCamera时，加载一个备用的Camera
                UnityEngine.Object objMeshCamera = Resources.Load("MeshCamera/UIMeshCamera");
                if (objMeshCamera != null)
                {
                    GameObject go = GameObject.Instantiate(objMeshCamera) as GameObject;
                    go.name = "UIMeshCameraBackUp";
                    UnityEngine.GameObject.DontDestroyOnLoad(go);
                    if (go != null)
                    {
                        mUIMeshCamera = go.GetComponent<Camera>();
                    }
                }
            }

            return mUIMeshCamera;
        }
    }

    public bool UIMeshCameraState()
    {
		return mUIMeshCamera != null;
    }

    public void InitUIMutex(List<string[]> lines)
    {
        List<string> uiNames = new List<string>();

        for (int i = 0; i < lines.Count; ++i)
        {
            string[] values = lines[i];
            if (values[0].Equals(string.Empty))
            {
                for (int j = 1; j < values.Length; ++j)
                {
                    uiNames.Add(values[j]);
                }
                continue;
            }

            List<string> content = new List<string>();
            for (int j = 1; j < values.Length; ++j)
            {
                if (values[j] != "1")
                {
                    content.Add(uiNames[j - 1]);
                }
            }
            mutexDict[values[0]] = content;
        }
    }

    public List<string> GetMutexList(string cur)
    {
        List<string> ret = null;
        mutexDict.TryGetValue(cur, out ret);
        return ret;
    }

    void OnUIResLoadCallback2(string path, string szName, UnityEngine.Object obj, string customData, bool alreadyOpened)
    {
        //是重连状态就不显示UI了, 直接释放
        bool hasNotReleased = false;
        if (GameData.Instance.mIsReconnecting)
        {
            hasNotReleased = true;
        }

        if (!mUIInfos.ContainsKey(szName)) hasNotReleased = true;

        if (hasNotReleased)
        {
            if (mUIInfos.ContainsKey(szName))
            {
                mUIInfos[szName].mUIOpenState = eUIState.Closed;
                mUIInfos[szName].mUI = null;
            }
            ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().Release(path, szName, obj);
            return;
        }

        UIInfo info = mUIInfos[szName];

        GameObject uiGo = obj as GameObject;

        uiGo.name = szName;
        uiGo.transform.parent = mUIRoot;

        UIBase ui = uiGo.GetComponent<UIBase>();
        if (ui)
        {
            ui.transform.localPosition = Vector3.back * 10 * info.mUIDetailInfo.mStartOrder;
            ui.transform.localScale = Vector3.one;
            ui.transform.localRotation = Quaternion.Euler(Vector3.zero);

            //ui已经关闭了，释放资源
            if ((info.mUIOpenState == eUIState.CloseAfterLoad && !ui.mCantDestroy) || (ui.mHasUIData && info.mUIData == null))
            {
                //手动释放UI临时数据
                if (true == ui.mIsRemoveUIData)
                {
                    if (null != info.mUIData)
                    {
                        info.mUIData.Release();
                        info.mUIData = null;
                    }
                }
                info.mUIOpenState = eUIState.Closed;
                ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().Release(path, szName, obj);
                return;
            }

            //互斥的ui ,这里是处理网络ui , 比如ui未加载时 请求了ui 互斥ui ,需关闭
            if (mutexDict.ContainsKey(szName))
            {
                List<string> mutexList = mutexDict[szName];
                for (int i = 0; i < mutexList.Count; ++i)
                {
                    if (mUIInfos.ContainsKey(mutexList[i]))
                    {
                        UIInfo mutexInfo = mUIInfos[mutexList[i]];
                        if (mutexInfo.mUIOpenState == eUIState.Opened && mutexInfo.mUI.gameObject.activeSelf)
                        {
                            CloseUI(mutexList[i]);
                        }
                    }
                }
            }
            info.mUI = ui;
            info.mUIOpenState = eUIState.Opened;
            ui.SetName(szName);

            if (!alreadyOpened)
            {
                ui.OpenWindow(mFont, info);
            }

            ui.OnOpen();

            Messenger<String>.Broadcast("UIOpen", szName);
            //添加lua脚本挂接
            if (LuaScriptMgr.Instance.useLua)
            {
                string luaClassName = LuaScriptMgr.Instance.CallFunction<String>("GetUILuaAgentClass", ui.gameObject.name);
                if (!string.IsNullOrEmpty(luaClassName) && ui.gameObject.GetComponent<UILuaAgent>() == null)
                {
                    UILuaAgentBase.awakeClassName = luaClassName;
                    ui.gameObject.AddComponent<UILuaAgent>();
                    UILuaAgentBase.awakeClassName = "";
                }
            }
        }
        else
        {
            info.mUIOpenState = eUIState.Closed;
            UnityEngine.Debug.LogError(String.Format("UI {0} has no UIBase", szName));
        }

        Stopwatch lw = LoaderWatch.End(szName);
        if (null != lw)
        {
            UnityEngine.Debug.Log(String.Format("Open UI {0} Cost {1} ms", szName, lw.ElapsedMilliseconds));
        }
    }

    void OnUIResLoadCallback(UnityEngine.Object obj, string path, string szName, object customData)
    {
        String fullname = Convert.ToString(customData);
        OnUIResLoadCallback2(path, szName, obj, fullname, false);
    }

    /// <summary>
    /// 服务器往客户端UI上绑定数据的方法。
    /// </summary>
    public void OnEventSendToUI(string name, string custom, byte[] data)
    {

        if (mUIInfos.ContainsKey(name) && mUIInfos[name].mUIData != null)
        {
            mUIInfos[name].mUIData.AnalyzeToData(custom, data);
        }
    }

    public UIInfo GetUIInfo(String szName)
    {
        if (mUIInfos.ContainsKey(szName)) return mUIInfos[szName];

        return null;
    }

    public UIBase GetUIByName(String szName)
    {
        if (mUIInfos.ContainsKey(szName)) return mUIInfos[szName].mUI;
        return null;
    }

    /// <summary>
    /// UI是否有数据
    /// </summary>
    /// <param name="szName"></param>
    /// <returns></returns>
    public bool HasUIData(String szName)
    {
        if (mUIInfos.ContainsKey(szName) && mUIInfos[szName].mUIData != null) return true;
        return false;
    }

    public UIData GetUIData(String szName)
    {
        if (mUIInfos.ContainsKey(szName)) return mUIInfos[szName].mUIData;
        return null;
    }

    /// <summary>
    /// 增加UI数据
    /// </summary>
    /// <param name="szName">UI名字</param>
    /// <param name="data">UI数据</param>
    /// <remarks>有些需要先设置到数据的UI，就先设置上了</remarks>   
    public void AddUIData(String szName, UIData data)
    {
        UIInfo info = null;

        if (!mUIInfos.ContainsKey(szName))
        {
            if (!mUISystemInfo.ContainsKey(szName))
            {
                UnityEngine.Debug.LogError(String.Format("Don't exist ui : {0} in Setting SystemInfo", szName));
                return ;
            }

            info = new UIInfo();
            info.mUIDetailInfo = mUISystemInfo[szName];
            info.mUIOpenState = eUIState.Closed;
            mUIInfos[szName] = info;
        }
        else
        {
            info = mUIInfos[szName];
        }

        info.mUIData = data;
    }

    //释放ui的数据
    public void RemoveUIData(String szName)
    {
        if (mUIInfos.ContainsKey(szName))
        {
            UIInfo info = mUIInfos[szName];
            if (info.mUIData != null) info.mUIData.Release();
            info.mUIData = null;
        }

    }

    public void HideAllUI(bool hide)
    {
        if (mUIMain != null)
        {
            mUIMain.HideUI(hide);
        }
    }

    //关闭所有UI
    public void CloseAllUI(bool clearUIDate = false)
    {
        var it = mUIInfos.GetEnumerator();
        List<string> delList = new List<string>();
        while (it.MoveNext())
        {
            UIInfo info = it.Current.Value;
            info.mIsWaitTheUIClose = "";
            if (info.mUIOpenState == eUIState.Opened)
            {
                if (info.mUI.mCantDestroy == false) delList.Add(it.Current.Key);
            }
            else if (info.mUIOpenState == eUIState.WaitingForLoad)
            {
                //等待中的，ui加载好了之后关闭
                info.mUIOpenState = eUIState.CloseAfterLoad;
                UnityEngine.Debug.LogFormat("the ui:{0} will close after load", it.Current.Key);
            }

            if (clearUIDate)
            {
                if (info.mUIData != null) info.mUIData.Release();
                info.mUIData = null;
            }
        }

        for (int i = 0; i < delList.Count; ++i)
        {
            CloseUI(delList[i]);
        }


        CloseAllTips();
        Messenger.Broadcast("Key_CloseAllUI");
    }

    //打开UI
    //数据外面设置
    [Obsolete]
    public void OpenUIByServer(UI_INFO info,UIData data)
    {
    }

    public void SwitchUI(string name)
    {
        if(!IsOpen(name))
        {
            OpenUI(name);
        }else
        {
            CloseUI(name);
        }
    }

    //服务器通过文本协议打开UI
    public void OpenUITextProto(String szName, String param)
    {

        //关闭所有UI
        CloseAllUI(false);

        if (param == null)
        {
            OpenUI(szName);
        }
        else
        {
            String dataType = szName + "Data";
            Type t = Type.GetType(dataType);
            if (t == null)
            {
                UnityEngine.Debug.Log(String.Format("OpenUIRemote , No {0}Data Type", szName));
                return;
            }

            object tObj = Activator.CreateInstance(t);

            MethodInfo method = t.GetMethod("AnalyzeToData");
            if (method == null)
            {
                UnityEngine.Debug.Log(String.Format("OpenUIRemote , {0}Data Type No SetRemoteCallData Method", szName));
                return;
            }

            method.Invoke(tObj, new object[] { param, null });

            OpenUI(szName, tObj as UIData);
        }

        UnityEngine.Debug.LogFormat( "server open ui : {0}", szName);
    }

    //通过服务器下发table打开对应的Ui， param为warmtable
    public void OpenUITextProto2(String szName, LuaInterface.LuaTable param)
    {
        //服务器打开ui， 要关闭之前打开的ui, 
        CloseAllUI(false);

        if (param == null)
        {
            OpenUI(szName);
        }
        else
        {
            String dataType = szName + "Data";
            Type t = Type.GetType(dataType);
            if (t == null)
            {
                UnityEngine.Debug.Log(String.Format("OpenUIRemote , No {0}Data Type", szName));
                return;
            }

            object tObj = Activator.CreateInstance(t);

            MethodInfo method = t.GetMethod("AnalyzeToData2");
            if (method == null)
            {
                UnityEngine.Debug.Log(String.Format("OpenUIRemote , {0}Data Type No SetRemoteCallData Method", szName));
                return;
            }


            method.Invoke(tObj, new object[] { param });

            OpenUI(szName, tObj as UIData);
        }

        UnityEngine.Debug.LogFormat( "server open ui2 : {0}", szName);
    }


    public void OpenUI(String szName, UIData uidata = null ,string waitUI ="")
    {
        if (!CanOpenUI(szName, uidata))
        {
            return;
        }

        LoaderWatch.Begin(szName);

        if (!string.IsNullOrEmpty(waitUI) && mUIInfos.ContainsKey(waitUI))
        {
            UIInfo tinfo = mUIInfos[waitUI];
            tinfo.mIsWaitTheUIClose = string.Empty;
        }

        UIInfo info = null;

        if (mUIInfos.ContainsKey(szName))
        {
            info = mUIInfos[szName];
        }
        else
        {
            if (!mUISystemInfo.ContainsKey(szName))
            {
                return;
            }

            info = new UIInfo();
            info.mUIDetailInfo = mUISystemInfo[szName];
            info.mUIOpenState = eUIState.Closed;
            mUIInfos[szName] = info;
        }

        //设置ui数据
        if (uidata != null) info.mUIData = uidata;

        info.mIsWaitTheUIClose = waitUI;
        if (info.mUIOpenState == eUIState.CloseAfterLoad)
        {
            info.mUIOpenState = eUIState.WaitingForLoad;
        }

        if (info.mUIOpenState == eUIState.Closed)
        {
            if (info.mUI)
            {
                UnityEngine.Debug.LogError(string.Format("The ui : {0} not close,but the state is closed", szName));
                return;
            }
          
            info.mUIOpenState = eUIState.WaitingForLoad;
			ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().Load(string.Format("ui/{0}", szName), szName, OnUIResLoadCallback, null, true);
        }
        else if (info.mUIOpenState == eUIState.WaitingForLoad)
        {
            //之前的操作已经进了队列,需要等资源回来后刷新ui数据,
        }
        else if (info.mUIOpenState == eUIState.Opened)
        {
            if (info.mUI != null)
            {
                info.mUI.gameObject.SetActive(true);
                OnUIResLoadCallback2(Global.getUIPath(szName), szName, info.mUI.gameObject, string.Empty, true);
            }
            else
            {
                UnityEngine.Debug.LogError(string.Format("The ui : {0} closed,but the state open", szName));
            }
        }
        
        mCurOpenUIName = szName;
        Messenger<String>.Broadcast("OpenUI", szName);
    }

    public List<string> getOpenedUiNameList()
    {
        List<string> namelist = new List<string>();
        var it = mUIInfos.GetEnumerator();
        while (it.MoveNext())
        {
            UIInfo info = it.Current.Value;
            if (info.mUIOpenState == eUIState.Opened)
            {
                namelist.Add(info.mUIDetailInfo.mUIName);

            }
        }

        return namelist;
    }

    public void CloseUI(String szName, bool bDestroy = true)
    {
        if (mUIInfos.ContainsKey(szName))
        {
            UIInfo info = mUIInfos[szName];

            if (info.mUIOpenState != eUIState.Opened)
            {
                return;
            }

            if (info.mUI == null)
            {
                UnityEngine.Debug.LogError(string.Format("ui:{0} is null before close it",szName));
                return;
            }

            UIBase ui = info.mUI;

            //不能用 :Destroy，在for中销毁会出错**
			// 公用界面的关闭，在UIBase.OnDest方法里面执行
            ui.gameObject.SetActive(false);
            ui.CloseWindow();

            //手动释放UI的临时数据
            if (null != ui && true == ui.mIsRemoveUIData)
            {
                if (null != info.mUIData)
                {
                    info.mUIData.Release();
                    info.mUIData = null;
                }
            }

            if (bDestroy)
            {
                ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().Release(string.Format("ui/{0}", szName),
                    szName, ui.gameObject);
                info.mUI = null;
                info.mUIOpenState = eUIState.Closed;
            }

            Messenger<String>.Broadcast("UIClose", szName);

            if (_mTrackUI.ContainsKey(szName))
            {
                info.mIsWaitTheUIClose = string.Empty;
                OpenUI(_mTrackUI[szName]);
                _mTrackUI.Remove(szName);
            }
            else
            {
                if (!string.IsNullOrEmpty(info.mIsWaitTheUIClose))
                {
                    OpenUI(info.mIsWaitTheUIClose);
                    info.mIsWaitTheUIClose = string.Empty;
                }
            }
        }
    }

    public static string setItemColor(string str, string colorKey)
    {
        return str;
    }

    public UISystemInfo getUIOpenInfo(string uiName)
    {
        if (mUISystemInfo.ContainsKey(uiName))
        {
            return mUISystemInfo[uiName];
        }
        return null;
    }

    public bool UICanOpen(string uiname)
    {
        return OpenSystemManager.Instance.IsOpened(uiname);
    }

    public void LoadTable(List<string[]> lines)
    {
        mUISystemInfo.Clear();
        for (int i = 1; i < lines.Count; ++i)
        {
            string[] values = lines[i];
            UISystemInfo info = new UISystemInfo();
            info.mUIName = values[2];
            info.mUIOpenLevel = int.Parse(values[3]);
            info.mUIShowName = values[1];
            info.mStartOrder = int.Parse(values[4]);
            info.mCanOpenInDungeon = string.IsNullOrEmpty(values[5]) || (int.Parse(values[5]) > 0);
            mUISystemInfo[info.mUIName] = info;
        }
    }

    public bool CanOpenUI(string uiName, UIData data = null)
    {
        if (!OpenSystemManager.Instance.IsOpened(uiName) && mUISystemInfo.ContainsKey(uiName))
        {
            UIManager.Instance.PushScreenTip(string.Format("{0}系統暫未開放", mUISystemInfo[uiName].mUIShowName));

            return false;
        }

        switch (uiName)
        {
            case "UIEquipDevelop":
                {
                    if (!ItemManager.instance.IsEquippedEquipment(true))
                    {
                        UIManager.Instance.PushScreenTip("您還沒有穿戴可以煉器的裝備");
                        return false;
                    }
                    break;
                }
            case "UITalk":
            case "UIDialog":
                if (mNewbieGuide && mNewbieGuide.CurrentGuideInfo != null)
                {
                    return false;
                }

                if (GetUIByName("UIPhotoGraphic"))
                {
                    return false;
                }

                break;
            default:
                break;
        }

        return true;
    }

    public bool CanControlMainUIByCamera()
    {
        //是否拍照
        if (UIPhotoGraphic.Instance)
        {
            return false;
        }

        return true;
    }

    //清除道具追踪数据
    public void UpDataTrackList(string tbTrackList)
    {
        if (tbTrackList == null)
            return;

        UITips.ClearDataItemTrack();
    }


    //服务器改变了一个装备状态的情况下导致前端显示与后端存储的不一致
    public void UpDataTrackId(string id)
    {
        if (id == null)
            return;
        //DataBaseID,state
        string[] test = id.Split(',');
        int level = 0;
        if (test.Length == 2 && int.TryParse(test[1], out level))
        {
            Messenger.Broadcast("SetItemTrackBtnType", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    //切换场景时打开
    public void OpenUISection(string id)
    {
        if (id == null)
            return;

        int nId = 0;
        if (int.TryParse(id, out nId))
        {
            if (!IsOpen("UISection"))
                OpenUI("UISection", new UISectionData(nId));
        }
    }

    //打开充值UI 自己判断 当前参数是不是空
    public void OpenPayUI(string closeUIName)
    {
        if (!string.IsNullOrEmpty(closeUIName))
        {
            CloseUI(closeUIName);

            OpenUI("UIRecharge", null, closeUIName);
        }
        else
        {
            OpenUI("UIRecharge");
        }
    }

    public void UpdataOfflineTime(string time)
    {
        if (time == null)
            return;
        string[] SplitList = time.Split(',');
        DepositWeal.TGTime = UInt32.Parse(SplitList[0]);
        DepositWeal.ItemTime = UInt32.Parse(SplitList[1]);
        System.Int32 Pinfo = System.Int32.Parse(SplitList[2]);
        System.Int32 opType = System.Int32.Parse(SplitList[3]);
        LuaMessenger<int, int>.Broadcast("Key_DepositWealUseItemOK", Pinfo, opType);
    }
    //更新引导
    public void UpdataOnePDaily(string time)
    {
        //1,2,3,12607
        if (time == null)
            return;
        string[] SplitList = time.Split(',');
        Screening.instance.upDataId(int.Parse(SplitList[0]), System.Int32.Parse(SplitList[1]), System.Int32.Parse(SplitList[2]), System.Int32.Parse(SplitList[3]), System.Int32.Parse(SplitList[4]));
    }
    #region 跳转

    public void PushUITrackData(string currentName, string trackName, params object[] trackData)
    {
        _mTrackUI[trackName] = currentName;
        _mUITrackData[currentName] = trackData;
    }

    public object[] PopUITrackCustomData(string uiName)
    {
        var data = _mUITrackData.GetValue(uiName);
        _mUITrackData.Remove(uiName);
        return data;
    }

    public void OpenUIWeal(int id)
    {
        LuaScriptMgr.Instance.CallTableFunction("uiWeal", "SetInitWeal", new object[]{id});
        OpenUI("UIWeal");
    }

    public void OpenUIGrandceremony(int id)
    {
        LuaScriptMgr.Instance.CallTableFunction("uiGrandceremony", "OpenWealUI", new object[] { id });
    }
    public void TrackUITeam(int actId, int subId)
    {
        int targetId = 0;
        List<TeamTargetInfo> infos = Singleton<TeamSetting>.Instance.GetTeamTargetInfos(actId);
        if(infos != null)
        {
            targetId = infos[subId].mTargetId;
        }
        if (!TeamMgr.Instance.IsInTheTeam())
        {
            OpenUI("UITeam", new UITeamData(targetId));
        }
        else
        {
            if (TeamMgr.Instance.IsCaptain())
            {
                OpenUI("UITeam", new UITeamData(true, targetId));
            }
            else
            {
                OpenUI("UITeam");
            }
        }
    }

    #endregion

    // 快捷补充随身包裹使用物品 
    public void InitQuickBuy(string szItemId, string szMoney)
    {
        mTips.InitQuickBuy(szItemId, szMoney);

    }

    //相机信息

    private Dictionary<string, UIModelCameraInfo> mUIModelCameraInfo = new Dictionary<string, UIModelCameraInfo>();
    /// <summary>
    /// 加载相机信息
    /// </summary>
    /// <param name="data"></param>
    public void LoadModelCameraInfo(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);
        for (int i = 2; i <= tab.rows; i++)
        {
            UIModelCameraInfo mUIModelInfo = new UIModelCameraInfo();
            mUIModelInfo.fieldofview = tab.GetFloat(i, "fieldofview", 0);
            mUIModelInfo.position = UIHelper.String2Vector3(tab.GetString(i, "position"));
            mUIModelInfo.rotation = UIHelper.String2Vector3(tab.GetString(i, "rotation"));
            string strKey = tab.GetString(i, "key");
            if (!string.IsNullOrEmpty(strKey))
            {
                mUIModelCameraInfo[strKey] = mUIModelInfo;
            }
        }

    }
    /// <summary>
    /// 设置相机信息
    /// </summary>
    public void SetUIModelCameraInfo(string key, Camera camera)
    {
        var modelInfo = GetUIModelCameraInfo(key);

        if (modelInfo != null)
        {
            camera.fieldOfView = modelInfo.fieldofview;
            camera.transform.localPosition = modelInfo.position;
            camera.transform.localRotation = Quaternion.Euler(modelInfo.rotation);
        }
        else
        {
            UnityEngine.Debug.LogWarningFormat("set camera info error : {0}", key);
        }
    }

    public UIModelCameraInfo GetUIModelCameraInfo(string key)
    {
        var it = mUIModelCameraInfo.GetEnumerator();
        UIModelCameraInfo info = null;
        while (it.MoveNext())
        {
            if (key.StartsWith(it.Current.Key))
            {
                info = it.Current.Value;
                break;
            }
        }

        if (info == null)
        {
            mUIModelCameraInfo.TryGetValue("default", out info);
        }

        return info;
    }
    public bool HasTempRedTip(int mType)
    {
      return   Player.me.GetTaskValue(TeampRedTipGroupId,mType) == 0;
    }
    public void SetTempRedTip(int mType,int flag = 1)
    {
        Player.me.SetTaskValue(TeampRedTipGroupId, mType, flag);
    }
}
