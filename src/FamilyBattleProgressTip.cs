/*
 * Shows live progress of a running family battle: camp, flag owner, score, flag health bar, a
 * countdown to the battle end and the reward tier reached by the current score. RefreshInfo fills
 * everything from one progress record. It also registers a countdown with TimeListener under the
 * key "FamilyBattleProgress", which calls OnUpdateTime with the remaining seconds and
 * OnEndTimeCalBack at the end. The end callback and OnDestroy both remove that key.
 */
using UnityEngine;
using FendeDex;
using System;

public class FamilyBattleProgressTip : MonoBehaviour
{
    public UILabel FamilyName;
    public UILabel Time;
    public UILabel Point;
    public UILabel Side;
    public UILabel Percent;
    public UILabel nextLab;
    public UILabel noneLab;
    public UISprite Progress;
    public UIGrid mRewardGrid;

    public GameObject Tip;

    private UIPropItem tempItem;
    private void OnDisable()
    {
    }

    public void RefreshInfo(FamilyBattleProgressInfo rInfo)
    {
        Side.text = rInfo.mCamp;
        FamilyName.text = "將軍歸屬：" + rInfo.mFlagOwner;
        Point.text = rInfo.mScore.ToString();
        Percent.text = rInfo.mFlagHp + "%";
        // mFlagHp is a 0 to 100 percentage, so 45 gives a fill of 0.45.
        Progress.fillAmount = rInfo.mFlagHp / 100f;

        // The owner name uses one colour pair when it equals the player's family name and another
        // pair for any other family.
        if (rInfo.mFlagOwner == FamilyManager.Instance.SelfFamily.Name)
        {
            MyFamilyCityTitleInfo.SetCityName(FamilyName, new Color(143f / 255f, 223f / 255f, 1f),
                new Color(25 / 255f, 142 / 255f, 223f / 255f));
        }
        else
        {
            MyFamilyCityTitleInfo.SetCityName(FamilyName, new Color(1, 173 / 255f, 67f / 255f), new Color(1, 10 / 255f, 7 / 255f));
        }

        Singleton<TimeListener>.Instance.AddTimeListener("FamilyBattleProgress", OnEndTimeCalBack, rInfo.mEndTime, OnUpdateTime);
        FamilyBattleShowSetting.FBBattleRewardShow rShowInfo = 
            Singleton<FamilyBattleShowSetting>.Instance.GetCurBattleShowInfo(rInfo.mScore);

        if(rShowInfo != null)
        {
            // The reward item is created once, then used as the template for every later reward
            // child.
            if(null == tempItem)
            { 
                tempItem = UIPropItemMgr.Instance.GetPropItem(UIManager.Instance.mUIMain, mRewardGrid.transform, Vector3.zero,"0");
            }
            // Earlier reward children are hidden, the template with them; those named again below are
            // shown again.
            mRewardGrid.ShowChildren(false);

            if (rShowInfo.rewardList.Count <= 0)
            {
                noneLab.text = "無";
            }
            else
            {
                noneLab.text = "";
            }
            for (int index = 0; index < rShowInfo.rewardList.Count; index++)
            {
                GameObject rTemp = mRewardGrid.AddChildFromTemplate(tempItem.gameObject, index.ToString());
                UIPropItem rItem = rTemp.GetComponent<UIPropItem>();

                rItem.Init(rShowInfo.rewardList[index]);
                rItem.FastSetClickDefault(null);
            }
            mRewardGrid.Reposition();

            var rTempLIst = Singleton<FamilyBattleShowSetting>.Instance.GetBattleShowList();
            int rIdx = rTempLIst.IndexOf(rShowInfo);
            // The next-tier hint uses the point threshold of the entry after the current one, and
            // is cleared at the last tier. For example, tiers at 100, 300 and 600 with the 300
            // tier reached show 600.
            if (rIdx >= rTempLIst.Count - 1)
            {
                nextLab.text = "";
            }
            else
            {
                nextLab.text = string.Format("積分達到{0}可獲得更豐厚的獎勵", rTempLIst[rIdx + 1].nPoint);
            }
        }
        else
        {
            // With no tier for the score, the reward grid is left untouched and only the none text
            // is set.
            noneLab.text = "無";
        }
    }

    public void OnUpdateTime(float rTime)
    {
        // Splits the seconds the same way as the own-family countdown, so 3725 seconds shows
        // 01:02:05.
        int rHour = (int)(rTime / 3600);
        int rMinute = (int)((rTime - rHour * 3600) / 60);
        int rSecond = (int)(rTime%60);

        string rLeftTime = string.Format("{0:D2}:{1:D2}:{2:D2}", rHour, rMinute, rSecond);
        Time.text = rLeftTime;
    }

    public void OnEndTimeCalBack()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }

        Singleton<TimeListener>.Instance.RemoveListener("FamilyBattleProgress");
    }

    public void OnDestroy()
    {
        Singleton<TimeListener>.Instance.RemoveListener("FamilyBattleProgress");
    }

    public void OnOpenTip()
    {
        Tip.SetActive(true);
    }

    public void OnCloseTip()
    {
        Tip.SetActive(false);
    }
}
