/*
 * Shows one activity entry on the main UI. Once login has ended, FixedUpdate polls DoRefresh,
 * which re-reads the displayable activities at most once per 60 seconds of real time, sorted by
 * open time. The first activity whose time check is zero or more gets its icon, name, id and
 * status text shown. If none qualifies, the node and its collider are hidden. A click opens the
 * remembered activity's event and records the experience for it.
 */
using UnityEngine;

public class UIMainActDisplay : MonoBehaviour
{
	public GameObject mDispalyNodeObj;
    public UISprite mActIconSpr;
    public UILabel mActOpenState;
    public UILabel mActName;

    private int mActId = 0;
    /// <summary>
    /// Starting one interval in the past means the first check passes as soon as
    /// realtimeSinceStartup is above zero: for example, 0.5 - (-60) = 60.5 &gt; 60.
    /// </summary>
    private float mLastRefreshTime = -60f;
    private float mRefreshInterval = 60f;

	private void DoRefresh()
	{
		if (GameClient.Instance.IsLoginEnd)
		{
            if ((Time.realtimeSinceStartup - mLastRefreshTime) > mRefreshInterval)
            {
                mLastRefreshTime = Time.realtimeSinceStartup;
                var info = ActivityMgr.Instance.SortInfoByOpenTime(ActivityMgr.Instance.GetAllCanDisplayActivityInfos());
                bool bNeedDisplay = false;
                
                for (int i = 0; i < info.Count; ++i)
                {
                    var Item = info[i];                   
                    // Widgets and mActId are overwritten for every item examined, not just the
                    // chosen one. When no item qualifies they keep the last item's values, with
                    // the node hidden.
                    mActIconSpr.spriteName = Item.mIconDiaplayOnUIMain;
                    mActId = Item.mActId;
                    mActName.text = Item.mActName;
                    mActOpenState.text = ActivityMgr.Instance.ParseTimeParam(Item);
                    // A result of 1 or 2 replaces the parsed time with fixed status text, and 0
                    // keeps the parsed time. Negative results fall through and the loop moves on
                    // to the next activity.
                    var CheckResult = Item.CheckTimeLost;
                    if (1 == CheckResult)//进行中是显示进行中        
                    {
                        mActOpenState.text = "進行中";
                    }
                    else if (2 == CheckResult)
                    {
                        mActOpenState.text = "即將開始";
                    }
                    else if (0 == CheckResult)
                    {
                        mActOpenState.text = ActivityMgr.Instance.ParseTimeParam(Item);
                    }
                    if (CheckResult >= 0)
                    {
                        //显示第一个活动          
                        bNeedDisplay = true;
                        break;
                    }
                }
                // The node and collider are toggled only when visibility changes. Disabling the
                // collider with the node keeps a hidden entry from receiving OnClick.
                if (mDispalyNodeObj.activeSelf != bNeedDisplay)
                {
                	mDispalyNodeObj.SetActive(bNeedDisplay);
                    gameObject.GetComponent<BoxCollider>().enabled = bNeedDisplay;
                }
            }
		}
	}

    void OnClick()
    {
        // A missing activity skips the click event, but the experience call below still runs with
        // the stored id.
        var stateInfo = ActivityMgr.Instance.GetActivityInfo(mActId);
        if (null != stateInfo)
        {
            ActivityMgr.ParseClickEvent(stateInfo.mSignType, stateInfo.mSignInfo, "UIActivity", stateInfo);
        }
        ActivityMgr.Instance.OnActivityExperience(ActivityMgr.TaskGroupId, mActId);
    }

    void FixedUpdate()
    {
        DoRefresh();
    }
}
