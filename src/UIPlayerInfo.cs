/*
 * Drives the player info panel. Awake subscribes to Messenger events and OnDestroy unsubscribes
 * and releases the texture context. Start runs UpdateShow, the full refresh from Player.me and
 * several managers, and also applies the VIP level. Narrower handlers redo a single section:
 * energy, ability title, VIP, or the achievement and title red dots. RefreshMoney reruns on each
 * enable, and OnClickGoBtn routes button clicks by GameObject name to other screens.
 */
using UnityEngine;

public class UIPlayerInfo : MonoBehaviour
{
    public UILabel mNameLabel;
    public UILabel mClanLabel;
    public UILabel mBpLabel;
    public UILabel mLvLabel;
    public UILabel mJobLabel;
    public UILabel mCampLabel;
    public UISprite mFiveAttrSpr;
    public UILabel mTitileLabel;
    public UILabel mAccomplishmentLabel;
    public UILabel mOfficialLabel;
    public UILabel mABTitleLabel;
    public UILabel mNotoriety;
    public UISprite mAbtitleBg;
    public UILabel mGoldLabel;
    public UILabel mLGoldLabel;
    public UILabel mMoneyLabel;
    public UILabel mLMoneyLabel;
    public UILabel mEnergyLabel;
    public UILabel mForceHonorLabel;
    public UILabel mHonorLabel;
    public UILabel mPrestigeLabel;
    public UILabel mJiangHunLabel;
    public UISprite mRoleHeadSpr;
    public UISprite mFactionSpr;
    public UILabel mMyExp;              //自己的经验值
    public UILabel mMyEnergy;           //自己的体力文本
    public UISlider mExpSlider;
    public UISlider mEnergySlider;
    public GameObject mEnergyTip;
    public UISprite mVipSprite;
    public UILabel mVipLabel;

    UITextureContext m_picContent;

    public UITexture m_titlePic;    //title挂角图标
    public Transform m_effectPos;   //title特效位置
    private Material m_material;

    /// <summary>
    /// UpdateShow does not touch the VIP widgets, so they are set separately here.
    /// </summary>
    void Start()
    {
        UpdateShow();
        OnVipLvChange(Player.me.curVipLevel);
    }

    /// <summary>
    /// Subscribing in Awake rather than OnEnable keeps the handlers live while the panel is
    /// disabled, until it is destroyed.
    /// </summary>
    void Awake()
    {
        RegMsg();
    }

    void OnDestroy()
    {
        if (m_picContent != null)
        {
            m_picContent.Release();
            m_picContent = null;
        }

        // Without unsubscribing, Messenger would keep calling into this destroyed component.
        UnRegMsg();
    }

    void OnEnable()
    {
        RefreshMoney();
    }

    void RegMsg()
    {
        Messenger<int>.AddListener("Key_UIAchieve_getReward", GetRewardCallBack);
        Messenger<Npc>.AddListener("Key_UpdateABTitle", OnUpdateABTitleLv);
        Messenger.AddListener("Key_PlayerMkpChange", OnPlayerMkpChange);
        Messenger.AddListener("ChangeUIPlayerInfo", UpdateShow);
        Messenger<int>.AddListener("Key_VIPLevelChange", OnVipLvChange);
    }

    /// <summary>
    /// Keys and delegate types must match RegMsg one for one, or a listener stays registered.
    /// </summary>
    void UnRegMsg()
    {
        Messenger<Npc>.RemoveListener("Key_UpdateABTitle", OnUpdateABTitleLv);
        Messenger<int>.RemoveListener("Key_UIAchieve_getReward", GetRewardCallBack);
        Messenger.RemoveListener("Key_PlayerMkpChange", OnPlayerMkpChange);
        Messenger.RemoveListener("ChangeUIPlayerInfo", UpdateShow);
        Messenger<int>.RemoveListener("Key_VIPLevelChange", OnVipLvChange);
    }

