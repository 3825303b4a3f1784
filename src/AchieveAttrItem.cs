/*
 * Fills one achievement row from achieveData: the title and description labels, a reward title
 * shown either as a sprite or as plain text, a star row, an achievement-point slot and an extra
 * item slot, and then the claim button or the progress bar. Init must run after achieveData is
 * assigned, because it returns early when that is null. Init ends by calling ShowBtnState, which
 * asks AchieveManager for the current state and caches it in mGetSate.
 */
using UnityEngine;
using Networking;
using System;

public class AchieveAttrItem : MonoBehaviour
{	
	public UILabel						labTitle;
	public UILabel 						labCondition;
	public UILabel						labReward;
	public UISprite						mHudTitleSpr;
	public UIPropItem[]					mItems;
	public UIGrid						itemGrid;
	public GameObject[]					mStarsList;
	public UIMainGeneralItem			mBtn;
    public AchieveSetting.Achievement    achieveData;

	public UISlider						mSlider;			
	public UILabel						labCount;
	public AchiveState					mGetSate;
	public GameObject					mHasGetObj;
	
	public void Init()
	{
		// With no data nothing is touched, so the widgets keep whatever an earlier Init put there.
		if( achieveData == null )
        {
            return;
        }
		labTitle.text = "【" + achieveData.achieveName + "】";
		labCondition.text = achieveData.mDesc;
        AchieveSetting.AchieveCoreData ac = AchieveSetting.GetAchieveReward(achieveData.awardId);		
        // When there is no reward record for awardId, the whole reward block (the label's parent)
        // is hidden, not only the label.
        if(ac == null)
        {
            labReward.text = string.Empty;
            labReward.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            TitleSetting.TitleLevelAttr ta = TitleSetting.GetTitleLevelAttr(ac.byTitleGenre, ac.byTitleDetailType, ac.byTitleLevel);
            if (ta != null)
            {
                if ( !string.IsNullOrEmpty (ta.szTitleImage) )
                {
                    mHudTitleSpr.gameObject.SetActive(true);
                	mHudTitleSpr.spriteName = ta.szTitleImage;
                	labReward.text = "";
                }
                else
                {
                    // Text titles drop the "[-]" end tag and keep only the text after the first
                    // ']'. For example, a colored name such as "[ff0000]Name[-]" becomes "Name".
                    // Any text after a second ']' is dropped as well.
                    string sTitle = ta.szTitleName.Replace( "[-]", "" );
                    if( sTitle.Contains( "]" ) )
                    {
                        string[] sArray = sTitle.Split(']');
                        sTitle = sArray[1];
                    }
                
                    labReward.text = sTitle;
                    mHudTitleSpr.gameObject.SetActive(false);
                }
                labReward.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                labReward.transform.parent.gameObject.SetActive(false);
                Debug.LogError("Cannot find the TitleAttr!");
            }         
        }        
		// Stars up to starLevel are lit and the rest are hidden. For example, starLevel 3 with 5
		// stars lights indices 0-2 and hides 3-4. A starLevel above the array length lights every
		// star, and the second loop then does nothing.
		for( int i = 0; i < mStarsList.Length && i < achieveData.starLevel; i++ )
		{
			mStarsList[i].gameObject.SetActive( true );
		}
		for( int i = achieveData.starLevel; i < mStarsList.Length; i++ )
		{
			mStarsList[i].gameObject.SetActive( false );
		}
		// Slot 0 shows achievement points with a fixed common-atlas icon; a value of zero or less
		// hides it.
		if(achieveData.AEValue > 0)
		{
			mItems[0].mIcon.atlas = UIManager.ms_uicommon_atlas;
			mItems[0].mIcon.spriteName = "icon_achieve";
			mItems[0].mNumLabel.text = achieveData.AEValue.ToString();
            mItems[0].showCountBg(true);
            mItems[0].gameObject.SetActive(true);
		}
		else
		{
			mItems[0].gameObject.SetActive(false);
		}
        AchieveSetting.AchieveItemData rewardEx = AchieveSetting.GetAchieveRewardEX(achieveData.awardId);
        // If mItems[1] is set but there is no extra reward, the slot is hidden.
        if (mItems[1] != null)
        {
            if (rewardEx != null)
            {
                // An extra reward only counts when its item genre is above zero; otherwise the
                // slot is hidden, as for a missing reward.
                if (rewardEx.mIndex.nGenre > 0)
                {
                    Item item = Item.CreateItem(rewardEx.mIndex);
                    mItems[1].FastSetClickDefault(null);
                    mItems[1].Init(item, 2, 2147483647u, null);
					mItems[1].mNumLabel.text = rewardEx.nCount.ToString();
                    mItems[1].showCountBg(true);
                    mItems[1].gameObject.SetActive(true);
                }
                else
                {
                    mItems[1].gameObject.SetActive(false);
                }
            }
            else
            {
                mItems[1].gameObject.SetActive(false);
            }
        }
		// The grid is laid out again after slots were shown or hidden above.
		itemGrid.Reposition();

        ShowBtnState();
	}

	private void ShowBtnState()
	{
		// A state other than the three handled below leaves every widget as it was.
		AchiveState state = AchieveManager.Instance.GetAchievementState(achieveData.achieveID);
		mGetSate = state;
		int hasCount = 0;
		switch(state)
		{
		case AchiveState.e_CanGet:
			mSlider.gameObject.SetActive( false );
			mBtn.gameObject.SetActive(true);
			mBtn.SetBtnEnable(true, StringsMgr.BtnState_CanGet);
			// The button's name carries the achievement ID, for example "GetBtn_12".
			mBtn.name = "GetBtn_" + achieveData.achieveID;
			mHasGetObj.SetActive(false);
			break;
		case AchiveState.e_NoGet:
            // With showValue set, the bar shows a fixed 0/1. Otherwise it shows the stored count
            // against nNumeber, with both numbers passed through NormalizeCountFor6; for example,
            // 3 of 10 gives a fill of 0.3.
            if (achieveData.showValue)
            {
                labCount.text = "0/1";
                mSlider.value = 0;
            }
            else
            {
                hasCount = AchieveManager.Instance.GetAchievementCount(achieveData.achieveID);
                labCount.text = UIHelper.NormalizeCountFor6(hasCount) + "/" + UIHelper.NormalizeCountFor6(achieveData.nNumeber);
                mSlider.value = 1f * hasCount / achieveData.nNumeber;
            }
			mSlider.gameObject.SetActive( true );
			mBtn.gameObject.SetActive(false);
			mHasGetObj.SetActive(false);
			break;
		case AchiveState.e_HasGet:
			mSlider.gameObject.SetActive( false );
			mBtn.gameObject.SetActive(true);
			mBtn.SetBtnEnable(false, StringsMgr.BtnState_HasGet);
			mHasGetObj.SetActive(false);
			break;
		}
	}
}
