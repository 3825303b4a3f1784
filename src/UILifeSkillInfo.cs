/*
 * Runs the life-skill crafting panel. It lists the recipe kinds of one life skill and lets the
 * player pick a recipe (base or high variant), a job and an equipment tier, then shows that
 * recipe's materials, products and energy cost. Refresh fixes the job and tier, builds one
 * UIRecipeKindItem per kind through OnInitRecipeKindCallBack, then selects a recipe through
 * OnRecipeItemClick, which fills the detail area via RefreshRecipeInfo. Messenger events for item
 * and energy changes re-run the material, name and tip refreshes. Crafting goes through DoRecipe,
 * which checks materials, energy, a half-second throttle and equipment state before sending the
 * request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILifeSkillInfo : MonoBehaviour
{
    //大工具，铁匠，裁缝，商人，生活技能
    //组合方式 FactionId_SelectId => RecipeKindTable 由下而上
    private const string MsgCallBack = "uilifeskillproptips";

    public UILifeSkill LifeSkillObj;
    public UIScrollView RecipeScrollView;
    public UITable RecipeTable;
    public UIRecipeKindItem RecipeKindItem;
    public UIGrid ProductsGrid;

    /// <summary>
    /// Material slots placed on a circle; only the first stuffList.Count of them are shown for the
    /// current recipe.
    /// </summary>
    public UIPropItem[] RecipeMaterials;
    public Transform MaterialParent;
    public UILabel EnergyNumLabel;

    public UIButton NormalRecipeBtn;
    public UIButton HighRecipeBtn;

    [Header("job")]
    public UILabel CurFactionLabel;
    public GameObject FactionSelObj;
    public UIGrid FactionSelGrid;
    public UIButton FactionItem;

    [Header("equipLvl")]
    public UILabel CurEquipLvlLabel;
    public GameObject EquipLvlSelObj;
    public UIGrid EquipLvlSelGrid;
    public UIButton EquipLvlItem;
    public GameObject EquipLvlTipsObj;

    [Header("nosel")]
    public GameObject noSel;

    //当前显示的配方种类
    private List<int> mCurRecipeKindIds;
    /// <summary>
    /// Id of the base recipe on the selected row, or 0 with no selection; it does not follow the
    /// high-recipe toggle.
    /// </summary>
    public int DisplayRecipeId { get { return mCurSelRecipeItem ? mCurSelRecipeItem.CurRecipe.id : 0; } }
    /// <summary>
    /// Tier filter handed to every kind item; 0 lets UIRecipeKindItem.SetItem use the unfiltered
    /// recipe list.
    /// </summary>
    private int mCurSelEquipLvl;

    /// <summary>
    /// Job filter handed to every kind item; a recipe is listed only when its jobLimit equals this
    /// value.
    /// </summary>
    private Job mCurSelJob;
    private UIRecipeItem mCurSelRecipeItem;
    private bool mSelHighRecipe;
    /// <summary>
    /// Real time of the last request sent by DoRecipe, used for its 0.5 second throttle.
    /// </summary>
    private float mProduceTime;
    public bool UseHighRecipe { get { return mSelHighRecipe; } }
    public LifeSkill CurLifeSkill { get; private set; }
    /// <summary>
    /// Equipment skills (belong == 1) are the only ones that show the job, tier and base/high
    /// controls.
    /// </summary>
    private bool IsEquipRecipe
    {
        get
        {
            return CurLifeSkill != null && CurLifeSkill.belong == 1;
        }
    }

    /// <summary>
    /// With the high toggle on, this looks up the row's highID and falls back to the base recipe
    /// when that lookup returns null.
    /// </summary>
    private Recipe CurSelRecipe
    {
        get
        {
            if (mCurSelRecipeItem)
            {
                Recipe selRecipe = null;
                if (mSelHighRecipe)
                    selRecipe = LifeSkillManager.Instance.GetRecipe(mCurSelRecipeItem.CurRecipe.highID);

                if (selRecipe == null)
                    selRecipe = mCurSelRecipeItem.CurRecipe;

                return selRecipe;
            }
            return null;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Builds the four product slots that RefreshProducts fills; products past the grid's child
        // count are not displayed.
        for (int i = 0; i < 4; i++)
        {
            UIPropItemMgr.Instance.GetPropItem(LifeSkillObj, ProductsGrid.transform, Vector3.zero, "item", "NGUI", false);
        }
        ProductsGrid.Reposition();

        Messenger<int, int>.AddListener("Key_ProduceResult", OnProduceResult);
        Messenger.AddListener("Key_PlayerMkpChange", OnRefreshEnergy);

        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", OnItemCount);

        // Message box answers under this key go to OnMsgCallBack, the same handler DoRecipe calls
        // directly.
        UIManager.Instance.AddExMessageBoxListener(MsgCallBack, OnMsgCallBack);
    }

    void OnDestroy()
    {
        Messenger<int, int>.RemoveListener("Key_ProduceResult", OnProduceResult);
        Messenger.RemoveListener("Key_PlayerMkpChange", OnRefreshEnergy);

        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", OnItemCount);

        UIManager.Instance.RemoveExMessageBoxListener(MsgCallBack, OnMsgCallBack);
    }

    /// <summary>
    /// Refreshes only when the item's index matches one of the current recipe's materials, so
    /// unrelated pickups cost nothing.
    /// </summary>
    void OnAddItem(uint itemId, byte way)
    {
        var item = ItemManager.instance.GetItemByID(itemId);
        if (mCurSelRecipeItem != null && item != null)
        {
            var curRec = CurSelRecipe;
            var stuffs = curRec.stuffList;
            for (int i = 0; i < stuffs.Count; ++i)
            {
                if (stuffs[i].index == item.index)
                {
                    RefreshRecipeMaterials();
                    mCurSelRecipeItem.ParentKindItem.UpdateAllRecipeItemName(mSelHighRecipe);
                    RefreshKindItemTips();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// A count sync is treated like a pickup; the count itself is ignored and the item's index
    /// decides whether to refresh.
    /// </summary>
    void OnItemCount(uint itemId, ushort count)
    {
        OnAddItem(itemId, 0);
    }

    /// <summary>
    /// A nonzero result counts as success; a zero result leaves the panel unchanged.
    /// </summary>
    void OnProduceResult(int recipeId, int result)
    {
        if (result != 0)
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4041);//成功播放成功音效

            RefreshRecipeInfo();
            // 判断能不能合成
            RefreshKindItemTips();
        }
    }


    public void OnClickEvent(GameObject obj)
    {
        // Button names carry the action before the first '_' and an int argument after it, e.g.
        // "faction_3" selects job 3.
        string[] strArr = obj.name.Split('_');
        switch (strArr[0])
        {
            case "normalRecipeBtn":
                SetRecipeBtn(false);
                break;
            case "highRecipeBtn":
                SetRecipeBtn(true);
                break;
            case "factionSelObj":
                {
                    if (FactionSelObj.activeSelf)
                    {
                        FactionSelObj.SetActive(false);
                    }
                    else
                    {
                        ShowFactionObj();
                    }
                }
                break;
            case "equipLvlSelObj":
                {
                    if (EquipLvlSelObj.activeSelf)
                    {
                        EquipLvlSelObj.SetActive(false);
                    }
                    else
                    {
                        ShowEquipLvlObj();
                    }
                }
                break;
            case "faction":
                {
                    // The suffix comes from names set in OnInitFactionItemCallBack, so it is
                    // always a valid int.
                    int job = int.Parse(strArr[1]);
                    SetJob(job);
                    FactionSelObj.SetActive(false);
                }
                break;
            case "equipLvl":
                {
                    int equipLvl = int.Parse(strArr[1]);
                    SetEquipLvl(equipLvl);
                    EquipLvlSelObj.SetActive(false);
                }
                break;
            case "sueBtnSprite":
                LifeSkillItem.AddEnergy(true);
                break;
            case "makeProduceBtn":
                {
                    MakeProduce();
                }
                break;
            case "batchMakeProduceBtn":
                {
                    BatchMakeProduce();
                }
                break;
            case "material":
                {
                    // The index is checked against the material count because the slot array can
                    // be longer than the recipe's material list.
                    int index = int.Parse(strArr[1]);
                    if (mCurSelRecipeItem)
                    {
                        var recipe = CurSelRecipe;
                        if (recipe.stuffList.Count > index)
                        {
                            UIManager.Instance.ShowTips(Item.CreateItem(recipe.stuffList[index].index));
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Only equipment skills change the tip; it stays hidden when the panel shows a job other than
    /// the player's own.
    /// </summary>
    public void RefreshEquipLvlTips()
    {
        if (IsEquipRecipe && Player.me.GetNpc() != null)
        {
            var curJob = Player.me.GetNpc().job;
            if (mCurSelJob != curJob)
            {
                EquipLvlTipsObj.SetActive(false);
                return;
            }
            var tipsCount = LifeSkillObj.HasEquipLvlTipsCount();
            var has = LifeSkillObj.HasEquipLvlTips(mCurSelEquipLvl);
            // The tip means another tier has something to show: with 2 tiers flagged it is on;
            // with 1 flagged it is on only if that tier is not the current one.
            has = tipsCount > 1 || (tipsCount == 1 && !has);
            EquipLvlTipsObj.SetActive(has);
        }
    }

    /// <summary>
    /// Resets the selection and rebuilds the kind list; callers pass a recipe id to jump to it or 0
    /// to select the first recipe.
    /// </summary>
    public void Refresh(LifeSkill lifeSkill, int selRecipeId = 0, bool selHigh = false,
        Job selJob = Job.J_Unknown, int equipLvl = 0)
    {
        CurLifeSkill = lifeSkill;

        mCurSelEquipLvl = equipLvl;
        mCurSelJob = selJob;
        mSelHighRecipe = selHigh;
        mCurRecipeKindIds = LifeSkillManager.Instance.GetAllKind(lifeSkill.id);
        // Cleared so OnRecipeItemClick below treats whichever row it gets as a new selection.
        mCurSelRecipeItem = null;

        //检查Id
        Recipe selRecipe = null;
        // A requested recipe overrides the job and tier arguments, so its own kind list is the one
        // built.
        if (selRecipeId > 0)
        {
            selRecipe = LifeSkillManager.Instance.GetRecipe(selRecipeId);
            if (selRecipe != null)
            {
                mCurSelJob = selRecipe.jobLimit;
                mCurSelEquipLvl = selRecipe.level;
            }
        }
        
        if (IsEquipRecipe && Player.me.GetNpc() != null)
        {
            // Zero values fall back to the player's tier and job; e.g. player level 350 gives tier
            // 3.
            mCurSelEquipLvl = mCurSelEquipLvl == 0 ? GetEquipLvl(Player.me.GetLevel()) : mCurSelEquipLvl;
            mCurSelJob = mCurSelJob == 0 ? Player.me.GetNpc().job : mCurSelJob;
        }

        // Job and tier must already be final here, because OnInitRecipeKindCallBack passes them to
        // every kind item.
        UIHelper.InitItem(RecipeTable.transform, RecipeKindItem, mCurRecipeKindIds.Count, OnInitRecipeKindCallBack);

        RecipeTable.Reposition();
        RecipeScrollView.ResetPosition();

        if (selRecipe != null)
        {
            for (int i = 0; i < mCurRecipeKindIds.Count; ++i)
            {
                if (mCurRecipeKindIds[i] == selRecipe.kind)
                {
                    var curKindItem = RecipeTable.transform.GetChild(i).GetComponent<UIRecipeKindItem>();
                    // GetRecipeItem also matches highID, so a high recipe id selects its base row;
                    // selHigh decides which variant is shown.
                    var item = curKindItem.GetRecipeItem(selRecipe.id);
                    OnRecipeItemClick(item);
                }
            }
        }

        // If the requested recipe was missing or not listed, falls back to the first row of the
        // first kind.
        if (!mCurSelRecipeItem && mCurRecipeKindIds.Count > 0)
        {
            //默认选中第一条(前提左边要有种类)
            UIRecipeKindItem kindItem1 = RecipeTable.transform.GetChild(0).GetComponent<UIRecipeKindItem>();
            OnRecipeItemClick(kindItem1.GetFirstRecipeItem());
        }
        RefreshJob();
        RefreshEquipLvl();
        RefreshKindItemTips();
        RefreshEquipLvlTips();
    }

    void OnInitRecipeKindCallBack(UIRecipeKindItem item, int index)
    {
        item.SetItem(CurLifeSkill.id, mCurRecipeKindIds[index], mCurSelJob, mCurSelEquipLvl);
    }

    /// <summary>
    /// Needs a selected row, since it calls through mCurSelRecipeItem.ParentKindItem.
    /// </summary>
    private void RefreshRecipeInfo()
    {
        RefreshRecipeMaterials();
        RefreshEnergy();
        RefreshProducts();
        RefreshRecipeBtn();
        mCurSelRecipeItem.ParentKindItem.UpdateAllRecipeItemName(mSelHighRecipe);
    }

    /// <summary>
    /// Material slots are filled first and then positioned, and each count label turns red while
    /// the bag holds fewer than required.
    /// </summary>
    private void RefreshRecipeMaterials()
    {
        if (mCurSelRecipeItem)
        {
            var curRec = CurSelRecipe;
            var stuffs = curRec.stuffList;
            var stuffCount = stuffs.Count;

            for (int i = 0; i < RecipeMaterials.Length; ++i)
            {
                var propItem = RecipeMaterials[i];
                propItem.gameObject.SetActive(true);
                if (i < stuffCount)
                {
                    var item = RecipeMaterials[i];
                    item.Init(ItemSetting.CreateItem(stuffs[i].index));
                    item.FastSetClickDefault(null);
                    item.mNumSpr.gameObject.SetActive(true);
                    var bagCount = ItemManager.instance.GetItemNumInBag(stuffs[i].index);
                    // Shows bag count over required count, e.g. 2/5 in red and 5/5 in green.
                    item.mNumLabel.text = string.Format("{2}{0}[-]/[FFFFFF]{1}[-]", bagCount, stuffs[i].count, bagCount < stuffs[i].count ? "[ff2020]" : "[1cff77]");
                    // The 30 is padding so the number background stays wider than its text.
                    item.mNumSpr.width = item.mNumLabel.width + 30;
                }
            }

            // Spreads materials evenly: 3 materials give 120 degrees, so slots sit at 0, 120 and
            // 240; one material gives 360 % 360 = 0.
            int sepDeg = 360 / stuffCount % 360;
            for (int i = 0; i < RecipeMaterials.Length; ++i)
            {
                if (i < stuffCount)
                {
                    var deg = Mathf.Deg2Rad * (sepDeg * i);
                    // Sin feeds x and cos feeds y, so slot 0 sits straight up at (0, 150) and
                    // later slots go clockwise on a radius of 150.
                    RecipeMaterials[i].transform.localPosition = new Vector3((int)(Mathf.Sin(deg) * 150), (int)(Mathf.Cos(deg) * 150), 0);
                    RecipeMaterials[i].gameObject.SetActive(true);
                }
                else
                {
                    RecipeMaterials[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Fills product slots in order and resets any slot past the product count so old icons do not
    /// remain.
    /// </summary>
    void RefreshProducts()
    {
        if (mCurSelRecipeItem)
        {
            var curRec = CurSelRecipe;
            var products = curRec.productList;
            int maxCount = ProductsGrid.transform.childCount;
            int i = 0;
            for (; i < maxCount; ++i)
            {
                if (i >= products.Count)
                    break;

                var item = ProductsGrid.transform.GetChild(i);
                var propItem = item.GetComponent<UIPropItem>();
                propItem.Init(Item.CreateItem(products[i].index));
                propItem.FastSetClickDefault(null);
            }

            for (; i < maxCount; ++i)
            {
                ProductsGrid.transform.GetChild(i).GetComponent<UIPropItem>().ResetUI();
            }
        }
    }

    /// <summary>
    /// Refreshes only on a real change, so clicking the active button again does nothing.
    /// </summary>
    void SetRecipeBtn(bool useHighRecipe)
    {
        if (mSelHighRecipe != useHighRecipe)
        {
            mSelHighRecipe = useHighRecipe;
            RefreshRecipeInfo();
        }
    }

    /// <summary>
    /// Both buttons show only for an equipment recipe that has a high variant; the two sprites swap
    /// to mark the active one.
    /// </summary>
    void RefreshRecipeBtn()
    {
        if (mCurSelRecipeItem)
        {
            if (IsEquipRecipe && mCurSelRecipeItem.CurRecipe.highID > 0)
            {
                NormalRecipeBtn.gameObject.SetActive(true);
                HighRecipeBtn.gameObject.SetActive(true);
                NormalRecipeBtn.normalSprite = mSelHighRecipe ? "c_39" : "c_38";
                HighRecipeBtn.normalSprite = mSelHighRecipe ? "c_38" : "c_39";
            }
            else
            {
                NormalRecipeBtn.gameObject.SetActive(false);
                HighRecipeBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            NormalRecipeBtn.gameObject.SetActive(false);
            HighRecipeBtn.gameObject.SetActive(false);
        }
    }

    //FaactionSelObj
    void ShowFactionObj()
    {
        FactionSelObj.SetActive(true);
        // Five buttons; the callback turns index 0..4 into jobs 1..5.
        UIHelper.InitItem(FactionSelGrid.transform, FactionItem, 5, OnInitFactionItemCallBack);
        FactionSelGrid.Reposition();
    }

    void OnInitFactionItemCallBack(UIButton btn, int index)
    {
        // The pre-increment makes the job value and the "faction_N" name start at 1 rather than 0.
        btn.GetComponentInChildren<UILabel>().text = GetJobString((Job)(++index));
        btn.name = string.Format("faction_{0}", index);
    }

    void SetJob(int job)
    {
        if ((int)mCurSelJob != job)
        {
            RefreshJob();
            // Rebuilds for the new job with no preset recipe and the base variant, keeping the
            // current tier.
            Refresh(CurLifeSkill, 0, false, (Job)job, mCurSelEquipLvl);
        }
    }

    void RefreshJob()
    {
        if (mCurSelRecipeItem && IsEquipRecipe)
        {
            CurFactionLabel.transform.parent.gameObject.SetActive(true);
            CurFactionLabel.text = GetJobString(mCurSelJob);
            noSel.gameObject.SetActive(false);
        }
        else
        {
            CurFactionLabel.transform.parent.gameObject.SetActive(false);
            noSel.gameObject.SetActive(true);
        }
    }


    void ShowEquipLvlObj()
    {
        EquipLvlSelObj.SetActive(true);
        // Sixteen buttons for tiers 1 to 16, named "equipLvl_N" for OnClickEvent.
        UIHelper.InitItem(EquipLvlSelGrid.transform, EquipLvlItem, 16, OnInitEquipLvlCallBack);
    }

    void OnInitEquipLvlCallBack(UIButton btn, int index)
    {
        btn.transform.GetChild(0).GetComponent<UILabel>().text = GetEquipLvlString(++index);
        btn.name = string.Format("equipLvl_{0}", index);
        var curJob = (Job)(Player.me.GetNpc() != null ? (int)Player.me.GetNpc().job : 0);
        // The second child is a tier marker, shown only while the panel shows the player's own
        // job.
        btn.transform.GetChild(1).gameObject.SetActive(curJob == mCurSelJob && LifeSkillObj.HasEquipLvlTips(index));
    }
    void SetEquipLvl(int equipLvl)
    {
        if (mCurSelEquipLvl != equipLvl)
        {
            RefreshEquipLvl();
            // Rebuilds for the new tier with no preset recipe and the base variant, keeping the
            // current job.
            Refresh(CurLifeSkill, 0, false, mCurSelJob, equipLvl);
        }
    }

    void RefreshEquipLvl()
    {
        if (mCurSelRecipeItem && IsEquipRecipe)
        {
            CurEquipLvlLabel.transform.parent.gameObject.SetActive(true);
            CurEquipLvlLabel.text = GetEquipLvlString(mCurSelEquipLvl);
        }
        else
        {
            CurEquipLvlLabel.transform.parent.gameObject.SetActive(false);
        }
    }
    //end FactionSelObj

    void RefreshEnergy()
    {
        // With no recipe the cost is 0, so the label shows current energy in green over 0.
        var recipe = CurSelRecipe;
        int cost = recipe != null ? recipe.cost : 0;
        int curHave = Player.me.GetCurMakePoint();
        if (curHave >= cost)
            EnergyNumLabel.text = string.Format("[00dd00]{0}[-]/{1}", curHave, cost);
        else
            EnergyNumLabel.text = string.Format("[fd0000]{0}[-]/{1}", curHave, cost);
    }

    /// <summary>
    /// Energy changes affect craftable counts in row names and kind tips, so both are refreshed
    /// with the energy label.
    /// </summary>
    void OnRefreshEnergy()
    {
        RefreshEnergy();
        if (mCurSelRecipeItem)
            mCurSelRecipeItem.ParentKindItem.UpdateAllRecipeItemName(mSelHighRecipe);
        RefreshKindItemTips();
    }

    //策划所配置的装备
    int GetEquipLvl(int playerlvl)
    {
        // Below 200 gives tier 1, 200-499 gives level/100 (350 to 3), and 500 and up gives
        // (level-500)/50+5 (600 to 7).
        int equipLvl;
        if (playerlvl < 200)
        {
            equipLvl = 1;
        }
        else if (playerlvl < 500)
        {
            equipLvl = playerlvl / 100;
        }
        else
        {
            equipLvl = ((playerlvl - 500) / 50) + 5;
        }
        return equipLvl;
    }

    string GetJobString(Job job)
    {
        return UIHelper.GetJobDes((int)job);
    }

    string GetEquipLvlString(int equipLvl)
    {
        return string.Format("{0}階", equipLvl);
    }

    /// <summary>
    /// Maps item quality to a round background; qualities not listed leave the background
    /// unchanged.
    /// </summary>
    void ShowRoundBoxQuality(UISprite bg, Item tmpItem)
    {
        switch (tmpItem.info.mPropQuality)
        {
            case PropQuality.Green:
                UIPropItem.setIconBg(bg, RoundBoxQuality.Green);
                break;
            case PropQuality.Blue:
                UIPropItem.setIconBg(bg, RoundBoxQuality.Blue);
                break;
            case PropQuality.Purple:
                UIPropItem.setIconBg(bg, RoundBoxQuality.Purple);
                break;
            // 橙装、神装、毁灭
            case PropQuality.Orange:
            case PropQuality.Orange2:
            case PropQuality.Orange3:
                UIPropItem.setIconBg(bg, RoundBoxQuality.Orange);
                break;
            case PropQuality.Red1:
            case PropQuality.Red2:
            case PropQuality.Red3:
            case PropQuality.Gold1:
            case PropQuality.Gold2:
            case PropQuality.Gold3:
                UIPropItem.setIconBg(bg, RoundBoxQuality.Red);
                break;
        }
    }


    /// <summary>
    /// Walks only as far as both the kind count and the table's child count reach.
    /// </summary>
    void RefreshKindItemTips()
    {
        if (mCurRecipeKindIds != null)
        {
            int kindMaxCount = mCurRecipeKindIds.Count;
            int i = 0;
            int maxChildCount = RecipeTable.transform.childCount;
            while (i < kindMaxCount && i < maxChildCount)
            {
                var kindItem = RecipeTable.transform.GetChild(i++).GetComponent<UIRecipeKindItem>();
                kindItem.SetProduceTips();
            }
        }
    }

    /// <summary>
    /// Deselects the old row, and its kind only when the new row sits in another kind, then selects
    /// and fills details for the new row.
    /// </summary>
    public void OnRecipeItemClick(UIRecipeItem recipeItem)
    {
        if (mCurSelRecipeItem != recipeItem)
        {
            var lastItem = mCurSelRecipeItem;
            mCurSelRecipeItem = recipeItem;
            if (lastItem)
            {
                lastItem.Select(false);
                if (lastItem.ParentKindItem != mCurSelRecipeItem.ParentKindItem)
                {
                    lastItem.ParentKindItem.Select(false);
                }
            }
            mCurSelRecipeItem.ParentKindItem.Select(true);
            mCurSelRecipeItem.Select(true);
            RefreshRecipeInfo();
        }
    }

    /// <summary>
    /// Clicking a kind toggles it open or closed; if a row in another kind is selected, the
    /// selection moves to this kind's first row.
    /// </summary>
    public void OnRecipeKindItemClick(UIRecipeKindItem kindItem)
    {
        //切换选择
        kindItem.Select(!kindItem.IsSelect);
        //取消其他选中字符串
        if (mCurSelRecipeItem)
        {
            var firstItem = kindItem.GetFirstRecipeItem();
            if (mCurSelRecipeItem.ParentKindItem != kindItem && firstItem)
            {
                mCurSelRecipeItem.ParentKindItem.Select(false);
                OnRecipeItemClick(firstItem);
            }
        }
        else
        {
            //选中第一条记录
            if (kindItem.IsSelect)
                OnRecipeItemClick(kindItem.GetFirstRecipeItem());
        }
    }

    /// <summary>
    /// Runs when a kind's open tween ends and scrolls the panel so the selected row is visible.
    /// </summary>
    public void OnRecipeItemGridTweenOver(UIRecipeKindItem kindItem)
    {
        if (mCurSelRecipeItem && mCurSelRecipeItem.ParentKindItem == kindItem && kindItem.IsSelect)
        {
            var panel = RecipeScrollView.GetComponent<UIPanel>();
            //显示2个字符串
            panel.DragTargetToPanel(mCurSelRecipeItem.transform, 13);
        }
    }

    void MakeProduce()
    {
        DoRecipe(false);
    }

    void BatchMakeProduce()
    {
        DoRecipe(true);
    }

    /// <summary>
    /// Checks run in order: bag counts (stops at the first short material and shows where to get
    /// it), energy, the 0.5 s throttle, then equipment state.
    /// </summary>
    void DoRecipe(bool batch)
    {
        if (mCurSelRecipeItem)
        {
            var curRec = CurSelRecipe;
            var stuffs = curRec.stuffList;
            //材料背包数量检查
            for (int i = 0; i < stuffs.Count; ++i)
            {
                var bagCount = ItemManager.instance.GetItemNumInBag(stuffs[i].index);
                //显示缺什么
                if (bagCount < stuffs[i].count)
                {
                    UIManager.Instance.ShowSearchItemTip(stuffs[i].index);
                    return;
                }
            }

            var curEnergyPoint = Player.me.GetCurMakePoint();
            if (curRec.cost > curEnergyPoint)
            {
                //显示不够
                UIManager.Instance.PushScreenTip("精力不足");
                return;
            }

            // Clicks within half a second of the last request are dropped without a message.
            if (Time.realtimeSinceStartup - mProduceTime > 0.5f)
            {
                bool canMake = true;
                //装备的情况
                for (int i = 0; i < stuffs.Count; ++i)
                {
                    // Batch passes -1 so every matching equipment piece in the bag is inspected; a
                    // single craft stops after the required count.
                    canMake = CheckProp(stuffs[i].index, batch ? -1 : stuffs[i].count);
                    if (!canMake)
                    {
                        break;
                    }
                }
                if (canMake)
                {
                    // Sends the request directly instead of opening a confirmation box; the
                    // timestamp is set only after a send.
                    OnMsgCallBack(true, batch);
                    mProduceTime = Time.realtimeSinceStartup;
                }
            }
        }
    }

    /// <summary>
    /// Non-equipment always passes. For equipment it scans every main bag cell for pieces with this
    /// index and refuses if any has stars, a gem in an open slot or a rune.
    /// </summary>
    bool CheckProp(ItemIndex itemIndex, int count = -1)
    {
        Item item = Item.CreateItem(itemIndex);
        if (item.IsEquip)
        {
            var totalCount = 0;
            var hasEnhance = false;
            var hasEmbedGem = false;
            var hasRune = false;
            ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
            for (int y = 0; y < room.maxHeight; y++)
            {
                for (int x = 0; x < room.maxWidth; x++)
                {
                    uint itemId = room.GetCell(x, y);

                    // A zero cell is empty.
                    if (0 < itemId)
                    {
                        Item prop = ItemManager.instance.GetItemByID(itemId);
                        if (prop.index == itemIndex)
                        {
                            ++totalCount;
                            if (!hasEnhance)
                            {
                                hasEnhance = prop.enhance > 0;
                            }
                            if (!hasEmbedGem)
                            {
                                var embedData = prop.gemData;
                                for (int i = 0; i < embedData.Length; ++i)
                                {
                                    if (embedData[i].mGemSlotState == EquipGemSlotState.Open
                                        && embedData[i].mGem != null)
                                    {
                                        hasEmbedGem = true;
                                        break;
                                    }
                                }
                            }
                            if (!hasRune)
                            {
                                hasRune = prop.HasAddedRune;
                            }
                            // With count 2, the scan stops after the first two matching pieces, so
                            // pieces further on are not checked.
                            if (count > 0 && totalCount >= count)
                            {
                                break;
                            }
                            if (hasEnhance && hasEmbedGem && hasRune)
                            {
                                break;
                            }
                        }
                    }
                }
                // The inner break only leaves the x loop, so both stop conditions are tested again
                // here to end the y loop.
                if (count > 0 && totalCount >= count)
                {
                    break;
                }
                if (hasEnhance && hasEmbedGem && hasRune)
                {
                    break;
                }
            }

            // When several flags are set, only one message shows: stars first, then gems, then
            // runes.
            if (hasEnhance || hasEmbedGem || hasRune)
            {
                if (hasEnhance)
                {
                    UIManager.Instance.PushScreenTip("裝備已升星,不能用於合成新裝備");
                }
                else if (hasEmbedGem)
                {
                    UIManager.Instance.PushScreenTip("裝備鑲嵌了寶石,不能用於合成新裝備");
                }
                else
                {
                    UIManager.Instance.PushScreenTip("裝備已附加了符文,不能用於合成新裝備");
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The param must be the bool batch flag.
    /// </summary>
    private void OnMsgCallBack(bool isOk, object param)
    {
        if (isOk)
        {
            bool batch = (bool)param;
            ProtocolFuns.SendDoRecipe(CurSelRecipe.id, batch);
        }
    }
}
