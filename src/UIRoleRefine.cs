/*
 * Runs a role-refine screen. The left side shows currency counts, the skill slots, the quench
 * level and an animated exp bar. The right side flips between a quench panel (battle point,
 * attribute rows and upgrade button) and an upgrade panel for the selected skill. Values come from
 * RoleRefineSetting, Player.me and FightSkillManager. Clicks send RolefineCmd server calls, and
 * the screen refreshes when the Messenger task-value and skill-level events arrive. Effects load
 * asynchronously and are attached by the static OnEffectLoad callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRoleRefine : MonoBehaviour
{
    private const string SkillUpgradeEffectResName = "jinengshengji";
    private const string MagicAddEffectResName = "UI_lian_ji";
    private const string ExpEffectResName = "UI_jing_yan_tiao";
    //Left
    public UISprite QuenchMoneySpr;
    public UILabel QuenchMoneyLabel;
    public UISprite SkillMoneySpr;
    public UILabel SkillMoneyLabel;
    public UIMainGeneralItem[] SkillItems;
    public UILabel QuenchLvlLabel;
    public UILabel QuenchBarLabel;
    public UISprite QuenchBar;
    public GameObject MaxLvlObj;
    public GameObject SkillItemSelObj;
    public UIAddModelWithEffect mModelLoader;
    public UITexture mModelTex;
    eCurrencyType QuenchCurrencyType = eCurrencyType.EC_TYPE_CuLian;
    eCurrencyType SkillCurrencyType = eCurrencyType.EC_TYPE_JiangXin;
    //Right
    [Header("Quench")]
    public GameObject QuenchObj;
    public UILabel TotalBattlePoint;
    public UIMainGeneralItem QuenchLvlDes;
    public UIGrid QuenchAttGrid;
    public UIMainGeneralItem QuenchAttItem;
    public UIButton QuenchBtn;
    [Header("SkillUpgrade")]
    public GameObject SkillObj;
    public UIMainGeneralItem CurSelSkillItem;
    public UILabel CurSelSkillDes;
    public UILabel SkillUpgradeCostLabel;
    public UILabel UpgradeBtnLabel;

    /// <summary>
    /// Set when a currency count changes while the object is inactive. OnEnable consumes it to
    /// refresh both sides.
    /// </summary>
    private bool mNeedRefreshUI;
    /// <summary>
    /// An index into SkillItems, where -1 means no skill is selected. It is sent to the server
    /// one-based.
    /// </summary>
    int mCurSelSlot = -1;
    /// <summary>
    /// HideObj sets this to 1. Only the first tween finish after that swaps the panels, because the
    /// post-decrement leaves 0 and the next finish is ignored.
    /// </summary>
    private int mRotationCount;
    /// <summary>
    /// Holds the real time of the last request sent. Button clicks within 0.5 s of it are dropped.
    /// </summary>
    private float mClickCoolDown;
    private GameObject mSkillUpgradeEffect;
    /// <summary>
    /// Holds -1 until the quench panel is first drawn. Afterwards it holds the shown level, so a
    /// change to it triggers the attribute effects.
    /// </summary>
    int mCurQuenchLvl = -1;
    /// <summary>
    /// A pool of attribute-gain effects, one per attribute row. It grows by cloning the first
    /// effect.
    /// </summary>
    List<GameObject> mMagicAddEffects = new List<GameObject>();
    /// <summary>
    /// The displayed bar fraction. -1 means not drawn yet, so the first RefreshLeft snaps the bar
    /// straight to its target.
    /// </summary>
    private float mCurExpFillMount = -1;
    private GameObject mExpEffect;
    private float mNextExpFillMount;

    void Awake()
    {
        // Both listeners are removed in OnDestroy, so this component must not outlive its
        // registrations.
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger<int, int>.AddListener("Key_ChangeSkillLv", OnSkillChange);

        UIBase ui = UIManager.Instance.GetUIByName("UIMyRole");
        // The instance is passed as the callback argument because OnEffectLoad is static.
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(ui, Global.getUIEffectPath(SkillUpgradeEffectResName), SkillUpgradeEffectResName, OnEffectLoad, this);
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(ui, Global.getUIEffectPath(MagicAddEffectResName), MagicAddEffectResName, OnEffectLoad, this);
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(ui, Global.getUIEffectPath(string.Format("exp/{0}", ExpEffectResName)), ExpEffectResName, OnEffectLoad, this);
    }

    void OnDestroy()
    {
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger<int, int>.RemoveListener("Key_ChangeSkillLv", OnSkillChange);

        mModelLoader.ReleaseModelAndEffect();
    }

    void OnEnable()
    {
		if (true == mNeedRefreshUI)
		{
			RefreshLeft();
			RefreshRight();
		}
    }

    void OnDisable()
    {
        if(mSkillUpgradeEffect)
        {
            mSkillUpgradeEffect.SetActive(false);
        }
        for (int i = 0; i < mMagicAddEffects.Count; ++i)
        {
            mMagicAddEffects[i].SetActive(false);
        }
    }

    void Update()
    {
        // Moves the bar toward the target at 0.85 of a full bar per second. When the target is
        // lower, as after a level-up, the bar first fills to 1 and then wraps. For example, with
        // current 0.8 and next 0.2, the bar reaches 1 in about 0.24 s, restarts from one frame's
        // step, then climbs to 0.2.
        if (mCurExpFillMount != mNextExpFillMount)
        {
            float add = Time.deltaTime *0.85f;

            if (mCurExpFillMount >= 1)
            {
                mCurExpFillMount = add;
                mCurExpFillMount = mCurExpFillMount > mNextExpFillMount ? mNextExpFillMount : mCurExpFillMount;
            }
            else if (mCurExpFillMount > mNextExpFillMount)
            {
                mCurExpFillMount += add;
                mCurExpFillMount = mCurExpFillMount > 1 ? 1 : mCurExpFillMount;
            }
            else
            {
                mCurExpFillMount += add;
                mCurExpFillMount = mCurExpFillMount > mNextExpFillMount ? mNextExpFillMount : mCurExpFillMount;
            }
            
            QuenchBar.fillAmount = mCurExpFillMount;


            if (mExpEffect)
            {
                if (!mExpEffect.activeSelf)
                {
                    mExpEffect.SetActive(true);
                }
                // The exp effect is a child of the bar, so its local X is the fill fraction times
                // the bar width. For example, 0.5 × 200 = 100.
                mExpEffect.transform.localPosition = Vector3.right * mCurExpFillMount *QuenchBar.width;
            }
        }
        else
        {
            if (mExpEffect && mExpEffect.activeSelf)
            {
                mExpEffect.SetActive(false);
            }
        }
    }

    private static void OnEffectLoad(Object obj, string assetBundleName, string asetName, object arg)
    {
        UIRoleRefine self = arg as UIRoleRefine;
        GameObject effectObj = obj as GameObject;
        // The asset name decides which slot receives the effect, and each name goes to a different
        // parent.
        if (asetName.Equals(SkillUpgradeEffectResName))
        {
            self.mSkillUpgradeEffect = effectObj;
            self.mSkillUpgradeEffect.transform.parent = self.transform;   
        }
        else if (asetName.Equals(MagicAddEffectResName))
        {
            effectObj.transform.parent = self.transform;
            self.mMagicAddEffects.Add(effectObj);
        }
        else if (asetName.Equals(ExpEffectResName))
        {
            effectObj.transform.parent = self.QuenchBar.transform;
            self.mExpEffect = effectObj;
        }        
        effectObj.transform.localScale = Vector3.one;
        UIBase.resetUIParticleSize(effectObj.transform, 1);
        effectObj.SetActive(false);

        Renderer[] renderers = effectObj.GetComponentsInChildren<Renderer>(true);
        UIPanel panel = NGUITools.FindInParents<UIPanel>(effectObj);

        for (int i = 0; i < renderers.Length; i++)
        {
            // Raises each renderer above the owning panel while keeping the renderers' order
            // relative to each other. For example, panel order 10 and renderer order 2 give 13.
            renderers[i].sortingOrder = (panel.sortingOrder + 1) + renderers[i].sortingOrder;
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // The action is taken from the object name before the first '_'. For example,
        // "skillItem_3" selects slot 3.
        string[] strs = obj.name.Split('_');
        switch (strs[0])
        {
            case "quenchUpgradeBtn":
                {
                    // This uses real time, so the 0.5 s throttle is not affected by timeScale.
                    if (Time.realtimeSinceStartup - mClickCoolDown > 0.5f)
                    {
                        Networking.RemoteProcedureCall.CallServerScript("RolefineCmd", new object[] { "UpQuenchExp" });
                        mClickCoolDown = Time.realtimeSinceStartup;
                    }
                }
                break;
            case "skillUpgradeBtn":
                {
                    if (Time.realtimeSinceStartup - mClickCoolDown > 0.5f)
                    {
                        if (Singleton<RoleRefineSetting>.Instance.CanSkillUpgrade(mCurSelSlot))
                        {
                            Networking.RemoteProcedureCall.CallServerScript("RolefineCmd", new object[] { "UpLevelSkill", mCurSelSlot + 1 });
                            mClickCoolDown = Time.realtimeSinceStartup;
                        }
                        else
                        {
                            // The screen tip only appears for a shortage of currency. Other
                            // reasons why CanSkillUpgrade fails give no message.
                            int needMoneyNum = Singleton<RoleRefineSetting>.Instance.GetSkillUpgradeCost(mCurSelSlot);
                            int myHaveMoney = Player.me.GetMyECNum(SkillCurrencyType);
                            if (needMoneyNum > myHaveMoney)
                            {
                                UIManager.Instance.PushScreenTip(StringsMgr.GetString("rolerefine_notenoughjiangxing"));
                            }
                        }
                    }
                }
                break;
            case "skillItem":
                {
                    if (int.TryParse(strs[1], out mCurSelSlot))
                    {
                        // Moves the selection highlight under the clicked slot. If the quench
                        // panel is showing, the panels flip to the skill panel; otherwise the
                        // skill panel redraws for the new slot.
                        SkillItemSelObj.transform.parent = SkillItems[mCurSelSlot].transform;
                        SkillItemSelObj.transform.localPosition = Vector3.zero;
                        SkillItemSelObj.gameObject.SetActive(true);

                        if(QuenchObj.activeSelf)
                        {
                            HideObj(QuenchObj);
                        }
                        else
                        {
                            RefreshRight();
                        }
                    }
                }
                break;
            case "cancelSelSkillBtn":
                mCurSelSlot = -1;
                SkillItemSelObj.SetActive(false);
                HideObj(SkillObj);
                break;
        }
        
    }

    void HideObj(GameObject obj)
    {
        // Turns the panel edge-on about Y, from 0° to 90°. Its finish calls OnTweenFinish, which
        // swaps the panels.
        mRotationCount = 1;
        var tweenRot = obj.GetComponent<TweenRotation>();
        tweenRot.from = Vector3.zero;
        tweenRot.to = Vector3.up * 90f;
        tweenRot.ResetToBeginning();
        tweenRot.enabled = true;
    }

    public void OnTweenFinish(GameObject obj)
    {
        if (mRotationCount-- > 0)
        {
            // The panel whose turn just finished is hidden and the other one is shown. That panel
            // then turns in from -90° to 0°, and its finish is ignored because the counter is
            // spent.
            QuenchObj.SetActive(obj == SkillObj);
            SkillObj.SetActive(obj == QuenchObj);
            RefreshRight();

            var cover = obj == SkillObj ? QuenchObj : SkillObj;
            var tweenRot = cover.GetComponent<TweenRotation>();
            tweenRot.from = Vector3.up * -90f;
            tweenRot.to = Vector3.zero;
            tweenRot.ResetToBeginning();
            tweenRot.enabled = true;
        }
    }

    void Start()
    {
        // Starts on the quench panel. The skill panel only opens through a skill click.
        RefreshLeft();

        QuenchObj.SetActive(true);
        SkillObj.SetActive(false);
        RefreshRight();

        UIAddModelWithEffect.ModelWithEffectData arg = new UIAddModelWithEffect.ModelWithEffectData();
        arg.Pos = UIAddModelWithEffect.eModelDisplayPos.rolerefine;
        arg.ModelAbName = "actorskeleton/skillbook";
        arg.ModelResName = "skillbook";
        arg.ModelTex = mModelTex;
        mModelLoader.LoadModelAndEffect(arg);
    }

    void OnSkillChange(int skillId, int skillLvl)
    {
        for (int i = 0; i < SkillItems.Length; ++i )
        {
            // Finds the slot configured with the changed skill id, and only the first match is
            // handled.
            var skillData = Singleton<RoleRefineSetting>.Instance.GetQuenchSkillData(i);
            if(skillData.SkillId == skillId)
            {
                RefreshSkillItem(SkillItems[i], i);

                // The quench panel's battle point includes skill levels, so it redraws too. The
                // skill panel only redraws when it shows the changed slot.
                if(QuenchObj.activeSelf || mCurSelSlot == i)
                {
                    RefreshRight();
                }

                if (mSkillUpgradeEffect)
                {
                    mSkillUpgradeEffect.transform.localPosition = this.transform.InverseTransformPoint(SkillItems[i].transform.position);

                    var particle = mSkillUpgradeEffect.GetComponent<ParticleSystem>();
                    mSkillUpgradeEffect.SetActive(true);
                    // The particle system is stopped before it plays, so it restarts even if it is
                    // still running.
                    particle.Stop(true);
                    particle.Play(true);
                }

                break;
            }
        }
    }

    void OnTaskValueChange(int groupId, int taskId)
    {
        if (groupId == RoleRefineSetting.GroupId && taskId == RoleRefineSetting.TaskID)
        {
            RefreshLeft();
            RefreshRight();
        }
        if (groupId == GameDefine.TASK_BIT_DAY_VALUE)
        {
            // 12 and 13 are the quench stone and craft heart counts (GameDefine.TASKVALUE_CULIAN, _JIANGXIN).
            if (taskId == 12 || taskId == 13)
            {
                // An inactive screen only records the change, and OnEnable applies it later.
                if (gameObject.activeInHierarchy == false)
                {
                    mNeedRefreshUI = true;
                    return;
                }
                RefreshLeft();
                RefreshRight();

            }
        }
    }

    void RefreshLeft()
    {
		mNeedRefreshUI = false;
        int curQuenchLvl;
        int curQuenchExp;
        // The screen stops with an error only when both the current and next level data are
        // missing. One of them may be null, for example level 0 or the top level.
        Singleton<RoleRefineSetting>.Instance.GetQuenchLvlAndExp(out curQuenchLvl,out curQuenchExp);

        var curQuenchData = Singleton<RoleRefineSetting>.Instance.GetQuenchData(curQuenchLvl);
        var nextQuenchData = Singleton<RoleRefineSetting>.Instance.GetQuenchData(curQuenchLvl +1);
        if(curQuenchData== null && nextQuenchData == null)
        {
            Debug.LogError("config error");
            return;
        }

        //money
        QuenchMoneySpr.spriteName = UIHelper.GetMoneySpriteName((int)QuenchCurrencyType);
        QuenchMoneySpr.MakePixelPerfect();
        QuenchMoneyLabel.text = Player.me.GetMyECNum(QuenchCurrencyType).ToString();

        SkillMoneySpr.spriteName = UIHelper.GetMoneySpriteName((int)SkillCurrencyType);
        SkillMoneySpr.MakePixelPerfect();
        SkillMoneyLabel.text = Player.me.GetMyECNum(SkillCurrencyType).ToString();

        //skill list
        for (int i = 0; i < SkillItems.Length; i++)
        {
            RefreshSkillItem(SkillItems[i], i);
        }

        QuenchLvlLabel.text = string.Format(StringsMgr.GetString("rolerefine_quenchlvl"), curQuenchLvl);

        if(nextQuenchData == null)
        {
            QuenchBarLabel.text = string.Empty;
            // At the top level the bar is full and the label is empty. Otherwise the target is exp
            // divided by the next level's cost, so 30/120 gives 0.25.
            mNextExpFillMount = 1;
        }
        else
        {
            QuenchBarLabel.text = string.Format("{0}/{1}",curQuenchExp, nextQuenchData.UpgradeExp);
            mNextExpFillMount = ((float)curQuenchExp) / nextQuenchData.UpgradeExp;
        }

        if(mCurExpFillMount < 0)
        {
            QuenchBar.fillAmount = mNextExpFillMount;
            mCurExpFillMount = mNextExpFillMount;
        }
    }

    private void RefreshRight()
    {
        if (QuenchObj.activeSelf)
        {
            RefreshQuenchUI();
        }
        else if (SkillObj.activeSelf)
        {
            RefreshSkillUI(mCurSelSlot);
        }
    }

    private void RefreshSkillItem(UIMainGeneralItem skillItem, int slotIndex)
    {
        var skillData = Singleton<RoleRefineSetting>.Instance.GetQuenchSkillData(slotIndex);
        if(skillData == null)
        {
            Debug.LogErrorFormat("skill slot:{0} config error", slotIndex);
            return;
        }

        FightSkill skill = FightSkillManager.instance.GetSkill(skillData.SkillId, 1);
        if(skill == null)
        {
            Debug.LogErrorFormat("skill id:{0} config error", skillData.SkillId);
            return;
        }

        DynamicAtlasMgr.Instance.SetUISprite(skillItem.mIcon, skill.GetSkillIcon());

        int skillLvl = Player.me.GetNpc().skillList.GetSkillLevel(skillData.SkillId);
        if(skillItem.mExtSpr)
            skillItem.mExtSpr.gameObject.SetActive(skillLvl == 0);

        skillItem.mDes.text = skill.GetFightSkillName();
        if (skillLvl == 0)
        {
            int curQuenchLvl;
            int curQuenchExp;
            Singleton<RoleRefineSetting>.Instance.GetQuenchLvlAndExp(out curQuenchLvl, out curQuenchExp);
            // A locked skill (level 0) shows its unlock level in green if the quench level already
            // reaches it, otherwise in red. An unlocked skill shows level/max.
            string color = skillData.UnLockLvl <= curQuenchLvl ? "[00ff00]" : "[ff0000]";
            skillItem.mExtLabel.text = string.Format(StringsMgr.GetString("rolerefine_unlocklvl"), color, skillData.UnLockLvl);
        }
        else
        {
            skillItem.mExtLabel.text = string.Format("{0}/{1}", skillLvl, skill.GetSkillMaxLevel());
        }

        if (skillItem.mExtObj)
        {
            skillItem.mExtObj.SetActive(Singleton<RoleRefineSetting>.Instance.CanSkillUpgrade(slotIndex));
        }
    }

    private int GetSkillBattlePoint(int slotIndex)
    {
        var skillData = Singleton<RoleRefineSetting>.Instance.GetQuenchSkillData(slotIndex);
        if (skillData == null)
        {
            Debug.LogErrorFormat("skill slot:{0} config error", slotIndex);
            return 0;
        }

        FightSkillTemplate skill = FightSkillManager.instance.GetSkillLevelTemplate(skillData.SkillId, 1);
        if (skill == null)
        {
            Debug.LogErrorFormat("skill id:{0} config error", skillData.SkillId);
            return 0;
        }

        int skillLvl = Player.me.GetNpc().skillList.GetSkillLevel(skillData.SkillId);
        // Battle power grows linearly: the level times the per-level power from the level-1
        // template. For example, 3 × 50 gives 150. A config error counts as 0.
        return skillLvl * skill.skillFightPower;
    }

    private void RefreshQuenchUI()
    {
        int curQuenchLvl;
        int curQuenchExp;
        Singleton<RoleRefineSetting>.Instance.GetQuenchLvlAndExp(out curQuenchLvl, out curQuenchExp);

        var curQuenchData = Singleton<RoleRefineSetting>.Instance.GetQuenchData(curQuenchLvl);
        var nextQuenchData = Singleton<RoleRefineSetting>.Instance.GetQuenchData(curQuenchLvl + 1);
        if (curQuenchData == null && nextQuenchData == null)
        {
            Debug.LogError("config error");
            return;
        }
        RefreshQuenchUI(curQuenchData,nextQuenchData);
    }

    private void RefreshQuenchUI(RoleRefineSetting.QuenchData curData, RoleRefineSetting.QuenchData nextData)
    {
        //战斗力
        int fightPower = curData == null ? 0 : curData.BattlePoint;
        for (int i = 0; i < SkillItems.Length; i++)
        {
            int skillFightPower = GetSkillBattlePoint(i);
            fightPower += skillFightPower;
        }
        TotalBattlePoint.bitmapFont = UIManager.Instance.mFightFont;
        TotalBattlePoint.text = string.Format(StringsMgr.GetString("rolerefine_battlepoint"), fightPower);
        if(nextData == null)
        {
            // At the top level the upgrade button and next-value column are hidden, and the level
            // text is centred.
            QuenchBtn.gameObject.SetActive(false);
            QuenchLvlDes.mExtObj.SetActive(false);
            QuenchLvlDes.mExtLabel.gameObject.SetActive(false);
            QuenchLvlDes.mDes.pivot = UIWidget.Pivot.Center;
            QuenchLvlDes.mDes.transform.localPosition = Vector3.zero;
            MaxLvlObj.SetActive(true);
        }
        else 
        {
            QuenchBtn.gameObject.SetActive(true);
            MaxLvlObj.SetActive(false);
            // The button is enabled when the player holds any quench currency at all. The cost
            // itself is not checked here.
            QuenchBtn.isEnabled = Player.me.GetMyECNum(QuenchCurrencyType) > 0;
            //淬体等级奖励.
            QuenchLvlDes.mExtLabel.text = string.Format(StringsMgr.GetString("C_STR_LEVELDESC"), nextData.QuenchLvl);
        }
        int curQuenchLvl = curData == null ? 0 : curData.QuenchLvl;
        QuenchLvlDes.mDes.text = string.Format(StringsMgr.GetString("C_STR_LEVELDESC"), curQuenchLvl);

        // The row count comes from whichever data exists. Index i is then read from both arrays,
        // so the current and next data must list attributes in the same order and length.
        var attribCount = curData == null ? nextData.Attribs.Length : curData.Attribs.Length;
        int attItemNum = 0;
        int lastUsedAttItemNum = QuenchAttGrid.transform.childCount;
        for (int i = 0 ; i< attribCount; i++)
        {
            UIMainGeneralItem att = null;
            // Existing grid children are reused first and more are cloned from the template.
            // Leftover children are hidden after the loop, and Reposition lays out the rows.
            if (attItemNum < lastUsedAttItemNum)
            {
                att = QuenchAttGrid.transform.GetChild(attItemNum++).GetComponent<UIMainGeneralItem>();
                att.gameObject.SetActive(true);
            }
            else
            {
                att = UIBase.Instantiate(QuenchAttItem.gameObject, QuenchAttGrid.transform, QuenchAttItem.name).GetComponent<UIMainGeneralItem>();
            }

            MagicAttrib? nowAtt =null;
            if(curData != null)
            {
                nowAtt = curData.Attribs[i];
            }
            MagicAttrib? nextAtt = null;
            if(nextData != null)
            {
                nextAtt = nextData.Attribs[i];
            }

            SetMagicAttItem(nowAtt, nextAtt, att);
            // Effects play only after a level change that follows an earlier display. They never
            // play on the first draw, when the level is still -1.
            if (mCurQuenchLvl >=0 && curData != null && mCurQuenchLvl != curData.QuenchLvl && mMagicAddEffects.Count > 0)
            {
                GameObject effectObj = null;
                if (i < mMagicAddEffects.Count)
                {
                    effectObj = mMagicAddEffects[i];
                }
                else
                {
                    effectObj = UIBase.Instantiate(mMagicAddEffects[0], mMagicAddEffects[0].transform.parent, mMagicAddEffects[0].name);
                    mMagicAddEffects.Add(effectObj);
                }
                // The effect is hidden before it is shown again so that it restarts. It sits 10
                // units left of its row.
                effectObj.SetActive(false);
                Vector3 pos = effectObj.transform.parent.InverseTransformPoint(att.transform.position);
                pos.x -= 10;
                effectObj.transform.localPosition = pos;
                effectObj.SetActive(true);
            }
        }

        while(attItemNum < lastUsedAttItemNum)
        {
            QuenchAttGrid.transform.GetChild(attItemNum++).gameObject.SetActive(false);
        }
        QuenchAttGrid.Reposition();
        // Records the shown level for the next level-change check.
        mCurQuenchLvl = curData == null ? 0 : curData.QuenchLvl;
    }

    private void SetMagicAttItem(MagicAttrib? nowAtt, MagicAttrib? nextAtt, UIMainGeneralItem item)
    {
        string attName;
        string attValue;
        string nextAttValue;
        // With no current value the row shows "0" and the next value. With no next value the next
        // column is empty, which hides the arrow and the next label. When both exist, the name
        // comes from the next value.
        if (!nowAtt.HasValue)
        {
            GetMagicAttInfo(nextAtt.Value, out attName, out nextAttValue);
            attValue = "0";
        }
        else if (!nextAtt.HasValue)
        {
            GetMagicAttInfo(nowAtt.Value, out attName, out attValue);
            nextAttValue = string.Empty;
        }
        else
        {
            GetMagicAttInfo(nowAtt.Value, out attName, out attValue);
            GetMagicAttInfo(nextAtt.Value, out attName, out nextAttValue);
        }

        item.mDes.text = attName;
        item.mExtLabel.text = attValue;
        if(string.IsNullOrEmpty(nextAttValue))
        {
            item.mExtObj.SetActive(false);
            item.mExtSpr.gameObject.SetActive(false);
        }
        else
        {
            item.mExtObj.GetComponent<UILabel>().text = nextAttValue;
        }
    }

    private void GetMagicAttInfo(MagicAttrib att, out string attName, out string attValue)
    {
        string attStr = NGUIText.StripSymbols(UIHelper.GetMagicDesc(att, false));
        // Splits the stripped description at its first space into a name and a trimmed value. For
        // example, "Attack +50" gives "Attack" and "+50". The description must contain a space.
        int pos = attStr.IndexOf(' ');
        attName = attStr.Substring(0, pos);
        attValue = attStr.Substring(pos).Trim();
    }

    private void RefreshSkillUI(int slotIndex)
    {
        RefreshSkillItem(CurSelSkillItem, slotIndex);
        
        var skillData = Singleton<RoleRefineSetting>.Instance.GetQuenchSkillData(slotIndex);

        int skillLvl = Player.me.GetNpc().skillList.GetSkillLevel(skillData.SkillId);
        // A locked skill (level 0) is described at level 1.
        CurSelSkillDes.text = UIHelper.GetSklDescWithChild(skillData.SkillId, skillLvl == 0 ? 1 : skillLvl);
        int maxSkillLvl = FightSkillManager.instance.GetSkill(skillData.SkillId, 1).GetSkillMaxLevel();
        if(maxSkillLvl <= skillLvl)
        {
            MaxLvlObj.SetActive(true);
            SkillUpgradeCostLabel.text = string.Empty;
            UpgradeBtnLabel.transform.parent.gameObject.SetActive(false);
            return;
        }

        MaxLvlObj.SetActive(false);
        int curQuenchLvl;
        int curQuenchExp;
        Singleton<RoleRefineSetting>.Instance.GetQuenchLvlAndExp(out curQuenchLvl, out curQuenchExp);
        // If the quench level is below the skill's unlock level, the panel shows the unlock
        // condition instead of a cost and hides the button.
        if (curQuenchLvl < skillData.UnLockLvl)
        {
            SkillUpgradeCostLabel.text = string.Format(StringsMgr.GetString("rolerefine_skillunlockcondition"), skillData.UnLockLvl);
            UpgradeBtnLabel.transform.parent.gameObject.SetActive(false);
            return;
        }

        int needCost = Singleton<RoleRefineSetting>.Instance.GetSkillUpgradeCost(skillData, skillLvl);
        string needCostStr = string.Format("{0}{1}", UIHelper.ParseCurrency2LabelName((int)SkillCurrencyType), needCost);
        // The cost turns red when it exceeds the player's currency. The button reads "unlock" at
        // level 0 and "upgrade" above that.
        if(needCost > Player.me.GetMyECNum(SkillCurrencyType))
        {
            needCostStr = string.Format("[ff0000]{0}[-]", needCostStr);
        }
        SkillUpgradeCostLabel.text = needCostStr;
        UpgradeBtnLabel.text = skillLvl == 0 ? StringsMgr.GetString("Common_UnLock") : StringsMgr.GetString("Common_Upgrade");
        UpgradeBtnLabel.transform.parent.gameObject.SetActive(true);
    }
}
