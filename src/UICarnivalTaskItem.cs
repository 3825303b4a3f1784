/*
 * Displays one carnival task row. SetData takes the task config and the player's progress and
 * picks one of three states: reward taken, ready to claim or in progress. It then writes the
 * description with a progress count and lays out reusable reward icons. The button either claims
 * the reward through CarnivalManager or jumps to the feature the task leads to, and then closes
 * the carnival window. The id and completion flag set by SetData are the only state the button
 * reads, so SetData must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICarnivalTaskItem : MonoBehaviour
{
    public UIBase uibase;

    /// <summary>
    /// 描述
    /// </summary>
    public UILabel description;


    /// <summary>
    /// 进度标签
    /// </summary>
    public UILabel progessLabel;

    /// <summary>
    /// 按钮标签
    /// </summary>
    public UILabel buttonLabel;

    /// <summary>
    /// item表格
    /// </summary>
    public UIGrid itemGrid;

    #region for sth
    /// <summary>
    /// 红点提示
    /// </summary>
    public UISprite redTip;

    /// <summary>
    /// 按钮精灵
    /// </summary>
    public UISprite buttonSprite;

    /// <summary>
    /// 碰撞体
    /// </summary>
    public BoxCollider buttonCollider;

    public UILabel starCount;
    bool isComplete_;

    #endregion
    public void SetData(CarnivalTask config,CarnivalTaskProgess progess)
    {
        // Missing config or progress hides the row and sets the id to -1, so GetReward returns
        // without a request.
        if (config == null) { id_ = -1;this.gameObject.SetActive(false); return; }
        if (progess == null) { id_ = -1; this.gameObject.SetActive(false);return; }

        id_ = config.id;

        progessLabel.text = string.Empty;
    

        #region 判断现实状态
        string tempDes  = string.Empty;
        isComplete_ = false;
        starCount.text = config.star.ToString();
        // Got is tested before complete, so a taken reward shows the finished state even if
        // complete is also true. Both finished states print target/target, and only the
        // in-progress state prints current/target, for example 3/10.
        if (progess.IsGot())
        {
            buttonCollider.enabled = false;
            buttonSprite.color = Color.black;
            buttonLabel.text = "完成";
            redTip.gameObject.SetActive(false);
            tempDes = string.Format("{0}({1}/{2})", config.description, UIHelper.NormalizeCountFor8(progess.targetValue, true), UIHelper.NormalizeCountFor8(progess.targetValue, true));
        }
        else if (progess.IsComplete())
        {
            buttonCollider.enabled = true;
            buttonSprite.color = Color.white;
            buttonLabel.text = "領取";
            redTip.gameObject.SetActive(true);
            tempDes = string.Format("{0}({1}/{2})", config.description, UIHelper.NormalizeCountFor8(progess.targetValue, true), UIHelper.NormalizeCountFor8(progess.targetValue, true));
            // Only this state makes OnButton claim the reward, and the other two states run
            // GoToAnother instead.
            isComplete_ = true;
        }
        else
        {
            buttonCollider.enabled = true;
            buttonSprite.color = Color.white;
            buttonLabel.text = config.leadText;
            redTip.gameObject.SetActive(false);
            tempDes = string.Format("{0}({1}/{2})", config.description, UIHelper.NormalizeCountFor8(progess.currentValue, true), UIHelper.NormalizeCountFor8(progess.targetValue, true));
        }

        this.description.text = tempDes;
        #endregion
      
        #region 显示道具
        for (int i = 0;i < config.rewards.Count;++i)
        {
            UIPropItem item = null;
            // Prop items are pooled: new ones are added only when this task has more rewards than
            // any earlier one; extra items from a longer earlier list are hidden below.
            if (i > propItems_.Count - 1)
            {
                item = UIPropItemMgr.Instance.GetPropItem(uibase, itemGrid.transform, Vector3.zero, "reward", "NGUI", false);
                propItems_.Add(item);
            }
            else
            {
                item = propItems_[i];
                item.gameObject.SetActive(true);
            }
            Item propItem = ItemSetting.CreateItem(config.rewards[i].itemIndex);
            propItem.count = (ushort)(config.rewards[i].count);
            propItem.IsTrak = false;
            item.Init(propItem, 1, 2, null);
            item.FastSetClickDefault(null);
        }
        // Hides the icons beyond this task's reward count. For example, 3 rewards shown after a
        // task with 5 hide items 3 and 4.
        for (int i = config.rewards.Count; i < propItems_.Count; ++i)
        {
            propItems_[i].gameObject.SetActive(false);
        }
        itemGrid.Reposition();
        #endregion
    }

    List<UIPropItem> propItems_ = new List<UIPropItem>();
    int id_ = -1;

    public void OnButton()
    {
        if (isComplete_)
        {
            GetReward();
        }
        else
        {
            GoToAnother();
        }
    }

    void GetReward()
    {
        // An id of -1 means SetData got no valid task, so no reward request is sent.
        if (id_ == -1) { return; }
        CarnivalManager.Instance.GetTaskReward(id_);
    }

    /// <summary>
    /// 跳转到其他功能
    /// </summary>
    void GoToAnother()
    {
        // The task is looked up again by id, so the jump reads the setting table and not the
        // config passed to SetData.
        CarnivalTask task = CarnivalSetting.Instance.GetTaskByID(id_);
        if (task == null) { return; }
        // The tongban type opens the activity list or shows a no-activities tip, and it still goes
        // on to the lead-type switch below.
        if (task.type == (int)CarnivalTaskType.Carnival_Type_tongban)
        {
            if (ActivityMgr.Instance.IsAnyActOpened())
            {
                UIManager.Instance.OpenUI("UIActivity", new UIActivityData(), "");
            }
            else
            {
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_ACTMSG_NONACTS"));
            }
        }

        // Each lead type reads leadValue as what the target screen needs, either an activity id or
        // an eFunctionType tab. Only the two not-open tips return early and leave the carnival
        // window open. Every other path reaches the CloseUI at the end, including unknown lead
        // types and activities that are not found.
        switch ((LeadType)task.leadType)
        {
            case LeadType.LeadType_Activiy:
                var info = ActivityMgr.Instance.GetActivityInfo(task.leadValue);
                if (info != null)
                {
                    if (ActivityMgr.Instance.CanShowActivity(info))
                    {
                        ActivityMgr.ParseClickEvent(info.mSignType, info.mSignInfo, "UIActiveEventTips", info);
                    }
                    else
                    {
                        UIManager.Instance.PushScreenTip("當前活動還未開啟");
                        return;
                    }
                }
                break;
            case LeadType.LeadType_LifeSkill:
                eFunctionType lifeSkillType = (eFunctionType)task.leadValue;
                UIManager.Instance.OpenUI("UILifeSkill", new UILifeSkillData(lifeSkillType), "");
                break;
            case LeadType.LeadType_EquipDevelop:
                eFunctionType equipShowType = (eFunctionType)task.leadValue;
                bool bShow = OpenSystemManager.Instance.IsOpened(equipShowType);
                if (bShow)
                {
                    // The equip-develop screen opens at the rider equip slot, with the tab taken
                    // from leadValue.
                    UIManager.Instance.OpenUI("UIEquipDevelop", new UIEquipDevelopData(equipShowType, KE_EQUIP_POSITION.EQUIP_RIDER), "");
                }
                else
                {
                    UIManager.Instance.PushScreenTip("裝備洗鍊系統還未開啟");
                    return;
                }

                break;
            case LeadType.LeadType_Pet:
                eFunctionType petType = (eFunctionType)task.leadValue;
                var dicPets = Player.me.mPets.GetDicAllPetData();
                // A player with no pets goes to the PetQLink tab instead of the tab given in
                // leadValue.
                if (dicPets == null || dicPets.Count == 0)
                {
                    UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.PetQLink), "");
                }
                else
                {
                    UIManager.Instance.OpenUI("UIPets", new UIPetsData(petType), "");
                }

                break;
            case LeadType.LeadType_TouXian:
                UIManager.Instance.OpenUI("UIABTitle", null, "");
                break;
            case LeadType.LeadType_JiaZhu:
                eFunctionType familyType = (eFunctionType)task.leadValue;
                // Without a family, the family screen opens on the family list instead of the tab
                // given in leadValue.
                if (!FamilyHelper.HaveFamily())
                {
                    familyType = eFunctionType.Family_List;
                }
                UIManager.Instance.OpenUI("UIFamily", new UIFamilyData(familyType, ""), "");
                break;
            case LeadType.LeadType_Wing:
                UIManager.Instance.OpenUI("UIWingSystem", null, "");
                break;
            case LeadType.LeadType_Weapon:
                UIManager.Instance.OpenUI("UIGodWeaponSystem", null, "");
                break;
            case LeadType.LeadType_Card:
                UIManager.Instance.OpenUI("UICard", null, "");
                break;
        }

        UIManager.Instance.CloseUI("UICarnival", true);

    }

}
