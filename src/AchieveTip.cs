/*
 * Shows a timed notice that an achievement's reward can be claimed, with a button that jumps to
 * the achievement screen. Show fills the label and stores the target UI name plus the
 * achievement's system and type ids. Enabling the object schedules Close after 10 seconds. A click
 * on an object whose name starts with GoToBtn has SwitchUI open that screen with the stored ids,
 * then hide the tip.
 */
using UnityEngine;
//称号提示界面
public class AchieveTip : MonoBehaviour
{
    public UILabel mLabContent;

    string strSystemName = "UIAchieve";
    int systemId = -1;
    int sonTypeId = -1;
    void OnEnable()
    {
        Invoke("Close", 10f);
    }

    public void OnClickEvent(GameObject obj)
    {
        // Only the part before the first underscore is compared, so any object named like
        // GoToBtn_something also matches.
        string[] args = obj.name.Split('_');
        switch (args[0])
        {
            case "GoToBtn":
                {
                    SwitchUI();
                    break;
                }
        }
    }

    void Close()
    {
        Show(false);
    }

    public void Show(bool show, AchieveSetting.Achievement achieve = null, string uiName = "")
    {
        gameObject.SetActive(show);

        if (achieve == null)
        {
            return;
        }
        string strAchieveName = string.Format("【{0}】", achieve.achieveName);
        string strTip = StringsMgr.GetString("UIAchieveTip_CanGetReward") + strAchieveName;
        mLabContent.text = strTip;

        strSystemName = uiName;
        systemId = achieve.nSystem;
        sonTypeId = achieve.nType;
    }

    void SwitchUI()
    {
        // An empty name, which is Show's default for uiName, returns here and leaves the tip
        // visible. Any name other than UIAchieve opens nothing and only hides the tip.
        if (strSystemName == "")
        {
            return;
        }
        switch (strSystemName)
        {
            case "UIAchieve":
                UIManager.Instance.CloseAllTips();
                UIManager.Instance.OpenUI("UIAchieve",new UIAchieveData(systemId,sonTypeId));
                break;
            default:
                break;
        }
        Show(false);
    }

}
