/*
 * Drives the god weapon upgrade panel on top of the shared wing and weapon base. Init reads level
 * and exp from the manager and draws the panel through RefreshUI. OnEnable subscribes to upgrade,
 * currency, item and red point messages, and OnDisable stops auto upgrade and unsubscribes. Each
 * successful upgrade result redraws the panel. Auto upgrade keeps sending requests from each
 * success until a failure or a model change clears the flag.
 */
using UnityEngine;
using WingSettingData = WingSystemSettingData;


/// <summary>
/// 神兵
/// </summary>
public class UIGodWeapon : UIWingAndWeaponBase
{

    public override void Init() {
        InitAudio(4076,4073,4074,4075);
        uiWingSystem.ResetModle();
        int level = GodWeaponManager.Instance.GetLevel();
        int exp = GodWeaponManager.Instance.GetExp();
        RefreshUI(level, exp);
        OnUpdateWeaponRedPoint();
        
    }
    public void AddEventListener()
    {
        Messenger<bool, int, int>.AddListener("Key_GodWeaponUpgradeResult", OnUpGradeResult);
        Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", OnMoneyChange);
        Messenger.AddListener("Key_WeaponRedPoint", OnUpdateWeaponRedPoint);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
    }


    public void RemoveEventListener()
    {
        Messenger<bool, int, int>.RemoveListener("Key_GodWeaponUpgradeResult", OnUpGradeResult);
        Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", OnMoneyChange);
        Messenger.RemoveListener("Key_WeaponRedPoint", OnUpdateWeaponRedPoint);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
    }


    /// <summary>
    /// Both item messages ignore their arguments and rebuild the cost display, so any bag change
    /// refreshes the owned count and isMaterialEnough_.
    /// </summary>
    private void OnAddItem(uint itemId, byte way) {
        RefreshGoodsCount();
    }


    private void ItemCount(uint id, ushort count) {
        RefreshGoodsCount();
    }


    /// <summary>
    /// Looks up the row for the current level, which is the row RefreshUI passes to SetCost as the
    /// next config. The cost shown is therefore the price of the next level, and a null row
    /// switches the panel to its max level state.
    /// </summary>
    private void RefreshGoodsCount() {
        int level = GodWeaponManager.Instance.GetLevel();
        WingSettingData config = WingSystemSetting.Instance.GetGodWeaponData(level);
        SetCost(config);
    }


    /// <summary>
    /// The currency type is not inspected; any currency change re-runs SetCost with the next level
    /// row.
    /// </summary>
    private void OnMoneyChange(eCurrencyType obj)
    {
        int level = GodWeaponManager.Instance.GetLevel();
        WingSettingData config = WingSystemSetting.Instance.GetGodWeaponData(level);
        SetCost(config);
    }


    private void OnEnable()
    {
        AddEventListener();
    }


    private void OnDisable()
    {
        // Auto upgrade is cleared before unsubscribing, so the flag does not carry over to the
        // next time the panel is shown.
        AutoUpgrade(false);
        RemoveEventListener();
        uiWingSystem.HideEffect();
    }


    protected override void Upgrade(bool isAutoBuy)
    {
        GodWeaponManager.Instance.RequireUpGrade(isAutoBuy);
    }


    /// <summary>
    /// Rows are indexed so that level-1 is what the player has and level is what comes next. For
    /// level 5 the rows are 4 (current), 5 (next) and 14 for the model preview. currentConfig is
    /// used without a null check, so a row must exist for level-1.
    /// </summary>
    protected override void RefreshUI(int level, int exp)
    {
        WingSettingData currentConfig = WingSystemSetting.Instance.GetGodWeaponData(level - 1);
        MagicAttrib[] currentMagicAttrib = WingSystemSetting.Instance.GetGodWeaponMagic(level - 1);
        WingSettingData nextConfig = WingSystemSetting.Instance.GetGodWeaponData(level);
        MagicAttrib[] nextMagicAttrib = WingSystemSetting.Instance.GetGodWeaponMagic(level);
        WingSettingData modelConfig = WingSystemSetting.Instance.GetGodWeaponData(level - 1 + 10);        

        int currentExp = currentConfig.Exp;
        int maxExp = currentConfig.Exp;
        // With no next row the bar shows currentConfig.Exp over itself, which is a full bar, and
        // the incoming exp is ignored.
        if (nextConfig != null)
        {
            currentExp = exp;
            maxExp = nextConfig.Exp;
        }
        SetExp(currentExp, maxExp);
        SetStars(currentConfig.Star);
        SetPropertys(currentConfig, nextConfig, currentMagicAttrib, nextMagicAttrib);
        SetCost(nextConfig);
        SetModel(level, currentConfig, modelConfig);
        SetFightPower(currentConfig.Fightpower);
        if (nextConfig != null)
        {
            SetRequireLevel(nextConfig.NeedLevel);
        }
        table.Reposition();
        scrollView.ResetPosition();
    }


