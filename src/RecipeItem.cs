/*
 * Drives one selectable recipe row in the life-skill panel. Init picks the shared static Opentype
 * and st from the UILifeSkill record flags and decides whether this row starts selected. Selecting
 * shows the mask and asks mSkillItem to show the recipe, and to track it when IsFormula is set. A
 * click on a "taskitem_" object selects it and climbs to the kind header to read the kind number.
 * The RecordData overloads copy those statics into the shared records, so the last row to run Init
 * or RecordData sets the state.
 */
using System;
using UnityEngine;
public class RecipeItem : MonoBehaviour
{
	public int id { get; set; }

	private bool IsBo = true;

	public LifeSkillItem mSkillItem;

	public UISprite mSelMask;

	public UILabel recipeNameLabel;

	public static int Opentype;

	public static int st;

	public void Init(Recipe recipe, bool allow, int maxId, int ty, bool Isty, int xz, int count)
	{
		bool productMatches = false;
		// Reset to 1 on every Init; only the stall and track branches replace it, both with
		// LifeSkillItem._bz.
		RecipeItem.Opentype = 1;
		if (UILifeSkill.lifeSkRecord.IsStall)
		{
			RecipeItem.st = LifeSkillItem._bz;
			RecipeItem.Opentype = RecipeItem.st;
			// In stall mode this row is selected if any product's nParticular equals the recorded
			// Idx.nParticular.
			for (int i = 0; i < recipe.productList.Count; i++)
			{
				if (recipe.productList[i].index.nParticular == UILifeSkill.lifeSkRecord.Idx.nParticular)
				{
					productMatches = true;
					break;
				}
			}
		}
		else
		{
			if (UILifeSkill.lifeSkRecordTrack.IsTrack)
			{
				RecipeItem.st = LifeSkillItem._bz;
				RecipeItem.Opentype = RecipeItem.st;
			}
			else
			{
				// xz changes only st, not Opentype, so this path keeps Opentype at 1.
				if (xz == 12)
				{
					RecipeItem.st = 12;
				}
				else
				{
					if (xz == 2)
					{
						RecipeItem.st = 2;
					}
					else
					{
						Debug.LogError("選中物品不正確");
					}
				}
			}
		}
		this.recipeNameLabel.text = string.Format("{0}", recipe.name);
		this.id = recipe.id;
		// With Opentype 1 a row auto-selects only when it is first in its section (count 0) and
		// its kind is 6 or 12. Otherwise the product match decides, and it is false outside stall
		// mode.
		if (RecipeItem.Opentype == 1)
		{
			if (ty == 6 && count == 0)
			{
				this.SelectThis(true);
			}
			else
			{
				if (ty == 12 && count == 0)
				{
					this.SelectThis(true);
				}
				else
				{
					this.SelectThis(false);
				}
			}
		}
		else
		{
			this.SelectThis(productMatches);
		}
		// This sets lifeSkRecordTrack.IsTrack to true, so while it stays set any later non-stall
		// Init takes the track branch.
		this.RecordData();
	}

	public void OnClickEvent(GameObject go)
	{
		if (GameData.Instance.playerInFlyState)
		{
			return;
		}
		string[] nameParts = go.name.Split(new char[]
		{
			'_'
		});
		string namePrefix;
		// Split never yields a null first element, so only the "taskitem" prefix test filters
		// clicks.
		if ((namePrefix = nameParts[0]) != null)
		{
			if (!(namePrefix == "taskitem"))
			{
				return;
			}
			this.SelectThis(true);
			this.RecipeParent(go);
		}
	}

	public void RecipeParent(GameObject ob)
	{
		// Assumes the row sits exactly three levels below the container holding the kind headers;
		// a shallower hierarchy throws.
		GameObject gameObject = ob.transform.parent.parent.parent.gameObject;
		foreach (Transform transform in gameObject.transform)
		{
			string name = transform.gameObject.name;
			string value = "btnItemTitle_";
			// Matches titles named "btnItemTitle_{kind}" by RecipeKindItem.Init, so
			// "btnItemTitle_6" sets Opentype to 6. With several matches, the last one wins.
			if (name.Contains(value))
			{
				string[] nameParts = name.Split(new char[]
				{
					'_'
				});
				this.mSkillItem.BtnNormalPt();
				RecipeItem.Opentype = int.Parse(nameParts[1]);
				this.RecordData();
			}
		}
	}

	public void SelectThis(bool b)
	{
		// Deselecting only hides the mask; mSkillItem is told nothing.
		this.mSelMask.enabled = b;
		if (b)
		{
			this.OnClickRecipe();
			if (UILifeSkill.lifeSkRecordTrack.IsFormula)
			{
				this.OnClickTrack();
			}
		}
	}

	protected void OnClickRecipe()
	{
		this.mSkillItem.ShowRecipeInfo(this, false);
	}

	protected void OnClickTrack()
	{
		this.mSkillItem.BtnTrack();
	}

	public void RecordData()
	{
		UILifeSkill.lifeSkRecord.Openjob = LifeSkillItem.Occupation;
		UILifeSkill.lifeSkRecord.OpenSkillLv = LifeSkillItem.OpenSkillLv;
		UILifeSkill.lifeSkRecord.Opentype = RecipeItem.Opentype;
		UILifeSkill.lifeSkRecordTrack.OpenjobTrack = UILifeSkill.lifeSkRecord.Openjob;
		UILifeSkill.lifeSkRecordTrack.OpenSkillLvTrack = UILifeSkill.lifeSkRecord.OpenSkillLv;
		UILifeSkill.lifeSkRecordTrack.OpentypeTrack = UILifeSkill.lifeSkRecord.Opentype;
		UILifeSkill.lifeSkRecordTrack.IsTrack = true;
	}

	/// <summary>
	/// The flag argument is not read. Unlike RecordData(), this marks IsLifeSkillRecord and leaves
	/// the track record unchanged.
	/// </summary>
	public void RecordData(bool f)
	{
		UILifeSkill.lifeSkRecord.IsLifeSkillRecord = true;
		UILifeSkill.lifeSkRecord.Openjob = LifeSkillItem.Occupation;
		UILifeSkill.lifeSkRecord.OpenSkillLv = LifeSkillItem.OpenSkillLv;
		UILifeSkill.lifeSkRecord.Opentype = RecipeItem.Opentype;
	}
}
