/*
 * Small panel showing the player's current cumulative floor reward and a claim button. It redraws
 * on enable and whenever a task value in either tower group changes, listening only while enabled;
 * the claim sends curId through LockMonsterTowerMgr.GetReward.
 */
using UnityEngine;

public class UILockMonsterRewardShow : MonoBehaviour  {

    public UILabel mTitle;
    public UIGrid mGrid;
    public GameObject mBtn;
    public GameObject noneObj;
    private UIPropItem mTemp;
    private int curId;

	void OnEnable ()
	{
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        RefreshReward();
	}

    private void OnTaskValueChange(int nGroupId, int nTaskId)
    {
        if (nGroupId != LockMonsterTowerMgr.TaskGroupId && nGroupId != LockMonsterTowerMgr.TaskGroupId2)
        {
            return;
        }
        RefreshReward();
    }

    void OnDisable()
    {
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }

    public void RefreshReward()
    {
        // The hidden template item is created once, under mGrid, and cloned for each reward.
        if (mTemp == null)
        {
            mTemp = UIPropItemMgr.Instance.GetPropItem(UIManager.Instance.mUIMain, mGrid.transform, Vector3.zero, "temp");
            mTemp.gameObject.SetActive(false);
        }
        // Task 1 of TaskGroupId is the level GetDailyInfo compares against needMission.
        int level = Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId, 1);
        var data = Singleton<LockMonsterTowerSetting>.Instance.GetDailyInfo(level);
        if (data == null)
        {
            mGrid.transform.parent.gameObject.SetActive(false);
            noneObj.SetActive(true);
            return;
        }
        mTitle.text = string.Format("通關{0}層獎可獲得", data.needMission);

        noneObj.SetActive(false);
        mGrid.transform.parent.gameObject.SetActive(true);
        mGrid.ShowChildren(false);
        for (int i = 0; i < data.rewardList.Count; i++)
        {
            var obj = mGrid.AddChildFromTemplate(mTemp.gameObject, i.ToString());

            var prop = obj.GetComponent<UIPropItem>();
            prop.Init(data.rewardList[i]);
            prop.FastSetClickDefault();
        }
        mGrid.Reposition();

        // The button shows only when the floor is reached and the reward's TaskGroupId2 value is
        // 0; curId is set only in this branch and otherwise keeps its previous value for
        // GetReward.
        if (data.needMission <= level)
        {
            curId = data.nId;
            int value = Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId2, data.nId);
            if (value == 0)
            {
                mBtn.SetActive(true);
            }
            else
            {
                mBtn.SetActive(false);
            }
        }
        else
        {
            mBtn.SetActive(false);
        }
    }

    public void GetReward()
    {
        LockMonsterTowerMgr.GetReward(curId);
    }
}
