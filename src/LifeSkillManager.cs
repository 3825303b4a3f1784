/*
 * Loads life-skill, recipe, recipe-kind, notice and energy tables from tab-separated text assets
 * into dictionaries. It builds lookup indexes from skill to recipe kinds, from kind to recipe ids,
 * and from product item to recipe id. StartLoad must run before any lookup; loading recipes also
 * attaches each recipe to its materials' ProduceRecipes lists and registers UITips tracking data.
 * ProtocolProcess routes server packets by protocol number to handlers that update the local
 * player's PlayerLifeSkill or broadcast a production result. The UI methods scan the main bag for
 * items that feed recipes, optionally reading counts from a snapshot taken by CachePropsCount.
 */
using Networking;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LifeSkillManager
{
    /// <summary>
    /// Member order sets the numeric codes that ProtocolProcess compares with the packet header's
    /// wProtocol: ADDSKILL is 0 and PRODUCTRESULT is 6. Reordering or inserting members changes
    /// which handler a packet reaches.
    /// </summary>
    public enum LifeSkillProtocol
    {
        emLIFESKILL_S2C_ADDSKILL,
        emLIFESKILL_S2C_DELSKILL,
        emLIFESKILL_S2C_SETSKILLLEVEL,
        emLIFESKILL_S2C_SETSKILLEXP,
        emLIFESKILL_S2C_ADDRECIPE,
        emLIFESKILL_S2C_DELRECIPE,
        emLIFESKILL_S2C_PRODUCTRESULT,
    }

    public enum SgLv
    {
        Lv1,
        Lv10,
        Lv20,
        Lv30,
        Lv40,
        Lv50,
        Lv60,
        Lv70,
        Lv80,
        Lv90,
    }

    /// <summary>
    /// Snapshot of main-bag item counts keyed by item index. While it is non-null,
    /// CanProduceRecipe(Recipe) reads counts from it instead of querying ItemManager. It is null
    /// until CachePropsCount runs and becomes null again after ClearCachePropsCount.
    /// </summary>
    private Dictionary<ItemIndex, int> mCachedPropsCount;

    #region Singleton Define
    /// <summary>
    /// Created on the first read of Instance and kept for the rest of the run.
    /// </summary>
    protected static LifeSkillManager mInstance = null;
    public static LifeSkillManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new LifeSkillManager();
            }
            return mInstance;
        }
    }
    #endregion


    /// <summary>
    /// Static skill definitions keyed by the ID column of the skills_compose table.
    /// </summary>
    protected Dictionary<int, LifeSkill> mDicLifeSkills = new Dictionary<int, LifeSkill>();
    protected Dictionary<int, Recipe> mDicRecipes = new Dictionary<int, Recipe>();
    /// <summary>
    /// Energy and notice entries are keyed by zero-based data-row position, not by any ID column.
    /// </summary>
    protected Dictionary<int, Energy> EnergyInfoDic = new Dictionary<int, Energy>();
    protected Dictionary<int, NoticeInfo> NoticeInfoDic = new Dictionary<int, NoticeInfo>();
    protected Dictionary<int, sLevelInfo> mLevelLv = new Dictionary<int, sLevelInfo>();
    protected Dictionary<int, sKindDescInfo> mKind2Desc = new Dictionary<int, sKindDescInfo>();

    /// <summary>
    /// Maps a recipe's belong (skill id) to the set of kinds used by that skill's recipes. The bool
    /// value is always true, so the inner dictionary works only as a set.
    /// </summary>
    protected Dictionary<int, Dictionary<int, bool>> mBelong2Kinds = new Dictionary<int, Dictionary<int, bool>>();
    /// <summary>
    /// Maps a kind id to recipe ids in file order. The key is the kind alone, so recipes of
    /// different skills that share a kind id land in one list.
    /// </summary>
    protected Dictionary<int, List<int>> mKind2Recipes = new Dictionary<int, List<int>>();

    /// <summary>
    /// Filled lazily by GetRecipeId; it caches only lookups that found a recipe.
    /// </summary>
    protected Dictionary<ItemIndex, int> mProduct2RecipeIdCache = new Dictionary<ItemIndex, int>();
    public class sKindDescInfo
    {
        public string name;
        public List<Job> jobs = new List<Job>();
    }

    public class sLevelInfo
    {
        public int mId;
        public string name;
        public string level;
        public List<SgLv> sglvs = new List<SgLv>();
    }

    public class ShowLvInfo
    {
        public int mId;
        public string name;
        public string level;
    }
    #region Public Function

    public class Energy
    {
        public int Id;
        public string Name;
        public string EnergyGdpl;
        public ItemIndex Gdpl;
    }

    public class NoticeInfo
    {
        public int ID;
        public int Lv;
        public string Word;
    }

    /// <summary>
    /// Each table is optional, and a missing key skips that table without error. The whole asset
    /// dictionary goes to LoadAllSkill because each skill looks up its own experience table by
    /// name. Every loader uses Dictionary.Add, so a second call with the same data throws on
    /// duplicate keys.
    /// </summary>
    public void StartLoad(Dictionary<string, TextAsset> dicData)
    {
        TextAsset textAsset = null;

        if (dicData.TryGetValue("skills_compose", out textAsset))
        {
            LoadAllSkill(textAsset.bytes, dicData);
        }
        if (dicData.TryGetValue("recipe", out textAsset))
        {
            this.LoadAllRecipe(textAsset.bytes);
        }

        if (dicData.TryGetValue("recipekinddesc", out textAsset))
        {
            this.LoadRecipeKindDesc(textAsset.bytes);
        }
        if (dicData.TryGetValue("notice", out textAsset))
        {
            this.LoadNotice(textAsset.bytes);
        }
        if (dicData.TryGetValue("Energy", out textAsset))
        {
            this.LoadEnergy(textAsset.bytes);
        }
    }


    /// <summary>
    /// Data rows start at row 2. Keys run from 0 upward in row order.
    /// </summary>
    protected void LoadEnergy(byte[] tabData)
    {
        var tab = new TabFileEx(tabData);
        tab.GetHeight();
        for (int row = 2; row <= tab.rows; row++)
        {
            Energy info = new Energy();
            info.Id = tab.GetInteger(row, "ID", 0);
            info.Name = tab.GetString(row, "NAME", "");
            info.EnergyGdpl = tab.GetString(row, "GDPL", "");
            // GDPL is four comma-separated integers: "1,2,3,4" gives genre 1, detail type 2,
            // particular 3 and level 4. Fewer than four parts throws IndexOutOfRangeException, and
            // a non-numeric part throws FormatException.
            string[] gdpls = info.EnergyGdpl.Split(',');
            ItemIndex GDPL = new ItemIndex();
            GDPL.nGenre = int.Parse(gdpls[0]);
            GDPL.nDetailType = int.Parse(gdpls[1]);
            GDPL.nParticular = int.Parse(gdpls[2]);
            GDPL.nLevel = int.Parse(gdpls[3]);
            info.Gdpl = GDPL;
            this.EnergyInfoDic.Add(row - 2, info);
        }
    }

    /// <summary>
    /// Data rows start at row 3 here, one row later than the other tables. Several rows may share a
    /// BelongID because entries are keyed by position.
    /// </summary>
    protected void LoadNotice(byte[] tabData)
    {
        var tab = new TabFileEx(tabData);
        tab.GetHeight();
        for (int row = 3; row <= tab.rows; row++)
        {
            NoticeInfo info = new NoticeInfo();

            info.ID = tab.GetInteger(row, "BelongID", 0);
            info.Lv = tab.GetInteger(row, "Level", 0);
            info.Word = tab.GetString(row, "Words", "");
            this.NoticeInfoDic.Add(row - 3, info);
        }
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so changes made by a caller affect every
    /// later reader.
    /// </summary>
    public Dictionary<int, Energy> GetEnergy()
    {
        if (this.EnergyInfoDic != null)
        {
            return this.EnergyInfoDic;
        }
        return null;
    }

    public Dictionary<int, NoticeInfo> GetNotice()
    {
        if (this.NoticeInfoDic != null)
        {
            return this.NoticeInfoDic;
        }
        return null;
    }


    /// <summary>
    /// A duplicate KindId throws from mKind2Desc.Add.
    /// </summary>
    protected void LoadRecipeKindDesc(byte[] tabData)
    {
        var tab = new TabFileEx(tabData);
        int count = tab.GetHeight();
        for (int row = 2; row <= count; ++row)
        {
            int kindid = tab.GetInteger(row, "KindId", 0);

            sKindDescInfo info = new sKindDescInfo();
            info.name = tab.GetString(row, "Name", "");
            // The Job cell holds pipe-separated integers, each cast to Job: "1|3" yields the jobs
            // (Job)1 and (Job)3.
            string[] jobslit = tab.GetString(row, "Job", "0").Split('|');
            foreach (string job in jobslit)
            {
                info.jobs.Add((Job)int.Parse(job));
            }

            mKind2Desc.Add(kindid, info);
        }
    }
    /// <summary>
    /// Returns null for a kind that no row defined.
    /// </summary>
    public sKindDescInfo GetKind2Desc(int kind)
    {
        if (mKind2Desc.ContainsKey(kind))
        {
            return mKind2Desc[kind];
        }
        return null;
    }

    /// <summary>
    /// Builds the asset key from the skill's LevelExp path by taking the part after the last
    /// backslash and removing ".txt": "a\b\exp1.txt" becomes "exp1". The skill must already be in
    /// mDicLifeSkills, otherwise the indexer throws. If no asset matches, the skill loads no
    /// experience data and no error is raised.
    /// </summary>
    protected void LoadSkillExp(int skillId, Dictionary<string, TextAsset> dataDic)
    {
        LifeSkill skill = mDicLifeSkills[skillId];
        string[] str = skill.expFile.Split('\\');
        string str2 = str[str.Length - 1].Replace(".txt", "");

        TextAsset textAsset = null;
        if (dataDic.TryGetValue(str2, out textAsset))
        {
            TabFileEx tab = new TabFileEx(textAsset.bytes);
            skill.LoadSkillExp(tab);
        }
    }

    protected void LoadAllSkill(byte[] tabData, Dictionary<string, TextAsset> dataDic)
    {
        var tab = new TabFileEx(tabData);
        int height = tab.GetHeight();
        for (int row = 2; row <= height; ++row)
        {
            int id = tab.GetInteger(row, "ID", 0);
            LifeSkill skill = new LifeSkill();

            skill.id = id;
            skill.name = tab.GetString(row, "Name", "");
            skill.desc = tab.GetString(row, "Desc", "");
            skill.spriteName = tab.GetString(row, "Icon", "");
            skill.gene = tab.GetInteger(row, "Gene", 0);
            skill.belong = tab.GetInteger(row, "Belong", 0);
            skill.maxLevel = tab.GetInteger(row, "MaxLevel", 0);
            skill.expFile = tab.GetString(row, "LevelExp", "");

            // Must come before LoadSkillExp, which reads the skill back from this dictionary; a
            // duplicate ID throws here.
            this.mDicLifeSkills.Add(id, skill);
            LoadSkillExp(id, dataDic);
        }

    }


    /// <summary>
    /// Returns a new list in the dictionary's enumeration order.
    /// </summary>
    public List<LifeSkill> GetAllLifeSkill()
    {
        List<LifeSkill> result = new List<LifeSkill>();
        foreach (var pair in this.mDicLifeSkills)
        {
            result.Add(pair.Value);
        }
        return result;
    }


    public LifeSkill GetLifeSkill(int skillId)
    {
        if (this.mDicLifeSkills.ContainsKey(skillId))
        {
            return this.mDicLifeSkills[skillId];
        }
        return null;
    }


    /// <summary>
    /// Data rows start at row 2; the Level column feeds both skillLevel and level, so the two are
    /// always equal.
    /// </summary>
    protected void LoadAllRecipe(byte[] tabData)
    {
        TabFileEx tab = new TabFileEx(tabData);

        int height = tab.GetHeight();
        for (int row = 2; row <= height; ++row)
        {
            int id = tab.GetInteger(row, "ID", 0);

            Recipe newRecipe = new Recipe();

            newRecipe.id = id;
            newRecipe.name = tab.GetString(row, "Name", "");
            newRecipe.kind = tab.GetInteger(row, "Kind", 0);
            newRecipe.belong = tab.GetInteger(row, "Belong", 0);
            newRecipe.skillLevel = tab.GetInteger(row, "Level", 0);
            newRecipe.cost = tab.GetInteger(row, "Cost", 0);
            newRecipe.vigourCost = tab.GetInteger(row, "VigourCost", 0);
            newRecipe.faction = tab.GetInteger(row, "Faction", 0);
            newRecipe.expGain = tab.GetInteger(row, "ExpGain", 0);
            newRecipe.makeTime = tab.GetInteger(row, "MakeTime", 0);
            newRecipe.level = tab.GetInteger(row, "Level", 0);

            // Reads up to 12 product slots named Produce1Genre to Produce12Rate. A slot with a
            // zero or missing genre, detail type, particular or level is skipped, so productList
            // keeps only filled slots, in slot order.
            for (int i = 0; i < 12; ++i)
            {
                string genreKey = string.Format("Produce{0}Genre", i + 1);
                string detailTypeKey = string.Format("Produce{0}Detail", i + 1);
                string particularKey = string.Format("Produce{0}Parti", i + 1);
                string levelKey = string.Format("Produce{0}Level", i + 1);
                string luckKey = string.Format("Produce{0}Luck", i + 1);
                string seriesKey = string.Format("Produce{0}Series", i + 1);
                string bindKey = string.Format("Produce{0}Bind", i + 1);
                string rateKey = string.Format("Produce{0}Rate", i + 1);
                int genre = tab.GetInteger(row, genreKey, 0);
                int detailType = tab.GetInteger(row, detailTypeKey, 0);
                int particular = tab.GetInteger(row, particularKey, 0);
                int level = tab.GetInteger(row, levelKey, 0);
                if (genre == 0 || detailType == 0 || particular == 0 || level == 0)
                {
                    continue;
                }
                Recipe.Product product;
                product.index = new ItemIndex()
                {
                    nGenre = genre,
                    nDetailType = detailType,
                    nParticular = particular,
                    nLevel = level,
                };
                product.luck = tab.GetInteger(row, luckKey, 0);
                product.series = tab.GetInteger(row, seriesKey, 0);
                product.bind = tab.GetInteger(row, bindKey, 0);
                product.rate = tab.GetInteger(row, rateKey, 0);

                newRecipe.productList.Add(product);

                // Each product registers its recipe's belong under the item's string id, once per
                // recipe that produces it.
                UITips.TrackRecipeData data = new UITips.TrackRecipeData(newRecipe.belong);

                string strID = UITips.GDPLToStringID(product.index.nGenre, product.index.nDetailType, product.index.nParticular, product.index.nLevel);

                UITips.AddTrackRecipeDataData(strID, data);
            }

            // Reads up to 5 material slots with the same skip rule as the products.
            for (int j = 0; j < 5; ++j)
            {
                string genreKey = string.Format("Stuff{0}Genre", j + 1);
                string detailTypeKey = string.Format("Stuff{0}Detail", j + 1);
                string particularKey = string.Format("Stuff{0}Parti", j + 1);
                string levelKey = string.Format("Stuff{0}Level", j + 1);
                string seriesKey = string.Format("Stuff{0}Series", j + 1);
                string bindKey = string.Format("Stuff{0}Bind", j + 1);
                string numKey = string.Format("Stuff{0}Num", j + 1);
                int genre = tab.GetInteger(row, genreKey, 0);
                int detailType = tab.GetInteger(row, detailTypeKey, 0);
                int particular = tab.GetInteger(row, particularKey, 0);
                int level = tab.GetInteger(row, levelKey, 0);
                if (genre == 0 || detailType == 0 || particular == 0 || level == 0)
                {
                    continue;
                }

                Recipe.Stuff stuff;
                stuff.index = new ItemIndex()
                {
                    nGenre = genre,
                    nDetailType = detailType,
                    nParticular = particular,
                    nLevel = level,
                };
                stuff.series = tab.GetInteger(row, seriesKey, 0);
                stuff.bind = tab.GetInteger(row, bindKey, 0);
                stuff.count = tab.GetInteger(row, numKey, 0);

                newRecipe.stuffList.Add(stuff);

                // Links the recipe to the material's item settings; GetAllRecipeInBag and
                // CanProduceRecipe(Item) walk these links. The list is created on first use. A
                // material without an ItemSetting entry gets no link, and a recipe using one item
                // in two slots is appended twice.
                ItemSetting.BASICPROP_BASEDATA info = ItemSetting.Get<ItemSetting.BASICPROP_BASEDATA>(stuff.index);
                if (info != null)
                {
                    if (info.ProduceRecipes == null)
                    {
                        info.ProduceRecipes = new LinkedList<Recipe>();
                    }
                    info.ProduceRecipes.AddLast(newRecipe);
                }
            }
            newRecipe.jobLimit = (Job)tab.GetInteger(row, "Job", 0);
            // Defaults to -1 when the HighLevelTarget column is missing; GiveRedTip below is true
            // only for a positive RedTip value.
            newRecipe.highID = tab.GetInteger(row, "HighLevelTarget", -1);
            newRecipe.GiveRedTip = tab.GetInteger(row, "RedTip", 0) > 0;

            // A duplicate recipe ID throws here, before the indexes below are touched.
            this.mDicRecipes.Add(id, newRecipe);

            if (!mBelong2Kinds.ContainsKey(newRecipe.belong))
            {
                mBelong2Kinds[newRecipe.belong] = new Dictionary<int, bool>();
            }

            if (!mBelong2Kinds[newRecipe.belong].ContainsKey(newRecipe.kind))
            {
                mBelong2Kinds[newRecipe.belong].Add(newRecipe.kind, true);
            }

            if (!mKind2Recipes.ContainsKey(newRecipe.kind))
            {
                mKind2Recipes[newRecipe.kind] = new List<int>();
            }
            mKind2Recipes[newRecipe.kind].Add(newRecipe.id);
        }
    }

    public Recipe GetRecipe(int recipeId)
    {
        if (this.mDicRecipes.ContainsKey(recipeId))
        {
            return this.mDicRecipes[recipeId];
        }
        return null;
    }

    /// <summary>
    /// Returns an empty list for an unknown skill.
    /// </summary>
    public List<int> GetAllKind(int skillId)
    {
        List<int> result = new List<int>();
        if (mBelong2Kinds.ContainsKey(skillId))
        {
            Dictionary<int, bool> kinds = mBelong2Kinds[skillId];
            foreach (var pair in kinds)
            {
                result.Add(pair.Key);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns a copy, so callers may change the list without altering the index.
    /// </summary>
    public List<int> GetAllRecipes(int kindId)
    {
        List<int> result = new List<int>();
        if (mKind2Recipes.ContainsKey(kindId))
        {
            var Recipe = mKind2Recipes[kindId];
            foreach (var item in Recipe)
            {
                result.Add(item);
            }
        }
        return result;
    }

    /// <summary>
    /// Checks the cache first, then scans every recipe's product list and takes the first recipe in
    /// dictionary enumeration order that produces the item. Returns 0 when no recipe matches.
    /// Misses are not cached, so each repeated miss rescans every recipe. The outer break relies on
    /// recipe IDs being positive.
    /// </summary>
    public int GetRecipeId(ItemIndex productIndex)
    {
        int result = 0;
        if (mProduct2RecipeIdCache.TryGetValue(productIndex, out result))
        {
            return result;
        }
        
        Dictionary<int, Recipe>.Enumerator e = mDicRecipes.GetEnumerator();
        while (e.MoveNext())
        {
            var lst = e.Current.Value.productList;
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].index == productIndex)
                {
                    result = e.Current.Key;
                    mProduct2RecipeIdCache[productIndex] = result;
                    break;
                }
            }

            if (result > 0)
            {
                break;
            }
        }
        return result;
    }

    #endregion

    #region Protocol Function

    /// <summary>
    /// Parses only the common header to read the protocol number. The handler then reparses the
    /// full message from the same packet and offset. Numbers outside the enum match no case and are
    /// ignored.
    /// </summary>
    public void ProtocolProcess(byte[] packet, int startIndex)
    {
        LIFESKILL_PROTOCOL_BASE head = Protocol.Parse<LIFESKILL_PROTOCOL_BASE>(packet, startIndex);
        LifeSkillManager.LifeSkillProtocol protocol = (LifeSkillManager.LifeSkillProtocol)head.wProtocol;
        switch (protocol)
        {
            case LifeSkillProtocol.emLIFESKILL_S2C_ADDSKILL:
                this.ProcessS2CAddSkill(packet, startIndex);
                break;
            case LifeSkillProtocol.emLIFESKILL_S2C_DELSKILL:
                this.ProcessS2CDelSkill(packet, startIndex);
                break;
            case LifeSkillProtocol.emLIFESKILL_S2C_SETSKILLLEVEL:
                this.ProcessS2CSetSkillLevel(packet, startIndex);
                break;
            case LifeSkillProtocol.emLIFESKILL_S2C_SETSKILLEXP:
                this.ProcessS2CSetSkillExp(packet, startIndex);
                break;
            case LifeSkillProtocol.emLIFESKILL_S2C_ADDRECIPE:
                this.ProcessS2CAddRecipe(packet, startIndex);
                break;
            case LifeSkillProtocol.emLIFESKILL_S2C_DELRECIPE:
                this.ProcesS2CDelRecipe(packet, startIndex);
                break;
            case LifeSkillProtocol.emLIFESKILL_S2C_PRODUCTRESULT:
                this.ProcessProduceResult(packet, startIndex);
                break;
        }
    }

    /// <summary>
    /// Each handler acts on Player.me's PlayerLifeSkill. PlayerLifeSkill.AddSkill ignores a skill
    /// id it already holds, so a repeated ADDSKILL does not refresh that skill's level or
    /// experience.
    /// </summary>
    protected void ProcessS2CAddSkill(byte[] packet, int startIndex)
    {
        LIFESKILL_ADDSKILL protocol = Protocol.Parse<LIFESKILL_ADDSKILL>(packet, startIndex);
        PlayerLifeSkill playerSkill = Player.me.GetLifeSkill();
        playerSkill.AddSkill(protocol.skillId, protocol.skillLevel, protocol.skillExp);
    }

    protected void ProcessS2CDelSkill(byte[] packet, int startIndex)
    {
        LIFESKILL_DELSKILL protocol = Protocol.Parse<LIFESKILL_DELSKILL>(packet, startIndex);
        PlayerLifeSkill playerSkill = Player.me.GetLifeSkill();
        playerSkill.RemoveSkill(protocol.skillId);
    }

    protected void ProcessS2CSetSkillLevel(byte[] packet, int startIndex)
    {
        LIFESKILL_SETSKILLLEVEL protocol = Protocol.Parse<LIFESKILL_SETSKILLLEVEL>(packet, startIndex);
        PlayerLifeSkill playerSkill = Player.me.GetLifeSkill();
        playerSkill.SetSkillLevel(protocol.skillId, protocol.level);
    }

    protected void ProcessS2CSetSkillExp(byte[] packet, int startIndex)
    {
        LIFESKILL_SETSKILLEXP protocol = Protocol.Parse<LIFESKILL_SETSKILLEXP>(packet, startIndex);
        PlayerLifeSkill playerSkill = Player.me.GetLifeSkill();
        playerSkill.SetSkillExp(protocol.skillId, protocol.exp);
    }

    protected void ProcessS2CAddRecipe(byte[] packet, int startIndex)
    {
        LIFESKILL_ADDRECIPE protocol = Protocol.Parse<LIFESKILL_ADDRECIPE>(packet, startIndex);
        PlayerLifeSkill playerSkill = Player.me.GetLifeSkill();
        playerSkill.AddRecipe(protocol.recipeId);
    }

    protected void ProcesS2CDelRecipe(byte[] packet, int startIndex)
    {
        LIFESKILL_DELRECIPE protocol = Protocol.Parse<LIFESKILL_DELRECIPE>(packet, startIndex);
        PlayerLifeSkill playerSkill = Player.me.GetLifeSkill();
        playerSkill.RemoveRecipe(protocol.recipeId);
    }

    /// <summary>
    /// Changes no local state; it only broadcasts the recipe id and the server's result code on the
    /// "Key_ProduceResult" message.
    /// </summary>
    protected void ProcessProduceResult(byte[] packet, int startIndex)
    {
        LIFESKILL_PRODUCE_RESULT protocol = Protocol.Parse<LIFESKILL_PRODUCE_RESULT>(packet, startIndex);
        Messenger<int, int>.Broadcast("Key_ProduceResult", protocol.recipeId, protocol.ret);
    }

    #endregion

    #region UI Function

    /// <summary>
    /// Visits every cell of the main-bag grid row by row and follows each occupied cell's item to
    /// the recipes it is a material for. Results are grouped by recipe belong. The Contains check
    /// keeps each recipe once, even when several bag items or duplicate links reach it.
    /// </summary>
    public Dictionary<int, List<Recipe>> GetAllRecipeInBag(Job job = Job.J_Unknown)
    {
        Dictionary<int, List<Recipe>> result = new Dictionary<int,List<Recipe>>();

        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);

        for (int i = 0; i < room.maxHeight; ++i)
        {
            for (int j = 0; j < room.maxWidth; ++j)
            {
                uint itemId = room.GetCell(j, i);

                if (itemId > 0)
                {
                    Item itemdatum = ItemManager.instance.GetItemByID(itemId);
                    if (itemdatum.info.ProduceRecipes != null)
                    {
                        for (LinkedListNode<Recipe> node = itemdatum.info.ProduceRecipes.First; node != null; node = node.Next)
                        {
                            Recipe recipe = node.Value;
                            // A recipe passes when its job limit equals the requested job, when it
                            // has no limit (J_Unknown), or when the caller passes J_Unknown. With
                            // the default argument, every linked recipe passes.
                            if (recipe.jobLimit == job || (recipe.jobLimit == Job.J_Unknown) || job == Job.J_Unknown)
                            {
                                List<Recipe> list;
                                if (!result.TryGetValue(recipe.belong, out list))
                                {
                                    list = new List<Recipe>();
                                    result[recipe.belong] = list;
                                }
                                if (!list.Contains(recipe))
                                {
                                    list.Add(recipe);
                                }
                            }
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns false when the player has no character. Otherwise it filters by the character's job
    /// and returns true at the first bag item that yields a producible recipe.
    /// </summary>
    public bool CanProduceRecipe()
    {
        if (Player.me.GetNpc() != null)
        {
            ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
            var character = Player.me.GetNpc();
            Job job = character.job;
            for (int i = 0; i < room.maxHeight; ++i)
            {
                for (int j = 0; j < room.maxWidth; ++j)
                {
                    uint itemId = room.GetCell(j, i);

                    if (itemId > 0)
                    {
                        Item itemdatum = ItemManager.instance.GetItemByID(itemId);
                        if (itemdatum != null && CanProduceRecipe(itemdatum, job))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public bool CanProduceRecipe(Item item, Job job = Job.J_Unknown)
    {
        if (item.info.ProduceRecipes != null)
        {
            for (LinkedListNode<Recipe> node = item.info.ProduceRecipes.First; node != null; node = node.Next)
            {
                Recipe recipe = node.Value;
                if (recipe.jobLimit == job || (recipe.jobLimit == Job.J_Unknown) || job == Job.J_Unknown)
                {
                    // A belong of 1 is gated by the weaving system and any other belong by the
                    // forge system. A recipe counts only when that system is open and its own
                    // checks pass.
                    eFunctionType opener = recipe.belong == 1? eFunctionType.eFunctionType_LifeSkill_Weaving : eFunctionType.eFunctionType_LifeSkill_Forge;
                    if (OpenSystemManager.Instance.IsOpened(opener) && CanProduceRecipe(recipe))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A recipe without GiveRedTip always returns false, whatever the player holds. Make points
    /// must cover cost (not vigourCost), and every material count must be met. Example: a material
    /// needing 3 with 2 in the bag returns false. With an empty stuffList, enough points alone
    /// returns true.
    /// </summary>
    public bool CanProduceRecipe(Recipe recipe)
    {
        if (recipe != null && recipe.GiveRedTip)
        {
            int curMakePoint = Player.me.GetCurMakePoint();
            if (curMakePoint >= recipe.cost)
            {
                List<Recipe.Stuff> stuffList = recipe.stuffList;
                for (int i = 0; i < stuffList.Count; i++)
                {
                    int itemPropsCountInBag = 0;

                    if (mCachedPropsCount != null)
                    {
                        // An item missing from the snapshot reads as 0 because TryGetValue sets
                        // the default value.
                        mCachedPropsCount.TryGetValue(stuffList[i].index, out itemPropsCountInBag);
                    }
                    else
                    {
                        itemPropsCountInBag = ItemManager.instance.GetItemNumInBag(stuffList[i].index);
                    }
                    if (itemPropsCountInBag < stuffList[i].count)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Call this before a batch of CanProduceRecipe checks and ClearCachePropsCount after. While
    /// the snapshot is set, later bag changes are not seen.
    /// </summary>
    public void CachePropsCount()
    {
        mCachedPropsCount = ItemManager.instance.GetPropsCount(ITEM_ROOM.MAINBAG);
    }

    public void ClearCachePropsCount()
    {
        mCachedPropsCount = null;
    }

    #endregion
}
