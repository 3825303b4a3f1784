/*
 * Shows the family bank's bonus panel: totals and per-member shares for this week and last, the
 * current bonus percent and contribution requirement, and an edit page for changing them. OnEnable
 * subscribes to the bonus data message and requests it. UpdateShow fills the labels and loads the
 * allowed percent and contribution values for the bank level into two arrays. The edit page's two
 * pickers are scroll lists sized from those arrays, and their callbacks read by index. Buttons
 * reach OnClickEvent, which routes by name, and Save sends the chosen pair to FamilyManager.
 */
using UnityEngine;
using FendeDex;

public class UIFamilyBonus : MonoBehaviour
{
    public GameObject defaultObj;
    public UILabel nameLb;
    public UILabel totalMoneyLb;
    public UILabel maxBonusLb;
    public UILabel descriptionLb;
    public UILabel curBonusLb;
    public UILabel contributionCondition;

    public UILabel curWeekyMoney;       // 当前周分红的钱数
    public UILabel curShareNum;     //当前分红人数
    public UILabel curGetMoney;     // 当前能分红到的钱数
    public UILabel lastWeekyMoney;     // 上周分红的钱数
    public UILabel lastShareNum;      // 上周分红人数
    public UILabel lastGetMoney;     // 上周能分红到的钱数

    public UISprite CurBounsMoneyIcon;
    public UISprite LastBounsMoneyIcon;
    public UISprite CurGetBounsMoneyIcon;
    public UISprite LastGetMoneyIcon;

    public GameObject handlePage;
    public GameObject handleBtn;

    public GameObject bonusPage;
    public GameObject conditionPage;
    public ScrollViewExtension bonusScrollEx;
    public ScrollViewExtension conditionScrollEx;

    public UILabel handleBonusLab;
    public UILabel handleConditionLb;

    /// <summary>
    /// Allowed values for the bank level, filled by UpdateShow and cleared on disable; while they
    /// are null the pickers do not open.
    /// </summary>
    private int[] bonusArray = null;
    private int[] conditionArray = null;

    private void OnEnable()
    {
        GameMessage<FendeDex.FamilyBonusData>.msgHandlers += this.UpdateShow;
        FamilyManager.Instance.ShowBankBonusInfo();
        // The panel opens in its default view with all edit pages closed.
        CloseEditPage();
        bonusScrollEx.onUpdateItem += OnUpdateBonusItem;
        bonusScrollEx.onClickItem += OnClickBonusItem;

        conditionScrollEx.onUpdateItem += OnUpdateContriItem;
        conditionScrollEx.onClickItem += OnClickContriItem;

        descriptionLb.text = FamilyHelper.CallFamilyTabFunc<string>("GetBonusDesc");
    }

    void OnDisable()
    {
        // The arrays are cleared so a later enable cannot open pickers with values from an earlier
        // bank level before new data arrives.
        bonusArray = conditionArray = null;

        GameMessage<FendeDex.FamilyBonusData>.msgHandlers -= this.UpdateShow;

        bonusScrollEx.onUpdateItem -= OnUpdateBonusItem;
        bonusScrollEx.onClickItem -= OnClickBonusItem;

        conditionScrollEx.onUpdateItem -= OnUpdateContriItem;
        conditionScrollEx.onClickItem -= OnClickContriItem;
    }

    void OnUpdateBonusItem(GameObject arg, int index)
    {
        UILabel lb = arg.GetComponentInChildren<UILabel>(true);
        if (lb != null)
        {
            // The index comes from the scroll list, which OpenBonusEdition sized from
            // bonusArray.Length.
            lb.text = GetBonusPercentDesc(bonusArray[index]);
        }
    }

    void OnClickBonusItem(int index) 
    {
        // Picking a value only changes the edit label and closes the picker; nothing is sent until
        // Save.
        handleBonusLab.text = GetBonusPercentDesc( bonusArray[index] );
        CloseBonusEdition();
    }

    void OnUpdateContriItem(GameObject arg, int index) 
    {
        UILabel lb = arg.GetComponentInChildren<UILabel>(true);
        if (lb != null)
        {
            lb.text = GetContributionDesc(conditionArray[index]);
        }
    }

