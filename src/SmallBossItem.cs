/*
 * Shows one small boss in a list: its head icon, its name, and either a live (white) look or a
 * grey look with a revive countdown. The countdown runs through TimeListener under a key built
 * from the object's name, and TimeUpdate and TimeEnd are its tick and finish callbacks.
 */
using UnityEngine;

public class SmallBossItem : MonoBehaviour
{
    public UISprite mIcon;
    public UILabel mDes;
    public UISprite mExtSpr;
    public UILabel mExtLabel;
    public GameObject mExtObj;

    /// <summary>
    /// Ends any running countdown so that the listener does not outlive the item, and resets the
    /// icon to white.
    /// </summary>
    void OnDisable()
    {
        TimeEnd();
    }

    public void InitBossState(WorldBossItemInfo info, BossStateInfo state)
    {
        // The old timer is removed before the object is renamed, because the key contains
        // gameObject.name. Removing it after the rename would leave the old countdown registered.
        Singleton<TimeListener>.Instance.RemoveListener("UISmallBoss_ReviveTimeCount" + gameObject.name);
        gameObject.name = "BossItem_" + info.index;
        NpcTemplate template = NpcSet.instance.GetNpcTemplate(info.bossId, SERIES_TYPE.series_none, 0);
        DynamicAtlasMgr.Instance.SetUISprite(mIcon, template.szHeadPic);
        mDes.text = template.szName;
        mExtSpr.gameObject.SetActive(false);

        // Missing state and a dead boss both give a grey icon and show the extra label, which
        // InitReviveTime then fills in.
        if (state == null)
        {
            mIcon.color = Color.grey;
            mExtLabel.gameObject.SetActive(true);
            return;
        }

        bool bNotLive = !state.bLive;
        if (bNotLive)
        {
            mIcon.color = Color.grey;
            mExtLabel.gameObject.SetActive(true);
            return;
        }

        mExtLabel.gameObject.SetActive(false);
        mIcon.color = Color.white;
    }

    /// <summary>
    /// A zero or negative time shows the fixed not-refreshed text. Otherwise a countdown of
    /// nReviveTime is registered under this item's key.
    /// </summary>
    public void InitReviveTime(int nReviveTime)
    {
        if (nReviveTime <= 0)
        {
            mExtLabel.text = "未刷新";
            return;
        }

        if (nReviveTime > 0)
        {
            Singleton<TimeListener>.Instance.AddTimeListener("UISmallBoss_ReviveTimeCount" + gameObject.name,
                TimeEnd, nReviveTime, TimeUpdate);
        }
    }

    void TimeEnd()
    {
        if (this.gameObject == null) return;
        // Unregisters under the current name. This is the same key that InitBossState and
        // InitReviveTime use.
        Singleton<TimeListener>.Instance.RemoveListener("UISmallBoss_ReviveTimeCount" + gameObject.name);
        mExtLabel.gameObject.SetActive(false);
        mIcon.color = Color.white;
    }

    void TimeUpdate(float titme)
    {
        if (mExtLabel.gameObject == null)
        {
            return;
        }
        mExtLabel.text = UIHelper.ChangeTime(titme);
    }
}
