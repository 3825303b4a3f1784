/*
 * Shows the player's primary and secondary stats and lets the player spread unspent potential
 * points over strength, dexterity, vitality and energy, using plus and minus buttons, sliders or
 * an automatic weighted split. Pending points live in the four m_Cur*Num fields, and UpdataNum
 * turns them into green preview bonuses, slider bars and button visibility. Points already spent
 * are rebuilt by SetAddPotentia into the static m_*Num counts, and every stat's total is capped at
 * 60% of all potential. Confirming sends the pending counts through ProtocolFuns. A
 * "Key_UIPropertyPanelUpdata" message then clears the pending counts and redraws the panel, and
 * resets go either through a message box or through an item-cost popup, depending on the level
 * tier.
 */
using UnityEngine;
using System;
using System.Text;
using System.Runtime.InteropServices;

/// <summary>
/// Unity calls OnEnable before Start, so on the first activation the panel fills itself before the
/// listeners in Start are registered. Each later enable recomputes everything from Player.me.
/// </summary>
public class UIPropertyPanel : MonoBehaviour {

    //獲取最大属性點用
    public int mMaxNum = 999;
    //物理攻擊力數值 -顏色
    public string szColor = "[454545]";

    //力量
    public UILabel m_Strength;

    //敏捷
    public UILabel m_Dexterity;
    //耐力
    public UILabel m_Vitality;
    //精力
    public UILabel m_Energy;

    //力量二级属性加成
    public UILabel m_currentLifeMax; //生命上限
    public UILabel m_currentStaminaMax; //体力上限
    public UILabel m_physicsDamage; //物理攻击

    //敏捷二级属性加成
    public UILabel m_Miss; //攻击等级
    public UILabel m_Dodge; //防御等级

    //精力二级属性加成
    public UILabel m_DeadlyStrike;//基础会心
    public UILabel m_DeadlyStrikeDamage; //会心伤害比
    public UILabel m_Tenacity;//基础坚毅

    public UILabel m_runSpeed; //基础轻功速度

    //各系攻防
    public UILabel m_jinkang; //金抗
    public UILabel m_mukang; //木抗
    public UILabel m_shuikang; //水抗
    public UILabel m_huokang; //火抗
    public UILabel m_tukang; //土抗

    //恢复
    public UILabel m_smhuifu; // 生命每秒恢复
    public UILabel m_tlhuifu; //体力每秒恢复

    //忽视
    public UILabel m_ignoredefend;//忽略防御
    public UILabel m_ignoreresist;//忽视各系抗性
    public UILabel m_bsjianmian; //坚毅心伤比

    //--------------抗性图及其属性
    //眩晕
    public UILabel m_xuanyunjv;
    /// <summary>
    /// UpdataUI fills each five-label group from npc.arrStates in this order of indexes: 4, 2, 1,
    /// 3, 0 for xuanyun, chihuan, xuruo, zhuoshang and shoushang. The same order holds for the
    /// rate, time, enhance and timeAdd groups.
    /// </summary>
    public UILabel m_chihuanjv;
    public UILabel m_xuruojv;
    public UILabel m_zhuoshangjv;
    public UILabel m_shoushangjv;

    //时间
    public UILabel m_xuanyun;
    public UILabel m_chihuan;
    public UILabel m_xuruo;
    public UILabel m_zhuoshang;
    public UILabel m_shoushang;

    //增幅
    public UILabel m_xuanyunjvenhance;
    public UILabel m_chihuanjvenhance;
    public UILabel m_xuruojvenhance;
    public UILabel m_zhuoshangjvenhance;
    public UILabel m_shoushangjvenhance;

    public UILabel m_xuanyuntimeAdd;
    public UILabel m_chihuantimeAdd;
    public UILabel m_xuruotimeAdd;
    public UILabel m_zhuoshangtimeAdd;
    public UILabel m_shoushangtimeAdd;

    //会心
    public UILabel m_huixingA;
    /// <summary>
    /// The A labels show deadlyStrike[1..4].nCurrentDeadlyStrikeP and the M labels show
    /// nDefenceDeadlyStrikeP, both divided by 10 with one decimal.
    /// </summary>
    public UILabel m_huixingM;
    public UILabel m_kuangbaoA;
    public UILabel m_kuangbaoM;
    public UILabel m_zhuoyueA;
    public UILabel m_zhuoyueM;
    public UILabel m_wuweiA;
    public UILabel m_wuweiM;
    //--------------抗性图及其属性 END

    public UIScrollView m_labelSV;
    /// <summary>
    /// MomentumMove turns these two sprites on and off as scroll indicators for m_labelSV.
    /// </summary>
    public UISprite m_ShangSprite;
    public UISprite m_XiaSprite;
    //潜能分配

    public UILabel m_RemainPotential;

    public UILabel m_CurStrength;
    public UILabel m_CurDexterity;
    public UILabel m_CurVitality;
    public UILabel m_CurEnergy;

    //当前端获取是有就标记
    public static int m_StrengthNum = 0;
    public static int m_DexterityNum = 0;
    public static int m_VitalityNum = 0;
    public static int m_EnergyNum = 0;

    /// <summary>
    /// Set when a slider event had to pull its count back to the remaining potential; the next
    /// slider event for that stat is then dropped once.
    /// </summary>
    public bool m_IsStrengthValue; //是否滑动过Slider控件
    public bool m_IsDexterityValue;
    public bool m_IsVitalityValue;
    public bool m_IsEnergyValue;

    /// <summary>
    /// Slider fractions in the range 0..1, equal to (stat + pending) / (cap + stat - assigned); 1.0
    /// means the stat has reached the 60% cap.
    /// </summary>
    public double m_CurStrengthValue;
    public double m_CurDexterityValue;
    public double m_CurVitalityValue;
    public double m_CurEnergyValue;

    /// <summary>
    /// Points chosen on this panel but not yet sent. OnEnable, RemainPotentiaOK and TJPotential
    /// zero them, and UpdataNum clamps them at zero.
    /// </summary>
    public int m_CurStrengthNum;
    public int m_CurDexterityNum;
    public int m_CurVitalityNum;
    public int m_CurEnergyNum;

    public UISlider m_CurStrengthSlider;
    public UISlider m_CurDexteritySlider;
    public UISlider m_CurVitalitySlider;
    public UISlider m_CurEnergySlider;

    /// <summary>
    /// UpdataNum shows each of these only while its stat has pending points.
    /// </summary>
    public UIButton m_CurStrengthButton;
    public UIButton m_CurDexterityButton;
    public UIButton m_CurVitalityButton;
    public UIButton m_CurEnergyButton;

    //状态加减
    public UIButton m_SubStrengthButton;
    public UIButton m_SubDexterityButton;
    public UIButton m_SubVitalityButton;
    public UIButton m_SubEnergyButton;

    /// <summary>
    /// Set by every "btn" click and cleared at the end of UpdataNum. While it is set, Slider events
    /// reaching OnClickEvent return at once, so the slider values that UpdataNum writes cannot
    /// change the counts again.
    /// </summary>
    private bool mIsSetNum=false;//是滑动条还是输入整数

    /// <summary>
    /// Remaining potential minus all pending points, as shown in m_RemainPotential; UpdataNum uses
    /// it to decide on the Sub buttons.
    /// </summary>
    private int RemainPotentia = 0;
    /// <summary>
    /// Message box ids: Start registers a listener for each, and ShowMessageBox passes the same id,
    /// so the answer reaches RestPropertyPotential or PotentialAssign.
    /// </summary>
    private const string MsgCallBack = "RestPropertyPotential";
    private const string MsgCallBack1 = "PotentialAssign";

    private bool mIsPotentiaSlider = false;

    /// <summary>
    /// SetPotentiaLevel reads its first three comma-separated entries as ascending level limits for
    /// tiers 1, 2 and 3. Fewer entries, or ones that are not numbers, make the index or int.Parse
    /// throw.
    /// </summary>
    static public string mszPotentiaLevel="";
    static public string mszAutoPotentia = "";
    /// <summary>
    /// Tier 1 hides manual allocation, tiers 2 and above show the success tips in RemainPotentiaOK,
    /// and tier 3 makes a reset cost items. It keeps its old value when the level is above the
    /// third limit.
    /// </summary>
    public int mnPotentiaLevel;

