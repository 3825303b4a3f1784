/*
 * Displays the family boss panel: the rank-1 personal reward, boss name, health bar, countdown,
 * and personal and family rank and damage. Updates arrive as Messenger broadcasts from
 * UIFamilyBoss once RegEvent is called, and UnRegEvent removes them. The countdown runs on
 * TimeListener under the key mTime, updating the label every tick and hiding mBossUI when it ends.
 */
using UnityEngine;

public class UIFamilyBossUI : MonoBehaviour
{
    public UILabel mBossName;//boss名字
    public UILabel mBossMaxHp; //boss血量
    public UILabel mBossHp; //boss血量
    public UILabel mMyHurt; //个人伤害
    public UILabel mMyRank; //个人排名
    public UILabel mFamHurt; //公会伤害
    public UILabel mFamRank; //公会排名
    public UILabel mBossTime; //血量下降时间

    public UISprite mBossHpsprite;

    public GameObject mBossUI; //boss的UI
    public GameObject mPanel;

    public UIGrid mRewardGrid;
    public UILabel noneLab;

    /// <summary>
    /// Static key for the countdown, shared by every instance; any removal under this key stops the
    /// timer.
    /// </summary>
    public static string mTime = "UIFamilyBossUI_Time";


    /// <summary>
    /// Rebuilt on each enable: children are hidden, and a hidden template item is created and
    /// cloned once per reward item, with each clone named by its index. noneLab shows the no-reward
    /// text when the list is empty.
    /// </summary>
    void OnEnable()
    {
        if (mRewardGrid!=null)
        {
           FamilyBossRankReward tReward= FamilyBossRankSetting.Instance.GetPersonalRankReward(1);

            mRewardGrid.ShowChildren(false);

            if (tReward.items.Count <= 0)
            {
               noneLab.text="無";
            }
            else
             noneLab.text ="";

            UIPropItem tTemplateItem =UIPropItemMgr.Instance.GetPropItem(UIManager.Instance.mUIMain, mRewardGrid.transform, Vector3.zero, "0");

            tTemplateItem.gameObject.SetActive(false);

            for (int i = 0; i < tReward.items.Count; i++)
            {
                GameObject tItemGo = mRewardGrid.AddChildFromTemplate(tTemplateItem.gameObject, i.ToString());
                UIPropItem tItemScript = tItemGo.GetComponent<UIPropItem>();

                CommonMaterialData tData = new CommonMaterialData();
                ItemIndex tIndex = ItemIndex.CreateNew(tReward.items[i].genre, tReward.items[i].detailType, tReward.items[i].particular, tReward.items[i].level);
                tData.itemIndex = tIndex;
                tData.materialNum = tReward.items[i].count;
                tData.materialType = eRewardType.REWARD_Type_Item;

                tItemScript.Init(tData, 2);
                tItemScript.FastSetClickDefault(null);
            }

            mRewardGrid.Reposition();

        }
    }


    public void RegEvent()
    {
        Messenger<FamBossData>.AddListener("Key_UpadteFamilyBossData", Refresh);
        Messenger<Familyrank>.AddListener("Key_UpadteFamilyBossDataOne", RefreshMyData);
        Messenger<FamfamilyRank>.AddListener("Key_UpadteFamilyBossDataTwo", RefreshFamData);
        Messenger<FamBossData>.AddListener("Key_UpadteFamilyBossDataThree", RefreshBoss);
        Messenger<bool>.AddListener("Key_ActiveNoticeTime", RefreshTime);
    }

    public void UnRegEvent()
    {
        Messenger<FamBossData>.RemoveListener("Key_UpadteFamilyBossData", Refresh);
        Messenger<Familyrank>.RemoveListener("Key_UpadteFamilyBossDataOne", RefreshMyData);
        Messenger<FamfamilyRank>.RemoveListener("Key_UpadteFamilyBossDataTwo", RefreshFamData);
        Messenger<FamBossData>.RemoveListener("Key_UpadteFamilyBossDataThree", RefreshBoss);
        Messenger<bool>.RemoveListener("Key_ActiveNoticeTime", RefreshTime);
    }


    void OnDestroy()
    {
        Singleton<TimeListener>.Instance.RemoveListener(mTime);
    }

    /// <summary>
    /// true keeps the countdown running; false removes it.
    /// </summary>
    void RefreshTime(bool info)
    {
        if (info)
        {
            UnityEngine.Debug.Log("當前是活動地圖，不關閉計時");
        }
        else
            Singleton<TimeListener>.Instance.RemoveListener(mTime);
    }
    /// <summary>
    /// BossHp is treated as a percentage: 45 gives fillAmount 0.45 and the text 45%. With a
    /// positive BossTime, the label is reset to zero and then a countdown of BossTime is started.
    /// </summary>
    void Refresh(FamBossData info) //更新Boss的基本数据
    {
        
        mBossTime.text = info.BossTime+"";
        UnityEngine.Debug.Log("BOSSHP:"+ info.BossHp + "BOSSNAME:" + info.BossName + "BOSSID:" + info.BossNameId +"BOSSTIME:"+ info.BossTime);
        mBossHpsprite.fillAmount = info.BossHp / 100f;
        mBossName.text = string.Format(StringsMgr.GetString("UIFamilyBossUI_Tipseight"), info.BossName);
        mBossMaxHp.text = info.BossMaxHp+"";
        mBossHp.text =info.BossHp+"%";
        if (info.BossTime > 0)
        {
            OnUpdateTimer(0);
            ShowTime(info.BossTime);
        }
    }

    /// <summary>
    /// Damage is shown in units of 10000 using integer division, so 125000 becomes 12.
    /// </summary>
    void RefreshMyData(Familyrank info) //我的数据刷新
    {
        mMyRank.text = info.MyRank+"";
        mMyHurt.text = string.Format(StringsMgr.GetString("UIFamilyBossUI_Tipsnine"), (info.MyHurt/ 10000));

    }
    void RefreshFamData(FamfamilyRank info) //家族数据刷新
    {
        mFamHurt.text = string.Format(StringsMgr.GetString("UIFamilyBossUI_Tipsnine"), (info.FamHurt / 10000));
        mFamRank.text = info.FamRank+"";
    }

    void RefreshBoss(FamBossData info)
    {
        mBossHpsprite.fillAmount = info.BossHp/100f;
        mBossHp.text = info.BossHp + "%";
    }
    void ShowTime(int nLeftTime)//开始倒计时函数
    {
        Singleton<TimeListener>.Instance.AddTimeListener(mTime, OnTimerEnd, nLeftTime, OnUpdateTimer);
    }
    void OnTimerEnd() //boss关闭时关闭倒计时，关闭UI
    {
        Singleton<TimeListener>.Instance.RemoveListener(mTime);

        if (mBossUI.gameObject.activeSelf)
        {
            mBossUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each tick writes the remaining time truncated to whole seconds and re-activates this object
    /// if it was hidden.
    /// </summary>
    void OnUpdateTimer(float f)
    {
        string tStr = string.Format(UIHelper.ChangeTimeSencond((long)f));
        mBossTime.text = tStr;

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    void OnDisable()
    {
        
    }
}
