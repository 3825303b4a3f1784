/*
 * Drives the family military house panel: a tabbed skill list on the left, a detail page for the
 * selected skill on the right, and an addition page listing the attributes of every learned skill.
 * Skill state lives in a dictionary keyed by skill id. Awake seeds it with level 0 entries from
 * the settings of base building 4, and it is overwritten when FamilyManager answers the cultivate
 * request sent from OnEnable. A selection flows from the active tab's id list through the scroll
 * view's click callback into UpdateInfoPage, SetExp and PlayUpgradeEffect. Upgrade buttons send
 * cultivate requests, and Update eases the experience bar toward its target each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using FendeDex;
using ManyMgrs;

public class UIFamilyMilitaryHouse : MonoBehaviour
{
    public GameObject root;
    public GameObject maxLevelObj;
    public GameObject notMaxLevelObj;
    /// <summary>
    /// Left-hand skill list; its onClickItem and onUpdateItem are hooked in OnEnable and unhooked
    /// in OnDisable.
    /// </summary>
    public ScrollViewExtension mSkillItemEx;

    [Header("Info Page")]
    public UILabel mSklNameLb;
    public UIProgressBar mSklExpProgressBar;
    public UILabel mSklExpLb;
    public UILabel mSklLevelLb;
    public UILabel mSklProDescLb;
    public UILabel mSklNextLevlLb;
    public UILabel mSklNextProDescLb;
    public UILabel mSklUpgradeConditionLb;
    public UISprite mSklItemSp;
    public UISprite mSklItemQult;
    public UILabel mSklItemNum;
    public UILabel mFamilyCurrencyCost;
    public UIMainGeneralItem mUpgradeCurrencyCost;
    public UILabel mFamilyCurrencyOwn;
    public UIMainGeneralItem mUpgradeCurrecyOwn;
    public UIButton mUpgradeBtn;
    public UIButton mUpgradeMulBtn;
    public UIButton mUseItemBtn;

    [Header("Addition Page")]
    public GameObject addtionPage;
    /// <summary>
    /// Lists _additionList; each row's first child UILabel receives one description.
    /// </summary>
    public ScrollViewExtension mAdditionScrollEx;
    public GameObject RedNotice;
    /// <summary>
    /// Tab toggles whose GameObject names must parse as integer military types; the first one is
    /// selected on every enable.
    /// </summary>
    public List<UIToggle> TitleToggle;

    const string SkillUpgradeEffectResName = "jinengshengji";
    const string ExpEffectResName = "UI_jing_yan_tiao";

    /// <summary>
    /// Skill state keyed by skill id. It is seeded for every configured id, so lookups by a
    /// configured id succeed before server data arrives; server entries only replace ids already
    /// present.
    /// </summary>
    private Dictionary<int, FamilyMilitarySkillData> _familySkillDataList = new Dictionary<int, FamilyMilitarySkillData>();

    /// <summary>
    /// Attribute descriptions of every cached skill above level 0, rebuilt on each server update
    /// for the addition page.
    /// </summary>
    private List<string> _additionList = new List<string>();

    private FamilyMilitarySettingData _militaryHouseSettingData;

    /// <summary>
    /// -1 means no skill is selected; OnEnable resets it so the first rendered list item selects
    /// itself.
    /// </summary>
    private int _currentSelectSklId = -1;

    /// <summary>
    /// Skill ids of the active tab, indexed by the scroll view's item index.
    /// </summary>
    private List<int> _currentTpSkillData;

    private UIToggle _toggle;

    /// <summary>
    /// False until the first server data after enabling has been applied; while false the exp bar
    /// snaps and no upgrade effect plays.
    /// </summary>
    private bool mIsInit = false;

    private GameObject _skillUpgradeEffect;

    /// <summary>
    /// Single clone of the upgrade effect, reparented to whichever skill icon levels up.
    /// </summary>
    private GameObject _skillPlayUpgradeEffect;

    /// <summary>
    /// Level last seen for the selected skill; PlayUpgradeEffect compares new data against it to
    /// detect a level-up.
    /// </summary>
    private int _currentSelectSklLvl;

    private GameObject mExpEffect;

    /// <summary>
    /// Fill currently shown on the exp bar; Update moves it toward mNextExpFillMount.
    /// </summary>
    private float mCurExpFillMount;

    /// <summary>
    /// Target fill in the range 0 to 1, set by SetExp.
    /// </summary>
    private float mNextExpFillMount;

    private void Awake()
    {
        // Building setting 4 is cast to the military settings type; every other method reads skill
        // config through it.
        _militaryHouseSettingData = Singleton<FamilySettingMgr>.Instance.GetBaseBuildingSetting(4) as FamilyMilitarySettingData;

        CachedAllMilitarySkl();

        mAdditionScrollEx.onUpdateItem = UpdateAddtionItem;

        // These listeners live from Awake to OnDestroy. Any bag change refreshes the detail page,
        // which shows the cost item count and enables the use-item button from it.
        Messenger<uint, byte>.AddListener("AddItem", AddItem);
        Messenger<uint>.AddListener("RemoveItem", RemoveItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", UpdateItemCount);

        LoadEffect();
    }

    void OnDestroy()
    {
        Messenger<uint, byte>.RemoveListener("AddItem", AddItem);
        Messenger<uint>.RemoveListener("RemoveItem", RemoveItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount" ,UpdateItemCount); 
    }

    private  void AddItem(uint id, byte nCount)
    {
        UpdateInfoPage(_familySkillDataList[_currentSelectSklId]);
    }

    private void UpdateItemCount(uint id, ushort nCount)
    {
        UpdateInfoPage(_familySkillDataList[_currentSelectSklId]);
    }

    private void RemoveItem(uint id)
    {
        UpdateInfoPage(_familySkillDataList[_currentSelectSklId]);
    }

    private void OnEnable()
    {
        mSkillItemEx.onClickItem += OnClickSkillItem;
        mSkillItemEx.onUpdateItem += ShowSkillItem;

        // Cleared so the exp bar snaps rather than animates until fresh server data arrives.
        mIsInit = false;

        // Requests cultivate data; the reply comes back through FamilyMsg_ShowCultivateInfo to
        // OnGetServerData.
        FamilyManager.Instance.ShowCultivateInfo();

        Messenger<Dictionary<int,FamilyMilitarySkillData>>.AddListener("FamilyMsg_ShowCultivateInfo", OnGetServerData);

        Messenger.AddListener("FamilyMsg_RefreshMainPage", OnFamilyDataChange);

        _currentSelectSklId = -1;

        SetDefaultToggle();
    }

    private void SetDefaultToggle()
    {
        // Turns on only the first toggle, then builds the list for it by calling OnTabValueChange
        // directly.
        for (int i = 0; i < TitleToggle.Count; i++)
        {
            if (i == 0)
            {
                TitleToggle[i].Set(true);
            }
            else
            {
                TitleToggle[i].Set(false);
            }
        }

        OnTabValueChange(TitleToggle[0]);
    }

    private void OnDisable()
    {
        mSkillItemEx.onClickItem -= OnClickSkillItem;
        mSkillItemEx.onUpdateItem -= ShowSkillItem;

        Messenger<Dictionary<int, FamilyMilitarySkillData>>.RemoveListener("FamilyMsg_ShowCultivateInfo", OnGetServerData);

        Messenger.RemoveListener("FamilyMsg_RefreshMainPage", OnFamilyDataChange);

        // Stays hidden until OnGetServerData shows it again after the next enable.
        root.SetActive(false);
    }

    private void OnGetServerData(Dictionary<int, FamilyMilitarySkillData> msg)
    {
        // Entries whose ids were not seeded from config are not stored, but they are still applied
        // to the detail page when selected and broadcast to list items.
        foreach (KeyValuePair<int, FamilyMilitarySkillData> pair in msg)
        {
            if (_familySkillDataList.ContainsKey(pair.Key))
            {
                _familySkillDataList[pair.Key] = pair.Value;
            }
            if (pair.Key == _currentSelectSklId)
            {
                UpdateInfoPage(pair.Value);
                // Both the effect and SetExp depend on mIsInit, which is still false on the first
                // reply, so the first data after enabling snaps the bar and plays no effect.
                PlayUpgradeEffect(pair.Value, true);
                SetExp(pair.Value, true);
            }

            // Each list item compares the skill id and refreshes itself if it shows that skill.
            Messenger<FamilyMilitarySkillData>.Broadcast("FamilyMag_UpdateCultivateSkillItem", pair.Value);
        }

        _additionList.Clear();

        // Reads the whole cache rather than msg, so skills absent from this update still appear on
        // the addition page.
        foreach(FamilyMilitarySkillData data in _familySkillDataList.Values)
        {
            if (data.skillLevel > 0)
            {
                FamilyMilitarySettingData.MilitaryHouseSkillData cfg = _militaryHouseSettingData.GetSkillData(data.skillId, data.skillLevel);
                _additionList.Add(UIHelper.GetMagicDesc(cfg.attrib, false));
            }
        }

        root.SetActive(true);
        mIsInit = true;
    }

    private void OnFamilyDataChange()
    {
        // Replays the cached state through the normal update path; a copy is passed so the loop
        // does not enumerate the dictionary it writes into.
        OnGetServerData(new Dictionary<int, FamilyMilitarySkillData>(_familySkillDataList));
    }

    public void OnClickEvent(GameObject arg)
    {
        // Button GameObject names encode the action: the part before the first underscore selects
        // the case, and the part after it is the argument.
        string[] fields = arg.name.Split('_');

        switch (fields[0])
        {
            case "upgrade":
                {
                    // upgrade_N cultivates N times.
                    int cultivateCount = int.Parse(fields[1]);

                    //判断对应的建设度是否足够，如果不够，则提示钱币兑换
                    if (_familySkillDataList.ContainsKey(_currentSelectSklId))
                    {
                        FamilyMilitarySettingData.MilitaryHouseSkillData cfg = _militaryHouseSettingData.GetSkillData(_currentSelectSklId, _familySkillDataList[_currentSelectSklId].skillLevel);
                        int currCost = cfg.currencyCost;
                        int currType = cfg.currencyType;
                        int currCount = Player.me.GetMyECNum(currType);
                        // Example: cost 100 per cultivate, 10 cultivates, 600 owned: 1000 exceeds
                        // 600, so the exchange dialog opens for the 400 shortfall and no request
                        // is sent. When the selected id is not cached, the check is skipped.
                        if (currCost * cultivateCount > currCount)
                        {
                            UIManager.Instance.ShowDirectExchange((eCurrencyType)currType, currCost * cultivateCount - currCount);
                            return;
                        }
                    }

                    FamilyManager.Instance.Cultivate(_currentSelectSklId, false, cultivateCount);
                }
                break;
            case "useitem":
                {
                    // Spends one cost item instead of currency; UpdateInfoPage enables this button
                    // only when the bag holds at least one.
                    FamilyManager.Instance.Cultivate(_currentSelectSklId, true, 1);
                }
                break;
            case "addition":
                {
                    ShowAdditionPage();
                }
                break;
            case "closeAdditionPage":
                {
                    addtionPage.SetActive(false);
                }
                break;
            case "closeBtn":
                {
                    this.gameObject.SetActive(false);
                }
                break;
            case "item":
                {
                    // UpdateInfoPage renames the cost item sprite to item_ plus the cost item
                    // value, so clicking it lands here and shows that item's tips.
                    UIManager.Instance.ShowTips(Item.CreateItem(UIHelper.Parse2ItemIndex(fields[1].Split(','))));
                }
                break;
            default:
                break;

        }
    }

    public void OnTabValueChange(UIToggle toggle)
    {
        // Toggles notify on both switch-on and switch-off; only the toggle being switched on
        // rebuilds the list.
        if (toggle != null && toggle.value)
        {
            _toggle = toggle;
            // The toggle's GameObject name is the military type number.
            int militaryType = int.Parse(toggle.name);

            _currentTpSkillData = _militaryHouseSettingData.GetSkillDataListByType(militaryType);

            //刷新左侧 ！！
            mSkillItemEx.Init(_currentTpSkillData.Count,true);

            // Invokes the click delegate for index 0, which selects the first skill of the new tab
            // through OnClickSkillItem.
            mSkillItemEx.onClickItem(0);
            mSkillItemEx.mScrollView.ResetPosition();
        }
    }

    private void ShowAdditionPage()
    {
        // Row count comes from the current _additionList; rows are filled through
        // UpdateAddtionItem.
        mAdditionScrollEx.Init(_additionList.Count, true);

        addtionPage.SetActive(true);
    }

    private void UpdateAddtionItem(GameObject obj, int index)
    {
        UILabel lb = obj.GetComponentInChildren<UILabel>(true);

        lb.text = _additionList[index];
    }

    private void CachedAllMilitarySkl()
    {
        // Every configured skill gets a level 0, exp 0 entry so the list and detail page have data
        // before the server replies.
        List<int> ids = _militaryHouseSettingData.GetAllSkillIds();

        for (int i = 0; i < ids.Count; ++i)
        {
            FamilyMilitarySkillData data = new FamilyMilitarySkillData();

            data.skillId = ids[i];
            data.skillExp = 0;
            data.skillLevel = 0;

            _familySkillDataList[ids[i]] = data;
        }
    }

    private void ShowSkillItem(GameObject obj, int index)
    {
        UIFamilyMilitarySkillItem item = obj.GetComponent<UIFamilyMilitarySkillItem>();

        int sklId = _currentTpSkillData[index];

        // While nothing is selected, the first item to be rendered becomes the selection, so the
        // detail page fills without a click.
        if(_currentSelectSklId == -1)
        {
            OnClickSkillItem(index);
        }

        item.UpdateShow(_familySkillDataList[sklId], _currentSelectSklId == sklId);
    }

    private void OnClickSkillItem(int idx)
    {
        // The scroll index maps to a skill id through the active tab's id list.
        _currentSelectSklId = _currentTpSkillData[idx];

        if(_familySkillDataList.ContainsKey(_currentSelectSklId))
        {
            FamilyMilitarySkillData data = _familySkillDataList[_currentSelectSklId];

            UpdateInfoPage(data);

            // With playAnim false, this only records the current level as the baseline for the
            // next level-up comparison, and SetExp snaps the bar.
            PlayUpgradeEffect(data ,false);

            SetExp(data, false);
        }
        else
        {
            SetDefaultInfoPage();
        }
    }

    /// <summary>
    /// 更新右侧部分
    /// </summary>
    /// <param name="serverData"></param>
    private void UpdateInfoPage(FamilyMilitarySkillData serverData)
    {
        // Config for the current level supplies the name, attributes, upgrade conditions and
        // costs; config for the next level supplies only the preview.
        FamilyMilitarySettingData.MilitaryHouseSkillData cfgData = _militaryHouseSettingData.GetSkillData(serverData.skillId, serverData.skillLevel);

        int sklMax = _militaryHouseSettingData.GetSkillMaxLevel(serverData.skillId);

        mSklLevelLb.text = serverData.skillLevel.ToString();
        mSklNameLb.text = cfgData.skillName;
        mSklProDescLb.text = UIHelper.GetMagicDesc(cfgData.attrib, false);

        // A max level of -1 means no cap; the skill is also treated as maxed when no config exists
        // for the next level.
        bool isMaxLvl = (sklMax != -1 && serverData.skillLevel >= sklMax);

        int nextLevel = serverData.skillLevel + 1;

        FamilyMilitarySettingData.MilitaryHouseSkillData nextLvlData = _militaryHouseSettingData.GetSkillData(serverData.skillId, nextLevel);

        if(nextLvlData == null)
        {
            isMaxLvl = true;
        }

        if (!isMaxLvl)
        {
            mSklNextLevlLb.text = nextLevel.ToString();
            mSklNextProDescLb.text = UIHelper.GetMagicDesc(nextLvlData.attrib, false);

            // The condition line joins up to three requirements (weekly family contribution,
            // player level and military house level), separated by four spaces. Each part uses the
            // base text colour, and an unmet threshold number gets its own colour tag.
            string cond =string.Empty;
            string playerStr = string.Empty;
           
            if(cfgData.weeklyContributionSum > 0)
            {
                if (FendeDex.FamilyManager.Instance.SelfFamily.GetWeeklyContributionSum() >= cfgData.weeklyContributionSum)
                {
                    cond = getText1ColorHex(string.Format("{0} {1}", StringsMgr.GetString("C_STR_FAMILY_WeeklyContribution"), cfgData.weeklyContributionSum));
                }
                else
                {
                    cond = string.Format("{0} [ff0000]{1}[-]", getText1ColorHex(StringsMgr.GetString("C_STR_FAMILY_WeeklyContribution")), cfgData.weeklyContributionSum);
                }
            } 

            if (cfgData.playerLevel > 0)
            {
                if (Player.me.GetLevel() >= cfgData.playerLevel)
                {
                    playerStr = getText1ColorHex(string.Format("{0} [007A33FF]{1}[-] {2}", StringsMgr.GetString("C_STR_FAMILY_Player"), cfgData.playerLevel, StringsMgr.GetString("G_STR_LEVEL"))); 
                }
                else
                {
                    playerStr = string.Format("{0} [ac0909]{1}[-] {2}", getText1ColorHex(StringsMgr.GetString("C_STR_FAMILY_Player")), cfgData.playerLevel, getText1ColorHex(StringsMgr.GetString("G_STR_LEVEL")));
                }

                // The player part is joined to the weekly part only when a weekly requirement
                // exists; otherwise it stands alone.
                if (cfgData.weeklyContributionSum > 0)
                {
                    cond = string.Format("{0}    {1}", cond, playerStr);
                }
                else
                {
                    cond = playerStr;
                }
            }
            if (cfgData.militaryHouseLevel > 0)
            {
                // BuildingLv index 4 is the same building whose settings this panel reads.
                if (FendeDex.FamilyManager.Instance.SelfFamily.BuildingLv[4] >= cfgData.militaryHouseLevel)
                {
                    playerStr = getText1ColorHex(string.Format("{0}[007A33FF] {1}[-] {2}", StringsMgr.GetString("C_STR_FAMILY_MilitaryHouse"), cfgData.militaryHouseLevel.ToString(), StringsMgr.GetString("G_STR_LEVEL")));
                }
                else
                {
                    playerStr = string.Format("{0} [ac0909]{1}[-] {2}", getText1ColorHex(StringsMgr.GetString("C_STR_FAMILY_MilitaryHouse")), cfgData.militaryHouseLevel.ToString(), getText1ColorHex(StringsMgr.GetString("G_STR_LEVEL")));
                }
    
                // Example: with only a player level and a house level configured, cond becomes the
                // player part, four spaces, then the house part.
                if (string.IsNullOrEmpty(cond))
                {
                    cond = playerStr;
                }
                else
                {
                    cond = string.Format("{0}    {1}", cond, playerStr);
                }
            }

            mSklUpgradeConditionLb.text = cond;

            // costItem is nullable. Without a cost item, the sprite is renamed to null so a click
            // on it falls to the default case, and use-item is disabled.
            if (cfgData.costItem != null && cfgData.costItem.HasValue)
            {
                Item item = Item.CreateItem(cfgData.costItem.Value);

                DynamicAtlasMgr.Instance.SetUISprite(mSklItemSp, item.info.szIconImage);

                // The quality frame sprite name is box_q followed by the item quality number.
                mSklItemQult.spriteName = string.Format("box_q{0}", (int)item.info.mPropQuality);
                mSklItemNum.text = string.Format("X{0}", ItemManager.instance.GetItemNumInBag(cfgData.costItem.Value));

                mSklItemQult.transform.parent.gameObject.SetActive(true);

                mSklItemSp.name = string.Format("item_{0}", cfgData.costItem.Value);

                mUseItemBtn.isEnabled = ItemManager.instance.GetItemNumInBag(cfgData.costItem.Value) > 0;

            }
            else
            {
	            mSklItemSp.name = "null"; 
                mSklItemSp.atlas = null;    
	            mSklItemNum.text = ""; 
                mSklItemQult.transform.parent.gameObject.SetActive(false);
                mUseItemBtn.isEnabled = false;

            }

            mFamilyCurrencyCost.text = string.Format("{0}", cfgData.familyCurrencyCost);
            mFamilyCurrencyOwn.text = string.Format("{0}", FamilyManager.Instance.SelfFamily.SelfMoney);

            // Cost and holding both pass through NormalizeCountFor8, and both icons show the
            // currency type from this level's config.
            mUpgradeCurrencyCost.mDes.text = string.Format("{0}", UIHelper.NormalizeCountFor8(cfgData.currencyCost));
            mUpgradeCurrecyOwn.mDes.text = string.Format("{0}", UIHelper.NormalizeCountFor8(Player.me.GetMyECNum((eCurrencyType)cfgData.currencyType)));

            mUpgradeCurrecyOwn.mIcon.spriteName = mUpgradeCurrencyCost.mIcon.spriteName = UIHelper.GetMoneySpriteName((byte)cfgData.currencyType);
        }

        // These lines run even when the block above was skipped, so a maxed skill shows only the
        // max-level view with every upgrade button off.
        maxLevelObj.SetActive(isMaxLvl);
        notMaxLevelObj.SetActive(!isMaxLvl);
        mUpgradeBtn.isEnabled = mUpgradeMulBtn.isEnabled = !isMaxLvl;

        if (isMaxLvl)
        {
            mUseItemBtn.isEnabled = false;
        }
        
    }

    private void SetDefaultInfoPage()
    {
        // Used when the selected id has no cache entry: clears the texts and exp state and
        // disables every action button, leaving both level views visible.
        mSklProDescLb.text = mSklNameLb.text = mSklLevelLb.text = "";
        mSklExpProgressBar.value = 0;
        mSklExpLb.text = string.Format("{0}/{0}" ,0);
        mCurExpFillMount = 0;
        mNextExpFillMount = 0;
        mSklNextLevlLb.text = mSklNextProDescLb.text = "";
        mSklItemQult.transform.parent.gameObject.SetActive(false);
        mFamilyCurrencyCost.text = "";
        maxLevelObj.SetActive(true);
        notMaxLevelObj.SetActive(true);

        mUseItemBtn.isEnabled = mUpgradeBtn.isEnabled = mUpgradeMulBtn.isEnabled = false;
    }

    private string getText1ColorHex(string value)
    {
        // Wraps the text in an NGUI colour tag closed by [-].
        return string.Format("[262835]{0}[-]", value);
    }

    private void SetExp(FamilyMilitarySkillData serverData, bool playAnim)
    {
        FamilyMilitarySettingData.MilitaryHouseSkillData cfgData = _militaryHouseSettingData.GetSkillData(serverData.skillId, serverData.skillLevel);
        int sklMax = _militaryHouseSettingData.GetSkillMaxLevel(serverData.skillId);
        // Same max-level rule as UpdateInfoPage.
        bool isMaxLvl = (sklMax != -1 && serverData.skillLevel >= sklMax);
        int nextLevel = serverData.skillLevel + 1;
        FamilyMilitarySettingData.MilitaryHouseSkillData nextLvlData = _militaryHouseSettingData.GetSkillData(serverData.skillId, nextLevel);

        if (nextLvlData == null)
        {
            isMaxLvl = true;
        }

        if (isMaxLvl)
        {
            // At max level the bar is full, and the label shows the current level's levelUpExp
            // over itself.
            mNextExpFillMount = 1;
            mSklExpLb.text = string.Format("{0}/{0}", cfgData.levelUpExp);
        }
        else
        {
            // Example: 30 exp of 120 needed gives a target fill of 0.25.
            mNextExpFillMount = serverData.skillExp * 1f / cfgData.levelUpExp;
            mSklExpLb.text = string.Format("{0}/{1}", serverData.skillExp, cfgData.levelUpExp);
        }

        // The bar jumps to the target before initialisation, when playAnim is false, or when the
        // shown fill is negative; otherwise Update eases it there.
        if (!mIsInit || mCurExpFillMount < 0 || !playAnim)
        {
            mCurExpFillMount = mNextExpFillMount;

            mSklExpProgressBar.value = mNextExpFillMount;
        }
    }

    #region 通用动画处理

    private void LoadEffect()
    {
        // Effects load under the UIFamily UI; the instance is passed as the callback argument
        // because OnEffectLoad is static.
        UIBase ui = UIManager.Instance.GetUIByName("UIFamily");

        ResourceManager<Object, SimpleGeneralResMgr>.GetInstance().LoadEffect(ui, Global.getUIEffectPath(SkillUpgradeEffectResName), SkillUpgradeEffectResName, OnEffectLoad, this);
        ResourceManager<Object, SimpleGeneralResMgr>.GetInstance().LoadEffect(ui, Global.getUIEffectPath(string.Format("exp/{0}", ExpEffectResName)), 
    	    ExpEffectResName, 
    	    OnEffectLoad, this);
    }

    private static void OnEffectLoad(Object obj, string assetBundleName, string asetName, object arg)
    {
        UIFamilyMilitaryHouse ifmh = arg as UIFamilyMilitaryHouse;
        GameObject effect = obj as GameObject;

        // The asset name tells the two loads apart; anything other than the upgrade effect is
        // treated as the exp effect.
        if (asetName.Equals(SkillUpgradeEffectResName))
        {
            ifmh._skillUpgradeEffect = effect;
            // The upgrade effect under root serves as the template that PlayUpgradeEffect clones.
            ifmh._skillUpgradeEffect.transform.parent = ifmh.root.transform;
        }
        else
        {
            ifmh.mExpEffect = effect;

            // The exp effect rides on the bar's foreground widget, and Update slides it along that
            // widget's width.
            ifmh.mExpEffect.transform.parent = ifmh.mSklExpProgressBar.foregroundWidget.transform;

            UIPanel parent = NGUITools.FindInParents<UIPanel>(effect);

            for (int i = 0; i < effect.transform.childCount; ++i)
            {
                ParticleSystem ps = effect.transform.GetChild(i).GetComponent<ParticleSystem>();

                if (ps)
                {
                    // Raises the sorting order of each direct child's particle renderer by the
                    // enclosing panel's order plus 2, so the particles sort in front of that
                    // panel; deeper descendants are not touched.
                    ps.GetComponent<Renderer>().sortingOrder += parent.sortingOrder + 2;
                }
            }

            UIBase.resetUIParticleSize(effect.transform, 1f);
        }

        effect.transform.localScale = Vector3.one;

        // Both effects start hidden; Update shows the exp effect while the bar moves.
        effect.SetActive(false);
    }

    /// <summary>
    /// 对当前选中的技能播放升级动画
    /// </summary>
    /// <param name="data"></param>
    /// <param name="playAnim"></param>
    private void PlayUpgradeEffect(FamilyMilitarySkillData data, bool playAnim)
    {
        // Nothing plays before initialisation or when playAnim is false, but the level is still
        // recorded at the end.
        if (mIsInit)
        {
            if (playAnim)
            {
                UIFamilyMilitarySkillItem[] items = mSkillItemEx.GetComponentsInChildren<UIFamilyMilitarySkillItem>();

                foreach (UIFamilyMilitarySkillItem item in items)
                {
                    // Only the list item showing the selected skill is considered; the loop stops
                    // after it whether or not the effect plays.
                    if(item.CurSklId == _currentSelectSklId)
                    {
                        // Example: selected at level 3, the server reports 4, so the effect plays
                        // and 4 becomes the baseline; a later report of 4 plays nothing.
                        if(data.skillLevel <= _currentSelectSklLvl) {
                            break;
                        }
                        else
                        {
                            UIPanel panel = mSkillItemEx.GetComponent<UIPanel>();

                            // Skips the effect when the item's name or description label lies
                            // outside the list panel's visible area, or when the template has not
                            // loaded.
                            if (!panel.IsVisible(item.mSkillName) || !panel.IsVisible(item.mSimpleDesc) || !_skillUpgradeEffect) {
                                break;
                            }

                            if (!_skillPlayUpgradeEffect)
                            {
                                _skillPlayUpgradeEffect = UIBase.Instantiate(_skillUpgradeEffect, item.mSkillIcon.transform, _skillUpgradeEffect.name);
                            }
                            else
                            {
                                // Deactivating, reparenting to the new icon, zeroing the position
                                // and reactivating restarts the effect on the item that levelled
                                // up.
                                _skillPlayUpgradeEffect.SetActive(false);
                                _skillPlayUpgradeEffect.transform.parent = item.mSkillIcon.transform;
                                _skillPlayUpgradeEffect.transform.localPosition = Vector3.zero;
                                _skillPlayUpgradeEffect.SetActive(true);
                            }

                            ParticleSystem ps = _skillPlayUpgradeEffect.GetComponent<ParticleSystem>();

                            if (!ps) {
                                break;
                            }

                            // Passing true also plays the child particle systems.
                            ps.Play(true);
                        }
                        break;
                    }
                }
            }
        }

        _currentSelectSklLvl = data.skillLevel;
    }

    protected virtual void Update()
    {
        if (mIsInit)
        {
            if (mCurExpFillMount != mNextExpFillMount)
            {
                // The bar moves 1.2 fill units per second, so an empty-to-full sweep takes about
                // 0.83 seconds.
                float dt = Time.deltaTime * 1.2f;

                // A full bar wraps to the bottom and continues toward the target, clamped to it.
                if (mCurExpFillMount >= 1)
                {
                    mCurExpFillMount = dt;
                    mCurExpFillMount = mCurExpFillMount > mNextExpFillMount ? mNextExpFillMount : mCurExpFillMount;
                }
                else if (mCurExpFillMount > mNextExpFillMount)
                {
                    // A target below the shown fill means a level-up: the bar first fills to 1,
                    // and then the branch above wraps it. Example: from 0.8 toward 0.3, it rises
                    // to 1, restarts near 0 and stops at 0.3.
                    mCurExpFillMount += dt;
                    mCurExpFillMount = mCurExpFillMount > 1 ? 1 : mCurExpFillMount;
                }
                else
                {
                    // Normal growth, clamped so the value lands exactly on the target and the
                    // inequality test above ends the animation.
                    mCurExpFillMount += dt;
                    mCurExpFillMount = mCurExpFillMount > mNextExpFillMount ? mNextExpFillMount : mCurExpFillMount;
                }

                mSklExpProgressBar.value = mCurExpFillMount;

                if (mExpEffect)
                {
                    if (!mExpEffect.activeSelf)
                    {
                        mExpEffect.SetActive(true);
                    }

                    // Keeps the exp effect at the leading edge of the fill, offset 5 units down.
                    mExpEffect.transform.localPosition = new Vector3(mCurExpFillMount * mSklExpProgressBar.foregroundWidget.width, -5, 0);
                }
            }
            else
            {
                // Hidden once the bar is at rest.
                if (mExpEffect && mExpEffect.activeSelf)
                {
                    mExpEffect.SetActive(false);
                }
            }
        }
    }
    #endregion
}
