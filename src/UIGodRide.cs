/*
 * Supplies the GodRide panel data for the UIGodBase overrides: config, magic attributes, exp,
 * level, equip part and battle point, all read from the GodRideManager singleton. Levels are
 * 1-based, while the manager's GodRide tables are indexed from 0. So current data is fetched with
 * level - 1 and next data with the level itself. RefreshUI also redraws one skill slot per
 * SkillItems entry with its unlock requirement. Clicking a slot opens a detail panel comparing the
 * current and next skill level. Upgrade results and red-dot notices arrive as Messenger events,
 * added in RegisterEvent and removed in ReleaseEvent.
 */
using System;
using System.Text;
using UnityEngine;
using ProtoBuf;
using Engine;

public class UIGodRide : UIGodBase
{
    public UILabel GodRideLvl;
    public UILabel GodRideName;
    public UIMainGeneralItem[] SkillItems;

    public GameObject SkillInfoObj;
    public UILabel SkillNameLabel;
    public UILabel SkillDesLabel;
    public UIScrollView CurSkillInfoView;
    public UILabel CurSkillMagicLabel;
    public GameObject NextSkillInfoObj;
    public UIScrollView NextSkillInfoView;
    public UILabel NextSkillMagicLabel;
    
    #region 实现
    /// <summary>
    /// Runs the base refresh and the skill slots before reading CurConfigData for the stage label
    /// and name, then updates the red-dot tip.
    /// </summary>
    public override void RefreshUI()
    {
        base.RefreshUI();

        RefreshSkillItem();

        GodRideLvl.text = string.Format("{0}階", CurConfigData.Stage);
        GodRideName.text = CurConfigData.Name;

        OnNoticeRedTips();
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        
        // Every listener added here is removed with the same key and handler in ReleaseEvent; the
        // two lists must stay in step, or a released panel keeps receiving these messages.
        Messenger<int>.AddListener("Key_GodRideUpgradeResult", OnUpGradeResult);
        Messenger.AddListener("Key_GodRideNoticeTips", OnNoticeRedTips);
    }

    protected override void ReleaseEvent()
    {
        base.ReleaseEvent();
        
        Messenger<int>.RemoveListener("Key_GodRideUpgradeResult", OnUpGradeResult);
        Messenger.RemoveListener("Key_GodRideNoticeTips", OnNoticeRedTips);
    }

    /// <summary>
    /// Level is 1-based but the GodRide table is 0-based: at level 5 the current config is entry 4,
    /// and GetNextConfig reads entry 5.
    /// </summary>
    protected override WingSystemSettingData GetCurConfig()
    {
        int curLvl = GetLvl();
        return Singleton<GodRideManager>.Instance.GetGodRideData(curLvl - 1);
    }

    protected override WingSystemSettingData GetNextConfig()
    {
        int curLvl = GetLvl();
        return Singleton<GodRideManager>.Instance.GetGodRideData(curLvl);
    }

    /// <summary>
    /// Same 0-based mapping as the config getters: current magic is entry level - 1, next magic is
    /// entry level.
    /// </summary>
    protected override MagicAttrib[] GetCurMagic()
    {
        int curLvl = GetLvl();
        return Singleton<GodRideManager>.Instance.GetMagic(curLvl - 1);
    }

    protected override MagicAttrib[] GetNextMagic()
    {
        int curLvl = GetLvl();
        return Singleton<GodRideManager>.Instance.GetMagic(curLvl);
    }

    protected override int GetExp()
    {
        return Singleton<GodRideManager>.Instance.GetGodRideExp();
    }

    protected override int GetLvl()
    {
        return Singleton<GodRideManager>.Instance.GetGodRideLvl();
    }

    protected override ePlayerActorEquipPart GetActorEquipPart()
    {
        return ePlayerActorEquipPart.Horse;
    }

    /// <summary>
    /// Adds the BattlePoint of each skill slot already unlocked at the current level to the current
    /// config's Fightpower. Slots run 1..SkillItems.Length to match GetCurSkillData. Example: level
    /// 10, slots unlocking at 1, 5 and 12 worth 100, 200 and 300, Fightpower 1000 gives 100 + 200 +
    /// 1000 = 1300.
    /// </summary>
    protected override int GetBattlePoint()
    {
        int battlePoint = 0;
        int lvl = GetLvl();
        for (int i = 1; i <= SkillItems.Length; i++)
        {
            GodRideManager.SkillData sklData = Singleton<GodRideManager>.Instance.GetCurSkillData(i);
            if (sklData.UnlockLvl <= lvl)
            {
                battlePoint += sklData.BattlePoint;
            }
        }
        // Without a current config only the unlocked skills count.
        if (CurConfigData != null)
        {
            battlePoint += CurConfigData.Fightpower;
        }

        return battlePoint;
    }

    protected override void SetModelLoaderArgs(UIAddModelWithEffect.ModelWithEffectData loadData)
    {
        // Base defaults are filled first; only the display position is changed afterwards.
        base.SetModelLoaderArgs(loadData);
        loadData.Pos = UIAddModelWithEffect.eModelDisplayPos.GodEquipment;
    }

    protected override void Upgrade(bool isAutoBuy)
    {
        Singleton<GodRideManager>.Instance.C2SGodRideUpGrade(isAutoBuy);
    }
    #endregion

