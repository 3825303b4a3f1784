/*
 * One filter tab in the help window. When its toggle turns on, it fetches the filter's entries
 * from HelpInfo and shows only those the player's level unlocks. Existing rows are reused before
 * the template is cloned, and leftover rows are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpTab : MonoBehaviour
{
	public UILabel TabName;
	public UIGrid SubItemGrid;
	public UIScrollView SubItemScrollView;
	public GameObject HelpSubItemTemplate;
	public UIToggle Toggle;
	private HelpInfoFilter mHelpInfo;
	
	public void Init(HelpInfoFilter rHelpInfo, bool rSelect)
	{
		mHelpInfo = rHelpInfo;
		TabName.text = rHelpInfo.mFilterName;
		
		SetDefaultToggle(rSelect);
	}
	
	/// <summary>
	/// startsActive is only set when true, so the first tab starts selected and the others keep the
	/// prefab's setting.
	/// </summary>
	private void SetDefaultToggle(bool isDefault)
	{
		if (isDefault)
		{
			Toggle.startsActive = isDefault;
		}
	}
	
	/// <summary>
	/// Runs on every toggle change, but rows are rebuilt only when the toggle turns on.
	/// </summary>
	public void OnToggleClick(UIToggle rToggle)
	{
		if (rToggle.value)
		{
			CreateSubItem();
		}
	}
	
	private void CreateSubItem()
	{
		List<HelpProjectInfoFilter> list = HelpInfo.Instance.GetHelpProjectByHelpKindId(mHelpInfo.mFilterId);
		
		int tfCount = SubItemGrid.transform.childCount;
		
		// i counts shown rows and indexes reusable children, while j walks the full list, so
		// skipped entries leave no gaps.
		int i = 0;
		for (int j = 0; j < list.Count; j++) 
		{
			if (Player.me.GetLevel() >= list[j].mShowLv)
			{
				if (i < tfCount)
				{
					HelpSubItem item = SubItemGrid.transform.GetChild(i).GetComponent<HelpSubItem>();
					item.gameObject.SetActive(true);
					item.Init(list[j]);
				}
				else
				{
					GameObject tpl = NGUITools.AddChild(SubItemGrid.gameObject, HelpSubItemTemplate);
					tpl.SetActive(true);
					tpl.GetComponent<HelpSubItem>().Init(list[j]);
				}
				
				i++;
			}
		}

		while (i < tfCount)
		{
			SubItemGrid.transform.GetChild(i++).gameObject.SetActive(false);
		}

		SubItemGrid.Reposition();
		SubItemScrollView.ResetPosition();
	}
}
