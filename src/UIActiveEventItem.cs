/*
 * One row in the activity tips list. UpdateShow fills its labels, background and title badges from
 * an ActivityTipsSetting and remembers the event id. The go button checks that id against
 * ActiveEventTipsData before it dispatches the setting's click action through ActivityMgr.
 */
using UnityEngine;

/// <summary>
/// 活动项
/// </summary>
public class UIActiveEventItem : ScrollerViewItem {

    public UILabel NameLab;
    public UILabel DescLab;
    public UISprite BgSp;
    public GameObject titleTemp;
    public UIGrid titleGrid;
    public UIButton goButton;
    private uint _mMyEventId;

    //刷新当前代表的活动信息
    public void UpdateShow(ActivityTipsSetting data) {
        // Stored so the click handler can check, later, whether this event is still open.
        _mMyEventId = data.Id;
        NameLab.text = data.Name;
        DescLab.text = data.Desc;
        BgSp.spriteName = data.Image;
        // Hides the badges from a previous fill, because the scroller reuses rows and a row may
        // get fewer titles than before.
        titleGrid.ActiveChildren(false);
        for(int i = 0; i < data.ActivityTitles.Length; i++) {
            GameObject titleObj = titleGrid.AddChildFromTemplate(titleTemp.gameObject, i.ToString(), false);
            UIMainGeneralItem mainItem = titleObj.GetComponent<UIMainGeneralItem>();
            mainItem.mDes.text = data.ActivityTitles[i].titleName;
            mainItem.mIcon.spriteName = data.ActivityTitles[i].titleSp;
        }
        titleGrid.repositionNow = true;
        // Turned back on here because OnClickGoBtn disables it for a closed event, and the reused
        // row may now show an open one.
        goButton.isEnabled = true;
    }

    //点击跳转
    public void OnClickGoBtn() {
        // The event may have expired while the list was open, so the click checks again against
        // the live open set.
        if(!ActiveEventTipsData.Instance.ContainsEventId(_mMyEventId)) {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("UIActiveEventTips_Close"));
            goButton.isEnabled = false;
        }
        else {
            ActivityTipsSetting setting = ActivityTipsSettingMgr.Get(_mMyEventId);
            if(setting != null) {
                ActivityInfo info = ActivityMgr.Instance.GetActivityInfo((int)setting.Id);
                // Travel is refused in dynamic maps before the click action is dispatched.
                if(LevelManager.IsCurInDynMap()) {
                    UIManager.Instance.PushScreenTip("當前地圖不允許前往!");
                    return;
                }
                ActivityMgr.ParseClickEvent(setting.SignType, setting.SignParam,
                    UIName.UIActiveEventTips, info);
            }
        }
    }
}
