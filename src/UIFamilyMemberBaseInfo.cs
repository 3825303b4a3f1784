/*
 * Base behaviour for family member rows in a scroll view: enabling a row always shows its extra
 * background, and subclasses can show an ability title for a level.
 */
using UnityEngine;

public class UIFamilyMemberBaseInfo : ScrollerViewItem
{
    public GameObject mExtraBg;

    public UIMainGeneralItem mABTitle;

    public UIButton mMemberInviteBtn;

    protected override void OnEnable()
    {
        base.OnEnable();
        mExtraBg.SetActive(true);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// The title is hidden when no setting exists for abLv. Otherwise it sits left of its extra
    /// label by half the icon width minus 6, so a 40-wide icon gives 14 units.
    /// </summary>
    protected void UpdateABTitle(int abLv)
    {
        if (mABTitle != null)
        {

            AbilityTitle setting = AbilityTitleMgr.Get(abLv);

            if (setting != null)
            {
                UIHelper.SetABTitle(mABTitle, setting);

                mABTitle.transform.localPosition = mABTitle.mExtLabel.transform.localPosition +(mABTitle.mIcon.width * 0.5f  - 6f) * Vector3.left;
                
            }

            mABTitle.gameObject.SetActive(setting != null);
        }
    }
}
