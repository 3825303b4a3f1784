/*
 * Shows the single-recharge activity: one row per recharge tier, with its rewards, the money it
 * needs, its remaining claim count and a claim button, plus a countdown to the activity's end.
 * Awake loads the settings and builds the rows once, and RefreshBtnInfo then updates the buttons
 * on enable and on every "Key_SingleRechargeRefresh" broadcast. Claims and opening the recharge UI
 * arrive through OnClickEvent, keyed on object names.
 */
using UnityEngine;

public class UISingleRecharge : MonoBehaviour
{
    public static readonly int TASK_GROUP = 4421;
    public static readonly int TSK_TODAYCHARGE = 600;

    public UIBase BaseUI;
    public UILabel TimeLeftLabel;
    public UIGrid ItemGrid;
    public UIMainGeneralItem ItemTemplate;
    public UITexture mTitleTex;

    private UITextureContext mTitleTexContext = null;

    private int mActEndTime = 0;
    /// <summary>
    /// Realtime second at or after which the countdown may be redrawn; throttles FixedUpdate to
    /// about one update per second.
    /// </summary>
    private float mLastRefreshTime = 0;

    private System.Collections.Generic.List<GrandceremonySettings.SingleRechargeData> mCurRechargeSettingData = null;

    void Awake()
    {
        mTitleTexContext = UIHelper.LoadTex(
            "textures/grandceremony/sd_7", "sd_7", mTitleTex);
        mActEndTime = UIHelper.GetActEndTime(2, 7);
        var awardId = UIHelper.GetAwardId(2, 7);
        mCurRechargeSettingData = Singleton<GrandceremonySettings>.Instance.GetSingleRechargeSettingData(awardId);
        RefreshReward();
        RefreshBtnInfo();
        Messenger.AddListener("Key_SingleRechargeRefresh", RefreshUI);
        // Called after the rows are built; the refreshed state reaches the buttons through the
        // listener registered just above.
        Singleton<GrandceremonySettings>.Instance.GetSingleRechargeData();
    }

    void OnDestroy()
    {
        if (mTitleTexContext != null)
        {
            mTitleTexContext.Release();
        }
        mTitleTexContext = null;

        Messenger.RemoveListener("Key_SingleRechargeRefresh", RefreshUI);
    }

    private void OnEnable()
    {
        RefreshBtnInfo();
    }

    private void OnTaskValueChange(int groudId, int taskId)
    {
    }

    private void RefreshUI()
    {
        RefreshBtnInfo();
    }

    private bool IsBtnCanClick(int id)
    {
        return Singleton<GrandceremonySettings>.Instance.CanSingleRechargeBtnClick(id);
    }

    private int GetLeftReceiveCount(int id)
    {
        return Singleton<GrandceremonySettings>.Instance.GetSingleRechargeReceiveCount(id);
    }

    /// <summary>
    /// The remaining count is the total minus the settings' receive count. Example: total 3 and
    /// count 1 show 2/3, and the button is enabled only if the tier is clickable. Rows without a
    /// matching grid child are skipped.
    /// </summary>
    private void RefreshBtnInfo()
    {
        for (int i = 0; i < mCurRechargeSettingData.Count; i++)
        {
            if (i < ItemGrid.transform.childCount)
            {
                var info = mCurRechargeSettingData[i];
                var item = ItemGrid.transform.GetChild(i).GetComponent<UIMainGeneralItem>();
                var btn = item.mExtSpr.GetComponent<UIButton>();
                btn.duration = 0f;
                btn.isEnabled = (IsBtnCanClick(info.RechargeId) && 
                    (info.TotalReceiveCount - GetLeftReceiveCount(info.RechargeId) > 0));
                btn.duration = 0.2f;
                item.mExtLabel.text = string.Format(
                    "剩餘次數{0}/{1}", 
                    (info.TotalReceiveCount - GetLeftReceiveCount(info.RechargeId)),
                    info.TotalReceiveCount);
            }
        }
    }

    private void RefreshReward()
    {
        UIHelper.InitItem<UIMainGeneralItem>(
            ItemGrid.transform, ItemTemplate, mCurRechargeSettingData.Count, null);
        UIHelper.InitItem<UIMainGeneralItem>(
            ItemGrid.transform, ItemTemplate,
            mCurRechargeSettingData.Count, OnRewardItemCallBack);
    }

    /// <summary>
    /// The item is named "item_{index}", so a click resolves back to this tier. The loop reuses
    /// index to start at the existing child count, so only missing prop items are created and
    /// initialised and existing ones keep their content.
    /// </summary>
    private void OnRewardItemCallBack(UIMainGeneralItem item, int index)
    {
        item.name = string.Format("item_{0}", index);
        var info = mCurRechargeSettingData[index];
        var grid = item.mExtObj.GetComponent<UIGrid>();
        for (index = grid.transform.childCount; index < info.Rewards.Count; index++)
        {
            var pItem = UIPropItemMgr.Instance.GetPropItem(
                BaseUI, grid.transform, Vector3.zero, "item");
            pItem.Init(info.Rewards[index]);
            pItem.FastSetClickDefault(null);
        }
        grid.Reposition();

        item.mDes.text = info.NeedMoney.ToString();
    }

    void FixedUpdate()
    {
        if (mActEndTime > 0)
        {
            var serverTime = (int)GameUtils.GetTime();
            // Redraws at most once per realtime second. The remaining time is clamped at 0, and
            // after the end time passes, setting mActEndTime to 0 stops further updates.
            if (mLastRefreshTime < Time.realtimeSinceStartup)
            {
                string timeStr = GameUtils.GetChineseTime(
                    Mathf.Max(mActEndTime - serverTime, 0));
                TimeLeftLabel.text = timeStr;
                mLastRefreshTime = Time.realtimeSinceStartup + 1f;
                if (serverTime > mActEndTime)
                {
                    mActEndTime = 0;
                }
            }
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        var fields = obj.name.Split('_');
        switch (fields[0])
        {
            case "goRechargeBtn":
                UIManager.Instance.OpenUI("UIRecharge", null);
                return;
            case "item":
                break;
            default:
                return;
        }
        // Only "item_N" names reach this point; the bounds check drops indexes outside the loaded
        // tiers before the claim is sent.
        int index = int.Parse(fields[1]);
        if (mCurRechargeSettingData != null && 
            mCurRechargeSettingData.Count > index &&
            index >= 0)
        {
            Singleton<GrandceremonySettings>.Instance.GetSingleReward(
                mCurRechargeSettingData[index].RechargeId);
        }
        
    }
}
