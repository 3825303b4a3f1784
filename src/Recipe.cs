/*
 * Holds one recipe as LoadAllRecipe fills it: identity, owning skill (belong) and kind, costs, job
 * limit, and ordered product and material lists. Stuff and Product are structs, so list entries
 * are values.
 */
using System.Collections.Generic;

public class Recipe
{
    public struct Product
    {
        public ItemIndex index;
        public int luck;
        public int series;
        public int bind;
        public int rate;
    }

    public struct Stuff
    {
        public ItemIndex index;
        public int series;
        public int bind;
        public int count;
    }

    #region Public Field

    public int id { get; set; }

    public string name { get; set; }

    public int kind { get; set; }

    public int belong { get; set; }

    public int skillLevel { get; set; }

    public int cost { get; set; }

    public int vigourCost { get; set; }

    public int faction { get; set; }

    public int expGain{ get; set; }

    public int makeTime{ get; set; }

    public int level{ get; set; }

    public bool GiveRedTip{ get; set; }

    /// <summary>
    /// J_Unknown means any job may use the recipe.
    /// </summary>
    public Job jobLimit;

    /// <summary>
    /// -1 when the table row gives no HighLevelTarget.
    /// </summary>
    public int highID;
    
    public List<Stuff> stuffList = new List<Stuff>();

    public List<Product> productList = new List<Product>();

    #endregion
}
