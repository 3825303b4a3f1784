/*
 * Fills one list row describing a way to earn points from an IntegralWayData and keeps that data
 * in CurWayData.
 */
using UnityEngine;

public class UIWulinIntegralWayItem : MonoBehaviour
{
    public UILabel                      WayDesLabel;
    public UILabel                      WayNameLabel;
    public UILabel                      IntegralLabel;
    public UILabel                      ProgressLabel;
    public UISprite                     IconSpr;
    public UIButton                     GoBtn;

    public GrandceremonySettings.IntegralWayData CurWayData { get; private set; }

    public void SetItemData(GrandceremonySettings.IntegralWayData wayData)
    {
        CurWayData = wayData;
        WayDesLabel.text = wayData.WayDes;
        WayNameLabel.text = wayData.WayName;
        IntegralLabel.text = string.Format("{0}积分", wayData.Score);
        // Remaining uses are Limit minus CompletionTimes, clamped at 0; e.g. Limit 3 with 5
        // completions shows 0/3 and disables the button.
        int tempprogress = wayData.Limit - wayData.CompletionTimes;
        tempprogress = tempprogress >= 0 ? tempprogress : 0;
        ProgressLabel.text = string.Format("{0}/{1}", tempprogress, wayData.Limit);
        DynamicAtlasMgr.Instance.SetUISprite(IconSpr, wayData.IconName);
        // The tween duration is zeroed around the enable change so the new look applies at once,
        // then restored.
        GoBtn.duration = 0;
        GoBtn.isEnabled = tempprogress > 0;
        GoBtn.duration = 0.2f;
    }
}