    //灰掉的Obj
    public GameObject[] mUILevel1;
    //显示的文字
    public GameObject mUILevelText1;

    /// <summary>
    /// Popup for the reset that costs items: SetRestPotential fills it, and the TipsOk and
    /// TipsCancel buttons close it.
    /// </summary>
    public GameObject mUITips;
    public UILabel mUITipsUILabel;
    public UILabel mUITipsUILabelText;
    public GameObject mUITipsItem;
    /// <summary>
    /// Owner passed to UIPropItemMgr when the popup's item slot is created for the first time.
    /// </summary>
    public UIBase mUIBase;

    //属性面板 base
    public GameObject mBase;

    //属性面板 better
    public GameObject mBetter;

    /// <summary>
    /// SetTab swaps the normal sprite and the two children of this button and of mBtnBetter to mark
    /// the active tab.
    /// </summary>
    public UIButton mBtnBase;

    //潜能面板按钮
    public UIButton mBtnBetter;

    /// <summary>
    /// 是否初始化
    /// </summary>
    bool mIsInit = false;
	/// <summary>
	/// mIsInit records that the listeners were added, so OnDestroy removes them only when Start has
	/// run.
	/// </summary>
	void Start(){
        mIsInit = true;
        UIManager.Instance.AddMessageBoxListener(MsgCallBack1, PotentialAssign);
        UIManager.Instance.AddMessageBoxListener(MsgCallBack, RestPropertyPotential);
        m_labelSV.onMomentumMove += MomentumMove;
        Messenger<int>.AddListener("Key_UIPropertyPanelUpdata",RemainPotentiaOK);

        //调节透明度
        this.m_Strength.transform.parent.GetChild(0).GetComponent<UISprite>().alpha = 0.6f;
        this.m_Dexterity.transform.parent.GetChild(0).GetComponent<UISprite>().alpha = 0.6f;
        this.m_CurVitality.transform.parent.GetChild(0).GetComponent<UISprite>().alpha = 0.6f;
        this.m_Energy.transform.parent.GetChild(0).GetComponent<UISprite>().alpha = 0.6f;

        // Opens on the base stats tab; SetTab later keeps the buttons in step with this.
        mBase.SetActive(true);
        mBetter.SetActive(false);
	}
	/// <summary>
	/// Drops any unsent selection each time the panel is shown.
	/// </summary>
	void OnEnable()
    {
        m_CurStrengthNum = 0;
        m_CurDexterityNum = 0;
        m_CurVitalityNum = 0;
        m_CurEnergyNum = 0;
        
        // The order matters: UpdataValue divides by the assigned counts that SetAddPotentia has
        // just rebuilt, and UpdataUI draws the sliders from both.
        SetAddPotentia();
       
        UpdataValue();
       
        UpdataUI();
	}

    /// <summary>
    /// Rebuilds spent points as the current stat minus the baseline for this level and the baseline
    /// for level 0. For example, strength 120 with baselines 50 and 30 gives 40 assigned points.
    /// </summary>
    void SetAddPotentia()
    {
        int nLevel = Player.me.GetLevel();
        int factionId = Player.me.GetFactionId();

        m_StrengthNum = Player.me.strength - PlayerSetting.GetLevelStrength(nLevel, factionId) - PlayerSetting.GetLevelStrength(0, factionId);
        m_DexterityNum = Player.me.dexterity - PlayerSetting.GetLevelDexterity(nLevel, factionId) - PlayerSetting.GetLevelDexterity(0, factionId);
        m_VitalityNum = Player.me.vitality - PlayerSetting.GetLevelVitality(nLevel, factionId) - PlayerSetting.GetLevelVitality(0, factionId);
        m_EnergyNum = Player.me.energy - PlayerSetting.GetLevelEnergy(nLevel, factionId) - PlayerSetting.GetLevelEnergy(0, factionId);
        #region debug
        String key = "AssignPotentialLog" + Player.me.GetNpc().name;
        // The raw values are stored in PlayerPrefs before clamping, so a negative result is kept
        // under a key that carries the character's name.
        if (m_StrengthNum < 0 || m_DexterityNum < 0 || m_VitalityNum < 0 || m_EnergyNum < 0)
        {
            PlayerPrefs.SetString(key, string.Format("{0}_{1}_{2}_{3}", m_StrengthNum, m_DexterityNum, m_VitalityNum, m_EnergyNum));
            PlayerPrefs.Save();
        }
        #endregion
        // Clamping at zero keeps negative counts out of the cap sums and slider sizes.
        if (m_StrengthNum < 0)
        {
            m_StrengthNum = 0;
        }
        if (m_DexterityNum < 0)
        {
            m_DexterityNum = 0;
        }
        if (m_VitalityNum < 0)
        {
            m_VitalityNum = 0;
        }
        if (m_EnergyNum < 0)
        {
            m_EnergyNum = 0;
        }
        #region debug
        string szLog = "";
        //等级潜能LOG
        if (PlayerPrefs.HasKey(key))
        {
            szLog = PlayerPrefs.GetString(key, string.Empty);
            string[] aszlog = szLog.Split('_');
        }
        #endregion
    }

    void SetPotentiaLevel()
    {
        // Resets the lock view first, so that only the tier 1 branch hides the allocation objects
        // and shows the text.
        mUILevelText1.SetActive(false);
        for (int i = 0; i < mUILevel1.Length;++i )
        {
            mUILevel1[i].SetActive(true);
        }
        int nLevel = Player.me.GetLevel();
        // With limits "30,60,90", level 30 gives tier 1, level 45 gives tier 2, level 90 gives
        // tier 3, and level 95 leaves mnPotentiaLevel unchanged.
        string[] aszPotential = mszPotentiaLevel.Split(',');
        if (nLevel <= int.Parse(aszPotential[0]))
        {
            mnPotentiaLevel = 1;
            for (int i = 0; i < mUILevel1.Length; ++i)
            {
                mUILevel1[i].SetActive(false);
            }
            mUILevelText1.SetActive(true);
            // The label shows the first level limit followed by a fixed text.
            mUILevelText1.transform.GetChild(0).GetComponent<UILabel>().text = int.Parse(aszPotential[0]) + "級後開啟自主投點";
        }
        else if (nLevel <= int.Parse(aszPotential[1]))
        {
            mnPotentiaLevel = 2;
        }
        else if (nLevel <= int.Parse(aszPotential[2]))
        {
            mnPotentiaLevel = 3;
        } 
    }


