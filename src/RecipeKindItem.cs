/*
 * Fills one recipe-kind section with RecipeItem rows. Existing grid children are reused in order,
 * new ones come from the template, and leftovers are hidden before the table re-lays out. Num
 * above 0 picks the level-filtered recipe list.
 */
using System.Collections.Generic;
using UnityEngine;
public class RecipeKindItem : MonoBehaviour
{
	public int kind { get; set; }

	public GameObject mRecipeTemp;

	public UITable mRecipeGrid;

	public UILabel recipeKindNameLabel;

	public UIScrollView mScrollView;

	public int usedCount;

	public UISprite btnTitleSprite;

	public GameObject mTween;

	public void Init(int skillId, int recipeKind, Job job, int skillLv, int Num, int Num_1, int bz, ref bool hasItem, int xz)
	{
		this.kind = recipeKind;
		// This name format is what RecipeItem.RecipeParent parses to recover the kind.
		this.btnTitleSprite.name = string.Format("btnItemTitle_{0}", this.kind);
		string name = LifeSkillManager.Instance.GetKind2Desc(this.kind).name;
		this.recipeKindNameLabel.text = name;
		List<int> list = null;
		if (Num > 0)
		{
			list = Player.me.GetLifeSkill().GetLevelRecipeList(skillId, recipeKind, Num);
		}
		else
		{
			list = Player.me.GetLifeSkill().GetRecipeList(skillId, recipeKind);
		}
		int count = -1;
		int rowKind = 0;
		this.usedCount = 0;
		foreach (int current in list)
		{
			RecipeItem recipeItem = this.GetRecipeItem(this.usedCount);
			Recipe recipe = LifeSkillManager.Instance.GetRecipe(current);
			int count2 = recipe.productList.Count;
			// Only recipes for the given job with a nonzero highID get a row. hasItem is only ever
			// set to true here, so the caller must start it as false.
			if (job == recipe.jobLimit && recipe.highID != 0)
			{
				rowKind = recipe.kind;
				hasItem = true;
				// usedCount is the row's position, and RecipeItem uses position 0 to decide
				// auto-selection.
				recipeItem.Init(recipe, skillLv >= recipe.skillLevel, count, rowKind, false, xz, this.usedCount);
				this.usedCount++;
			}
		}
		// Hides reused children beyond the rows filled this time, so an earlier, longer list
		// leaves no stale entries.
		for (int i = this.usedCount; i < this.mRecipeGrid.transform.childCount; i++)
		{
			this.mRecipeGrid.transform.GetChild(i).gameObject.SetActive(false);
		}
		this.mRecipeGrid.Reposition();
	}

	private RecipeItem GetRecipeItem(int index)
	{
		RecipeItem result = null;
		if (index < this.mRecipeGrid.transform.childCount)
		{
			result = this.mRecipeGrid.transform.GetChild(index++).GetComponent<RecipeItem>();
			result.gameObject.SetActive(true);
		}
		else
		{
			// The "taskitem_" prefix is what RecipeItem.OnClickEvent requires before it reacts to
			// a click.
			result = UIBase.Instantiate(this.mRecipeTemp, this.mRecipeGrid.transform, string.Format("taskitem_{0}", this.usedCount)).GetComponent<RecipeItem>();
			result.gameObject.SetActive(true);
		}
		return result;
	}

	public void SortView()
	{
		this.mRecipeGrid.Reposition();
	}

	public void OnTweenFinish()
	{
		// Repositioning before updating the scrollbars lets the scroll view measure the final
		// content size.
		this.mRecipeGrid.Reposition();
		this.mScrollView.UpdateScrollbars();
	}
}
