/*
 * Builds a life-skill window with one tab per skill kind, shows recipe details for the chosen tab
 * and keeps red-dot tips on tabs that have a producible recipe. Awake builds the tabs; OpenWindow
 * subscribes to item and tip messages, hooks RefreshEvent and CheckEvent into the base window,
 * refreshes the tips and then opens either a restored tracked state or a default tab. The open
 * data in mUIData is read once by the first RefreshEvent and then dropped. When tips close the
 * window, the shown recipe is pushed under this window's key, and Track pops it on the next open.
 * CloseWindow removes the same listeners OpenWindow added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILifeSkill : UIBase
{
    #region Member
    public UIBaseWindow mBaseWindow;
    public GameObject   mUITemp;
    public UILifeSkillInfo LifeSkillInfo;

    /// <summary>
    /// Static, so one instance is shared by every window and outlives any single opening.
    /// </summary>
    public static LifeSkillRecord lifeSkRecord = new LifeSkillRecord();

    public static LifeSkillTrack lifeSkRecordTrack = new LifeSkillTrack();

    // Open data of this window: what it was opened with, or what a tracked tips popup restored.
    private UIData mUIData;
    #endregion

    #region Monobehaviour

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Reads what OnNotifyUIClosedByTrack pushed: element 0 is the recipe id and element 1 the
    /// high-recipe flag, in that order. Returns true only when such data was found, so OpenWindow
    /// skips its default tab choice.
    /// </summary>
    private bool Track()
    {
        object[] param = UIManager.Instance.PopUITrackCustomData("UILifeSkill");
        if (param != null && param.Length > 0)
        {
            int recipeId = (int) param[0];
            var d = new UILifeSkillData(recipeId, (bool) param[1]);
            mUIData = d;
            mBaseWindow.Init(d.mWhichOpen);
            return true;
        }

        return false;
    }

    #endregion

    #region Inherit

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        mUIData = info.mUIData;

        // Each subscription here has a matching removal in CloseWindow with the same handler.
        Messenger<string>.AddListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", OnSyncItemCount);
        Messenger<uint>.AddListener("RemoveItem", OnRemoveItem);
        Messenger.AddListener("Key_PlayerMkpChange", RefreshTabTips);

        mBaseWindow.RefreshEvent = RefreshEvent;
        mBaseWindow.CheckEvent = CheckEvent;

        RefreshTabTips();

        // Track runs after the listeners and tab tips are set, and a restored state wins over the
        // opening data.
        if (!Track())
        {
            var data = info.mUIData as UILifeSkillData;
            // Players above level 250 default to the Special tab and others to Formal: level 251
            // picks Special and level 250 picks Formal. Opening data, when present, overrides
            // this.
            var open = Player.me.GetLevel() > 250? eFunctionType.eFT_LifeSkill_Special: eFunctionType.eFT_LifeSkill_Formal;
            if (data != null)
            {
                open = data.mWhichOpen;
            }

            mBaseWindow.Init(open);
        }
    }

    /// <summary>
    /// Maps the tab to a skill id, Special to 1 and Formal to 4. These are the same keys
    /// RefreshTabTips uses for the tab tips.
    /// </summary>
    protected void RefreshEvent(eFunctionType open)
    {
        var skillList = LifeSkillManager.Instance.GetAllLifeSkill();
        int recipeId = 0;
        bool selHighRecipe = false;
        if (mUIData != null)
        {
            var d = mUIData as UILifeSkillData;
            recipeId = d.RecipeId;
            selHighRecipe = d.SelHighRecipe;
        }
        for (var i = 0; i < skillList.Count; i++)
        {
            if (open == eFunctionType.eFT_LifeSkill_Special && skillList[i].id == 1)
            {
                LifeSkillInfo.Refresh(skillList[i], recipeId, selHighRecipe);
                break;
            }
            if (open == eFunctionType.eFT_LifeSkill_Formal && skillList[i].id == 4)
            {
                LifeSkillInfo.Refresh(skillList[i], recipeId, selHighRecipe);
                break;
            }
        }
        // Clearing here makes later tab switches open with no preselected recipe, so recipe 0 and
        // no high recipe.
        mUIData = null;
    }

    protected bool CheckEvent(eFunctionType open)
    {
        // Tab switching is never blocked.
        return true;
    }

    #endregion

    #region FuncAPI

    protected void Init()
    {
        // Cleared first so a second call does not add the tabs twice.
        mBaseWindow.mTypeInfos.Clear();
        var skillKindList = Player.me.GetLifeSkill().GetSkillList();
        for (var i = 0; i < skillKindList.Count; i++)
        {
            UIBaseWindowInfo info = new UIBaseWindowInfo();
            // Tab types run on consecutively from Special: kind 0 gets Special, kind 1 gets
            // Special + 1, and so on.
            info.mType = (eFunctionType)((int)eFunctionType.eFT_LifeSkill_Special + i);
            info.mTargetUI = mUITemp;
            mBaseWindow.mTypeInfos.Add(info);
        }
        mBaseWindow.SetTypeBtns();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        Messenger<string>.RemoveListener("Key_Msg_NotifyUIClosedByTips", OnNotifyUIClosedByTrack);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", OnSyncItemCount);
        Messenger<uint>.RemoveListener("RemoveItem", OnRemoveItem);
        Messenger.RemoveListener("Key_PlayerMkpChange", RefreshTabTips);
    }

    private void OnAddItem(uint id, byte way)
    {
        var item = ItemManager.instance.GetItemByID(id);

        // Only items that have produce recipes can change a tip, so other items are ignored.
        if (item.info.ProduceRecipes != null)
        {
            RefreshTabTips();
        }
    }

    private void OnSyncItemCount(uint id, ushort num)
    {
        // A count change is handled like an added item, with way 0.
        OnAddItem(id, 0);
    }

    private void OnRemoveItem(uint id)
    {
        RefreshTabTips();
    }

    private void RefreshTabTips()
    {
        // The production checks below run between CachePropsCount and ClearCachePropsCount.
        LifeSkillManager.Instance.CachePropsCount();
        var recipeInBag = LifeSkillManager.Instance.GetAllRecipeInBag((Job)Player.me.GetFactionId());
        if (OpenSystemManager.Instance.IsOpened(eFunctionType.eFT_LifeSkill_Special))
        {
            // Rebuilt from empty so levels that can no longer produce lose their tip.
            mEquipLvlTips.Clear();
            List<Recipe> recipeList = null;
            if (recipeInBag.TryGetValue(1, out recipeList))
            {
                for (int i = 0; i < recipeList.Count; i++)
                {
                    Recipe recipe = recipeList[i];
                    // Once a level is marked, its later recipes are not checked again.
                    if (!mEquipLvlTips.ContainsKey(recipe.level))
                    {
                        bool bHasRedPoint = LifeSkillManager.Instance.CanProduceRecipe(recipe);
                        if (bHasRedPoint)
                        {
                            mEquipLvlTips[recipe.level] = bHasRedPoint;
                        }
                    }
                }
            }
            mBaseWindow.SetFuncTipsState(eFunctionType.eFT_LifeSkill_Special, mEquipLvlTips.Count > 0);
        }
        if (OpenSystemManager.Instance.IsOpened(eFunctionType.eFT_LifeSkill_Formal))
        {
            List<Recipe> recipeList = null;
            bool bHasRedPoint = false;
            if (recipeInBag.TryGetValue(4, out recipeList))
            {
                for (int i = 0; i < recipeList.Count; i++)
                {
                    Recipe recipe = recipeList[i];
                    // Formal has a single dot, so the loop stops at the first producible recipe.
                    bHasRedPoint = LifeSkillManager.Instance.CanProduceRecipe(recipe);
                    if (bHasRedPoint)
                    {
                        break;
                    }
                }
            }
            mBaseWindow.SetFuncTipsState(eFunctionType.eFT_LifeSkill_Formal, bHasRedPoint);
        }
        LifeSkillManager.Instance.ClearCachePropsCount();
    }

    public bool HasEquipLvlTips(int equipLvl)
    {
        // A negative level asks whether any level has a tip at all.
        if (equipLvl < 0)
        {
            return mEquipLvlTips.Count > 0;
        }
        bool bRet = false;
        // An unrecorded level leaves bRet at its default, false.
        mEquipLvlTips.TryGetValue(equipLvl, out bRet);
        return bRet;
    }

    public int HasEquipLvlTipsCount()
    {
        return mEquipLvlTips.Count;
    }
    #endregion

    #region CustomData

    private void OnNotifyUIClosedByTrack(string s)
    {
        // Stores the shown recipe and its high flag in the order that Track reads them back.
        UIManager.Instance.PushUITrackData("UILifeSkill", s, new object[] { LifeSkillInfo.DisplayRecipeId, LifeSkillInfo.UseHighRecipe });
    }

    #endregion

    //红点记录
    private Dictionary<int, bool> mEquipLvlTips = new Dictionary<int, bool>();
}
public class UILifeSkillData : UIData
{
    public int RecipeId { get; private set; }
    public bool SelHighRecipe { get; private set; }
    public eFunctionType mWhichOpen = eFunctionType.eFT_LifeSkill_Formal;
    public UILifeSkillData(eFunctionType open)
    {
        mWhichOpen = open;
        RecipeId = 0;
        SelHighRecipe = false;
    }
    /// <summary>
    /// Chooses the tab from the recipe. A recipe that belongs to 1 is kept only if Special is
    /// opened, and then the tab becomes Special. Any other known recipe is kept and the tab stays
    /// Formal. For example, a belong-1 recipe while Special is closed gives RecipeId 0 and the
    /// Formal tab, as an unknown id does.
    /// </summary>
    public UILifeSkillData(int recipeId, bool selHighRecipe)
    {
        RecipeId = 0;
        Recipe recipe = LifeSkillManager.Instance.GetRecipe(recipeId);
        if (recipe != null)
        {
            if (recipe.belong == 1)
            {
                if (OpenSystemManager.Instance.IsOpened(eFunctionType.eFT_LifeSkill_Special))
                {
                    mWhichOpen = eFunctionType.eFT_LifeSkill_Special;
                    RecipeId = recipeId;
                }
            }
            else
            {
                RecipeId = recipeId;
            }
            // The high-recipe choice only counts when a recipe was kept. Otherwise it stays false.
            if (RecipeId > 0)
            {
                if (selHighRecipe)
                {
                    SelHighRecipe = true;
                }
                else
                {
                    SelHighRecipe = false;
                }
            }
        }
    }
}
public class LifeSkillRecord
{
    /// <summary>
    /// Plain shared state with no logic; its fields are read and written by code outside this
    /// class.
    /// </summary>
    public bool IsLifeSkillRecord = false;
    public bool IsStall = false;
    public Job Openjob;
    public int OpenSkillLv;
    public int Opentype;
    public ItemIndex Idx;
}
public class LifeSkillTrack
{
    /// <summary>
    /// Tracking counterpart of LifeSkillRecord, holding only fields.
    /// </summary>
    public bool IsTrack = false;
    public bool IsFormula = false;
    public Job OpenjobTrack;
    public int OpenSkillLvTrack;
    public int OpentypeTrack;
}