    /// <summary>
    /// 更新能力称号.
    /// </summary>.
    void OnUpdateABTitleLv(Npc npc)
    {
        ShowAbTitleTip();
        AbilityTitle at = AbilityTitleMgr.Get(Player.me.GetNpc().GetCurABTitleLevel());
        if (at != null)
        {
            mAbtitleBg.gameObject.SetActive(true);
            UIHelper.SetABTitle(mAbtitleBg, at);
            mABTitleLabel.text = "";
            // The "headlight" child is optional, hence the null check before toggling it.
            Transform trans = mABTitleLabel.transform.Find("headlight");
            if (trans != null)
                trans.gameObject.SetActive(true);
        }
        else
        {
            mABTitleLabel.text = string.Format("{0}", StringsMgr.GetString("G_NO_WORD"));
            mAbtitleBg.gameObject.SetActive(false);
            Transform trans = mABTitleLabel.transform.Find("headlight");
            if (trans != null)
                trans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The int argument is ignored; claiming a reward can change both the achievement and the title
    /// red dots.
    /// </summary>
    void GetRewardCallBack(int sate)
    {
        ShowAchieveTip();
        ShowHudTitleTip();
    }

    void ShowHudTitleTip()
    {
        UIMainGeneralItem mainGeneralItem = mTitileLabel.transform.parent.GetComponent<UIMainGeneralItem>();
        // The red dot is the parent item's mExtObj, shown when CheckTitleRedPointState returns
        // true.
        bool isBubble = Player.me.mTitle.CheckTitleRedPointState();
        mainGeneralItem.mExtObj.SetActive(isBubble);
    }

    void OnNotifyTong(bool state)
    {
        UIMainGeneralItem mainGeneralItem = mClanLabel.transform.parent.GetComponent<UIMainGeneralItem>();
        if (mainGeneralItem != null)
        {
            // The dot appears only when both the FamilyApplication and the FamilyInvited tip
            // states are true.
            mainGeneralItem.mExtObj.SetActive(Singleton<UIMainTips>.Instance.GetTipState(UIMainTips.MainTipType.FamilyApplication) &&
                                              Singleton<UIMainTips>.Instance.GetTipState(UIMainTips.MainTipType.FamilyInvited));
        }
    }

    void UpdateShow()
    {
        mNameLabel.text = Player.me.GetNpc().name;

        long curExp = Player.me.GetExp();
        long nextlevelExp = Player.me.GetNextLevelExp();
        // The cast forces float division, so 300 of 1200 exp gives 0.25 rather than integer 0.
        mExpSlider.value = (float)curExp / nextlevelExp;
         mMyExp.text = string.Format("{0}/{1}",curExp, nextlevelExp);

        FendeDex.Family family = FendeDex.FamilyManager.Instance.SelfFamily;
        // A family with Id 0 is treated as having no family.
        if (family != null && family.Id != 0)
        {
            mClanLabel.text = family.Name;
        }
        else
        {
            mClanLabel.text = StringsMgr.GetString("G_NO_WORD");
        }

        // Head and faction icons are updated only when the main player Npc exists; otherwise they
        // keep their previous sprites.
        if (GameClient.Instance.mainPlayerNpc != null)
        {
            Npc npc = GameClient.Instance.mainPlayerNpc;
            UIHelper.SetJobHeadSprite(mRoleHeadSpr, (int)npc.job);
            UIHelper.SetJobSmallIcon(mFactionSpr, npc.factionId);
        }

        mBpLabel.bitmapFont = UIManager.Instance.mFightFont;
        mBpLabel.text = Global.BattlePointChange(Player.me.curBattlePoint, 2);
        mLvLabel.text = Player.me.GetLevel().ToString();
        mJobLabel.text = Singleton<ChangeJobMgr>.Instance.ChangeJobTitle;
        mCampLabel.text = Npc.GetCampDes(Player.me.GetNpc().camp);
        mNotoriety.text = Player.me.GetNpc().PKValue.ToString();
        if (Player.me.GetNpc().hudTitleData != null)
        {
            TitleSetting.TitleLevelAttr titleLevelAttr = Player.me.GetNpc().hudTitleData;
            UISprite mTitleBg = mTitileLabel.transform.parent.GetComponent<UIMainGeneralItem>().mExtSpr;
            // A title with an image shows the sprite from the title atlas and blanks the text; a
            // title without one clears the atlas and shows its name as text.
            if (!string.IsNullOrEmpty(titleLevelAttr.szTitleImage))
            {
                mTitileLabel.text = "";
                mTitleBg.gameObject.SetActive(true);
                mTitleBg.atlas = UIManager.ms_title_atlas;
                mTitleBg.spriteName = titleLevelAttr.szTitleImage;
                mTitleBg.MakePixelPerfect();
                // The effect plays only when the UIHUDTitle screen is not open.
                if (!string.IsNullOrEmpty(titleLevelAttr.m_effectName) && UIManager.Instance.GetUIByName("UIHUDTitle") == null)
                {
                    // Earlier effect children are destroyed first so repeated refreshes do not
                    // stack effects.
                    NGUITools.DestroyChildren(m_effectPos);
                    UIWealLoadEffect1 effect = m_effectPos.GetComponent<UIWealLoadEffect1>();
                    effect.ResetEffect();
                    // m_effectName is expected as "name;x,y,z". For example "glow;0,1.5,0" gives
                    // path "effects/ui/glow" and offset (0, 1.5, 0). A missing ';' or a missing
                    // coordinate throws IndexOutOfRangeException.
                    string[] nameoffset = titleLevelAttr.m_effectName.Split(';');
                    string[] offset = nameoffset[1].Split(',');
                    // Invariant culture makes '.' the decimal separator whatever the device locale
                    // is.
                    Vector3 offsetVec = new Vector3(float.Parse(offset[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(offset[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(offset[2], System.Globalization.CultureInfo.InvariantCulture));
                    string path = "effects/ui/" + nameoffset[0];
                    effect.InitEffect(path, nameoffset[0], 1.0f, offsetVec, true, -1, Layers.NGUI);
                    m_effectPos.gameObject.SetActive(true);
                }
                else
                {
                    m_effectPos.gameObject.SetActive(false);
                }
            }
            else
            {
                mTitleBg.atlas = null;
                mTitileLabel.text = titleLevelAttr.szTitleName;
            }
        }
        else
        {
            mTitileLabel.text = string.Format("{0}", StringsMgr.GetString("G_NO_WORD"));
            UISprite mTitleBg = mTitileLabel.transform.parent.GetComponent<UIMainGeneralItem>().mExtSpr;
            if (mTitleBg != null)
                mTitleBg.atlas = null;

            // With no title, any running title effect is removed.
            NGUITools.DestroyChildren(m_effectPos);
        }
        ShowHudTitleTip();

        // Finished counts both claimable and claimed achievements; 3 claimable plus 10 claimed out
        // of 50 shows "13/50".
        int finishedAchieveCount = AchieveManager.Instance.GetAchievementByState(AchiveState.e_CanGet).Count + AchieveManager.Instance.GetAchievementByState(AchiveState.e_HasGet).Count;
        int allAchieveCount = AchieveSetting.GetAllAchieve().Count;
        mAccomplishmentLabel.text = string.Format("{0}/{1}", finishedAchieveCount, allAchieveCount);
        ShowAchieveTip();

        mOfficialLabel.text = StringsMgr.GetString("G_NO_WORD");

        // The five-attribute sprite is picked from the Npc's series and set through the dynamic
        // atlas.
        DynamicAtlasMgr.Instance.SetUISprite(mFiveAttrSpr, UIHelper.GetFiveAttrSprName(Player.me.GetNpc().series), UIManager.ms_uicommon_atlas);

        // Same logic as OnUpdateABTitleLv, which redoes only this section when the title changes.
        AbilityTitle at = AbilityTitleMgr.Get(Player.me.GetNpc().GetCurABTitleLevel());
        if (at != null)
        {
            UIHelper.SetABTitle(mAbtitleBg, at);
            mAbtitleBg.gameObject.SetActive(true);
            Transform trans = mABTitleLabel.transform.Find("headlight");
            mABTitleLabel.text = "";
            if (trans != null)
                trans.gameObject.SetActive(true); 
        }
        else
        {
            mABTitleLabel.text = string.Format("{0}", StringsMgr.GetString("G_NO_WORD"));
            mAbtitleBg.gameObject.SetActive(false);
            Transform trans = mABTitleLabel.transform.Find("headlight");
            if (trans != null)
                trans.gameObject.SetActive(false);
        }
        ShowAbTitleTip();

        RefreshMoney();

        // "Energy" here is the player's make points; OnPlayerMkpChange repeats just this part.
        int curEnergy = Player.me.GetCurMakePoint();
        int maxEnergy = Player.me.GetMaxMakePoint();
        mEnergySlider.value = (float)curEnergy / maxEnergy;
        mMyEnergy.text = string.Format("{0}/{1}",curEnergy, maxEnergy);
    }

    void RefreshMoney()
    {
        // Each currency is formatted through NormalizeCountFor8. Bound money is read from a task
        // value rather than from a currency type.
        mGoldLabel.text = UIHelper.NormalizeCountFor8(Player.me.GetMyECNum(eCurrencyType.EC_TYPE_XIANYU), true);
        mLGoldLabel.text = UIHelper.NormalizeCountFor8(Player.me.GetMyECNum(eCurrencyType.EC_TYPE_LINGYU), true);
        mMoneyLabel.text = UIHelper.NormalizeCountFor8(Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI), true);
        mLMoneyLabel.text = UIHelper.NormalizeCountFor8(Player.me.mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDMONEY), true);
        mEnergyLabel.text = "0";
        mForceHonorLabel.text = UIHelper.NormalizeCountFor8(Player.me.GetMyECNum(eCurrencyType.EC_Type_WUXUN), true);
        // These three amounts are shown as raw numbers without NormalizeCountFor8.
        mHonorLabel.text = Player.me.GetMyECNum(eCurrencyType.EC_Type_FAMILYDONATE).ToString();
        mPrestigeLabel.text = Player.me.GetMyECNum(eCurrencyType.EC_Type_XIAYI).ToString();
        mJiangHunLabel.text = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JiangHun).ToString();

    }

    /// <summary>
    /// Handles Key_PlayerMkpChange by refreshing only the energy slider and text, not the whole
    /// panel.
    /// </summary>
    void OnPlayerMkpChange()
    {
        int curEnergy = Player.me.GetCurMakePoint();
        int maxEnergy = Player.me.GetMaxMakePoint();
        mEnergySlider.value = (float)curEnergy / maxEnergy;
        mMyEnergy.text = string.Format("{0}/{1}",curEnergy, maxEnergy);
    }

    void ShowAbTitleTip()
    {
        UIMainGeneralItem mainGeneralItem = mABTitleLabel.transform.parent.GetComponent<UIMainGeneralItem>();
        // The red dot shows whenever AbTitleCanUp reports that an upgrade is available.
        mainGeneralItem.mExtObj.SetActive(AbilityTitleMgr.AbTitleCanUp());
    }

    void ShowAchieveTip()
    {
        // The red dot shows when at least one achievement is claimable, not merely claimed.
        bool isHaveGet = AchieveManager.Instance.GetAchievementByState(AchiveState.e_CanGet).Count > 0;
        UIMainGeneralItem mainGeneralItem = mAccomplishmentLabel.transform.parent.GetComponent<UIMainGeneralItem>();
        mainGeneralItem.mExtObj.SetActive(isHaveGet);
    }
    public void OnClickGoBtn(GameObject obj)
    {
        // The button is identified by its GameObject name; any name not listed shows the G_NO_OPEN
        // screen tip.
        switch (obj.name)
        {
            case "changeName":
                UIManager.Instance.OpenUI("UIRename", null);
                break;
            case "btnAbTitle":
                UIManager.Instance.OpenUI("UIABTitle", null);
                break;
            case "btnHudTitle":
                // UIMyRole is closed first, and its name is passed as the third argument when
                // opening UIHUDTitle.
                UIManager.Instance.CloseUI("UIMyRole");
                UIManager.Instance.OpenUI("UIHUDTitle", null, "UIMyRole");
                break;
            case "btnAchieve":
                UIManager.Instance.OpenUI("UIAchieve", new UIAchieveData(-1, -1));
                break;
            case "btnClan":
                UIManager.Instance.OpenUI("UIFamily", null);
                break;
            case "btnShop":
                UIManager.Instance.OpenUI("UITrading", new UITradingData(eFunctionType.FuncTypeMingPin) {});
                break;
            case "btnNotoriety":
                UIManager.Instance.OpenUI("UINotoriety");
                break;
            case "energyBtn":
                // The energy button activates the mEnergyTip object in place instead of opening a
                // screen through UIManager.
                mEnergyTip.SetActive(true);
                break;
            case "BtnVip":
                UIManager.Instance.OpenUI("UIVip");
                break;  
            default:
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_NO_OPEN"));
                break;
        }
    }
    /// <summary>
    /// Also registered for Key_VIPLevelChange, so the VIP sprite and label follow level changes
    /// while the panel lives.
    /// </summary>
    void OnVipLvChange(int vipLevel)
    {
        UIHelper.SetVipInfo(mVipSprite, mVipLabel, vipLevel);
    }
}