    /// <summary>
    /// Called on scroll momentum. It shows the upper indicator once the clip offset has gone more
    /// than 40 units below zero.
    /// </summary>
    void MomentumMove()
    {
        //设置移动限制
        if (m_labelSV.gameObject.GetComponent<UIPanel>().clipOffset.y < -40)
        {
            m_ShangSprite.gameObject.SetActive(true);
        }
        else
        {
            m_ShangSprite.gameObject.SetActive(false);
        }

        // The lower indicator shows when the spring target's y is exactly 3, hides when the clip
        // offset is within 20 units of the target (target.y 200 hides it below -180), and shows in
        // every other case, including when there is no SpringPanel.
        if (m_labelSV.gameObject.GetComponent<SpringPanel>() != null &&
            m_labelSV.gameObject.GetComponent<SpringPanel>().target.y==3)
        {
            //到底了
            m_XiaSprite.gameObject.SetActive(true);
        }
        else if (m_labelSV.gameObject.GetComponent<SpringPanel>() != null &&
            m_labelSV.gameObject.GetComponent<UIPanel>().clipOffset.y < -m_labelSV.gameObject.GetComponent<SpringPanel>().target.y + 20)
        {
            m_XiaSprite.gameObject.SetActive(false);
        }
        else
        {
            m_XiaSprite.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Listener for the panel update message. The argument's sign picks the tip: above zero gives
    /// the assign tip, below zero the reset tip, and zero gives no tip. mnPotentiaLevel here still
    /// comes from the previous UpdataUI, because the tier is recomputed only in the UpdataUI call
    /// below.
    /// </summary>
    void RemainPotentiaOK(int nStrengthAssign)
    {
        m_CurStrengthNum = 0;
        m_CurDexterityNum = 0;
        m_CurVitalityNum = 0;
        m_CurEnergyNum = 0;
        // Runs the same sequence as OnEnable so the new server stats replace both the pending and
        // the assigned counts.
        SetAddPotentia();
        if (nStrengthAssign > 0 && mnPotentiaLevel >= 2)
        {
            UIManager.Instance.PushScreenTip("投點成功");
        }
        else if (nStrengthAssign < 0 && mnPotentiaLevel >= 2)
        {
            UIManager.Instance.PushScreenTip("洗點成功");
        }
        UpdataValue();
        UpdataUI();
    }
	void OnDestroy(){
        // Each removal matches an addition in Start.
        if (mIsInit)
        {
            UIManager.Instance.RemoveMessageBoxListener(MsgCallBack1, PotentialAssign);
            UIManager.Instance.RemoveMessageBoxListener(MsgCallBack, RestPropertyPotential);
            m_labelSV.onMomentumMove -= MomentumMove;
            Messenger<int>.RemoveListener("Key_UIPropertyPanelUpdata", RemainPotentiaOK);
        }
	}

	/// <summary>
	/// Fills every stat label with the NPC's current values. UpdataNum, called at the end, then
	/// overwrites the damage, resist, defence, life, attack-rating and base deadly-strike labels
	/// with versions that show the preview bonus.
	/// </summary>
	void UpdataUI()
    {
        // Runs first so that the lock view and mnPotentiaLevel match the current level before
        // anything else reads them.
        SetPotentiaLevel();
        Npc npc = Player.me.GetNpc();

        #region 人物相关信息

        //生命上限
        m_currentLifeMax.text = szColor + npc.currentLifeMax.ToString();

        //体力上限
        m_currentStaminaMax.text = szColor + npc.currentStaminaMax.ToString();

        //物理攻击
        int physicsDamage = npc.physicsDamage.value[0] + npc.currentAddPhysicsDamage + npc.weaponBaseDamageTrim + GetSeriesDamage();
        // Physical attack is value[0], plus the added physical damage, plus the weapon trim, plus
        // the enhance damage summed over the damage types in GetSeriesDamage.
        m_physicsDamage.text = szColor + physicsDamage.ToString();

        //攻击等级
        m_Miss.text = szColor + npc.currentAttackRating.ToString();



        //防御等级

        m_Dodge.text = szColor + npc.currentDefend.ToString();

        //基础会心
        m_DeadlyStrike.text = szColor + npc.deadlyStrike[0].nCurrentDeadlyStrike.ToString();

        //会心伤害比
        m_DeadlyStrikeDamage.text = szColor + npc.deadlyStrike[0].nDeadlystrikeDamagePercent.ToString() + "%";

        //基础坚毅
        m_Tenacity.text = szColor + npc.deadlyStrike[0].nDefenceDeadlyStrike.ToString();

        //里轻功速度
        m_runSpeed.text = szColor + npc.currentRunSpeed.ToString();


        //金
        m_jinkang.text = szColor + npc.arrDamages[1].GetCurResist();
        //木
        m_mukang.text = szColor + npc.arrDamages[2].GetCurResist();
        //水
        m_shuikang.text = szColor + npc.arrDamages[3].GetCurResist();
        //火
        m_huokang.text = szColor + npc.arrDamages[4].GetCurResist();
        //土
        m_tukang.text = szColor + npc.arrDamages[5].GetCurResist();

        //基础生命
        m_smhuifu.text = szColor + npc.currentLifeReplenish;

        //基础体力
        m_tlhuifu.text = szColor + npc.currentStaminaReplenish;

        //忽视防御
        m_ignoredefend.text = szColor + npc.currentIgnoreDefense;

        //忽视各系抗性
        m_ignoreresist.text = szColor + npc.ignoreResist.ignoreResistV;

        //心伤减免系数
        m_bsjianmian.text = szColor + npc.deadlyStrike[0].nDefenceDeadlyStrikeDamageTrimP + "%";

        //灰心
        m_huixingA.text = szColor + ((float)npc.deadlyStrike[1].nCurrentDeadlyStrikeP / 10).ToString("N1") + "%";
        //狂暴
        m_kuangbaoA.text = szColor + ((float)npc.deadlyStrike[2].nCurrentDeadlyStrikeP / 10).ToString("N1") + "%";
        //灼月
        m_zhuoyueA.text = szColor + ((float)npc.deadlyStrike[3].nCurrentDeadlyStrikeP / 10).ToString("N1") + "%";
        //无畏
        m_wuweiA.text = szColor + ((float)npc.deadlyStrike[4].nCurrentDeadlyStrikeP / 10).ToString("N1") + "%";


        // Divided by 10 with format "N1", so a stored 125 shows as "12.5%".
        m_huixingM.text = szColor + ((float)npc.deadlyStrike[1].nDefenceDeadlyStrikeP / 10).ToString("N1") + "%";
        m_kuangbaoM.text = szColor + ((float)npc.deadlyStrike[2].nDefenceDeadlyStrikeP / 10).ToString("N1") + "%";
        m_zhuoyueM.text = szColor + ((float)npc.deadlyStrike[3].nDefenceDeadlyStrikeP / 10).ToString("N1") + "%";
        m_wuweiM.text = szColor + ((float)npc.deadlyStrike[4].nDefenceDeadlyStrikeP / 10).ToString("N1") + "%";

        //眩晕

        m_xuanyunjv.text = szColor + npc.arrStates[4].GetResistRate();
        //痴幻
        m_chihuanjv.text = szColor + npc.arrStates[2].GetResistRate();
        //虚弱
        m_xuruojv.text = szColor + npc.arrStates[1].GetResistRate();
        //灼伤
        m_zhuoshangjv.text = szColor + npc.arrStates[3].GetResistRate();
        //瘫痪
        m_shoushangjv.text = szColor + npc.arrStates[0].GetResistRate();

        //眩晕

        m_xuanyun.text = szColor + npc.arrStates[4].GetResistTime();
        //痴幻
        m_chihuan.text = szColor + npc.arrStates[2].GetResistTime();
        //虚弱
        m_xuruo.text = szColor + npc.arrStates[1].GetResistTime();
        //灼伤
        m_zhuoshang.text = szColor + npc.arrStates[3].GetResistTime();
        //瘫痪
        m_shoushang.text = szColor + npc.arrStates[0].GetResistTime();

        //眩晕
        m_xuanyunjvenhance.text = szColor + npc.arrStates[4].GetAttackRate();
        //痴幻
        m_chihuanjvenhance.text = szColor + npc.arrStates[2].GetAttackRate();
        //虚弱
        m_xuruojvenhance.text = szColor + npc.arrStates[1].GetAttackRate();
        //灼伤
        m_zhuoshangjvenhance.text = szColor + npc.arrStates[3].GetAttackRate();
        //瘫痪
        m_shoushangjvenhance.text = szColor + npc.arrStates[0].GetAttackRate();

        //眩晕
        m_xuanyuntimeAdd.text = szColor + npc.arrStates[4].GetAttackTime();
        //痴幻
        m_chihuantimeAdd.text = szColor + npc.arrStates[2].GetAttackTime();
        //虚弱
        m_xuruotimeAdd.text = szColor + npc.arrStates[1].GetAttackTime();
        //灼伤
        m_zhuoshangtimeAdd.text = szColor + npc.arrStates[3].GetAttackTime();
        //瘫痪
        m_shoushangtimeAdd.text = szColor + npc.arrStates[0].GetAttackTime();
        #endregion

        //潜能点
        RemainPotentia = Player.me.GetRemainPotential();
        // The top labels use the cur* stats, while the slider maths elsewhere uses strength,
        // dexterity, vitality and energy.
        m_Strength.text = Player.me.curStrength.ToString();
        m_Dexterity.text = Player.me.curDexterity.ToString();
        m_Vitality.text = Player.me.curVitality.ToString();
        m_Energy.text = Player.me.curEnergy.ToString();
        // Must come after RemainPotentia and the base labels are set, because it overwrites
        // several of them with preview text.
        UpdataNum();
	}
    //四系伤害取值
    int GetSeriesDamage()
    {
        // Adds GetEnhanceDamage over arrDamages indexes 0 to 8, so the array needs at least nine
        // entries.
        int nSeriesDamage = 0;
        //增加
        for (int i = 0; i < 9; ++i)
        {
            nSeriesDamage += Player.me.GetNpc().arrDamages[i].GetEnhanceDamage();
        }
        return nSeriesDamage;
    }
    /// <summary>
    /// Central redraw after any change to the pending counts: it writes the counts, the previews,
    /// the slider geometry and the button states, then clears mIsSetNum and returns to the base
    /// tab.
    /// </summary>
    void UpdataNum()
    {
        if (m_CurStrengthNum < 0)
        {
            m_CurStrengthNum = 0;
        }
        if (m_CurDexterityNum < 0)
        {
            m_CurDexterityNum = 0;
        }
        if (m_CurVitalityNum < 0)
        {
            m_CurVitalityNum = 0;
        }
        if (m_CurEnergyNum < 0)
        {
            m_CurEnergyNum = 0;
        }
        // With 10 remaining and 3, 2, 0 and 1 pending, the label shows 4; a value of zero or below
        // later hides every Sub button.
        RemainPotentia = Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurDexterityNum - m_CurVitalityNum - m_CurEnergyNum;
        m_RemainPotential.text = RemainPotentia.ToString();
        m_CurStrength.text = "+" + m_CurStrengthNum.ToString();
        m_CurDexterity.text = "+" + m_CurDexterityNum.ToString();
        m_CurVitality.text = "+" + m_CurVitalityNum.ToString();
        m_CurEnergy.text = "+" + m_CurEnergyNum.ToString();

        //二级属性
        //力量
        //物理攻击
        int physicsDamage = Player.me.GetNpc().physicsDamage.value[0] + Player.me.GetNpc().currentAddPhysicsDamage + Player.me.GetNpc().weaponBaseDamageTrim + GetSeriesDamage();
        // Pending strength and dexterity both add to physical attack; the two PlayerSetting
        // results are summed and then cut to an int for display.
        if (m_CurStrengthNum > 0 || m_CurDexterityNum > 0)
        {
            float nAdd = PlayerSetting.GetStrength2DamagePhysics((byte)Player.me.GetFactionId(), 1, m_CurStrengthNum);
            nAdd += PlayerSetting.GetDexterity2DamagePhysics((byte)Player.me.GetFactionId(), 1, m_CurDexterityNum);
            if (nAdd > 0)
            {
                // "[-]" closes the szColor tag, so only the "+n" part is drawn in green.
                m_physicsDamage.text = szColor + physicsDamage + "[-][015E00] +" + (int)nAdd + "[-]";
            }
            else
            {
                m_physicsDamage.text = szColor + physicsDamage + "[-]";
            }

        }
        else
        {
            m_physicsDamage.text = szColor + physicsDamage + "[-]";
        }

        int nDex = 0;
        //敏捷
        //金抗
        if (m_CurDexterityNum > 0)
        {
            nDex = (int)PlayerSetting.GetDexterity2AllResist((byte)Player.me.GetFactionId(), 1, m_CurDexterityNum);
            if (nDex > 0)
            {
                m_jinkang.text = szColor + Player.me.GetNpc().arrDamages[1].GetCurResist().ToString() + "[-][015E00] +" + nDex + "[-]";
                m_mukang.text = szColor + Player.me.GetNpc().arrDamages[2].GetCurResist().ToString() + "[-][015E00] +" + nDex + "[-]";
                m_shuikang.text = szColor + Player.me.GetNpc().arrDamages[3].GetCurResist().ToString() + "[-][015E00] +" + nDex + "[-]";
                m_huokang.text = szColor + Player.me.GetNpc().arrDamages[4].GetCurResist().ToString() + "[-][015E00] +" + nDex + "[-]";
                m_tukang.text = szColor + Player.me.GetNpc().arrDamages[5].GetCurResist().ToString() + "[-][015E00] +" + nDex + "[-]";
            }
            else
            {
                m_jinkang.text = szColor + Player.me.GetNpc().arrDamages[1].GetCurResist().ToString() + "[-]";
                m_mukang.text = szColor + Player.me.GetNpc().arrDamages[2].GetCurResist().ToString() + "[-]";
                m_shuikang.text = szColor + Player.me.GetNpc().arrDamages[3].GetCurResist().ToString() + "[-]";
                m_huokang.text = szColor + Player.me.GetNpc().arrDamages[4].GetCurResist().ToString() + "[-]";
                m_tukang.text = szColor + Player.me.GetNpc().arrDamages[5].GetCurResist().ToString() + "[-]";
            }
            //防御等级
            int nd = (int)PlayerSetting.GetDexterity2Defence((byte)Player.me.GetFactionId(), 1, m_CurDexterityNum);
            if (nd > 0)
            {
                m_Dodge.text = szColor + Player.me.GetNpc().currentDefend.ToString() + "[-][015E00] +" + nd + "[-]";
            }
            else
            {
                m_Dodge.text = szColor + Player.me.GetNpc().currentDefend.ToString();
            }
        }
        else
        {
            m_jinkang.text = szColor + Player.me.GetNpc().arrDamages[1].GetCurResist().ToString() + "[-]";
            m_mukang.text = szColor + Player.me.GetNpc().arrDamages[2].GetCurResist().ToString() + "[-]";
            m_shuikang.text = szColor + Player.me.GetNpc().arrDamages[3].GetCurResist().ToString() + "[-]";
            m_huokang.text = szColor + Player.me.GetNpc().arrDamages[4].GetCurResist().ToString() + "[-]";
            m_tukang.text = szColor + Player.me.GetNpc().arrDamages[5].GetCurResist().ToString() + "[-]";
            m_Dodge.text = szColor + Player.me.GetNpc().currentDefend.ToString();
        }

        //体力
        //四系
        //耐力
        //生命值上限
        if (m_CurVitalityNum > 0)
        {
            int nVit = (int)PlayerSetting.GetVitality2Life((byte)Player.me.GetFactionId(), 1, m_CurVitalityNum);
            if (nVit > 0)
            {
                m_currentLifeMax.text = szColor + Player.me.GetNpc().currentLifeMax.ToString() + "[-][015E00] +" + nVit + "[-]";
            }
            else
            {
                m_currentLifeMax.text = szColor + Player.me.GetNpc().currentLifeMax.ToString() + "[-]";
            }
        }
        else
        {
            m_currentLifeMax.text = szColor + Player.me.GetNpc().currentLifeMax.ToString() + "[-]";
        }

        //精力
        //物理会心
        //攻击等级
        if (m_CurEnergyNum > 0)
        {
            int nMiss = (int)PlayerSetting.GetEnergy2AttackRate((byte)Player.me.GetFactionId(), 1, m_CurEnergyNum);
            if (nMiss > 0)
            {
                m_Miss.text = szColor + Player.me.GetNpc().currentAttackRating.ToString() + "[-][015E00] +" + nMiss + "[-]";
            }
            else
            {
                m_Miss.text = szColor + Player.me.GetNpc().currentAttackRating.ToString() + "[-]";
            }
            //暴击几率等级
            int n = (int)PlayerSetting.GetEnergy2DeadlyStrike((byte)Player.me.GetFactionId(), 1, m_CurEnergyNum);
            if (n > 0)
            {
                m_DeadlyStrike.text = szColor + Player.me.GetNpc().deadlyStrike[0].nCurrentDeadlyStrike.ToString() + "[-][015E00] +" + n + "[-]";
            }
            else
            {
                m_DeadlyStrike.text = szColor + Player.me.GetNpc().deadlyStrike[0].nCurrentDeadlyStrike.ToString() + "[-]";
            }


        }
        else
        {
            m_Miss.text = szColor + Player.me.GetNpc().currentAttackRating.ToString() + "[-]";
            m_DeadlyStrike.text = szColor + Player.me.GetNpc().deadlyStrike[0].nCurrentDeadlyStrike.ToString() + "[-]";
        }
        //slider 的value值取得了NUMX

        float fRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f;
        // Child 2 is a bar, drawn on the track from child 0, that marks the assigned plus pending
        // points. It starts where the stat without those points would end. With strength 100, 20
        // assigned and cap 24, the scale is (pending + 20) / 104. With a track width of 200, its x
        // is 200 × 80 / 104 − 100 ≈ 53.8.
        m_CurStrengthSlider.value = (float)m_CurStrengthValue;
        Vector3 v = m_CurStrengthSlider.transform.GetChild(2).localScale;
        v.x = (m_CurStrengthNum + m_StrengthNum) / (float)(fRemainPotential + Player.me.strength - m_StrengthNum);
        m_CurStrengthSlider.transform.GetChild(2).localScale = v;
        v = m_CurStrengthSlider.transform.GetChild(2).localPosition;
        v.x = (m_CurStrengthSlider.transform.GetChild(0).GetComponent<UIWidget>().width * ((Player.me.strength - m_StrengthNum) / (float)(fRemainPotential + Player.me.strength - m_StrengthNum)));
        v.x = v.x - m_CurStrengthSlider.transform.GetChild(0).GetComponent<UIWidget>().width / 2;
        m_CurStrengthSlider.transform.GetChild(2).localPosition = v;


        m_CurDexteritySlider.value = (float)m_CurDexterityValue;
        v = m_CurDexteritySlider.transform.GetChild(2).localScale;
        v.x = (m_CurDexterityNum + m_DexterityNum) / (float)(fRemainPotential + Player.me.dexterity - m_DexterityNum);
        m_CurDexteritySlider.transform.GetChild(2).localScale = v;
        v = m_CurDexteritySlider.transform.GetChild(2).localPosition;
        v.x = (m_CurDexteritySlider.transform.GetChild(0).GetComponent<UIWidget>().width * ((Player.me.dexterity - m_DexterityNum) / (float)(fRemainPotential + Player.me.dexterity - m_DexterityNum)));
        v.x = v.x - m_CurDexteritySlider.transform.GetChild(0).GetComponent<UIWidget>().width / 2;
        m_CurDexteritySlider.transform.GetChild(2).localPosition = v;


        m_CurVitalitySlider.value = (float)m_CurVitalityValue;
        v = m_CurVitalitySlider.transform.GetChild(2).localScale;
        v.x = (m_CurVitalityNum + m_VitalityNum) / (float)(fRemainPotential + Player.me.vitality - m_VitalityNum);
        m_CurVitalitySlider.transform.GetChild(2).localScale = v;
        v = m_CurVitalitySlider.transform.GetChild(2).localPosition;
        v.x = (m_CurVitalitySlider.transform.GetChild(0).GetComponent<UIWidget>().width * ((Player.me.vitality - m_VitalityNum) / (float)(fRemainPotential + Player.me.vitality - m_VitalityNum)));
        v.x = v.x - m_CurVitalitySlider.transform.GetChild(0).GetComponent<UIWidget>().width / 2;
        m_CurVitalitySlider.transform.GetChild(2).localPosition = v;

        m_CurEnergySlider.value = (float)m_CurEnergyValue;
        v = m_CurEnergySlider.transform.GetChild(2).localScale;
        v.x = (m_CurEnergyNum + m_EnergyNum) / (float)(fRemainPotential + Player.me.energy - m_EnergyNum);
        m_CurEnergySlider.transform.GetChild(2).localScale = v;
        v = m_CurEnergySlider.transform.GetChild(2).localPosition;
        v.x = (m_CurEnergySlider.transform.GetChild(0).GetComponent<UIWidget>().width * ((Player.me.energy - m_EnergyNum) / (float)(fRemainPotential + Player.me.energy - m_EnergyNum)));
        v.x = v.x - m_CurEnergySlider.transform.GetChild(0).GetComponent<UIWidget>().width / 2;
        m_CurEnergySlider.transform.GetChild(2).localPosition = v;

        // These buttons appear only while their stat has pending points.
        if (m_CurStrengthNum > 0)
        {
            m_CurStrengthButton.gameObject.SetActive(true);
        }
        else
        {
            m_CurStrengthButton.gameObject.SetActive(false);
        }
        if (m_CurDexterityNum > 0)
        {
            m_CurDexterityButton.gameObject.SetActive(true);
        }
        else
        {
            m_CurDexterityButton.gameObject.SetActive(false);
        }
        if (m_CurVitalityNum > 0)
        {
            m_CurVitalityButton.gameObject.SetActive(true);
        }
        else
        {
            m_CurVitalityButton.gameObject.SetActive(false);
        }
        if (m_CurEnergyNum > 0)
        {
            m_CurEnergyButton.gameObject.SetActive(true);
        }
        else
        {
            m_CurEnergyButton.gameObject.SetActive(false);
        }

        if (RemainPotentia <= 0)
        {

            m_SubStrengthButton.gameObject.SetActive(false);
            m_SubDexterityButton.gameObject.SetActive(false);
            m_SubVitalityButton.gameObject.SetActive(false);
            m_SubEnergyButton.gameObject.SetActive(false);
        }
        else
        {
            // The value of fRemainPotential is computed again here. A stat qualifies while its
            // total is at most cap − 1; with cap 24, a total of 23 shows the button and 24 hides
            // it.
            float fRemainPotential2 = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f;

            if (m_CurStrengthNum + m_StrengthNum <= fRemainPotential2 - 1)
            {
                m_SubStrengthButton.gameObject.SetActive(true);
            }
            else
            {
                m_SubStrengthButton.gameObject.SetActive(false);
            }
            if (m_CurDexterityNum + m_DexterityNum <= fRemainPotential2 - 1)
            {
                m_SubDexterityButton.gameObject.SetActive(true);
            }
            else
            {
                m_SubDexterityButton.gameObject.SetActive(false);
            }
            if (m_CurVitalityNum + m_VitalityNum <= fRemainPotential2 - 1)
            {
                m_SubVitalityButton.gameObject.SetActive(true);
            }
            else
            {
                m_SubVitalityButton.gameObject.SetActive(false);
            }
            if (m_CurEnergyNum + m_EnergyNum <= fRemainPotential2 - 1)
            {
                m_SubEnergyButton.gameObject.SetActive(true);
            }
            else
            {
                m_SubEnergyButton.gameObject.SetActive(false);
            }
        }

        // Ends the button-driven suppression of slider events: any slider event after this changes
        // the counts again.
        mIsSetNum = false;

        // Each redraw switches back to the base tab and resets its scroll view.
        SetTab(true);
    }
    /// <summary>
    /// Dispatches on the clicked object's name, split at '_'. The first part picks the group
    /// ("btn", "Slider", "TempItem", "btnBase", "btnBetter") and the next parts pick the action or
    /// carry data, for example "btn_+li" or "btn_showjob_X".
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        string[] szTag = obj.name.Split('_');
        if (szTag[0].Equals("btn"))
        {
            // Set before any action so that slider callbacks fired by the UpdataNum redraw below
            // are ignored.
            mIsSetNum = true;
            if (szTag[1].Equals("+li"))
            {
                // An add needs some potential left after all pending points.
                if (Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurDexterityNum - m_CurVitalityNum - m_CurEnergyNum <= 0)
                {
                    //当前潜能点不够；
                }
                else
                {
                    // The stat's total must stay below cap − 1. With cap 24, a total of 22 can
                    // rise to 23, but a total of 23 cannot rise.
                    float fRemainPotential = (Player.me.GetRemainPotential() + m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum) * 0.6f;
                    if (m_CurStrengthNum + m_StrengthNum < fRemainPotential - 1)
                    {
                        m_CurStrengthNum += 1;
                        mIsPotentiaSlider = true;

                        // The fraction (stat + pending) / (cap + stat − assigned) matches
                        // UpdataValue, so the slider agrees with the new count.
                        double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f + (Player.me.strength - m_StrengthNum);
                        m_CurStrengthValue = (Player.me.strength + m_CurStrengthNum) / dRemainPotential;
                    }
                    else
                    {
                        //潜能不够
                    }
                }
            }
            else if (szTag[1].Equals("+min"))
            {
                if (Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurDexterityNum - m_CurVitalityNum - m_CurEnergyNum <= 0)
                {
                    //当前潜能点不够；
                }
                else
                {
                    float fRemainPotential = (Player.me.GetRemainPotential() + m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum) * 0.6f;
                    if (m_CurDexterityNum + m_DexterityNum < fRemainPotential - 1)
                    {
                        m_CurDexterityNum += 1;
                        mIsPotentiaSlider = true;
                        double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f + (Player.me.dexterity - m_DexterityNum);
                        m_CurDexterityValue = (Player.me.dexterity + m_CurDexterityNum) / dRemainPotential;
                    }
                    else
                    {
                        //潜能不够
                    }
                }

            }
            else if (szTag[1].Equals("+ti"))
            {
                if (Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurDexterityNum - m_CurVitalityNum - m_CurEnergyNum <= 0)
                {
                    //当前潜能点不够
                }
                else
                {
                    float fRemainPotential = (Player.me.GetRemainPotential() + m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum) * 0.6f;
                    if (m_CurVitalityNum + m_VitalityNum < fRemainPotential - 1)
                    {
                        m_CurVitalityNum += 1;
                        mIsPotentiaSlider = true;
                        double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f + (Player.me.vitality - m_VitalityNum);
                        m_CurVitalityValue = (Player.me.vitality + m_CurVitalityNum) / dRemainPotential;
                    }
                    else
                    {
                        //潜能点不够了
                    }
                }

            }
            else if (szTag[1].Equals("+ling"))
            {
                if (Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurDexterityNum - m_CurVitalityNum - m_CurEnergyNum <= 0)
                {
                    //当前潜能点不够
                }
                else
                {
                    float fRemainPotential = (Player.me.GetRemainPotential() + m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum) * 0.6f;
                    if (m_CurEnergyNum + m_EnergyNum < fRemainPotential - 1)
                    {
                        mIsPotentiaSlider = true;
                        m_CurEnergyNum += 1;
                        double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f + (Player.me.energy - m_EnergyNum);
                        m_CurEnergyValue = (Player.me.energy + m_CurEnergyNum) / dRemainPotential;
                    }
                    else
                    {
                        //潜能点不够了
                    }
                }

            }
            else if (szTag[1].Equals("-li"))
            {
                // A minus click removes only pending points, never assigned ones; those need a
                // reset.
                if (m_CurStrengthNum <= 0)
                {
                    //当前力量点为0
                }
                else
                {
                    m_CurStrengthNum -= 1;
                    mIsPotentiaSlider = true;
                    double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6 + (Player.me.strength - m_StrengthNum);
                    m_CurStrengthValue = (Player.me.strength + m_CurStrengthNum) / dRemainPotential;
                }

            }
            else if (szTag[1].Equals("-min"))
            {
                if (m_CurDexterityNum <= 0)
                {
                    //当前敏捷点为0
                }
                else
                {
                    m_CurDexterityNum -= 1;
                    mIsPotentiaSlider = true;
                    double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f + (Player.me.dexterity - m_DexterityNum);
                    m_CurDexterityValue = (Player.me.dexterity + m_CurDexterityNum) / dRemainPotential;
                }

            }
            else if (szTag[1].Equals("-ti"))
            {
                if (m_CurVitalityNum <= 0)
                {
                    //当前耐力点为0
                }
                else
                {
                    m_CurVitalityNum -= 1;
                    mIsPotentiaSlider = true;
                    double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f + (Player.me.vitality - m_VitalityNum);
                    m_CurVitalityValue = (Player.me.vitality + m_CurVitalityNum) / dRemainPotential;
                }

            }
            else if (szTag[1].Equals("-ling"))
            {
                if (m_CurEnergyNum <= 0)
                {
                    //当前精力点为0
                }
                else
                {
                    m_CurEnergyNum -= 1;
                    mIsPotentiaSlider = true;
                    double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f + (Player.me.energy - m_EnergyNum);
                    m_CurEnergyValue = (Player.me.energy + m_CurEnergyNum) / dRemainPotential;
                }

            }
            else if (szTag[1].Equals("rest"))
            {
                // Tier 3 gets the item-cost popup and lower tiers get a free reset message box.
                SetRestPotential();
            }
            else if (szTag[1].Equals("ok"))
            {
                // Confirmation is offered only when something is pending. PotentialAssign receives
                // the answer through MsgCallBack1.
                if (m_CurStrengthNum > 0 || m_CurDexterityNum > 0 || m_CurVitalityNum > 0 || m_CurEnergyNum > 0)
                {
                    UIManager.Instance.ShowMessageBox("您確定要投點？", MsgCallBack1, eBtnType.Both, "確定", "取消", "提 示");
                }
            }
            else if (szTag[1].Equals("show"))
            {
                UIManager.Instance.ShowPotentialTips(Player.me.GetFactionId());
            }
            else if (szTag[1].Equals("showjob"))
            {
                // The third part of the name is passed on to the tip unchanged.
                UIManager.Instance.ShowAddPitchTips(Player.me.GetFactionId(), szTag[2]);
            }
            else if (szTag[1].Equals("TJ"))
            {
                TJPotential();
            }
            else if (szTag[1].Equals("TipsCancel"))
            {
                mUITips.SetActive(false);
            }
            else if (szTag[1].Equals("TipsOk"))
            {
                onRestPotentialOk();
            }
            else if (szTag[1].Equals("TipsItem"))
            {
                // Opens a tip for the first reset item from FactionSetting and marks it with
                // IsTrak; an empty list does nothing and also skips the UpdataNum call below.
                FactionSetting.ResetData[] rd;
                if(FactionSetting.Instance.GetResetPotentialData(out rd))
                {
                    if (rd.Length <= 0)
                    {
                        return;
                    }
                    ItemIndex ii = rd[0].index;
                    Item item = ItemSetting.CreateItem(ii);
                    if (item != null)
                    {
                        item.IsTrak = true;
                        UIManager.Instance.ShowTips(item);
                    }
                }
            }
            // Every "btn" action ends with a full preview redraw, including the ones that only
            // open tips.
            UpdataNum();
        }
        else if (szTag[0].Equals("Slider"))
        {
            // Drops slider events caused by a button click's redraw; see mIsSetNum.
            if (mIsSetNum)
            {
                return;
            }
            if (mIsPotentiaSlider)
            {
                mIsPotentiaSlider = false;
            }
            if (szTag[1].Equals("li"))
            {
                //发现去掉这个之后slider值会恢复原来的，暂时不知道为什么
                if (m_IsStrengthValue)
                {
                    // Swallows exactly one strength slider event after the over-budget clamp below
                    // has set the flag.
                    m_IsStrengthValue = false;
                    return;
                }
                float fRemainPotentialT = obj.GetComponent<UISlider>().value;
                double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6 + (Player.me.strength - m_StrengthNum);
                
                // Turns the slider fraction back into points. With denominator 104 and strength
                // 100, a value of 1.0 gives 4; a value of 0.9 gives (int)(−6.4) = −6, which the
                // next checks clamp to 0.
                m_CurStrengthNum = (int)(dRemainPotential * fRemainPotentialT - Player.me.strength);

                // Checked in order: above the cap, below zero, then beyond the potential left
                // after the other stats' pending points. The first match rewrites the count and
                // the stored fraction, and a value in range keeps the raw slider value.
                if (m_CurStrengthNum + m_StrengthNum > (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f)
                {
                    m_CurStrengthNum = (int)((Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f);
                    m_CurStrengthValue = (Player.me.strength + m_CurStrengthNum) / dRemainPotential;
                }
                else if (m_CurStrengthNum < 0)
                {
                    m_CurStrengthNum = 0;
                    m_CurStrengthValue = (Player.me.strength + m_CurStrengthNum) / dRemainPotential;
                }
                else if (Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurDexterityNum - m_CurVitalityNum - m_CurEnergyNum < 0)
                {
                    // Takes what the other stats leave: with 10 remaining and 3 pending elsewhere,
                    // a request for 9 becomes 7.
                    m_CurStrengthNum = Player.me.GetRemainPotential() - m_CurDexterityNum - m_CurVitalityNum - m_CurEnergyNum;
                    m_CurStrengthValue = (Player.me.strength + m_CurStrengthNum) / dRemainPotential;
                    m_IsStrengthValue = true;
                }
                else
                {
                    // In range, the stored fraction keeps the exact slider position rather than
                    // one rebuilt from the truncated count.
                    m_CurStrengthValue = fRemainPotentialT;
                }
            }
            else if (szTag[1].Equals("min"))
            {
                if (m_IsDexterityValue)
                {
                    m_IsDexterityValue = false;
                    return;
                }
                float fRemainPotentialT = obj.GetComponent<UISlider>().value;
                double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f + (Player.me.dexterity - m_DexterityNum);
                // Here the product is cut to an int before the stat is subtracted. With
                // denominator 104 and value 0.98, (int)101.92 − 100 = 1.
                m_CurDexterityNum = (int)(dRemainPotential * fRemainPotentialT) - Player.me.dexterity;

                if (m_CurDexterityNum + m_DexterityNum > (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f)
                {
                    m_CurDexterityNum = (int)((Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f);
                    m_CurDexterityValue = (Player.me.dexterity + m_CurDexterityNum) / dRemainPotential;
                }
                else if (m_CurDexterityNum < 0)
                {
                    m_CurDexterityNum = 0;
                    m_CurDexterityValue = (Player.me.dexterity + m_CurDexterityNum) / dRemainPotential;
                }
                else if (Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurDexterityNum - m_CurVitalityNum - m_CurEnergyNum < 0)
                {
                    m_CurDexterityNum = Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurVitalityNum - m_CurEnergyNum;
                    m_CurDexterityValue = (Player.me.dexterity + m_CurDexterityNum) / dRemainPotential;
                    m_IsDexterityValue = true;
                }
                else
                {
                    m_CurDexterityValue = fRemainPotentialT;
                }
            }
            else if (szTag[1].Equals("ti"))
            {
                if (m_IsVitalityValue)
                {
                    m_IsVitalityValue = false;
                    return;
                }
                float fRemainPotentialT = obj.GetComponent<UISlider>().value;
                double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f + (Player.me.vitality - m_VitalityNum);
                // Same conversion and clamps as dexterity, using vitality and the other stats'
                // pending points.
                m_CurVitalityNum = (int)(dRemainPotential * fRemainPotentialT) - Player.me.vitality;

                if (m_CurVitalityNum + m_VitalityNum > (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f)
                {
                    m_CurVitalityNum = (int)((Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f);
                    m_CurVitalityValue = (Player.me.vitality + m_CurVitalityNum) / dRemainPotential;
                }
                else if (m_CurVitalityNum < 0)
                {
                    m_CurVitalityNum = 0;
                    m_CurVitalityValue = (Player.me.vitality + m_CurVitalityNum) / dRemainPotential;
                }
                else if (Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurDexterityNum - m_CurVitalityNum - m_CurEnergyNum < 0)
                {
                    m_CurVitalityNum = Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurDexterityNum - m_CurEnergyNum;
                    m_CurVitalityValue = (Player.me.vitality + m_CurVitalityNum) / dRemainPotential;
                    m_IsVitalityValue = true;
                }
                else
                {
                    m_CurVitalityValue = fRemainPotentialT;
                }
            }
            else if (szTag[1].Equals("ling"))
            {
                if (m_IsEnergyValue)
                {
                    m_IsEnergyValue = false;
                    return;
                }
                float fRemainPotentialT = obj.GetComponent<UISlider>().value;
                double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f + (Player.me.energy - m_EnergyNum);
                // Same conversion and clamps as dexterity, using energy and the other stats'
                // pending points.
                m_CurEnergyNum = (int)(dRemainPotential * fRemainPotentialT) - Player.me.energy;

                if (m_CurEnergyNum + m_EnergyNum > (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f)
                {
                    m_CurEnergyNum = (int)((Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6f);
                    m_CurEnergyValue = (Player.me.energy + m_CurEnergyNum) / dRemainPotential;
                }
                else if (m_CurEnergyNum < 0)
                {
                    m_CurEnergyNum = 0;
                    m_CurEnergyValue = (Player.me.energy + m_CurEnergyNum) / dRemainPotential;
                }
                else if (Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurDexterityNum - m_CurVitalityNum - m_CurEnergyNum < 0)
                {
                    m_CurEnergyNum = Player.me.GetRemainPotential() - m_CurStrengthNum - m_CurDexterityNum - m_CurVitalityNum;
                    m_CurEnergyValue = (Player.me.energy + m_CurEnergyNum) / dRemainPotential;
                    m_IsEnergyValue = true;
                }
                else
                {
                    m_CurEnergyValue = fRemainPotentialT;
                }
            }
            // The redraw writes the clamped fractions back into the sliders.
            UpdataNum();
        }
        else if (szTag[0].Equals("TempItem"))
        {
            // The name carries four integers, "TempItem_genre_detail_particular_level", which go
            // into the ItemIndex in that order.
            ItemIndex ii = new ItemIndex();
            ii.nGenre = int.Parse(szTag[1]);
            ii.nDetailType = int.Parse(szTag[2]);
            ii.nParticular = int.Parse(szTag[3]);
            ii.nLevel = int.Parse(szTag[4]);
            Item item = ItemSetting.CreateItem(ii);
            if (item != null)
            {
                UIManager.Instance.ShowTips(item);
            }
        }
        else if (szTag[0].Equals("btnBase"))
        {
            SetTab(true);
        }
        else if (szTag[0].Equals("btnBetter"))
        {
            SetTab(false);
        }
    }

    /// <summary>
    /// The active tab's button gets "c_38" with child 0 shown and child 1 hidden; the other gets
    /// "c_39" and the opposite.
    /// </summary>
    void SetTab(bool b) 
    {
        mBase.SetActive(b);
        mBetter.SetActive(!b);

        if (b)
        {
            mBtnBase.normalSprite = "c_38";
            mBtnBase.transform.GetChild(1).gameObject.SetActive(false);
            mBtnBase.transform.GetChild(0).gameObject.SetActive(true);

            mBtnBetter.normalSprite = "c_39";
            mBtnBetter.transform.GetChild(1).gameObject.SetActive(true);
            mBtnBetter.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            mBtnBase.normalSprite = "c_39";
            mBtnBase.transform.GetChild(1).gameObject.SetActive(true);
            mBtnBase.transform.GetChild(0).gameObject.SetActive(false);

            mBtnBetter.normalSprite = "c_38";
            mBtnBetter.transform.GetChild(1).gameObject.SetActive(false);
            mBtnBetter.transform.GetChild(0).gameObject.SetActive(true);
        }

        // The scroll view on mBase's parent is reset only when one exists, so the newly shown
        // content starts at its top.
        UIScrollView sv = mBase.transform.parent.GetComponent<UIScrollView>();

        if (sv != null)
        {
            sv.ResetPosition();
        }
    }

    /// <summary>
    /// On confirm, sends the four pending counts as they are. They stay pending until
    /// RemainPotentiaOK or OnEnable zeroes them.
    /// </summary>
    void PotentialAssign(bool isOk)
    {
        if (isOk)
        {
            
            ProtocolFuns.SendPotentialAssign(m_CurStrengthNum, m_CurDexterityNum, m_CurVitalityNum, m_CurEnergyNum);
        }
    }

    /// <summary>
    /// Tier 3 shows the item-cost popup and checks the bag; every other tier asks for a free reset
    /// through MsgCallBack.
    /// </summary>
    void SetRestPotential()
    {
        if (mnPotentiaLevel == 3)
        {
            mUITips.SetActive(true);
            FactionSetting.ResetData[] rd;
            if (FactionSetting.Instance.GetResetPotentialData(out rd))
            {
                if (rd.Length <= 0)
                {
                    return;
                }
                ItemIndex ii = rd[0].index;
                int nNum = ItemManager.instance.GetItemNumInBag(ii);
                int nCost = rd[0].cost;
                string szMe;
                UIPropItem item;
                // The item slot is created through UIPropItemMgr on first use and reused from the
                // first child later.
                if (mUITipsItem.transform.childCount == 0)
                {
                    item = UIPropItemMgr.Instance.GetPropItem(mUIBase, mUITipsItem.transform, Vector3.zero, "", "NGUI", true);
                }
                else
                {
                    item= mUITipsItem.transform.GetChild(0).GetComponent<UIPropItem>();
                }
                item.gameObject.SetActive(true);

                Item goods = ItemSetting.CreateItem(ii);

                if (goods != null)
                {
                    // Count 1 makes the slot show a single item, whatever the bag holds.
                    goods.count = 1;
                    item.Init(goods, 0, 2);
                    item.FastSetClickDefault();
                }

                // Not enough items: the owned count is shown in red as "owned/needed", the item's
                // tip opens with IsTrak, and the popup closes again. Enough items: both numbers
                // are shown in black and the popup stays open for TipsOk.
                if (nNum<nCost)
                {
                    szMe = string.Format("[ff0000]{0}[-][000000]/{1}[-]", nNum, nCost);
                    mUITipsUILabelText.text = "您的材料不足,點擊圖示查找:";
                    goods.IsTrak = true;
                    UIManager.Instance.ShowTips(goods);
                    mUITips.SetActive(false);
                }
                else
                {
                    szMe = string.Format("[000000]{0}[-][000000]/{1}[-]", nNum, nCost);
                    mUITipsUILabelText.text = "重置潛能點需要消耗如下材料:";
                }

                mUITipsUILabel.text = szMe;
            }

        }
        else
        {
            UIManager.Instance.ShowMessageBox("當前等級可免費重置潛能點,是否確定重置？", MsgCallBack, eBtnType.Both, "確定", "取消", "提 示");
        }
    }

    /// <summary>
    /// Checks the owned count against the cost again before requesting the reset; the popup closes
    /// whether or not the request is sent.
    /// </summary>
    void onRestPotentialOk()
    {
        FactionSetting.ResetData[] rd;
        if (FactionSetting.Instance.GetResetPotentialData(out rd))
        {
            ItemIndex ii = rd[0].index;
            int nNum = ItemManager.instance.GetItemNumInBag(ii);
            int nCost = rd[0].cost;
            if (nNum >= nCost)
            {
                FightSkillProtocol.ApplyC2SResetPotentialPoint();
            }
        }
        mUITips.SetActive(false);
    }

    /// <summary>
    /// Message box answer for the free reset; a "Cancel" answer does nothing.
    /// </summary>
    void RestPropertyPotential(bool isOk)
    {
        if (isOk)
        {
            FightSkillProtocol.ApplyC2SResetPotentialPoint();
        }

    }
    /// <summary>
    /// Automatic split by faction weights. It adds one point at a time in the order strength,
    /// dexterity, vitality, energy. A stat takes a point only while its total is below both the 60%
    /// cap and its weighted share of all potential. It runs at most twice the remaining count of
    /// rounds, so blocked stats can leave points unassigned.
    /// </summary>
    private void TJPotential()
    {
        AutoPropertyData ad=AutoPropertyDataMgr.Get(Player.me.GetFactionId());

        if (ad == null)
        {
            return;
        }
        int nRemainPotentia = Player.me.GetRemainPotential();
        //加点总和 
        int nTotal = ad.nDexterity + ad.nEnergy + ad.nStrength + ad.nVitality;
        m_CurStrengthNum = 0;
        m_CurDexterityNum = 0;
        m_CurVitalityNum = 0;
        m_CurEnergyNum = 0;
        float fRemainPotential = (Player.me.GetRemainPotential() + m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum) * 0.6f;
        float fRemainPotential2 = Player.me.GetRemainPotential() + m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum;
        int nTotale = 0;
        // With 10 remaining, none assigned and weights 2, 1, 1, 0 (strength, dexterity, vitality,
        // energy), the cap is 6 and the shares are 5, 2.5, 2.5 and 0. The loop stops at i = 12
        // with 4, 3, 3 and 0.
        for (int i = 0; i < nRemainPotentia * 2; i++)
        {
            int n = i % 4;
            if (n == 0)
            {
                if (m_CurStrengthNum + m_StrengthNum < fRemainPotential
                    && m_CurStrengthNum + m_StrengthNum < fRemainPotential2 * ad.nStrength / nTotal)
                {
                    nTotale ++;
                    m_CurStrengthNum += 1;
                }
            }
            else if (n == 1)
            {
                if (m_CurDexterityNum + m_DexterityNum < fRemainPotential
                    && m_CurDexterityNum + m_DexterityNum < fRemainPotential2 * ad.nDexterity / nTotal)
                {
                    m_CurDexterityNum += 1;
                    nTotale ++;
                }
            }
            else if (n == 2)
            {
                if (m_CurVitalityNum + m_VitalityNum < fRemainPotential 
                    && m_CurVitalityNum + m_VitalityNum < fRemainPotential2 * ad.nVitality / nTotal)
                {
                    m_CurVitalityNum += 1;
                    nTotale ++;
                }
            }
            else if (n == 3)
            {
                if (m_CurEnergyNum + m_EnergyNum < fRemainPotential 
                    && m_CurEnergyNum + m_EnergyNum < fRemainPotential2 * ad.nEnergy / nTotal)
                {
                    m_CurEnergyNum += 1;
                    nTotale ++;
                }
            }
            // Stops once as many points as were remaining have been handed out, checked after
            // every round.
            if (nTotale >= nRemainPotentia)
            {
                break;
            }
        }
        // Fractions are rebuilt before the redraw because UpdataNum reads them for the slider
        // values.
        UpdataValue();
        UpdataUI();
    }
    /// <summary>
    /// Sets each stat's fraction to (stat + pending) / (cap + stat − assigned). With strength 100,
    /// 20 assigned and cap 24, 0 pending gives 100/104 ≈ 0.96, and 4 pending gives exactly 1.0, the
    /// cap.
    /// </summary>
    void UpdataValue()
    {
        double dRemainPotential = (Player.me.GetRemainPotential() + (m_StrengthNum + m_DexterityNum + m_VitalityNum + m_EnergyNum)) * 0.6;
        double dRemainPotential2 = dRemainPotential + (Player.me.strength - m_StrengthNum);
        m_CurStrengthValue = (Player.me.strength + m_CurStrengthNum) / dRemainPotential2;
        dRemainPotential2 = dRemainPotential + (Player.me.dexterity - m_DexterityNum);
        m_CurDexterityValue = (Player.me.dexterity + m_CurDexterityNum) / dRemainPotential2;
        dRemainPotential2 = dRemainPotential + (Player.me.vitality - m_VitalityNum);
        m_CurVitalityValue = (Player.me.vitality + m_CurVitalityNum) / dRemainPotential2;
        dRemainPotential2 = dRemainPotential + (Player.me.energy - m_EnergyNum);
        m_CurEnergyValue = (Player.me.energy + m_CurEnergyNum) / dRemainPotential2;
        mIsPotentiaSlider = true;
    }
}
