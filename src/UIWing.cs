/*
 * Drives the wing upgrade page. Init resets the shared models and draws the current level, and
 * OnEnable and OnDisable add and remove the listeners that keep cost, red point and results
 * current. Upgrade sends a request to WingManager, and each result comes back through
 * OnUpGradeResult. That method redraws the page and, in auto mode, sends the next request, so
 * auto-upgrade runs as a chain of request and result. SetModel shows the left model and opens a
 * quick-equip tip whenever the shown wing changes.
 */
using UnityEngine;

public class UIWing : UIWingAndWeaponBase
{
    public override void Init()
    {
        base.Init();
        InitAudio(4079,
            4077,
            4078,
            4096);
        
        // Models are released first, which clears their stored names, so the RefreshUI below loads
        // the left model again instead of skipping it as unchanged.
        uiWingSystem.ResetModle();
        int level = WingManager.Instance.GetLevel();
        int exp = WingManager.Instance.GetExp();
        RefreshUI(level, exp);
		OnUpdateWingRedPoint();
	}

    public void AddEventListener()
    {
        Messenger<bool, int, int>.AddListener("Key_WingUpgradeResult", OnUpGradeResult); //升级结果
        Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", OnMoneyChange);    //魔石变化
        Messenger.AddListener("Key_WingRedPoint", OnUpdateWingRedPoint);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);  //物品变化，任何物品添加更新特殊阶物品数量
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);  //uint itemId, ushort count

    }

    public void RemoveEventListener()
    {
        Messenger<bool, int, int>.RemoveListener("Key_WingUpgradeResult", OnUpGradeResult); //升级结果
        Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", OnMoneyChange);    //魔石变化
        Messenger.RemoveListener("Key_WingRedPoint", OnUpdateWingRedPoint);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);//物品变化，任何物品添加更新特殊阶物品数量
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);  //uint itemId, ushort count

    }

    /// <summary>
    /// A currency change can alter whether the next upgrade is affordable, so the cost is redrawn.
    /// GetWingData(level) is the entry for the next upgrade, the same one RefreshUI passes to
    /// SetCost.
    /// </summary>
    void OnMoneyChange(eCurrencyType arg1)
    {
        int level = WingManager.Instance.GetLevel();
        WingSystemSettingData data = WingSystemSetting.Instance.GetWingData(level);
        SetCost(data);
    }

    /// <summary>
    /// Listeners exist only while the page is enabled and are removed again in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        AddEventListener();
    }

    void OnAddItem(uint itemId, byte way)
    {
        RefreshGoodsCount();
    }

    private void ItemCount(uint id, ushort count)
    {
        RefreshGoodsCount();    //刷新OnAddItem不会刷当前物品数量
    }

    void RefreshGoodsCount()
    {
        int level = WingManager.Instance.GetLevel();
        WingSystemSettingData data = WingSystemSetting.Instance.GetWingData(level);
        SetCost(data);
    }
    
    /// <summary>
    /// Auto-upgrade is switched off before the listeners go, and the shared upgrade effects are
    /// hidden.
    /// </summary>
    void OnDisable()
    {
        AutoUpgrade(false);
        RemoveEventListener();
        uiWingSystem.HideEffect();
    }

    protected override void Upgrade(bool isAutoBuy)
    {
        WingManager.Instance.RequireUpGrade(isAutoBuy);
    }

    /// <summary>
    /// Table index level - 1 is the stage the wing has now, and index level is the next one. Index
    /// level - 1 + 10 is the entry ten steps ahead, used only for the right-hand stage and name. At
    /// the last level nextConfig is null, so the bar shows the current entry's Exp over itself,
    /// e.g. 500/500, and the required level is not updated.
    /// </summary>
    protected override void RefreshUI(int level, int exp)
    {
        WingSystemSettingData currentConfig = WingSystemSetting.Instance.GetWingData(level - 1);
        MagicAttrib[] currentAttrs = WingSystemSetting.Instance.GetWingMagic(level - 1);
        WingSystemSettingData nextConfig = WingSystemSetting.Instance.GetWingData(level);
        MagicAttrib[] nextAttrs = WingSystemSetting.Instance.GetWingMagic(level);
        WingSystemSettingData wingDataTemp = WingSystemSetting.Instance.GetWingData(level - 1 + 10);

        int tempExp = currentConfig.Exp;
        int totleExp = currentConfig.Exp;
        if (nextConfig != null)
        {
            tempExp = exp;
            totleExp = nextConfig.Exp;
        }

        SetExp(tempExp, totleExp);
        SetStars(currentConfig.Star);
        SetPropertys(currentConfig, nextConfig, currentAttrs, nextAttrs);
        SetCost(nextConfig);
        SetModel(level, currentConfig, wingDataTemp);
        SetFightPower(currentConfig.Fightpower);
        if (nextConfig != null)
        {
            SetRequireLevel(nextConfig.NeedLevel);
        }
        table.Reposition();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// A failed result ends auto mode; when the level argument equals 3 it also opens the
    /// not-enough prompt for EC_TYPE_XIANYU. A successful one plays the progress sound, redraws,
    /// and in auto mode sends the next request with the same auto-buy setting.
    /// </summary>
    protected override void OnUpGradeResult(bool result,int level,int exp)
    {
        if (false == result)
        {
            isAutoUpgrade_ = false;
            UpdateAutoUpgradeLabel();
            if(level==3)
            {
                UIManager.Instance.ShowEcNumNotEnough(eCurrencyType.EC_TYPE_XIANYU, "");
            }
            return;
        }
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayAudioById(this.AddProgessAudioID);
        RefreshUI(level, exp);
        if (isAutoUpgrade_)
        {
            Upgrade(isAutoBuy_);
        }
    }

    /// <summary>
    /// The left model comes from currentConfig; the right side shows only the stage and name of
    /// nextConfig, which RefreshUI passes as the entry ten levels ahead. When that entry has no
    /// model, the right side shows ceil(level / 10), e.g. level 25 gives 3, and the right model is
    /// released.
    /// </summary>
    protected override void SetModel(
        int level, 
        WingSystemSettingData currentConfig, 
        WingSystemSettingData nextConfig)
    {
        if (currentConfig != null && currentConfig.Model > 0)
        {
            int job = (int)GameClient.Instance.mainPlayerNpc.job;
            string resName = ItemSetting.ResId2Name(currentConfig.Model, 0, 6);

            // The bundle name is built from the base resource name, and the _UI suffix is appended
            // only afterwards, so the asset taken from that bundle is its UI variant.
            string abName = ActorDefine.GetPlayerEquipmentBundleName
                (
                    ePlayerDefId.None,
                    0,
                    ePlayerActorEquipPart.Back,
                    resName
                    );

            // No effect names are set, so SetLeftModel starts no effect coroutine for wings.
            string abName2 = null;
            string resName2 = null;

            resName += "_UI";
            uiWingSystem.SetLeftModel(abName, resName, currentConfig.LeftPos, currentConfig.Scale, currentConfig.LeftRotate, abName2, resName2);
            uiWingSystem.SetLeftLevel(currentConfig.Stage.ToString());
            uiWingSystem.SetLeftName(currentConfig.Name);

            // Compared with the names stored at the end of the previous call. A difference brings
            // up the quick-equip tip and stops auto-upgrade, so the chain pauses on a new look.
            bool isDifferent = IsModelChanged(abName, resName) || IsEffectChanged(abName2, resName2);
            if (isDifferent)
            {
                UIWingSystemFastEquipData equipData = new UIWingSystemFastEquipData();
                equipData.type = 4;
                if (currentConfig.wardrobeId != null)
                {
                    // wardrobeId holds one entry per job, and job counts from 1, so job 1 reads
                    // index 0.
                    equipData.id = currentConfig.wardrobeId[job - 1];
                }
                if (equipData.id >= 0)
                {

                    // A non-negative id is activated on the server through the WardRobeCmd script
                    // before the tip is shown.
                    Networking.RemoteProcedureCall.CallServerScript("WardRobeCmd", "ApplyActivation", equipData.type, equipData.id);
                }
                equipData.m_cfg = WardrobeSetting.GetData((KE_WardrobeType)equipData.type, (uint)equipData.id);
                uiWingSystem.ShowChangeTips(FastEquip, equipData, AddLevelAudioID);
                isAutoUpgrade_ = false;
                UpdateAutoUpgradeLabel();
            }

            // Kept so the next call can tell whether the model changed.
            currentModelAbName = abName;
            currentModelResName = resName;
            currentEffectAbName = abName2;
            currentEffectResName = resName2;
        }
        else
        {
            // No wing model: the left side shows level 0, and all stored names are cleared to
            // empty strings.
            uiWingSystem.SetLeftLevel("0");
            uiWingSystem.SetLeftName("無翅膀");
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
            uiWingSystem.SetRightLevel(Mathf.Ceil(level/10.0f).ToString());
            uiWingSystem.SetRightName("已達上限");
            uiWingSystem.ReleaseRightModel();
        }
    }

    /// <summary>
    /// Callback of the change tip. It equips the wardrobe entry when its id is non-negative and
    /// plays the dress sound in either case.
    /// </summary>
    protected override void FastEquip(UIWingSystemFastEquipData args)
    {
        if (args.id >= 0)
        {
            Player.me.mWardrobe.ApplyEquip((byte)args.type, (uint)args.id);
        }

        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(this.dressAudioID);
    }

    private void OnUpdateWingRedPoint()
    {
        if (WingManager.Instance.CheckRedPointState())
        {
            m_redPoint.SetActive(true);
            return;
        }
        m_redPoint.SetActive(false);
    }
}
