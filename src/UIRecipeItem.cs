/*
 * Shows one recipe row and its selection sprite; RefreshRecipeName appends how many times the base
 * or high recipe can be crafted from current energy and bag items.
 */
using UnityEngine;
public class UIRecipeItem : MonoBehaviour
{
    public UIRecipeKindItem ParentKindItem;
    public UISprite RecipeSelSpr;
    public UILabel RecipeNameLabel;
    public GameObject TipsObj;
    public Recipe CurRecipe { get; private set; }
    public bool IsSelect { get; private set; }

    public void SetRecipe(Recipe recipe)
    {
        CurRecipe = recipe;
        IsSelect = false;
        UpdateSelectState();
    }

    public void Select(bool sel)
    {
        if (IsSelect != sel)
        {
            IsSelect = sel;
            UpdateSelectState();
        }
    }

    /// <summary>
    /// The label always shows the base recipe's name, even while the count comes from the high
    /// variant.
    /// </summary>
    public void RefreshRecipeName(bool useHighRecipe = false)
    {
        var currecipe = CurRecipe;
        // A missing high recipe falls back to the base recipe. highID is nonzero for every listed recipe,
        // since SetItem filters on it.
        if (useHighRecipe && CurRecipe.highID > 0)
        {
            currecipe = LifeSkillManager.Instance.GetRecipe(CurRecipe.highID) ?? CurRecipe;
        }
        int canMakeNum = 0;
        var stuffs = currecipe.stuffList;
        int curHave = Player.me.GetCurMakePoint();
        // Energy gives the first limit; a zero-cost recipe starts at 100 so only materials limit
        // it.
        if (currecipe.cost > 0)
        {
            canMakeNum = curHave / currecipe.cost;
        }
        else
        {
            canMakeNum = 100;
        }
        for (int j = 0; j < stuffs.Count; j++)
        {
            var bagnum = ItemManager.instance.GetItemNumInBag(stuffs[j].index);
            var recipeNum = bagnum / stuffs[j].count;
            // Takes the smallest limit: energy 50 at cost 10 gives 5, and 7 in the bag at 3 per
            // craft gives 2, so the label reads "Name(2)".
            canMakeNum = canMakeNum > recipeNum ? recipeNum : canMakeNum;
            if (canMakeNum == 0)
                break;
        }
        //最大显示99
        if (canMakeNum == 0)
        {
            RecipeNameLabel.text = CurRecipe.name;
        }
        else if (canMakeNum > 99)
        {
            RecipeNameLabel.text = string.Format("{0}(99+)", CurRecipe.name, canMakeNum);
        }
        else
        {
            RecipeNameLabel.text = string.Format("{0}({1})", CurRecipe.name, canMakeNum);
        }
    }
    private void UpdateSelectState()
    {
        RecipeSelSpr.gameObject.SetActive(IsSelect);
    }
}
