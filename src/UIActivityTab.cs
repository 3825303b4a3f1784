using UnityEngine;

/// <summary>
/// Tab button whose notification dot follows every event the tab contains.
/// </summary>
public class UIActivityTab : MonoBehaviour
{
    public GameObject RedNoticeGO;

    private int mTabID;

    private void OnEnable()
    {
        Messenger<int, bool>.AddListener("SetActivityRedNootice", SetRedNoticeShow);
    }

    private void OnDisable()
    {
        Messenger<int, bool>.RemoveListener("SetActivityRedNootice", SetRedNoticeShow);
    }

    public void Init(int rTabID)
    {
        mTabID = rTabID;
        RedNoticeGO.SetActive(ActivityMgr.Instance.CheckTabCanShowNotice(rTabID));
    }

    /// <summary>
    /// This tab's dot is recomputed from all of its events taken together whenever a contained event
    /// broadcasts.
    /// </summary>
    private void SetRedNoticeShow(int rActivityID, bool rShowOrHide)
    {
        if (ActivityMgr.Instance.TabContainActivityID(mTabID, rActivityID))
        {
            RedNoticeGO.SetActive(ActivityMgr.Instance.CheckTabCanShowNotice(mTabID));
        }
    }
}
