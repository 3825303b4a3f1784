/*
 * Shows one star-threshold reward step in the carnival window. InitUI fills the target star count
 * and a reusable reward icon from the config and stores the step index. SetState switches the got
 * and complete visuals, and the reward button asks CarnivalManager for that step's reward. InitUI
 * has to run first, because a null config leaves the id at -1 and the button then does nothing.
 */
using UnityEngine;

public class UICarnivalStepItem : MonoBehaviour 
{
    public UIBase uibase;

    /// <summary>
    /// 目标星星数
    /// </summary>
    public UILabel targetStarCount;

    /// <summary>
    /// 奖励位置
    /// </summary>
    public GameObject itemPos;

    /// <summary>
    /// 已经领取按钮
    /// </summary>
    public UISprite gotFlag;

    /// <summary>
    /// 领取按钮
    /// </summary>
    public UIButton getRewardButton;


    /// <summary>
    /// 完成精灵底板
    /// </summary>
    public UISprite sprite;

    /// <summary>
    /// 完成特效
    /// </summary>
    public UISprite CompleteEffect;

    /// <summary>
    /// 未完成显示特效
    /// </summary>
    public UISprite HasNoGot;

    UIPropItem propItem_;
    int stepId_;

    public void InitUI(CarnivalStepReward config,int index)
    {
        // A null config marks the item invalid with id -1, which OnGetRewardButton rejects, while
        // labels and icon keep what they last showed.
        if (config == null) { stepId_ = -1; ;return; }
        stepId_ = index;
        targetStarCount.text = config.completeCount.ToString();
        gotFlag.gameObject.SetActive(false);
        HasNoGot.gameObject.SetActive(true);
        Item item = ItemSetting.CreateItem(config.reward);
        item.count = (ushort)(config.rewardCount);
        item.IsTrak = false;
        // The prop item is created only on the first call and reused after that, so later InitUI
        // calls just re-initialise it.
        if (propItem_ == null)
        {
            propItem_ = UIPropItemMgr.Instance.GetPropItem(uibase, this.itemPos.transform, Vector3.zero, "Reward", "NGUI",false);
        }
        propItem_.Init(item, 1, 2, null);
        propItem_.FastSetClickDefault(null);
    }

    public void SetState(bool isGot,bool isComplete)
    {
        gotFlag.gameObject.SetActive(isGot);
        if (isComplete)
        {
            sprite.color = Color.white;
            getRewardButton.gameObject.SetActive(true);
            CompleteEffect.gameObject.SetActive(true);
        }
        else
        {
            sprite.color = Color.black;
            getRewardButton.gameObject.SetActive(false);
            CompleteEffect.gameObject.SetActive(false);
        }
        // The got state is applied after the complete state and overrides it, so a got step hides
        // the button and the effect even when isComplete is true.
        if (isGot)
        {
            HasNoGot.gameObject.SetActive(false);
            CompleteEffect.gameObject.SetActive(false);
            getRewardButton.gameObject.SetActive(false);
        }
        else
        {
            HasNoGot.gameObject.SetActive(true);
        }
    }


    public void OnGetRewardButton()
    {
        // Only ids from 0 up to the last day (7) are sent to the manager.
        if (stepId_ < 0 || stepId_ > CarnivalManager.Instance.GetMaxDay()) { return; }
        CarnivalManager.Instance.GetStepReward(stepId_);
    }
}
