/*
 * Help window: on open it builds one tab for each help kind the player's level unlocks, darkens
 * the fight power titles at or above the current grade index, gives each title its required power,
 * and shows the current battle power.
 */
using UnityEngine;
public class UIHelp : UIBase {
	
	public UILabel CurrentPower;
	public UISprite[] Titles;
	public UIGrid TabGrid;
	public GameObject TabTamplate;
	
	public override void CloseWindow()
	{
	    base.CloseWindow();
	}
	
	public override void OpenWindow(UIFont font, UIInfo info)
	{
		base.OpenWindow (font, info);
		
		CreateTab();
		
		InitTitle();
		
		SetCurBattlePower();
	}
	
	private void SetCurBattlePower()
	{
		CurrentPower.text = Player.me.curBattlePoint.ToString();
	}
	
	private void InitTitle()
	{
		FightPowerGrade lCurGrade = null;
		// e.g. index 2 leaves titles 0 and 1 unchanged and blackens titles 2 and up, including
		// their hover and pressed colours.
		int lCurFightPowerIndex = HelpInfo.Instance.SearchCurFightPowerIndex(ref lCurGrade);
		
		for (int i = 0; i < Titles.Length; i++) 
		{
			if (i > lCurFightPowerIndex - 1)
			{
				UIButton button = Titles[i].GetComponent<UIButton>();
				button.hover = Color.black;
				button.pressed = Color.black;
				Titles[i].color = Color.black;
			}
		}
		
		InitTitleInfo(lCurGrade);
	}
	
	/// <summary>
	/// Slot 0 gets the fourth threshold and slot 3 the first; slots past 3, and slots without a
	/// HelpTitle, get nothing.
	/// </summary>
	private void InitTitleInfo(FightPowerGrade rCurFightGrade)
	{
		for (int i = 0; i < Titles.Length; i++) 
		{
			HelpTitle lTitle = Titles[i].GetComponent<HelpTitle>();
			if (lTitle != null)
			{
				if (i == 0)
				{
					lTitle.Init(rCurFightGrade.mNeedfightpower4);
				}
				else if (i == 1)
				{
					lTitle.Init(rCurFightGrade.mNeedfightpower3);
				}
				else if (i == 2)
				{
					lTitle.Init(rCurFightGrade.mNeedfightpower2);
				}
				else if (i == 3)
				{
					lTitle.Init(rCurFightGrade.mNeedfightpower1);
				}	
			}
		}	
	}
	
	/// <summary>
	/// isDefault is cleared only after a tab with a HelpTab has been initialised, so the first such
	/// tab starts selected.
	/// </summary>
	private void CreateTab()
	{
		bool isDefault = true;
		for (int i = 0; i < HelpInfo._HelpKnid.Count; i++) 
		{
			if (Player.me.GetLevel() >= HelpInfo._HelpKnid[i].mShowLv)
			{
				GameObject tpl = NGUITools.AddChild(TabGrid.gameObject, TabTamplate);
				tpl.SetActive(true);
				
				HelpTab lHelpTab = tpl.GetComponent<HelpTab>();
				if (lHelpTab != null)
				{
					lHelpTab.Init(HelpInfo._HelpKnid[i], isDefault);
					isDefault = false;
				}		
			}
		}
		
		TabGrid.Reposition();
	}
}
