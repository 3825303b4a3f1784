/*
 * Drives a home world-boss info panel. On enable it looks up the level section for the current map
 * and takes the first boss entry of that section. Each fixed step it first consumes the static
 * posLink, if one is set, and then refreshes the countdown label. The Glb subclass replaces the
 * countdown with a remaining-count text built from a task value.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeWorldBossUI : MonoBehaviour
{
    /// <summary>
    /// Pending position link shared by every instance. Any code can set it, and the next
    /// FixedUpdate fires it once and then clears it.
    /// </summary>
    public static string posLink;
    public UIMainGeneralItem coolDown;
    public GameObject dropList;
    int mCurLevelSection;
    /// <summary>
    /// Boss entries for mCurLevelSection. Only the first one is kept, in mItemInfo.
    /// </summary>
    List<WorldBossItemInfo> mBossList;
    WorldBossHomeItemInfo mItemInfo;

    /// <summary>
    /// Section and item are worked out again on each enable, so the panel follows map changes
    /// between openings. When the list is empty, mItemInfo keeps its previous value.
    /// </summary>
    void OnEnable()
    {
        mCurLevelSection = Singleton<WorldBossSetting>.Instance.GetHomeBossLevelSection(LevelManager.currentMapId, GetFunctionType());
        mBossList = Singleton<WorldBossSetting>.Instance.GetBossList(mCurLevelSection, GetFunctionType());
        if (mBossList != null && mBossList.Count > 0)
        {
            // The as cast yields null when the first entry is a different WorldBossItemInfo
            // subtype, and FixedUpdate then skips the label update.
            mItemInfo = mBossList[0] as WorldBossHomeItemInfo;
        }
    }

    void OnDisable()
    {
    }

    public virtual eFunctionType GetFunctionType()
    {
        return eFunctionType.eFunctionType_HomeWorldBossInfo;
    }

    void FixedUpdate()
    {
        if (!string.IsNullOrEmpty(posLink))
        {
            PosLink.OnClick(posLink, true);
            posLink = null;
        }

        if (mCurLevelSection <= 0)
            return;

        if (mItemInfo == null)
            return;

        // Players at or above the free VIP level get a fixed label instead of a countdown.
        if (Player.me.curVipLevel >= mItemInfo.freeCostVipLevel)
        {
            coolDown.mDes.text = "(无限)";
        }
        else
        {
            // The task value holds an end time. For example, a stored 1000 with the current time
            // at 940 gives 60 seconds, which ChangeTime then formats.
            int leaveTime = Player.me.GetTaskValue((int)eTaskGroupID3.HomeWorldBoss, mCurLevelSection) - (int)GameUtils.GetTime();

            if (leaveTime <= 0)
            {
                coolDown.mDes.text = "(即将离开)";
            }
            else
            {
                coolDown.mDes.text = UIHelper.ChangeTime(leaveTime);
            }
        }      
    }

    public void OnClickEvent(GameObject obj)
    {
        switch(obj.name)
        {
            case "BtnDropList":
                dropList.SetActive(true);
                break;
        }
    }
}

public class HomeWorldBossGlbUI : HomeWorldBossUI
{
    public virtual eFunctionType GetFunctionType()
    {
        return eFunctionType.eFunctionType_HomeWorldBossGlbInfo;
    }

    void FixedUpdate()
    {
        if (!string.IsNullOrEmpty(posLink))
        {
            PosLink.OnClick(posLink, true);
            posLink = null;
        }
        // Remaining count is 5 minus the task value stored under key 12. For example, a stored 2
        // gives "3" followed by the unit text.
        coolDown.mDes.text = string.Format("{0}次", 5 - Player.me.GetTaskValue((int)eTaskGroupID3.HomeWorldBoss, 12));    
    }
}