    /// <summary>
    /// On failure the auto chain stops. A failure whose level argument equals 3 also opens the
    /// not-enough-currency dialog.
    /// </summary>
    protected override void OnUpGradeResult(bool result, int level, int exp)
    {
        if (!result)
        {
            isAutoUpgrade_ = false;
            UpdateAutoUpgradeLabel();
            if (level == 3)
            {
                UIManager.Instance.ShowEcNumNotEnough(eCurrencyType.EC_TYPE_XIANYU);
            }
            return;
        }

        // The next request is sent before RefreshUI runs. If SetModel then clears isAutoUpgrade_,
        // that request is already out, but its success will not chain any further.
        if (isAutoUpgrade_)
        {
            Upgrade(isAutoBuy_);
        }

        RefreshUI(level, exp);
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayAudioById(AddProgessAudioID);
    }


    /// <summary>
    /// job is used as a one-based index into wardrobeId, so job 1 picks element 0. The nextConfig
    /// passed here is the model preview row.
    /// </summary>
    protected override void SetModel(int level, WingSettingData currentConfig, WingSettingData nextConfig)
    {
        int job = (int)GameClient.Instance.mainPlayerNpc.job;

        if (currentConfig != null && currentConfig.Model > 0)
        {
            string leftResName = UIHelper.GetGodWeaponModelResName(currentConfig.Model);
            string leftAbName = UIHelper.GetGodWeaponModelAbName(job, leftResName);
            string leftEffectResName = UIHelper.GetGodWeaponEffectResName(job, currentConfig.Effect);
            string leftEffectAbName = UIHelper.GetGodWeaponEffectAbName(job, leftEffectResName);
            uiWingSystem.SetLeftModel(leftAbName, leftResName, currentConfig.LeftPos, currentConfig.Scale, currentConfig.LeftRotate, leftEffectAbName, leftEffectResName);
            uiWingSystem.SetLeftLevel(currentConfig.Stage.ToString());
            uiWingSystem.SetLeftName(currentConfig.Name);

            // The cached names start as null, so the first draw after the panel is built is never
            // counted as a change. After a no-weapon draw they are empty strings, so gaining the
            // first weapon does count.
            bool isConfigChange = IsModelChanged(leftAbName, leftResName) || IsEffectChanged(leftEffectAbName, leftEffectResName);
            if (isConfigChange)
            {                
                UIWingSystemFastEquipData currentArgs = new UIWingSystemFastEquipData();
                currentArgs.type = 3;
                if (currentConfig.wardrobeId != null)
                {
                    currentArgs.id = currentConfig.wardrobeId[job - 1];                    
                }

                // The server activation call runs only for a non-negative id. The change tips are
                // shown either way.
                if (currentArgs.id >= 0)                
                {
                    Networking.RemoteProcedureCall.CallServerScript("WardRobeCmd", "ApplyActivation", currentArgs.type, currentArgs.id);
                }
                currentArgs.m_cfg = WardrobeSetting.GetData((KE_WardrobeType)currentArgs.type, (uint)currentArgs.id);              
                uiWingSystem.ShowChangeTips(FastEquip, currentArgs, AddLevelAudioID);

                isAutoUpgrade_ = false;
                UpdateAutoUpgradeLabel();
            }

            // Caching after the comparison keeps the next comparison against the resources
            // currently displayed.
            currentModelAbName = leftAbName;
            currentModelResName = leftResName;
            currentEffectAbName = leftEffectAbName;
            currentEffectResName = leftEffectResName;
        }
        else
        {
            uiWingSystem.SetLeftLevel("0");
            uiWingSystem.SetLeftName("無神兵");
            currentModelAbName = string.Empty;
            currentModelResName = string.Empty;
            currentEffectAbName = string.Empty;
            currentEffectResName = string.Empty;
        }

        if (nextConfig != null && nextConfig.Model > 0)
        {
            uiWingSystem.SetRightLevel(nextConfig.Stage.ToString());
            uiWingSystem.SetRightName(nextConfig.Name);
        }
        else
        {
            // Without a preview row the right stage comes from the level: level 15 gives ceil(1.5)
            // = 2. The right model is also released.
            uiWingSystem.SetRightLevel(Mathf.Ceil(level / 10.0f).ToString());
            uiWingSystem.SetRightName("已達上限");
            uiWingSystem.ReleaseRightModel();
        }
    }


    /// <summary>
    /// Callback passed to ShowChangeTips. It equips the wardrobe entry only when the id is
    /// non-negative.
    /// </summary>
    protected override void FastEquip(UIWingSystemFastEquipData args)
    {
        if (args.id >= 0)
        {
            Player.me.mWardrobe.ApplyEquip((byte)args.type, (uint)args.id);
        }
    }


    private void OnUpdateWeaponRedPoint()
    {
        if (GodWeaponManager.Instance.CheckRedPointState())
        {
            m_redPoint.SetActive(true);
        }
        else
        {
            m_redPoint.SetActive(false);
        }
    }
}
