using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// Main-screen window (opened once the player is in the world): chat, quest and party panel,
/// skill buttons in fight state or the function buttons, and the small tips and boxes that other
/// systems show on it. Its parts are set on the window's view; a part the view lacks is skipped.
/// </summary>
public class UIMain : UIBase
{
    public static UIMain Instance;

    public UIChat mChat;
    public UIMainTaskTeam mTaskAndTeam;
    public UIMainTaskProgressEffect mTaskProgress;
    public UISystemOpen mSystemOpen;
    public UITeamInviteBox mTeamInviteBox;
    public UISaleTips mSaleTipBox;
    public UIPropSel mPropSelObj;
    public AchieveTip mAchieveCompleteTip;
    public UIAwardTip mAwardTip;
    public UIBossDamageRank mBossDamageRankObj;
    public GameObject mBossDamageBtn;
    public UISklBtn[] allSkillBtns;
    public UIPlayerHeadInfoBase mPlayerHead;   // the player's own class head, level and name

    public GameObject mCenter;
    public GameObject mFunctionsBtn;        // function menu, shown out of fight state
    public GameObject mSkillBtnParent;      // skill buttons, shown in fight state
    public GameObject mFunctionSwitchBtn;   // switches between the two
    public GameObject mRed;
    public GameObject mTipsTouch;
    public GameObject mBetterEquipItem;
    public GameObject mBattlePointAni;
    public GameObject mLvlUpAni;
    public GameObject mIMTips;
    public GameObject mDialogBtn;
    public GameObject mRmbBoxBtn;
    public GameObject mCarnivalBtn;
    public GameObject mFreeVipBtn;
    public UILabel mFreeVipTime;
    public UILabel mAutoTweenLabel;
    public UILabel mAnchorLabel;

    public string[] mFontLstArray;
    public bool openAnchor;

    private int mFreeVipId;
    private float mFreeVipEndTime;

    void Awake()
    {
        Instance = this;
        UIManager.Instance.mUIMain = this;
        Messenger.AddListener("Key_OnSyncCurPlayer", ShowPlayerHead);
        Messenger.AddListener("Key_PlayerLevelUp", ShowPlayerHead);
        Messenger.AddListener("ChangeUIPlayerInfo", ShowPlayerHead);
        Messenger.AddListener("PlayerLoginEnd", InitChatSet);
    }

    void Start()
    {
        if (mChat != null) mChat.Init();
    }

    /// <summary>The chat settings are kept per role and server, so they are read once the role is in the world.</summary>
    void InitChatSet()
    {
        if (mChat != null) mChat.mChatSet.Init();
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
        if (UIManager.Instance.mUIMain == this) UIManager.Instance.mUIMain = null;
        Messenger.RemoveListener("Key_OnSyncCurPlayer", ShowPlayerHead);
        Messenger.RemoveListener("Key_PlayerLevelUp", ShowPlayerHead);
        Messenger.RemoveListener("ChangeUIPlayerInfo", ShowPlayerHead);
        Messenger.RemoveListener("PlayerLoginEnd", InitChatSet);
        if (mChat != null) mChat.DeInit();
    }

    void ShowPlayerHead()
    {
        if (mPlayerHead == null || Player.me == null || Player.me.GetNpc() == null) return;
        mPlayerHead.SetHeadInfo(Player.me.GetFactionId(), Player.me.GetLevel());
        mPlayerHead.SetNameAndABTitle(Player.me.GetNpc().name, Player.me.GetNpc().GetCurABTitleLevel());
    }

    void Update()
    {
        if (UIScreenTips.Instance) UIScreenTips.Instance.OnUpdate();
        if (UIExpTips.Instance) UIExpTips.Instance.OnUpdate();
        if (mChat != null) mChat.OnUpdate();
        if (mFreeVipId != 0 && mFreeVipTime != null)
        {
            int left = Mathf.Max(0, (int)(mFreeVipEndTime - Time.realtimeSinceStartup));
            mFreeVipTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", left / 3600, left / 60 % 60, left % 60);
            if (left == 0) CloseFreeVip();
        }
    }

    public override void OnClickEvent(GameObject obj)
    {
        if (obj != null && obj == mFunctionSwitchBtn && mSkillBtnParent != null)
        {
            switchFightState(!mSkillBtnParent.activeSelf);
        }
        else if (obj != null && mFunctionsBtn != null && obj.transform.parent == mFunctionsBtn.transform)
        {
            UIManager.Instance.OpenUI(obj.name, FunctionData(obj.name));    // a function button is named after its window
        }
    }

