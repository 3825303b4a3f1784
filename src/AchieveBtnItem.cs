/*
 * Builds the expandable list of sub-achievement buttons for one achievement system and keeps the
 * surrounding layout in step when its tween opens or closes it. Init clones the hidden btnItem
 * template once per sub-achievement into mBtnGrid and records each clone in listBtns.
 * OnTweenFinish then lays out this table and the outer UIAchieve grid again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchieveBtnItem : MonoBehaviour
{
	public BtnItem					btnItem;
	public UITable				mBtnGrid;
	public UILabel					mDesc;
	public GameObject				mFlag;
	public AchieveSetting.AchieveItem	sytemItem;
	public UIScrollView mScrollView;
	
	public List<BtnItem> listBtns = new List<BtnItem>();
	public UIPlayTween mUIPlayTween;
	
	public void OnTweenFinish()
	{
		// The inner table is laid out first so that the outer grid and the scrollbars see its new
		// size.
		mBtnGrid.Reposition();
		UIBase ui = UIManager.Instance.GetUIByName("UIAchieve");
		if( ui != null )
		{
			UIAchieve achieve = ui as UIAchieve;
			achieve.mBtnGrid.Reposition();
		}
		mScrollView.UpdateScrollbars();
	}
	
	public void OnClickEvent(GameObject obj)
	{
	}
	
	public void ResetRecipe()
	{
		mUIPlayTween.Play(false);
	}
	
	public void Init()
	{
		mFlag.SetActive(false);
		btnItem.gameObject.SetActive(false);
		listBtns.Clear();
		
		List<AchieveSetting.AchieveItem> sons = AchieveSetting.GetSonAchieveBySystem(sytemItem.mID);
		mDesc.text = sytemItem.mName;
		mUIPlayTween.gameObject.name = this.gameObject.name;
		
		for(int i=0; i<sons.Count; i++)
		{
            // Each clone is named "sonAchieve_" plus the sub-achievement ID.
            GameObject go = mBtnGrid.AddChildFromTemplate(btnItem.gameObject, "sonAchieve_" + sons[i].mID);
			BtnItem item = go.GetComponent<BtnItem>();
			item.Init();
			item.nTypeId = sons[i].mID;
			item.mDesc.text = sons[i].mName;
			listBtns.Add(item);
		}
		mBtnGrid.Reposition();
	}

	public void ShowInit()
	{
		if(mBtnGrid.transform.childCount == 0 )
			return;
		// Selects the grid's second child (index 1) rather than the first.
		Transform child = mBtnGrid.transform.GetChild(1);
		BtnItem btn = child.GetComponent<BtnItem>();
		btn.SelectThis(true);
	}


	public void SortView()
	{
		mBtnGrid.Reposition();
	}
	
}
