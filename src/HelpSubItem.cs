/*
 * Fills one help entry row, either as a row of stars with the entry's description or as a progress
 * bar for the player's standing in one game system. The progress key selects a live value from
 * that system, while HelpInfo supplies the total and the remark band for the resulting ratio. The
 * jump button's name holds a comma list that OnButtonClick splits into a window name, an optional
 * UIData type name and constructor arguments. It then opens that window and closes the help
 * window.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpSubItem : MonoBehaviour
{
	public UILabel Name;
	public UISprite Icon;
	public UILabel Content;
	public UIButton Goto;
	public UIGrid StarGrid;
	public GameObject Star;
	public UIProgressBar Progress;
	public UILabel RemindInfo;
	public UILabel ProgressText;
	
	public void Init(HelpProjectInfoFilter rHelpSubInfo)
	{
		Name.text = rHelpSubInfo.mName;
		DynamicAtlasMgr.Instance.SetUISprite(Icon, rHelpSubInfo.mIcon);
		
		// The button name carries the jump target, e.g. "A,B,5,x" opens window A with new B(5,
		// "x").
		Goto.name = rHelpSubInfo.mGoTo;
		if (rHelpSubInfo.mShowStarCount > 0)
		{
			CreateStar(rHelpSubInfo.mShowStarCount);
			
			Content.text = rHelpSubInfo.mDesc;
			Content.gameObject.SetActive(true);
			Progress.gameObject.SetActive(false);
		}
		else
		{
			Content.gameObject.SetActive(false);
			
			StarGrid.gameObject.SetActive(false);
			Progress.gameObject.SetActive(true);
			
			SetProgress(Player.me.GetLevel(), rHelpSubInfo.mShowProgressString, rHelpSubInfo.mUseInt);	
		}
	}
	
	private void SetProgress(int rLevel, string rShowPropertyString, int rUseInt)
	{
		float curProgress = GetCurProgress(rLevel, rShowPropertyString);
		float toTalProgress = GetToTalProgress(rShowPropertyString);
		
		// e.g. current 30 of total 120 gives 0.25, shown as "25%", or as "30/120" when rUseInt is
		// 1.
		float percent = curProgress / toTalProgress;
		
		if (rUseInt == 1)
		{
			ProgressText.text = string.Format("{0}/{1}", curProgress, toTalProgress);
		}
		else
		{
			ProgressText.text = (int)(percent * 100) + "%";
		}
		
		Progress.value = percent;
		
		// The ratio selects a remark text and its gradient colours from HelpInfo's percent bands.
		HelpPercentData pData = HelpInfo.Instance.GetHelpPercentByPercent(percent);
		RemindInfo.text = pData.mDes;
		MyFamilyCityTitleInfo.SetCityName(RemindInfo, pData.mUpColor, pData.mDownColor);
	}
	
	private float GetToTalProgress(string rPropertyString)
	{
		return HelpInfo.Instance.GetProgressTotal(rPropertyString);
	}
	
	/// <summary>
	/// Maps a progress key to the player's current value in that system; any key not listed yields
	/// 0.
	/// </summary>
	private float GetCurProgress(int rLevel, string rPropertyString)
	{
		switch (rPropertyString)
		{
		case "mUpgradeStar":
			return AwardMagicTips.GetAllEquipEnhanceTotal();
		case "mForgeEquip":
			return UIEquipRefinement.GetEquipRandomAttrTotal();
		       case "mGem":
			      return AwardMagicTips.GetAllGemLevelTotal();
		    case "mPetsLevel":
			      return UIPets.GetBattleQueueAvergeLevel();
		case "mTitle":
			return Player.me.GetNpc().GetCurABTitleLevel();
		case "mPetsSkill":
			return UIPets.GetBattleQueueAvergeSkill();
		case "mPetProtential":
			return UIPets.GetBattleQueueAvergeApt();
		case "mPicture":
			// The card battle point is computed against a fresh, empty attribute dictionary.
			Dictionary<MAGIC_ATTRIB, MagicAttrib> attrib = new Dictionary<MAGIC_ATTRIB , MagicAttrib>();
			return UICardView.GetBattlePoint(attrib);
		case "mGodWeapon":
			return GodWeaponManager.Instance.GetLevel();
		    case "mWing":
			      return WingManager.Instance.GetLevel();
		}
		
		return 0;
	}
	
	/// <summary>
	/// Reuses existing star children before cloning the Star template, so repeated calls never
	/// remove stars; e.g. with 5 children and 3 stars, children 0 to 2 are shown and 3 and 4 are
	/// hidden.
	/// </summary>
	public void CreateStar(int rStarCount)
	{
		StarGrid.gameObject.SetActive(true);
		int count = 0;
		
		int tfCount = StarGrid.transform.childCount;
		for (; count < rStarCount; count++)
		{
			if (count >= tfCount)
			{
				
				GameObject go = NGUITools.AddChild(StarGrid.gameObject, Star);
				
				go.SetActive(true);
			}
			else
			{
				StarGrid.transform.GetChild(count).gameObject.SetActive(true);	
			}
		}
		
		while (count < tfCount)
		{
			StarGrid.transform.GetChild(count++).gameObject.SetActive(false);
		}
		
		// Lays the grid out again after children were shown, hidden or added.
		StarGrid.Reposition();
	}
	
	/// <summary>
	/// Name fields: field 0 is the window, field 1 the UIData type name, and the rest become
	/// constructor arguments, parsed as int where possible. With fewer than two fields the window
	/// opens without data.
	/// </summary>
	public void OnButtonClick(GameObject rButtonGO)
	{
		string[] target = rButtonGO.name.Split( new char[]{','} );
		if (target.Length >= 2)
		{
			// With exactly two fields this array is empty, so the type is constructed without
			// arguments.
			object[] args = new object[target.Length - 2];
			int index = 0;	
			for (int i = 2; i < target.Length; i++)
			{
				int value;
				if (int.TryParse(target[i], out value))
				{
					args[index] = value;
				}
				else
				{
					args[index] = target[i];
				}
				index++;
			}
			
			GoToUIPanel(target, target[1], args);
		}
		else
		{
			GoToUIPanel(target, "", null);
		}		
	}
	
	/// <summary>
	/// Type.GetType resolves unqualified names only in the running assembly or mscorlib; an
	/// unresolved name gives null, and the window then opens without data.
	/// </summary>
	private object IntiUIData(string dataName, params object[] rArgs)
	{
		System.Type data = System.Type.GetType(dataName);
		if (data == null)
		{
			return null;	
		}
		
		return System.Activator.CreateInstance(data, rArgs);
	}
	
	/// <summary>
	/// Special cases: UITrading takes an item id and a page index from fields 1 and 2; UIPets opens
	/// the default pet page when the player owns no pets; UIFamily without a family sets the first
	/// argument to 37 before opening.
	/// </summary>
	private void GoToUIPanel(string[] rTarget, string rDataName, object[] rArgs)
	{
		if (rTarget != null)
		{	
			switch (rTarget[0])
			{
			case "UITrading":
				// For this target, field 1 is an int rather than a data type name.
				ITrading.UITradingMarketData.TrackItemId = int.Parse(rTarget[1]);
				UITradingMarket.PageIndex = int.Parse(rTarget[2]);
				UIManager.Instance.OpenUI(rTarget[0]);
				break;	
			case "UIPets":
				Dictionary<int, PetItem> dicAllPetData = Player.me.mPets.GetDicAllPetData();
				if (dicAllPetData.Count == 0)
				{
					UIManager.Instance.OpenUI("UIPets", new UIPetsData(eFunctionType.PetGotDefault));
				}
				else
				{
					OpenUI(rTarget[0], rDataName, rArgs);
				}	
				break;
			case "UIFamily":
				if (FamilyHelper.HaveFamily()) OpenUI(rTarget[0], rDataName, rArgs);
				else
				{
					rArgs[0] = 37;
					OpenUI(rTarget[0], rDataName, rArgs);	
				}
				break;
			default:
				OpenUI(rTarget[0], rDataName, rArgs);
				break;
			}
			
			
			// The help window is closed after every target whenever the name array exists.
			UIManager.Instance.CloseUI("UIHelp", true);
		}
	}
	
	/// <summary>
	/// An empty window name opens nothing, and failed data construction falls back to opening the
	/// window without data.
	/// </summary>
	private void OpenUI(string rUIName, string rDataName, object[] rArgs)
	{
		if (!string.IsNullOrEmpty(rUIName))
		{
			object data = IntiUIData(rDataName, rArgs);
			if (data != null)
			{
				UIManager.Instance.OpenUI(rUIName, (UIData)data);
			}		
			else
			{
				UIManager.Instance.OpenUI(rUIName);
			}
		}
	}
	
}
