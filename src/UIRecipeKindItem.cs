/*
 * Shows one recipe kind as a collapsible group. SetItem builds its rows from the player's recipe
 * list, filtered by job and optionally by tier. Select opens or closes the group with a scale
 * tween, and SetProduceTips lights its tip when any listed recipe or its high variant can be
 * crafted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRecipeKindItem : MonoBehaviour
{
    public UISprite KindBgSpr;
    public UILabel KindNameLabel;
    public GameObject TipsObj;

    public UIGrid RecipeGrid;
    public UIRecipeItem RecipeItem;
    public TweenScale RecipeItemTweenScale;

    public int RecipeKind { get; private set; }
    public bool IsSelect { get; private set; }

    private List<Recipe> mRecipeList = new List<Recipe>();

    public void SetItem(int skillId, int recipeKind, Job job = Job.J_Unknown, int level = 0)
    {
        mRecipeList.Clear();
        this.RecipeKind = recipeKind;
        //Recipe name
        var name = LifeSkillManager.Instance.GetKind2Desc(recipeKind).name;
        KindNameLabel.text = name;
        List<int> tempRecipeIdList = null;
        // A tier above 0 uses the per-tier list; 0 uses the kind's full list.
        if (level > 0)
        {
            tempRecipeIdList = Player.me.GetLifeSkill().GetLevelRecipeList(skillId, recipeKind, level);
        }
        else
        {
            tempRecipeIdList = Player.me.GetLifeSkill().GetRecipeList(skillId, recipeKind);
        }
        for (int i = 0; i < tempRecipeIdList.Count; i++)
        {
            var recipetmp = LifeSkillManager.Instance.GetRecipe(tempRecipeIdList[i]);
            // Keeps only recipes for the given job that have a high variant, so a job that matches
            // nothing leaves the group empty.
            if (job == recipetmp.jobLimit && recipetmp.highID != 0)
            {
                mRecipeList.Add(recipetmp);
            }
        }
        UIHelper.InitItem(RecipeGrid.transform, RecipeItem, mRecipeList.Count, OnRecipeItemCallback);
        RecipeGrid.Reposition();
        IsSelect = false;

        // Starts collapsed with a y scale of 0, matching IsSelect being false.
        RecipeItemTweenScale.transform.localScale = new Vector3(1, 0, 1);
    }

    public void Select(bool sel)
    {
        if (IsSelect != sel)
        {
            IsSelect = sel;
            RecipeItemTweenScale.from = sel ? new Vector3(1, 0, 1) : Vector3.one;
            RecipeItemTweenScale.to = sel ? Vector3.one : new Vector3(1, 0, 1);
            // Opening takes 0.2 s; closing takes 0.01 s.
            RecipeItemTweenScale.duration = sel ? 0.2f : 0.01f;
            RecipeItemTweenScale.ResetToBeginning();
            RecipeItemTweenScale.enabled = true;
        }
    }

    public void SetProduceTips()
    {
        bool hasTips = false;

        for (int i = 0; i < mRecipeList.Count; ++i)
        {
            var recipe = mRecipeList[i];
            // Each high variant is checked only after its base recipe fails.
            hasTips = CanProduce(recipe);
            if (hasTips)
            {
                break;
            }

            if (recipe.highID > 0)
            {
                recipe = LifeSkillManager.Instance.GetRecipe(recipe.highID);
                if (recipe != null)
                {
                    hasTips = CanProduce(recipe);
                }
                if (hasTips)
                {
                    break;
                }
            }
        }
        TipsObj.SetActive(hasTips);
    }

    bool CanProduce(Recipe recipe)
    {
        return LifeSkillManager.Instance.CanProduceRecipe(recipe);
    }

    public void UpdateAllRecipeItemName(bool useHighRecipe)
    {
        int i = 0;
        int maxCount = RecipeGrid.transform.childCount;
        // Stops at the first inactive child.
        while (i < mRecipeList.Count && i < maxCount)
        {
            var item = RecipeGrid.transform.GetChild(i++).GetComponent<UIRecipeItem>();
            //不活跃了
            if (!item.gameObject.activeSelf)
                break;
            item.RefreshRecipeName(useHighRecipe);
        }
    }

    public UIRecipeItem GetRecipeItem(int recipeId)
    {
        for (int i = 0; i < mRecipeList.Count; ++i)
        {
            if (mRecipeList[i].id == recipeId || mRecipeList[i].highID == recipeId)
            {
                // Child i matches mRecipeList[i] because OnRecipeItemCallback fills rows in list
                // order.
                UIRecipeItem ret = RecipeGrid.transform.GetChild(i).GetComponent<UIRecipeItem>();
                return ret;
            }
        }
        Debug.LogErrorFormat("not find recipeid:{0} in recipeKind:{1}", recipeId, RecipeKind);
        return null;
    }

    public UIRecipeItem GetFirstRecipeItem()
    {
        if (mRecipeList.Count > 0)
        {
            UIRecipeItem ret = RecipeGrid.transform.GetChild(0).GetComponent<UIRecipeItem>();
            return ret;
        }
        Debug.LogErrorFormat("recipeKind:{0} is empty", RecipeKind);
        return null;
    }

    void OnRecipeItemCallback(UIRecipeItem item, int index)
    {
        item.SetRecipe(mRecipeList[index]);
    }
}
