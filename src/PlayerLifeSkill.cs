/*
 * Holds the local player's learned life skills, with level and experience per skill id, and the
 * set of known recipe ids. LifeSkillManager's protocol handlers update this data. Mutators return
 * whether the change applied. The recipe-list getters take their results from LifeSkillManager's
 * static tables, not from mSetRecipes.
 */
using System.Collections.Generic;

public class PlayerLifeSkill
{
    public struct LifeSkillData
    {
        public int skillLevel;
        public int skillExp;
    }

    protected Dictionary<int, LifeSkillData> mDicLifeSkills = new Dictionary<int, LifeSkillData>();
    protected HashSet<int> mSetRecipes = new HashSet<int>();


    #region Player Data Set & Get Function

    public List<int> GetSkillList()
    {
        List<int> result = new List<int>();
        foreach (var pair in this.mDicLifeSkills)
        {
            result.Add(pair.Key);
        }
        return result;
    }

    /// <summary>
    /// On a miss, skillData is zero-initialised and the method returns false.
    /// </summary>
    public bool GetSkillData(int skillId, out LifeSkillData skillData)
    {
        skillData = new LifeSkillData();
        if (!this.mDicLifeSkills.ContainsKey(skillId))
        {
            return false;
        }
        skillData = this.mDicLifeSkills[skillId];
        return true;
    }


    /// <summary>
    /// skillId does not affect the result; it returns every recipe of the kind from the static
    /// tables, learned or not.
    /// </summary>
    public List<int> GetRecipeList(int skillId, int kindId)
    {
        return LifeSkillManager.Instance.GetAllRecipes(kindId);
    }
    /// <summary>
    /// 等级查找菜谱
    /// </summary>
    public List<int> GetLevelRecipeList(int skillId, int kindId, int Level)
    {
        // Kind lists are shared across skills, so belong is checked against skillId again.
        // Example: kind 2 with recipes of belong 1 and belong 3 returns only the belong-1 recipes
        // whose level equals Level.
        List<int> result = new List<int>();
        List<int> AllRecipe = new List<int>();
        AllRecipe = LifeSkillManager.Instance.GetAllRecipes(kindId);
        Recipe recipe;
        foreach (var item in AllRecipe)
        {
            recipe = LifeSkillManager.Instance.GetRecipe(item);
            if (recipe != null && recipe.belong == skillId && recipe.kind == kindId && recipe.level == Level)
            {
                result.Add(item);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns false and keeps the existing entry when the skill is already present.
    /// </summary>
    public bool AddSkill(int skillId, int skillLevel = 1, int skillExp = 0)
    {
        if (this.mDicLifeSkills.ContainsKey(skillId))
        {
            return false;
        }
        this.mDicLifeSkills.Add(skillId, new LifeSkillData()
        {
            skillLevel = skillLevel,
            skillExp = skillExp,
        });
        return true;
    }

    public bool RemoveSkill(int skillId)
    {
        if (this.mDicLifeSkills.ContainsKey(skillId) == false)
        {
            return false;
        }
        this.mDicLifeSkills.Remove(skillId);
        return true;
    }

    public bool RemoveAllSkill()
    {
        this.mDicLifeSkills.Clear();
        return true;
    }

    /// <summary>
    /// LifeSkillData is a struct stored by value, so the entry is removed and re-added with the new
    /// level and the old experience.
    /// </summary>
    public bool SetSkillLevel(int skillId, int level)
    {
        if (this.mDicLifeSkills.ContainsKey(skillId) == false)
        {
            return false;
        }
        int saveExp = this.mDicLifeSkills[skillId].skillExp;
        if (this.RemoveSkill(skillId))
        {
            this.mDicLifeSkills.Add(skillId, new LifeSkillData()
            {
                skillLevel = level,
                skillExp = saveExp
            });
        }
        return true;
    }

    /// <summary>
    /// Replaces the entry the same way as SetSkillLevel, keeping the stored level.
    /// </summary>
    public bool SetSkillExp(int skillId, int exp)
    {
        if (this.mDicLifeSkills.ContainsKey(skillId) == false)
        {
            return false;
        }
        int saveLevel = this.mDicLifeSkills[skillId].skillLevel;
        if (this.RemoveSkill(skillId))
        {
            this.mDicLifeSkills.Add(skillId, new LifeSkillData()
            {
                skillLevel = saveLevel,
                skillExp = exp
            });
        }
        return true;
    }

    /// <summary>
    /// Returns true even when the id was already in the set.
    /// </summary>
    public bool AddRecipe(int recipeId)
    {
        this.mSetRecipes.Add(recipeId);
        return true;
    }

    public bool RemoveRecipe(int recipeId)
    {
        if (this.mSetRecipes.Contains(recipeId) == false)
        {
            return false;
        }
        this.mSetRecipes.Remove(recipeId);
        return true;
    }

    public bool RemoveAllRecipe()
    {
        this.mSetRecipes.Clear();
        return true;
    }

    #endregion
}
