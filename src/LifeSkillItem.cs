/*
 * Drives one life-skill production page. Init is the main entry: it picks the job from a clicked
 * record, a tracked record or the player, builds the kind, job and level-tier menus, and fills
 * RecipeKindItem rows. It then shows the chosen recipe's products, its materials on a circle, the
 * energy cost and the skill's level and experience, and sends the produce request. Menu buttons go
 * through OnClickEvent, which changes the statics and record flags and calls Init again.
 * m_recipeId and mSearchItemInfo let bag events recount materials, so MakeProduce can open a
 * search tip instead of sending while a material is short.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Indices into the dictionary from LifeSkillManager.GetEnergy, in potion order. AddEnergy compares
/// its loop index with these values to pair each potion with a task id: norma with 2, high with 6,
/// Solid with 14.
/// </summary>
enum skilEnergy
{
    norma,  //普通药水
    high,   //中级药水
    Solid,  //高级药水

    SkillEnd
}
public class LifeSkillItem: MonoBehaviour
{
    #region 初始化
    /// <summary>
    /// Task group whose values count potion uses. ItemNum reads Player.me.GetTaskValue(mGroupID,
    /// taskId), and OnAwardStatusSync reacts only to this group.
    /// </summary>
    public const int mGroupID = 2024;
    public UILifeSkill mUILifeSkill;

    public GameObject mRecipeKindTemp;
    public UITable mRecipeKindTable;

    public UIGrid mProductGrid;

    public UIMainGeneralItem mProductTmpItem;


    public UIPropItem[] mStuffTmpItems;
    public UILabel mGetExpLabel;
    public UILabel mNeedLvl;
    public UILabel mCurLevelLabel;
    public UILabel mCurExpLabel;
    public UISlider mExpSlider;
    public UILabel mExpSliderText;
    public UIButton mMakeBtn;
    public GameObject mTipsObj;
    public UILabel mTipsLabel;

    //----------------
    //更变物品
    private RecipeItem mCurrentSelectItem;
    //选择数值
    private RecipeItem mCurrentSelectItemSave;

    //--------------
    public UILabel mEnergyNum;
    /// <summary>
    /// Cells of the three dropdowns. btnSel1 holds kind cells named "btnKind_&lt;kind&gt;", btnSel2
    /// holds job cells named "btnJob_&lt;job&gt;", and btnSel3 holds tier cells named
    /// "btnJobLv_&lt;n&gt;". OnClickEvent reads the number after the underscore.
    /// </summary>
    public UIGrid btnSel1;
    public UIGrid btnSel2;
    public UIGrid btnSel3;

    /// <summary>
    /// Job handed to RecipeKindItem.Init for non-4 skills. SetJob sets it, and CreateJob resets it
    /// to J_Unknown when a kind lists no jobs. Init's default branch does not touch it, so a job
    /// picked from the menu survives that Init.
    /// </summary>
    Job mCurJob;
    public UILabel mSelJob;
    public UILabel mSelKind;

    //------消费
    public UISprite mbtnNormal;
    public UISprite mbtnHigh;
    public UISprite mCloseSel1;
    public UISprite mCloseSel2;
    public UISprite mCloseSel3;

    public GameObject mSelectBtn2;
    public GameObject mSelectBtn3;
    public GameObject mSelMenu3;
    public UISprite mUISpr1;
    public UISprite mUISpr2;

    public GameObject objItem;

    public LifeSkill skill { get; set; }

    /// <summary>
    /// True once a recipe row has been chosen; Init with resetSelection true clears it.
    /// </summary>
    public bool initSelectItem { get { return mCurrentSelectItem != null; } }

    public RecipeItem selectItem { get { return mCurrentSelectItem; } }
    #endregion
    public GameObject mbtn1;
    public GameObject mbtn2;

    /// <summary>
    /// Built lazily by the first UpdateSuffInfo with a recipe. An empty strLabNum means every
    /// material is present; otherwise mItem is the first short material, which MakeProduce uses to
    /// open the search tip.
    /// </summary>
    ItmTipInfo mSearchItemInfo = null;

    private int NunId;

    /// <summary>
    /// Job that Init settled on: the record's or track's job, or the player's own. CreateJob
    /// compares menu entries with it.
    /// </summary>
    private Job myJob;

    /// <summary>
    /// Task-value and bag listeners exist only while the page is enabled. Any item add or count
    /// change triggers a full material recount.
    /// </summary>
    void OnEnable()
    {
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnAwardStatusSync);
       
        Messenger<uint, byte>.AddListener("AddItem", this.OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
    }
    void OnDisable()
    {
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnAwardStatusSync);
        Messenger<uint, byte>.RemoveListener("AddItem", this.OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
    }

    /// <summary>
    /// These two listeners live from Awake to OnDestroy, so produce results and energy changes are
    /// handled even while the page is disabled. The job menu starts on the player's own job.
    /// </summary>
    void Awake()
    {
        Messenger<int, int>.AddListener("Key_ProduceResult", OnProduceResult);
        Messenger.AddListener("Key_PlayerMkpChange", this.OnPlayerMkpChange);
        SetJob(Player.me.GetNpc().job);
    }

    void OnDestroy()
    {
        Messenger<int, int>.RemoveListener("Key_ProduceResult", OnProduceResult);
        Messenger.RemoveListener("Key_PlayerMkpChange", this.OnPlayerMkpChange);
    }

    void Start()
    {
    }

    /// <summary>
    /// -1 means the normal recipe is shown. BtnTrack sets it to the recipe's highID, and
    /// MakeProduce sends it instead of the selected id when it is above 0.
    /// </summary>
    private int mHighID = -1;

    List<Item> mStuffItemList = new List<Item>();

    private int mCurKind = -1;

    //等级
    public int GetLv(int lv)
    {
        int StletV;
        // Maps a level to a tier. Below 200 gives 1; 200 to 499 gives the hundreds digit, so 350
        // gives 3 and 499 gives 4; from 500 on each 50 levels adds one, so 500 gives 5 and 620
        // gives (120/50)+5 = 7.
        if (lv >= 200 && lv < 500)
        {
            StletV = lv / 100;
        }
        else if (lv >= 500)
        {
            StletV = ((lv - 500) / 50) + 5;
        }
        else
        {
            StletV = 1;
        }

        return StletV;
    }


    /// <summary>
    /// Order matters here. The job and _bz are fixed first, the selection is cleared if asked, and
    /// updateM false returns before any rebuild. Otherwise product cells are hidden, the kind menu
    /// is rebuilt only on a skill change, and 16 tier buttons are built. The tier is then resolved
    /// and the rows are filled. If no row reports items, a tip is shown and the rows are refilled
    /// at tier 1.
    /// </summary>
    public void Init(LifeSkill lifeSkill, 
                    int Num,                                 //取当前值
                    int NumLifeSkillItemInterface ,         //取层级值
                    LifeSkillRecord Record,                 //点击打开数据
                    LifeSkillTrack lifeSkRecordTrack,       //追踪打开数据
                    bool resetSelection, bool newKind = false, bool updateM = true)
    {
        //点击
        if (Record.IsLifeSkillRecord == true)
        {
            if (Record.Openjob != Job.J_Unknown)
                myJob = Record.Openjob;
            else
                myJob = Player.me.GetNpc().job;

            // _bz is static, so the record's type is kept for later Inits. The default branch
            // leaves it unchanged, and it is passed as bz to every RecipeKindItem.Init.
            _bz = Record.Opentype;

            SetJob(myJob);
        }
        //追踪
        else if (lifeSkRecordTrack.IsTrack == true)
        {
            myJob = lifeSkRecordTrack.OpenjobTrack;

            _bz = lifeSkRecordTrack.OpentypeTrack;

            SetJob(myJob);
        }
        //默认
        else
        {
            myJob = Player.me.GetNpc().job;
        }

        // Kept for ShowLifeSkillTip when a produce result arrives.
        sk_id = lifeSkill.id;
        int stuffIndex = 0;

        if (resetSelection == true)
        {
            mCurrentSelectItem = null;
        }

        if (updateM == false)
        {
            return;
        }
        
        // Back to the normal recipe; ShowRecipeInfo re-activates only as many product cells as the
        // next recipe needs.
        mHighID = -1;
        for (int i = 0; i < mProductGrid.transform.childCount; i++)
        {
            mProductGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        List<int> kindList = LifeSkillManager.Instance.GetAllKind(lifeSkill.id);
        // The kind menu is rebuilt on the first Init or when the skill changes; for the same skill
        // the existing cells and their names are kept.
        if (skill == null)
        {
            CreateKind(kindList);
        }
        else if (skill.id != lifeSkill.id)
        {
            CreateKind(kindList);
        }
        skill = lifeSkill;

        JobLv(16);
        // skillLv is the character level, used for the default tier and for the rows. skillLv_1 is
        // the life skill's own level, 0 if the player lacks it, and it is the baseline for the
        // level-up tip.
        int skillLv = Player.me.GetLevel();
        PlayerLifeSkill.LifeSkillData skill_data;
        skillLv_1 = Player.me.GetLifeSkill().GetSkillData(lifeSkill.id, out skill_data) ? skill_data.skillLevel : 0;

        // Skills with belong 4 have no tiers: Num is forced to 0 and the job and tier menus are
        // hidden. Otherwise a Num of 0 or less is derived with GetLv; for example, a player of
        // level 350 with no record or track gets tier 3.
        if (lifeSkill.belong == 4)
        {
            Num = 0;
            mSelectBtn2.SetActive(false);
            mSelectBtn3.SetActive(false);

        }
        else
        {
            if (Num<=0)
            {
                if (Record.IsLifeSkillRecord == true)
                {
                    Num = GetLv(Record.OpenSkillLv);
                }
                else if (lifeSkRecordTrack.IsTrack == true)
                {
                    Num = GetLv(lifeSkRecordTrack.OpenSkillLvTrack);
                }
                else
                {
                    Num = GetLv(skillLv);
                }
            }
            mSelectBtn2.SetActive(true);
            mSelectBtn3.SetActive(true);
        }
        // SetJobLv writes the tier into the static OpenSkillLv and onto the tier button label.
        SetJobLv(Num);//专业等级

        // Every row is hidden first; GetRecipeKindItem re-activates one row per kind, so rows of a
        // previous, longer kind list stay hidden.
        for (int i = 0; i < mRecipeKindTable.transform.childCount; i++)
        {
            mRecipeKindTable.transform.GetChild(i).gameObject.SetActive(false);

        }
        // has goes by ref into every RecipeKindItem.Init. If it is still false afterwards,
        // stuffIndex is reset so the retry reuses the same rows from the first one.
        bool has = false;

        InitItem( kindList,  lifeSkill, ref  stuffIndex, skillLv,  Num, _bz, ref  has);

        if (has == false)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("LifeSkillItem_0"));
            stuffIndex = 0;

            SetJobLv(1); //专业层级

            //根据默认MENU初始值
            InitItem(kindList, lifeSkill, ref stuffIndex, skillLv, 1, _bz, ref has);
        }
        // stuffIndex counts the rows used, so 0 means the skill has no kinds. The material panel
        // is then given recipe -1.
        if (stuffIndex == 0)
        {
            UpdateSuffInfo(-1);
        }

        // IsShowzy is static and starts true, so only the first Init after load forces kind 2; it
        // is then cleared for every later page.
        if(IsShowzy==true)
        {
            SetKind(2);

            IsShowzy = false;
        }
        // Rows change height as they fill, so the table is laid out again and the scroll view goes
        // back to its start.
        mRecipeKindTable.Reposition();
        UIScrollView sv = mRecipeKindTable.transform.parent.GetComponent<UIScrollView>();
        if (sv != null)
        {
            sv.ResetPosition();
        }

    }
    //第一层级   
    void InitItem(List<int> kindList, LifeSkill lifeSkill, ref int index, int skillLv, int Num,int bz, ref bool hasItem)
    {
        //RecipeKindItem
        RecipeKindItem recipeKindItem;
        // Each kind takes the next row through index. Skill id 4 rows get J_Unknown and 12 as the
        // last argument, and the others get mCurJob and 2; _Dw is passed unchanged.
        foreach (var kind in kindList)
        {
            recipeKindItem = GetRecipeKindItem(ref index);
            if (lifeSkill.id == 4)
                recipeKindItem.Init(lifeSkill.id, kind, Job.J_Unknown, skillLv, Num, _Dw, bz, ref hasItem, 12);
            else
                recipeKindItem.Init(lifeSkill.id, kind, mCurJob, skillLv, Num, _Dw, bz, ref hasItem, 2);
        }
    }
    //重置顺序
    public void SortView()
    {
        // Walks kinds in the same order and from the same start index as InitItem, so each kind
        // meets the row it was built in.
        if (skill == null)
            return;
        List<int> kindList = LifeSkillManager.Instance.GetAllKind(skill.id);
        int stuffIndex = 0;
        RecipeKindItem recipeKindItem;
        foreach (var kind in kindList)
        {
            recipeKindItem = GetRecipeKindItem(ref stuffIndex);
            recipeKindItem.SortView();
        }
        mRecipeKindTable.Reposition();
    }
    void OnProduceResult(int recipeId, int result)
    {
        // Only a nonzero result is handled. It plays a sound and refreshes the materials when the
        // recipe belongs to the open skill, then compares the stored level with the fresh one for
        // the level-up tip.
        if (result != 0)
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4041);
            Recipe recipe = LifeSkillManager.Instance.GetRecipe(recipeId);
            if (recipe.belong == skill.id)
            {
                UpdateSuffInfo(recipeId);
            }

            //调用技能升级信息
            int sk = skillLv_1;
            ShowLifeSkillTip(sk_id, sk, UpdateLevelAndExp());
        }
    }

    //熟练度
    int UpdateLevelAndExp()
    {
        PlayerLifeSkill.LifeSkillData skill_data;
        

        // Without data for the skill, level, experience and maximum all stay 0. The returned level
        // feeds UpdateSuffInfo's requirement colour and ShowLifeSkillTip.
        int level = 0;
        int exp = 0;
        int maxexp = 0;
        if (Player.me.GetLifeSkill().GetSkillData(skill.id, out skill_data))
        {
            level = skill_data.skillLevel;
            exp = skill_data.skillExp;
            maxexp = skill.GetBaseExp(skill_data.skillLevel);
        }
        mCurLevelLabel.text = string.Format(StringsMgr.GetString("LifeSkillItem_1"), level);
        mExpSlider.value = (float)exp / maxexp;
        mExpSliderText.text = string.Format("{0}/{1}", exp, maxexp);
        return level;
    }

    void UpdateSuffInfo(int recipeId)
    {
        // Remembered so that bag events can recount this recipe's materials in RefreshGoodsCount.
        m_recipeId = recipeId;
        Recipe recipe = LifeSkillManager.Instance.GetRecipe(recipeId);
        mStuffItemList.Clear();
        if (recipe != null)
        {
            int skillLV = UpdateLevelAndExp();
            // The requirement is green when the life skill's level reaches the recipe's
            // skillLevel, and red otherwise.
            if (skillLV >= recipe.skillLevel)
            {
                mGetExpLabel.text = string.Format("[00dd00]{0}{1}[-]", recipe.skillLevel, StringsMgr.GetString("C_STR_LEVELDESC"));
            }
            else
            {
                mGetExpLabel.text = string.Format("[fd0000]{0}{1}[-]", recipe.skillLevel, StringsMgr.GetString("C_STR_LEVELDESC"));
            }

            mCurExpLabel.text = string.Format("[00dd00]{0}[-]", recipe.expGain);
            
            int curMkp = Player.me.GetCurMakePoint();
            
            int consumption = recipe.cost;
            // Stored so that OnPlayerMkpChange can recolour the current/needed energy when make
            // points change without a new recipe.
            consumptionNum = consumption;

            //消耗精力
            if (curMkp >= recipe.cost)
            {
                mNeedLvl.text = string.Format("[00dd00]{0}[-]/{1}", curMkp, recipe.cost);
                mEnergyNum.text = string.Format("[572508]{0}[-]", recipe.cost);

            }
            else
            {
                mNeedLvl.text = string.Format("[fd0000]{0}[-]/{1}", curMkp, recipe.cost);
            }
            mEnergyNum.text = string.Format("[572508]{0}[-]", recipe.cost);

            OnPlayerMkpChange();

            if (mSearchItemInfo == null)
            {
                mSearchItemInfo = new ItmTipInfo();
                mSearchItemInfo.titleStr = StringsMgr.GetString("G_TIP_WORD");
                mSearchItemInfo.content = StringsMgr.GetString("LifeSkillItem_2");
                mSearchItemInfo.type = eBtnType.Single;
                mSearchItemInfo.okBtnStr = StringsMgr.GetString("LifeSkillItem_3");
            }
            // Cleared before the scan so that it ends holding the first short material, or stays
            // empty if none is short.
            mSearchItemInfo.strLabNum = string.Empty;
            Item stuffItem;
            int stuffCount = recipe.stuffList.Count;
            // Slots are filled in order, so mStuffItemList index i matches slot i; OnClickEvent
            // uses that for "material_<i>". Slots past the recipe's material count get a locked
            // background and lose their collider, so they take no clicks.
            for (int i = 0; i < mStuffTmpItems.Length; ++i)
            {
                UIPropItem propItem = mStuffTmpItems[i];
                propItem.gameObject.SetActive(true);
                if (i < stuffCount)
                {
                    propItem.mNumSpr.gameObject.SetActive(true);
                    stuffItem = ItemSetting.CreateItem(recipe.stuffList[i].index);
                    mStuffItemList.Add(stuffItem);
                    UIPropItem.setIcon(propItem.mIcon, stuffItem.info);
                    ShowRoundBoxQuality(propItem, stuffItem);
                    int curNum = ItemManager.instance.GetItemNumInBag(recipe.stuffList[i].index);
                    propItem.mNumLabel.text = string.Format("{2}{0}[-]/[FFFFFF]{1}[-]", curNum, recipe.stuffList[i].count, (curNum < recipe.stuffList[i].count ? "[ff2020]" : "[1cff77]"));
                    propItem.mNumSpr.width = propItem.mNumLabel.width + 30;
                  
                    // Only the first shortage is recorded, because strLabNum stops being empty
                    // once one is stored.
                    if (mSearchItemInfo.strLabNum == string.Empty && curNum < recipe.stuffList[i].count)
                    {
                        mSearchItemInfo.mItem = recipe.stuffList[i].index;
                        mSearchItemInfo.strLabNum = string.Format("[ff0000]{0}[-][000000]/{1}[-]",curNum, recipe.stuffList[i].count);
                    }
                }
                else
                {
                    propItem.mNumSpr.gameObject.SetActive(false);
                    DynamicAtlasMgr.Instance.SetUISprite(propItem.mIcon, "box_suoBg", UIManager.ms_uicommon_atlas);
                }
                propItem.GetComponent<BoxCollider>().enabled = i < stuffCount;
            }
            // Slots sit on a circle of radius 150, clockwise from the top. With 3 materials the
            // step is 120 degrees: slot 0 at (0,150), slot 1 at (129,-75), slot 2 at (-129,-75).
            // With 1 material 360 % 360 gives 0, so the slot sits at the top.
            int centerAngle = 360 / stuffCount;
            centerAngle = centerAngle % 360;
            for (int i = 0; i < mStuffTmpItems.Length; ++i)
            {
                if (i < stuffCount)
                {
                    float angle = (float)(Mathf.PI / 180.0f * (centerAngle * i));
                    mStuffTmpItems[i].transform.localPosition = new Vector3((int)(Mathf.Sin(angle) * 150), (int)(Mathf.Cos(angle) * 150), 0);
                    mStuffTmpItems[i].gameObject.SetActive(true);
                }
                else
                {
                    mStuffTmpItems[i].gameObject.SetActive(false);
                }
            }
            mMakeBtn.gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < mStuffTmpItems.Length; ++i)
            {
                mStuffTmpItems[i].gameObject.SetActive(false);
            }
            mMakeBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Recipe last given to UpdateSuffInfo; it is -1 after Init finds no kinds.
    /// </summary>
    public int m_recipeId = 0;
    /// <summary>
    /// 实时物品判断会否物品足够
    /// </summary>
    void OnAddItem(uint id, byte num)
    {
        // The item id and count are ignored; every material of the current recipe is recounted.
        RefreshGoodsCount();
    }

    void ItemCount(uint id, ushort num)
    {
        RefreshGoodsCount();
    }

    //拿取物品数量
    void RefreshGoodsCount()
    {
        Recipe recipe = LifeSkillManager.Instance.GetRecipe(m_recipeId);
        // Nothing happens until a recipe has been shown once, because mSearchItemInfo is created
        // there. Only counts and the shortage record are refreshed; icons stay as UpdateSuffInfo
        // set them.
        if (recipe == null || mSearchItemInfo == null)
        {
            return;
        }
        int stuffCount = recipe.stuffList.Count;

        mSearchItemInfo.strLabNum = string.Empty;
        for (int i = 0; i < mStuffTmpItems.Length; ++i)
        {
            UIPropItem propItem = mStuffTmpItems[i];
            if (i < stuffCount)
            {
                int curNum = ItemManager.instance.GetItemNumInBag(recipe.stuffList[i].index);
                propItem.mNumLabel.text = string.Format("{2}{0}[-]/[FFFFFF]{1}[-]", curNum, recipe.stuffList[i].count, (curNum < recipe.stuffList[i].count ? "[ff2020]" : "[1cff77]"));
                propItem.mNumSpr.width = propItem.mNumLabel.width + 30;

                if (mSearchItemInfo.strLabNum == string.Empty && curNum < recipe.stuffList[i].count)
                {
                    mSearchItemInfo.mItem = recipe.stuffList[i].index;
                    mSearchItemInfo.strLabNum = string.Format("[ff0000]{0}[-][000000]/{1}[-]", curNum, recipe.stuffList[i].count);
                }
            }
            propItem.GetComponent<BoxCollider>().enabled = i < stuffCount;
        }
    }

    void ShowRoundBoxQuality(UIPropItem propItem, Item item)
    {
        // Only green, blue, purple and orange have a background; any other quality leaves the
        // slot's background as it was.
        switch (item.info.mPropQuality)
        {
            case PropQuality.Green:
                UIPropItem.setIconBg(propItem.mQltBg, RoundBoxQuality.Green);
                break;
            case PropQuality.Blue:
                UIPropItem.setIconBg(propItem.mQltBg, RoundBoxQuality.Blue);
                break;
            case PropQuality.Purple:
                UIPropItem.setIconBg(propItem.mQltBg, RoundBoxQuality.Purple);
                break;
            case PropQuality.Orange:
                UIPropItem.setIconBg(propItem.mQltBg, RoundBoxQuality.Orange);
                break;
            default:
                break;
        }
    }

    public void ShowRecipeInfo(int itemID, bool isHigh)
    {
        Recipe recipe = LifeSkillManager.Instance.GetRecipe(itemID);
        if (recipe != null)
        {
            // In the normal view the normal/high toggle appears only when the recipe has a highID
            // above 0. The two sprite names are swapped between the views to mark which one is
            // active.
            if (!isHigh)
            {
                if (recipe.highID > 0)
                {
                    mbtnNormal.gameObject.SetActive(true);
                    mbtnHigh.gameObject.SetActive(true);
                    mbtn1.SetActive(true);
                    mbtn2.SetActive(true);
                }
                else
                {
                    mbtnNormal.gameObject.SetActive(false);
                    mbtnHigh.gameObject.SetActive(false);
                    mbtn1.SetActive(false);
                    mbtn2.SetActive(false);
                }

                mbtnNormal.spriteName = "c_38";
                mbtnHigh.spriteName = "c_39";

            }
            else
            {
                mbtnNormal.spriteName = "c_39";
                mbtnHigh.spriteName = "c_38";
            }


            // The grid only grows: enough cells are cloned to hold this recipe's products, and
            // extra cells are hidden below rather than destroyed.
            for (int i = mProductGrid.transform.childCount; i < recipe.productList.Count; ++i)
            {
                UIMainGeneralItem se = UIBase.Instantiate(mProductTmpItem.gameObject, mProductGrid.transform, "prop").GetComponent<UIMainGeneralItem>();
                se.gameObject.SetActive(false);
               
            }
            // Each cell gets its UIPropItem once, stored in mExtObj, so later recipes reuse it.
            for (int i = 0; i < mProductGrid.transform.childCount; ++i)
            {
                UIMainGeneralItem uiMainGeneralItem = mProductGrid.transform.GetChild(i).GetComponent<UIMainGeneralItem>();
                if (uiMainGeneralItem.mExtObj == null)
                {
                    UIPropItem propItem = UIPropItemMgr.Instance.GetPropItem(mUILifeSkill, uiMainGeneralItem.transform, Vector3.zero);
                    uiMainGeneralItem.mExtObj = propItem.gameObject;
                    propItem.FastSetClickDefault();
                }
            }

            int productCount = recipe.productList.Count;
            for (int i = 0; i < productCount; ++i)
            {
                UIMainGeneralItem uiMainGeneralItem = mProductGrid.transform.GetChild(i).GetComponent<UIMainGeneralItem>();
                UIPropItem propItem = uiMainGeneralItem.mExtObj.GetComponent<UIPropItem>();
                uiMainGeneralItem.gameObject.SetActive(true);

                Item productItem = ItemSetting.CreateItem(recipe.productList[i].index);
                propItem.Init(productItem, 0, 0u);
                propItem.FastSetClickDefault();
            }
            for (int i = productCount; i < mProductGrid.transform.childCount; ++i)
            {
                mProductGrid.transform.GetChild(i).gameObject.SetActive(false);
            }
            mProductGrid.Reposition();
            // The recipe's own id is used, so a high recipe's materials and cost replace the
            // normal one's.
            UpdateSuffInfo(recipe.id);
        }
        else
        {
            UpdateSuffInfo(-1);
        }
    }

    public void ShowRecipeInfo(RecipeItem item, bool isHigh=false)
    {
        // Only a different row is deselected, so clicking the same row again keeps its highlight.
        if (mCurrentSelectItem != null && mCurrentSelectItem != item)
        {
            mCurrentSelectItem.SelectThis(false);
        }
        mCurrentSelectItem = item;
        // Only the normal recipe is saved. BtnNormalPt returns to it, and BtnTrack looks up its
        // high version.
        if (!isHigh)
        {
            mCurrentSelectItemSave = item;
            mHighID = -1;
        }
        ShowRecipeInfo(item.id, isHigh);
    }
    private bool Isopen = true;
    
    public static bool IsShowzy = true;

    public void OnClickEvent(GameObject go)
    {
        // All buttons are ignored while the player is in flight.
        if (GameData.Instance.playerInFlyState)
        {
            return;
        }

        // Button names carry the action before '_' and a number after it; for example,
        // "btnJobLv_3" gives the action btnJobLv and tier 3.
        string[] names = go.name.Split('_');
        switch (names[0])
        {
            case "upstarBtn":
                MakeProduce();
                break;
            case "material":
                int stuffIndex = int.Parse(names[1]);
                if (stuffIndex < mStuffItemList.Count)
                {
                    UIManager.Instance.ShowTips(mStuffItemList[stuffIndex]);
                }
                break;
            case "tips":
                if (skill != null)
                {
                    mTipsLabel.text = skill.desc;
                    mTipsObj.SetActive(true);
                }
                break;
            case "tipsBtn":
                mTipsObj.SetActive(false);
                break;
            case "SelectBtn1":
                btnSel1.transform.parent.gameObject.SetActive(!btnSel1.transform.parent.gameObject.activeSelf);
                break;
            case "SelectBtn2":
                btnSel2.transform.parent.gameObject.SetActive(!btnSel2.transform.parent.gameObject.activeSelf);
                break;
            case "SelectBtn3":
                mSelMenu3.SetActive(true);
                UpdateLevelAndExp();
                btnSel3.Reposition();
                break;
            case "btnJob":
                {
                    btnSel2.transform.parent.gameObject.SetActive(false);
                    UILifeSkill.lifeSkRecordTrack.IsTrack = false;
                    // Both record flags are cleared before Init, so Init takes its default branch.
                    // It sets myJob to the player's job, but mCurJob keeps the job just picked
                    // through SetJob.
                    Job job = (Job)int.Parse(names[1]);
                    
                    SetJob(job);
                    //清除存储状态
                    UILifeSkill.lifeSkRecord.IsLifeSkillRecord=false;
                   
                    //传入状态,改变状态
                    Init(skill, 0, 0, UILifeSkill.lifeSkRecord, UILifeSkill.lifeSkRecordTrack, false, true, true);
                }
                break;
            case "btnKind":
                {
                    btnSel1.transform.parent.gameObject.SetActive(false);
                    // The record and track flags are left as they are, so a set record or track
                    // still decides the job in the following Init.
                    int kind = int.Parse(names[1]);
                    SetKind(kind);
                    Init(skill, 0, 0, UILifeSkill.lifeSkRecord, UILifeSkill.lifeSkRecordTrack, false, true, true);

                }
                break;
            case "btnJobLv":
                {
                    int jobLevel = int.Parse(names[1]);
                    UILifeSkill.lifeSkRecordTrack.IsTrack = false;
                    SetJobLv(jobLevel);
                    mSelMenu3.SetActive(false);
                    // The chosen tier is passed as Num, so Init uses it directly instead of
                    // deriving one with GetLv.
                    Init(skill, jobLevel, 0, UILifeSkill.lifeSkRecord, UILifeSkill.lifeSkRecordTrack, false, true, true);
                }
                break;
            case "closeSel":
                {
                    btnSel1.transform.parent.gameObject.SetActive(false);
                    btnSel2.transform.parent.gameObject.SetActive(false);
                    mSelMenu3.SetActive(false);
                }
                break;
            case "btnNormal":
                {
                    BtnNormalPt();
                }
                break;
            case "btnItemTitle":
                {
                    break;
                }
            case "btnHigh":
                {
                    BtnTrack();
                }
                break;
            case "sueBtnSprite":
                {
                    AddEnergy();
                    break;
                }
            default:
                break;
        }
    }

    //精力值
    int consumptionNum;  
    void OnPlayerMkpChange()
    {
        // consumptionNum is 0 until a recipe is shown, so the text stays green until then.
        int curMkp = Player.me.GetCurMakePoint();
        int maxMkp = Player.me.GetMaxMakePoint();
        
        
        if (curMkp >= consumptionNum)
        {
            mNeedLvl.text = string.Format("[00dd00]{0}[-]/{1}", curMkp, consumptionNum);
        }
        else
        {
            mNeedLvl.text = string.Format("[fd0000]{0}[-]/{1}", curMkp, consumptionNum);
        }
    }

    /// 精力值
    public void AddEn()
    {
        int highMP = Player.me.GetCurMakePoint();
        int haveMp = Player.me.GetCurMakePoint();
        Debug.LogError("haveMp:" + haveMp);
    }

    /// <summary>
    /// 添加完成限制次数
    /// </summary>
    /// <param name="maxNum">使用次数</param>
    /// <returns></returns>
    public static bool ItemNum(int groupid, int taskid, int maxNum)
    {
        // A maxNum of 0 means the default cap: task 2 allows 10 uses, task 6 allows 5, and any
        // other allows 9999. The result is true while the use count is below the cap; for example,
        // task 6 used 5 times with maxNum 0 gives false.
        if (maxNum == 0)
        {
            int value = 9999;
            if (taskid == 2)
            {
                value = 10;
            }
            else if (taskid == 6)
            {
                value = 5;
            }
            int useCount = Player.me.GetTaskValue(groupid, taskid);
            if (useCount < value)
            {
                return true;
            }
        }
        else
        {
            int useCount = Player.me.GetTaskValue(groupid, taskid);
            if (useCount < maxNum)
            {
                return true;
            }
        }

        return false;
    }

    //增加精力
    public static void AddEnergy(bool autoAdd = true)
    {
        // Expects keys 0 to Count-1, since it reads key 0 before the loop and then each key by
        // index. Each potion's cap is the template's ext param 1. The first potion held in the bag
        // whose task count is under its cap is used once on the player, or its id is broadcast
        // when autoAdd is false, and the loop stops.
        Dictionary<int, LifeSkillManager.Energy> energies = LifeSkillManager.Instance.GetEnergy();
        Item item =null;
        Item potionTemplate =null;
        int bagCount = 0;
        ItemIndex index=energies[0].Gdpl;
        for (int i = 0; i < energies.Count; i++)
        {
            index = energies[i].Gdpl;
            bagCount = ItemManager.instance.GetItemNumInBag(index);
             item = ItemManager.instance.GetItemByIndex(energies[i].Gdpl, ITEM_ROOM.MAINBAG);
             potionTemplate = Item.CreateItem(energies[i].Gdpl);
            int useNum = potionTemplate.GetExtParam(1);
            if (bagCount > 0)
            {
                if (i == (int)skilEnergy.norma && ItemNum(mGroupID, 2, useNum))
                {
                    if (autoAdd)
                    {
                        ItemPos src = PlayerItem.GetItemPos(item.id);
                        ProtocolFuns.UseItem(src, Player.me.GetNpc().id, 1);
                    }
                    else
                    {
                        Messenger<uint>.Broadcast("Key_MakePointItemIdForUse", item.id);
                    }
                    break;
                }
                else if (i == (int)skilEnergy.high && ItemNum(mGroupID, 6, useNum) )
                {
                    if (autoAdd)
                    {
                        ItemPos src = PlayerItem.GetItemPos(item.id);
                        ProtocolFuns.UseItem(src, Player.me.GetNpc().id, 1);
                    }
                    else
                    {
                        Messenger<uint>.Broadcast("Key_MakePointItemIdForUse", item.id);
                    }
                    break;
                }
                else if (i == (int)skilEnergy.Solid && ItemNum(mGroupID, 14, useNum))
                {
                    if (autoAdd)
                    {
                        ItemPos src = PlayerItem.GetItemPos(item.id);
                        ProtocolFuns.UseItem(src, Player.me.GetNpc().id, 1);
                    }
                    else
                    {
                        Messenger<uint>.Broadcast("Key_MakePointItemIdForUse", item.id);
                    }
                    break;
                }
            }
        }
        // bagCount holds the bag count of the last potion checked before the loop ended. When that
        // count is zero, the search tip opens for the first potion kind whose default cap is not
        // yet reached.
        if (bagCount <= 0)
        {
            if (ItemNum(mGroupID, 2, 0))
            {
                UIManager.Instance.ShowSearchItemTip(energies[(int)skilEnergy.norma].Gdpl);
            }
            else if (ItemNum(mGroupID, 6, 0))
            {
                UIManager.Instance.ShowSearchItemTip(energies[(int)skilEnergy.high].Gdpl);
            }
            else if (ItemNum(mGroupID, 14, 0))
            {
                UIManager.Instance.ShowSearchItemTip(energies[(int)skilEnergy.Solid].Gdpl);
            }
        }
    }
    //----------追踪
    public void BtnNormalPt()
    {
        // IsFormula is cleared so the page no longer tracks the high recipe; the saved normal
        // recipe is shown again.
        UILifeSkill.lifeSkRecordTrack.IsFormula = false;
        ShowRecipeInfo(mCurrentSelectItemSave, false);
        mHighID = -1;
    }

    public void BtnTrack()
    {
        // Needs a normal recipe picked first. mCurrentSelectItem stays that normal row, so
        // MakeProduce's null check passes and mHighID decides what is sent. IsFormula is set even
        // when the recipe has no high version.
        if (mCurrentSelectItemSave == null)
        {
            return;
        }
        Recipe recipe = LifeSkillManager.Instance.GetRecipe(mCurrentSelectItemSave.id);
        if (recipe != null)
        {
            if (recipe.highID != -1)
            {
                mHighID = recipe.highID;
                ShowRecipeInfo(recipe.highID, true);
            }
        }
        UILifeSkill.lifeSkRecordTrack.IsFormula = true;
    }

    //-------------KIND

    void CreateKind(List<int> kinds)
    {
        GameObject templateCell = null;
        // Existing cells are renamed "btnKind_<kind>" and reused; the first of them is the
        // template for any extra cell. The backdrop is 40 per kind plus 3, so 4 kinds give 163.
        int cellCount = btnSel1.transform.childCount;
        for (int i = 0; i < kinds.Count; ++i)
        {
            GameObject kindItem;
            if (i < cellCount)
            {
                kindItem = btnSel1.transform.GetChild(i).gameObject;
                kindItem.name = string.Format("btnKind_{0}", kinds[i]);
                if (templateCell == null)
                {
                    templateCell = kindItem;
                }
            }
            else
            {
                kindItem = UIBase.Instantiate(templateCell, btnSel1.transform, string.Format("btnKind_{0}", kinds[i]));
            }
            UILabel label = kindItem.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                LifeSkillManager.sKindDescInfo kindDescInfo = LifeSkillManager.Instance.GetKind2Desc(kinds[i]);
                if (kindDescInfo != null)
                {
                    label.text = kindDescInfo.name;
                }
            }
            kindItem.SetActive(true);
        }
        for (int i = kinds.Count; i < cellCount; ++i)
        {
            btnSel1.transform.GetChild(i).gameObject.SetActive(false);
        }
        btnSel1.Reposition();
        mCloseSel1.height = kinds.Count * 40 + 3;
    }

    void SetKind(int kind)
    {
        // The job menu follows the kind's job list. An empty job label gets the placeholder string
        // so the button never shows blank.
        mCurKind = kind;
        LifeSkillManager.sKindDescInfo kindDescInfo = LifeSkillManager.Instance.GetKind2Desc(kind);
        if (kindDescInfo != null)
        {
            mSelKind.text = kindDescInfo.name;
            CreateJob(kindDescInfo.jobs);
        }
        if (mSelJob.text == "")
        {
            mSelJob.text = StringsMgr.GetString("LifeSkillItem_4");
        }
    }

    //-----------------JOB
    void CreateJob(List<Job> jobs)
    {
        GameObject templateCell = null;
        bool hasMyJob = false;
        // Same reuse pattern as CreateKind, with cells named "btnJob_<job number>". Only an empty
        // job list resets mCurJob and shows the no-job text; the backdrop is 40 per job plus 3, or
        // 0 with no jobs.
        int cellCount = btnSel2.transform.childCount;
        for (int i = 0; i < jobs.Count; ++i)
        {
            GameObject jobItem;
            if (i < cellCount)
            {
                jobItem = btnSel2.transform.GetChild(i).gameObject;
                jobItem.name = string.Format("btnJob_{0}", (int)jobs[i]);
                if (templateCell == null)
                {
                    templateCell = jobItem;
                }
            }
            else
            {
                jobItem = UIBase.Instantiate(templateCell, btnSel2.transform, string.Format("btnJob_{0}", (int)jobs[i]));
            }
            UILabel label = jobItem.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = ItemManager.GetJobString(jobs[i]);
                if (label.text == "")
                {
                    label.text = StringsMgr.GetString("LifeSkillItem_4");
                }
            }
            jobItem.SetActive(true);
            if (myJob == jobs[i])
            {
                hasMyJob = true;
            }
        }
        for (int i = jobs.Count; i < cellCount; ++i)
        {
            btnSel2.transform.GetChild(i).gameObject.SetActive(false);
        }
        if (!hasMyJob && jobs.Count <= 0)
        {
            mCurJob = Job.J_Unknown;
            mSelJob.text = StringsMgr.GetString("G_NO_WORD");
        }

        btnSel2.Reposition();
        mCloseSel2.height = jobs.Count * 40 + (jobs.Count > 0 ? 3 : 0);
    }

    public void JobLv(int Lv)
    {
        // Builds Lv tier buttons under btnSel3 from objItem, calling OnCallBack on each to name
        // and label it.
        UIHelper.InitItem(btnSel3.transform, objItem.GetComponent<UIButton>(), Lv, OnCallBack);
        btnSel3.repositionNow = true;

    }
    void OnCallBack(UIButton obj, int index)
    {
        // The index comes in zero-based and becomes 1-based, so the first button is "btnJobLv_1",
        // matching what OnClickEvent parses.
        index += 1;
        obj.name = "btnJobLv_" + index;
        UILabel label = obj.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = string.Format(StringsMgr.GetString("LifeSkillItem_5"), index);
        }
    }

    //------------------
    public GameObject mTween;
    public GameObject mSueBtn;
    public UIScrollView scrollView;

    public void SetJob(Job job)
    {
        // Occupation is static, so the chosen job is visible outside this page as well.
        Occupation = job;
        mCurJob = job;

        mSelJob.text = ItemManager.GetJobString(job);
        if (mSelJob.text == "")
        {
            mSelJob.text = StringsMgr.GetString("LifeSkillItem_4");
        }
    }

    public static int OpenSkillLv = 0; //技能等级
    public static Job Occupation;

    private void SetJobLv(int st)
    {
        OpenSkillLv = st;
        if (mSelectBtn3.transform.childCount >0)
        {
            // The first child of the tier button holds its label; without a child only OpenSkillLv
            // changes.
            UILabel label = mSelectBtn3.transform.GetChild(0).GetComponent<UILabel>();
            if (label != null)
            {
                label.text = string.Format(StringsMgr.GetString("LifeSkillItem_5"), st);
            }
        }

    }

    public void MakeProduce()
    {
        if (mCurrentSelectItem == null)
        {
            return;
        }

        // While any material is short, the request is not sent and the search tip opens for the
        // first short material instead.
        if (mSearchItemInfo != null && mSearchItemInfo.strLabNum != string.Empty)
        {
            UIManager.Instance.ShowSearchItemTip(mSearchItemInfo.mItem);
            return;
        }

        // A tracked high recipe takes precedence over the selected row's id.
        if (mHighID > 0)
        {
            ProtocolFuns.SendDoRecipe(mHighID, false);
        }
        else
        {
            int id = mCurrentSelectItem.id;
            ProtocolFuns.SendDoRecipe(id, false);
        }
    }

    public int _Dw = 16;
    RecipeKindItem GetRecipeKindItem(ref int index)
    {
        RecipeKindItem recipeKindItem = null;
        // Rows are reused by position and cloned from mRecipeKindTemp, named by index, when the
        // table runs out; index is post-incremented. On reuse, an mTween whose y scale is exactly
        // 0.01 is restored to full scale and activated.
        if (index < mRecipeKindTable.transform.childCount)
        {
            float kindTween = mTween.transform.localScale.y;
            if (kindTween == 0.01f)
            {
                mTween.transform.localScale = new Vector3(1, 1, 1);
                mTween.SetActive(true);
            }
            recipeKindItem = mRecipeKindTable.transform.GetChild(index++).GetComponent<RecipeKindItem>();
            recipeKindItem.gameObject.SetActive(true);
        }
        else
        {
            recipeKindItem = UIBase.Instantiate(mRecipeKindTemp, mRecipeKindTable.transform, (index++).ToString()).GetComponent<RecipeKindItem>();
            recipeKindItem.gameObject.SetActive(true);
        }
        return recipeKindItem;
    }

    public void LifeSkillItemInterface(Item item, int skilltype, bool IsSkillInterface)
    {
    }

    /// <summary>
    /// /技能熟练度
    /// </summary>
    /// <param name="id">技能id</param>
    /// <param name="sk">技能原等级</param>
    /// <param name="skiNum">技能现等级</param>
    public void ShowLifeSkillTip(int id , int sk, int skiNum)
    {
        // Levels are compared in tens. For example, going from 19 to 21 gives 1 and 2, so
        // CurSkiNum is "2" + "0" = "20" and the notice for level 20 is shown. Afterwards Btn
        // rebuilds the page. An id of 0 or no tens change shows nothing.
        int curSkill = skiNum / 10;    //现在级别
        int OldSkill = sk / 10;        //原级别
        // Stores the new level so the next produce result compares against it. Init seeds this
        // with the life skill's level.
        skillLv_1 = skiNum;

        //升级状态Tip

        string CurSkiNum = (skiNum / 10).ToString() + "0";
        if (id > 0 && curSkill > OldSkill)
        {
            UIManager.Instance.ShowMessageBox(skTip(id, int.Parse(CurSkiNum)), "", eBtnType.Both, "確定", "取消", StringsMgr.LifeSkill_Tip, null);
            Btn();
        }
    }
    int skillLv_1 = 0;

    int sk_id = 0;


    public string skTip(int id,int Lv)
    {
        // Walks keys 0 to Count-1 and returns the first notice matching both skill id and level;
        // with no match the message is empty.
        Dictionary<int, LifeSkillManager.NoticeInfo> re = LifeSkillManager.Instance.GetNotice();
        for (int i = 0; i < re.Count; i++)
        {
            if (re[i].ID == id&& re[i].Lv ==Lv)
            {
                return re[i].Word;
            }
        }
        return "";
    }

    private LifeSkillRecord lifeSkRec;
    public static int _bz = 0;

    private void OnAwardStatusSync(int nGroupId, int nTaskId)
    {
        // Only logs uses of potions from mGroupID.
        if (nGroupId == mGroupID)
        {
            Debug.Log("吃精力藥水" + nTaskId + "次數" + Player.me.GetTaskValue(nGroupId, nTaskId));
        }
    }

    public void Btn()
    {
        // The track is dropped and Num is 0, so Init derives the tier again from a record or the
        // player's level.
        UILifeSkill.lifeSkRecordTrack.IsTrack = false;
        Init(skill, 0, 0, UILifeSkill.lifeSkRecord, UILifeSkill.lifeSkRecordTrack, false, true, true);
    }
}