    #region 人物
    private void RefreshSkillItem()
    {
        // Array index i shows slot i + 1, because the manager's skill slots start at 1.
        for (int i = 0; i < SkillItems.Length; i++)
        {
            RefreshSkillItem(i + 1, SkillItems[i]);
        }
    }

    private void RefreshSkillItem(int slot, UIMainGeneralItem item)
    {
        GodRideManager.SkillData sklData = Singleton<GodRideManager>.Instance.GetCurSkillData(slot);

        // Icon and name always come from level 1 of the skill, whatever level the slot has
        // reached.
        FightSkill sklInfo = FightSkillManager.instance.GetSkill(sklData.SkillId, 1);
        DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, sklInfo.GetSkillIcon());
        item.mDes.text = sklInfo.GetFightSkillName();

        int lvl = GetLvl();
        // The lock sprite shows while the GodRide level is below the unlock level. Its label gives
        // the stage and star of table entry UnlockLvl - 1, the same 0-based mapping GetCurConfig
        // uses.
        item.mExtSpr.gameObject.SetActive(lvl < sklData.UnlockLvl);
        if (sklData.UnlockLvl > lvl)
        {
            WingSystemSettingData cfgData = Singleton<GodRideManager>.Instance.GetGodRideData(sklData.UnlockLvl - 1);
            item.mExtLabel.text = string.Format("{0}階{1}星\n解鎖", cfgData.Stage, cfgData.Star);
        }
        else
        {
            item.mExtLabel.text = string.Empty;
        }

        // While IsInit is false, the slot's mExtObj, when present, is switched on; after that it
        // is left as it is.
        if (!IsInit)
        {
            if (item.mExtObj != null)
            {
                item.mExtObj.SetActive(true);
            }            
        }
    }

    /// <summary>
    /// slot is 1-based. For a locked skill, the red unlock requirement goes above the current
    /// description and the next panel is hidden. For an unlocked skill, the next panel shows the
    /// next level's description and its unlock stage. When GetNextSkillData returns null, it shows
    /// the max-level text instead.
    /// </summary>
    void OnClickSkillItem(int slot)
    {
        SkillInfoObj.SetActive(true);

        GodRideManager.SkillData curSklData = Singleton<GodRideManager>.Instance.GetCurSkillData(slot);
        FightSkill fSkill = FightSkillManager.instance.GetSkill(curSklData.SkillId, 1);
        SkillNameLabel.text = string.Format(StringsMgr.GetString("UISKILLPOINTSKLNAME"), fSkill.GetFightSkillName(), curSklData.SkillLvl);
        SkillDesLabel.text = fSkill.GetStaticDes();        
        string curDesc = UIHelper.GetSklDescWithChild(curSklData.SkillId, curSklData.SkillLvl);
        // Leading newlines from the description helper are dropped so the text starts on the
        // label's first line.
        curDesc = curDesc.TrimStart('\n');
        if (curSklData.UnlockLvl > GetLvl())
        {
            WingSystemSettingData cfgData = Singleton<GodRideManager>.Instance.GetGodRideData(curSklData.UnlockLvl - 1);
            CurSkillMagicLabel.text = string.Format("[ff0000]坐騎{0}階{1}<star8>解鎖[-]\n{2}", cfgData.Stage, cfgData.Star, curDesc);

            NextSkillInfoObj.gameObject.SetActive(false);
        }
        else
        {
            CurSkillMagicLabel.text = curDesc;
            NextSkillInfoObj.SetActive(true);

            GodRideManager.SkillData nextSklData = Singleton<GodRideManager>.Instance.GetNextSkillData(slot);
            if (nextSklData == null)
            {
                NextSkillMagicLabel.text = string.Format("[ffffff]已達到最高等級[-]");
            }
            else
            {
                WingSystemSettingData optimizeData = Singleton<GodRideManager>.Instance.GetGodRideData(nextSklData.UnlockLvl - 1);
                curDesc = UIHelper.GetSklDescWithChild(nextSklData.SkillId, nextSklData.SkillLvl);
                curDesc = curDesc.TrimStart('\n');
                NextSkillMagicLabel.text = string.Format("[ff0000]坐騎{0}階{1}<star8>解鎖[-]\n{2}", optimizeData.Stage, optimizeData.Star, curDesc);
            }

            // Each scroll view is reset after its text changes, so new content is shown from the
            // top.
            NextSkillInfoView.ResetPosition();
        }

        CurSkillInfoView.ResetPosition();
    }

    public void OnClickEvent(GameObject obj)
    {
        // Clicks are routed by object name: the part before '_' picks the action. For skillItem
        // the number after it is 0-based, so "skillItem_2" opens slot 3.
        string[] strs = obj.name.Split('_');
        switch (strs[0])
        {
            case "skillItem":
                {
                    int slot = int.Parse(strs[1]);
                    OnClickSkillItem(slot +1);
                    break;
                }
            default:
                break;
        }
    }

    public void CloseSkillInfoPanel()
    {
        SkillInfoObj.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Also runs on Key_GodRideNoticeTips, which UIGodRideEquipment broadcasts when the equip room
    /// changes.
    /// </summary>
    void OnNoticeRedTips()
    {
        CanUpgradeTipObj.SetActive(Singleton<GodRideManager>.Instance.CanUpgrade);
    }
}