    void OnClickContriItem(int index) 
    {
        handleConditionLb.text = GetContributionDesc(conditionArray[index]);
        CloseConditionEdition();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void UpdateBtnState() 
    {
        handleBtn.SetActive(true);
    }

    public void UpdateShow(FendeDex.FamilyBonusData data)
    {
        totalMoneyLb.text = data.money.ToString();

        curWeekyMoney.text = data.bonus.ToString();       // 当前周分红的钱数
        curShareNum.text = data.bonusMemberCount.ToString();     //当前分红人数
        curGetMoney.text = data.bonusPerMember.ToString();     // 当前能分红到的钱数
       
        lastWeekyMoney.text = data.lastWeekBonus.ToString();     // 上周分红的钱数
        lastShareNum.text = data.lastWeekBonusMemberCount.ToString();      // 上周分红人数
        lastGetMoney.text = data.lastWeekBonusPerMember.ToString();      // 上周能分红到的钱数

        // Building settings are always looked up at level 1, and the bank's actual level then
        // selects the bonus data inside them.
        int level = 1;

        FamilyBankSettingData bankSetting = Singleton<FamilySettingMgr>.Instance.GetBaseBuildingSetting(level) as FamilyBankSettingData;

        // The bracket tags are NGUI colour markup: the level number in one colour, then the level
        // word and building name in another.
        nameLb.text = string.Format("[5d0923]{0}[-][262835]{1}{2}[-]", data.bankLevel, StringsMgr.GetString("G_STR_LEVEL"), bankSetting.BuildingName);

        maxBonusLb.text = GetBonusPercentDesc(data.maxBonusPercent);

        FamilyBankSettingData.BonusData bonusData = bankSetting.GetBonusData(data.bankLevel);

        // If the level has no bonus data, the arrays and icons keep their earlier values.
        if (bonusData != null)
        {
            bonusArray = bankSetting.GetBonusData(data.bankLevel).bonusPercents;
            conditionArray = bankSetting.GetBonusData(data.bankLevel).contributionNeeds;

            CurBounsMoneyIcon.spriteName     = bonusData.mBounMoneyIcon;
            LastBounsMoneyIcon.spriteName    = bonusData.mBounMoneyIcon;

            CurGetBounsMoneyIcon.spriteName  = bonusData.mGetMoneyIcon;
            LastGetMoneyIcon.spriteName      = bonusData.mGetMoneyIcon;
        }

        curBonusLb.text = GetBonusPercentDesc(data.bonusPercent);
        contributionCondition.text = GetContributionDesc(data.bonusWeeklyContributionNeed);

        // Arriving data activates the panel and shows the edit button.
        gameObject.SetActive(true);
        UpdateBtnState();
    }

    public void OnClickEvent(GameObject sender, GameObject bonusPercentObj, GameObject conditionObj)
    {
        // Only the part of the sender's name before the first underscore picks the action, so
        // "btnSave_1" and "btnSave" both save.
        string[] names = sender.name.Split('_');
        if (names.Length < 1) return;
        switch (names[0])
        {
            case "btnGet":
                GetBonus();
                break;
            case "btnEdit":
                //检查权限
                if (!FamilyHelper.CheckSelfMemberRight(EMEMBER_RIGHT.emright_handle_bonus))
                {
                    // Members without the bonus right get a screen message, and the edit page
                    // stays closed.
                    UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("FamilyHandleBonus"));
                    return;
                }
                OpenEditPage();
                break;
            case "btnSave":
                SavePlayerSetting(bonusPercentObj,conditionObj);
                break;
            case "btnSetBonus":
                OpenBonusEdition();
                break;
            case "btnSetCondition":
                OpenConditionEdition();
                break;
            case "btnCloseBonusPage":
                CloseBonusEdition();
                break;
            case "btnCloseConditionPage":
                CloseConditionEdition();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 领取分红
    /// </summary>
    void GetBonus()
    {
        FamilyManager.Instance.GetBonus();
    }

    void SavePlayerSetting(GameObject bonusPercentObj, GameObject conditionObj)
    {
        // Values are read back from the label texts. "15%" becomes 15, and the contribution is the
        // second piece after splitting on '≥', so "need≥500" gives 500.
        int bonusPercent = int.Parse(bonusPercentObj.GetComponent<UILabel>().text.Replace("%","") );
        int contribution = int.Parse(conditionObj.GetComponent<UILabel>().text.Split(new string[] { "≥" }, System.StringSplitOptions.RemoveEmptyEntries)[1]);

        // The shown labels are updated locally right after the request, without waiting for a
        // reply.
        FamilyManager.Instance.SetBankBonus(bonusPercent, contribution);
        
        curBonusLb.text = GetBonusPercentDesc(bonusPercent);
        contributionCondition.text = GetContributionDesc(contribution);

        CloseEditPage();
    }

    void OpenEditPage()
    {
        handlePage.SetActive(true);
        handleBtn.SetActive(false);
        defaultObj.SetActive(false);
        // The edit labels start from the values currently shown.
        handleBonusLab.text = curBonusLb.text;
        handleConditionLb.text = contributionCondition.text;
    }

    void OpenBonusEdition()
    {
        if (bonusArray != null && bonusArray.Length > 0)
        {
            // The picker is sized to the array length, so each scroll index matches one array
            // entry.
            bonusScrollEx.Init(bonusArray.Length, true);
            bonusPage.SetActive(true);
        }
    }

    void CloseBonusEdition()
    {
        bonusPage.SetActive(false);   
    }

    void OpenConditionEdition()
    {
        if (conditionArray != null && conditionArray.Length > 0)
        {
            conditionScrollEx.Init(conditionArray.Length, true);
            conditionPage.SetActive(true);
        }
    }

    void CloseConditionEdition()
    {
        conditionPage.SetActive(false);
    }

    void CloseEditPage()
    {
        bonusPage.SetActive(false);
        conditionPage.SetActive(false);
        handlePage.SetActive(false);
        handleBtn.SetActive(true);
        defaultObj.SetActive(true);
    }

    string GetBonusPercentDesc(float bonusPercent)
    {
        // Uses default float formatting, so 15 gives "15%".
        return string.Format("{0}%", bonusPercent);
    }

    string GetContributionDesc(int contribution)
    {
        return string.Format(StringsMgr.GetString("UIFamily_Bonus_Contribution"), contribution);
    }
}