    /// <summary>The data that the client's own openers of a function button's window give it.</summary>
    static UIData FunctionData(string window)
    {
        switch (window)
        {
            case "UIActivity": return new UIActivityData();
            case "UIMyRole": return new UIMyRoleData();
            case "UIRelations": return new UIRelationsData();
            case "UIWardrobe": return new UIWardrobeExData(eFunctionType.Cloths);
            default: return null;
        }
    }

    /// <summary>Fight state shows the skill buttons, otherwise the function buttons.</summary>
    public void switchFightState(bool fight)
    {
        if (mSkillBtnParent != null) mSkillBtnParent.SetActive(fight);
        if (mFunctionsBtn != null) mFunctionsBtn.SetActive(!fight);
    }

    public void SwitchFight(bool fight)
    {
        switchFightState(fight);
        if (mRed != null) mRed.SetActive(fight);
    }

    /// <summary>Hides the main screen while a talk dialog is up.</summary>
    public void DialogHide(bool hide)
    {
        HideUI(hide);
    }

    public void HideUI(bool hide)
    {
        UIPanel[] panels = GetComponentsInChildren<UIPanel>(true);
        for (int i = 0; i < panels.Length; ++i)
        {
            panels[i].alpha = hide ? 0f : 1f;
        }
    }

    public void SetDialogBtnState(bool show)
    {
        if (mDialogBtn != null) mDialogBtn.SetActive(show);
    }

    public void SetAnchorInfo(string info, bool onAir)
    {
        if (mAnchorLabel != null) mAnchorLabel.text = info;
        openAnchor = onAir;
    }

    public void ShowRmbBox(bool show)
    {
        if (mRmbBoxBtn != null) mRmbBoxBtn.SetActive(show);
    }

    public void ShowCarnivaBtn()
    {
        if (mCarnivalBtn != null) mCarnivalBtn.SetActive(!CarnivalManager.Instance.IsEnded());
    }

    public void ShowFreeVip(int nId, int remainTime)
    {
        mFreeVipId = nId;
        mFreeVipEndTime = Time.realtimeSinceStartup + remainTime;
        if (mFreeVipBtn != null) mFreeVipBtn.SetActive(true);
    }

    public void CloseFreeVip()
    {
        mFreeVipId = 0;
        if (mFreeVipBtn != null) mFreeVipBtn.SetActive(false);
    }

    public void ShowCommonAward(List<CommonMaterialData> award, string title)
    {
        if (mAwardTip == null) return;
        mAwardTip.gameObject.SetActive(true);
        mAwardTip.OpenTip(award, title);
    }

    public void StartAutoTweenLabel(string text)
    {
        if (mAutoTweenLabel == null) return;
        mAutoTweenLabel.text = text;
        mAutoTweenLabel.gameObject.SetActive(true);
    }

    public void StopAutoTweenLabel(bool clear = false)
    {
        if (mAutoTweenLabel == null) return;
        mAutoTweenLabel.gameObject.SetActive(false);
        if (clear) mAutoTweenLabel.text = "";
    }

    public void UpdateTaskProgress()
    {
        if (mTaskProgress != null) mTaskProgress.SetProgress(TaskManager.Instance.GetCurMainTaskProgress() / 100f);
    }

    public void UpdateTaskTack()
    {
        if (mTaskAndTeam != null) mTaskAndTeam.mTask.GetComponent<UIMainTaskContainer>().UpdateView();
    }

    /// <summary>A welfare sub-activity is active while the Lua WealManager holds its data.</summary>
    public bool activeSubAct(int nType, int nClientIndex)
    {
        object[] result = LuaScriptMgr.Instance.CallTableFunction("WealManager", "GetWealData", nType, nClientIndex);
        return result != null && result.Length > 0 && result[0] is LuaTable;
    }

    public bool showSubActRedTip(int nType, int nClientIndex)
    {
        return activeSubAct(nType, nClientIndex) && UIHelper.GetShowFlagType(nType, nClientIndex) > 0;
    }

    /// <summary>The main-screen button of a system is named after the window it opens.</summary>
    public UIMainSystemInfo GetMainSystemInfo(string sysUIName)
    {
        Transform btn = null;
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
            if (t != transform && t.name == sysUIName) { btn = t; break; }
        if (btn == null) return null;
        UIMainSystemInfo info = new UIMainSystemInfo();
        info.mBtnInfo = btn.gameObject;
        info.ParentGrid = btn.parent != null ? btn.parent.GetComponent<UIGrid>() : null;
        return info;
    }
}
