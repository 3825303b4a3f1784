/*
 * Drives a window for training ring "directions": it lists each direction with its level and lock
 * state, shows the selected one's level, experience bar, attribute changes and material costs, and
 * marks which shared skills are unlocked by the summed direction levels. OpenWindow builds the
 * static layout and subscribes to item and task messages, and Unity's Start then does the first
 * data refresh, loads the ring model and loads two UI effects. Item messages refresh material
 * counts and upgrade tips, while task messages refresh experience or, on a level change, the whole
 * window. The selected slot, material and level records are shared state that every refresh reads,
 * and Update animates the experience bar toward the value SetExp last computed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Open argument for the window, naming which function tab BaseWindow starts on; the default
/// matches the fallback OpenWindow uses when no data is passed.
/// </summary>
public class UICoupleRingData : UIData
{
    public eFunctionType WhichOpen { get; private set; }

    public UICoupleRingData(eFunctionType open = eFunctionType.CoupleRing)
    {
        WhichOpen = open;
    }
}

public class UICoupleRing : UIBase
{
    /// <summary>
    /// Asset names double as the keys OnEffectLoad compares against to tell which loaded effect
    /// arrived.
    /// </summary>
    private const string SkillUpgradeEffectResName = "jinengshengji";
    private const string ExpEffectResName = "UI_jing_yan_tiao";

    public UIBaseWindow BaseWindow;

    public UIAddModelWithEffect ModelLoader;
    public UITexture ModelTex;

    public UIMainGeneralItem[] DirectionItems;
    public UIMainGeneralItem ActiveSkillItem;
    public UIGrid PassiveSkillGrid;

    public UISprite DirectionInfoIcon;
    public UIMainGeneralItem DirectionLvlInfo;
    public UIWingSystemProperty DirectionBattlePoint;
    public UIWingSystemProperty DirectionPropertyItem;
    public UIGrid DirectionPropertyGrid;

    public UIGrid MaterialGrid;
    public UIMainGeneralItem MaterialItem;

    public GameObject UpgradeObj;
    public UILabel TipsLabel;

    public GameObject DirectionSelectObj;
    public GameObject MaterialSelectObj;
    public GameObject SkillInfoObj;
    public UILabel SkillInfoName;
    public UILabel SkillInfoDes;

    /// <summary>
    /// -1 means no direction picked yet, which makes the first RefreshUI select slot 0.
    /// </summary>
    private int mSelectSlotIndex = -1;
    /// <summary>
    /// Reset to -1 on each direction change so that selecting material 0 counts as a change.
    /// </summary>
    private int mSelectMaterialIndex = -1;
    private CoupleRingMgr.DirectionData CurDirectionData { get; set; }
    private CoupleRingMgr.DirectionLvlData CurLvlData { get; set; }
    private CoupleRingMgr.DirectionLvlData NextLvlData { get; set; }

    /// <summary>
    /// Displayed bar fill; a negative value tells SetExp to snap the bar instead of animating it.
    /// </summary>
    private float mCurExpFillMount = -1;

    /// <summary>
    /// InitUI runs here, before Start, so grids and skill items exist when Start's first RefreshUI
    /// fills them.
    /// </summary>
    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        mIsRemoveUIData = true;

        InitUI();

        // Each listener added here is removed in CloseWindow with the same delegate.
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", OnSyncItemCount);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);

        Messenger<uint>.AddListener("RemoveItem", OnRemoveItem);

        UICoupleRingData uiData = info.mUIData as UICoupleRingData;
        if (null == uiData)
        {
            BaseWindow.Init(eFunctionType.CoupleRing, false);
        }
        else
        {
            BaseWindow.Init(uiData.WhichOpen, false);
        }
    }

    private bool mIsInit = false;
    private void Start()
    {
        RefreshUI();
        LoadModel();
        LoadEffect();

        mIsInit = true;
    }

    /// <summary>
    /// Moves the displayed fill toward mNextExpFillMount at 0.85 of a full bar per second. When the
    /// target is below the current fill (experience dropped after a level-up), the bar first climbs
    /// to 1 and then restarts from one frame's step. Example: fill 0.8 and target 0.2 climbs to 1,
    /// then wraps to about 0.014 at 60 fps and rises until clamped at 0.2.
    /// </summary>
    protected virtual void Update()
    {
        if(mCurExpFillMount != mNextExpFillMount)
        {
            float unduration = Time.deltaTime * 0.85f;
            // Wrap case: a full bar restarts from a single step, still capped at the target.
            if (mCurExpFillMount >= 1)
            {
                mCurExpFillMount = unduration;
                mCurExpFillMount = (mCurExpFillMount > mNextExpFillMount) ? mNextExpFillMount : mCurExpFillMount;
            }
            else
            {
                if (mCurExpFillMount > mNextExpFillMount)
                {
                    mCurExpFillMount += unduration;
                    mCurExpFillMount = mCurExpFillMount > 1 ? 1 : mCurExpFillMount;
                }
                else
                {
                    mCurExpFillMount += unduration;
                    mCurExpFillMount = (mCurExpFillMount > mNextExpFillMount) ? mNextExpFillMount : mCurExpFillMount;
                }
            }
            DirectionLvlInfo.mIcon.fillAmount = mCurExpFillMount;

            if (mExpEffect)
            {
                if(!mExpEffect.activeSelf)
                    mExpEffect.SetActive(true);
                // Keeps the effect on the leading edge of the fill: x runs from -width/2 at empty
                // to +width/2 at full, e.g. width 400 and fill 0.25 gives x = -100.
                mExpEffect.transform.localPosition = Vector3.right * (mCurExpFillMount - 0.5f) * DirectionLvlInfo.mIcon.width;
            }
        }
        else
        {
            // The effect only shows while the bar is moving.
            if (mExpEffect && mExpEffect.activeSelf)
                mExpEffect.SetActive(false);
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        ModelLoader.ReleaseModelAndEffect();

        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", OnSyncItemCount);
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);

        Messenger<uint>.RemoveListener("RemoveItem", OnRemoveItem);
    }
    
    GameObject mSkillUpgradeEffect;
    GameObject mExpEffect;
    private void LoadEffect()
    {
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(this, Global.getUIEffectPath(SkillUpgradeEffectResName), SkillUpgradeEffectResName, OnEffectLoad, this);
        ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(this, Global.getUIEffectPath(string.Format("exp/{0}", ExpEffectResName)), ExpEffectResName, OnEffectLoad, this);
    }
    /// <summary>
    /// Static loader callback; the window comes back through arg. Both effects end inactive, and
    /// every renderer's sorting order is raised above the enclosing panel's so the particles draw
    /// over the UI.
    /// </summary>
    private static void OnEffectLoad(UnityEngine.Object obj, string assetBundleName, string asetName, object arg)
    {
        UICoupleRing uiCoupleRing = arg as UICoupleRing;
        GameObject effectObj = obj as GameObject;
        if (asetName.Equals(SkillUpgradeEffectResName))
        {
            uiCoupleRing.mSkillUpgradeEffect = effectObj;
            // Parked under the model loader until PlayDirectionEffect moves it onto a direction
            // item.
            uiCoupleRing.mSkillUpgradeEffect.transform.parent = uiCoupleRing.ModelLoader.transform;
        }
        else if (asetName.Equals(ExpEffectResName))
        {
            // Parenting to the bar icon is what makes the localPosition set in Update relative to
            // that icon.
            effectObj.transform.parent = uiCoupleRing.DirectionLvlInfo.mIcon.transform;
            uiCoupleRing.mExpEffect = effectObj;
        }

        effectObj.transform.localScale = Vector3.one;
        UIBase.resetUIParticleSize(effectObj.transform, 1f);
        effectObj.SetActive(false);
        Renderer[] rs = effectObj.GetComponentsInChildren<Renderer>(true);
        UIPanel panel = NGUITools.FindInParents<UIPanel>(effectObj);
        for (int i = 0; i < rs.Length; i++)
        {
            rs[i].sortingOrder += panel.sortingOrder + 1;
        }
    }

    /// <summary>
    /// Clickable objects are named "kind_index"; the part after the underscore is parsed as an int,
    /// so names like "train_2", "material_0" or "skill_3" select by index.
    /// </summary>
    public override void OnClickEvent(GameObject obj)
    {
        string[] objName = obj.name.Split('_');
        switch (objName[0])
        {
            case "train":
                {
                    int index = int.Parse(objName[1]);
                    // Clicking the already selected direction does nothing, and indices at or past
                    // MaxTrainCount are ignored.
                    if (index != mSelectSlotIndex && index < CoupleRingMgr.Instance.MaxTrainCount)
                    {
                        OnSelectDirection(index);
                    }
                    break;
                }
            case "upgradeBtn":
                Upgrade(false);
                break;
            case "quickUpgradeBtn":
                Upgrade(true);
                break;
            case "material":
                {
                    int index = int.Parse(objName[1]);
                    OnSelectMaterial(index);
                    break;
                }
            case "skill":
                int skillIndex = int.Parse(objName[1]);
                OnShowSkillInfo(skillIndex);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Finds which directions use the added item as a material. A match in the shown direction
    /// refreshes that grid cell, whose position equals the material's list index. The inner break
    /// stops at the first match per direction, but the outer loop keeps going, so several
    /// directions can match. Any match re-evaluates upgrade tips.
    /// </summary>
    private void OnAddItem(uint itemId, byte way)
    {
        bool isPop = false;
        Item item = ItemManager.instance.GetItemByID(itemId);
        List<CoupleRingMgr.DirectionData> coupleRings = CoupleRingMgr.Instance.AllTrainData;
        for (int i = 0; i < coupleRings.Count; i++)
        {
            List<ItemIndex> mMaterials = coupleRings[i].Materials;
            for (int j = 0; j < mMaterials.Count; j++)
            {
                if (mMaterials[j] == item.index)
                {
                    if (CurDirectionData == coupleRings[i])
                    {
                        UIMainGeneralItem matItem = MaterialGrid.transform.GetChild(j).GetComponent<UIMainGeneralItem>();
                        RefreshMaterial(matItem, j);
                    }
                    isPop = true;
                    break;
                }
            }
        }

        if (isPop)
            RefreshDirectionItemTips();
    }

    /// <summary>
    /// A count change is handled the same way as an addition; the count itself is not used.
    /// </summary>
    private void OnSyncItemCount(uint itemId, ushort count)
    {
        OnAddItem(itemId, 0);
    }

    /// <summary>
    /// Removal refreshes every material cell of the shown direction instead of searching for the
    /// item.
    /// </summary>
    private void OnRemoveItem(uint itemId)
    {
        if (CurDirectionData != null)
        {
            List<ItemIndex> mMaterials = CurDirectionData.Materials;
            for (int i = 0; i < mMaterials.Count; i++)
            {
                UIMainGeneralItem matItem = MaterialGrid.transform.GetChild(i).GetComponent<UIMainGeneralItem>();
                RefreshMaterial(matItem, i);
            }
        }
    }

    /// <summary>
    /// Only task group 2113 is handled. A direction whose experience task matches updates the bar
    /// only if it is selected, but tips always; a level task match reruns the whole RefreshUI so
    /// labels, effects and skill locks follow the new level.
    /// </summary>
    private void OnTaskValueChange(int groupId, int taskId)
    {
        if (groupId == 2113)
        {
            List<CoupleRingMgr.DirectionData> coupleRings = CoupleRingMgr.Instance.AllTrainData;
            for (int i = 0; i < coupleRings.Count; i++)
            {
                CoupleRingMgr.DirectionData cur = coupleRings[i];
                if (cur.ExpTaskId == taskId)
                {
                    if (mSelectSlotIndex == i)
                    {
                        SetExp();
                    }
                    RefreshDirectionItemTips();
                    break;
                }
                else if (cur.LevelTaskId == taskId)
                {
                    RefreshUI();
                    break;
                }
            }
        }
    }

    private void RefreshFuncRedTips()
    {
        BaseWindow.SetFuncTipsState(eFunctionType.CoupleRingTrain, CoupleRingMgr.Instance.HasTips);
    }

    /// <summary>
    /// Builds the parts that don't depend on progress: direction icons and names for as many slots
    /// as both the data and DirectionItems cover, skill icons, and placeholder material cells.
    /// </summary>
    private void InitUI()
    {
        List<CoupleRingMgr.DirectionData> coupleRings = CoupleRingMgr.Instance.AllTrainData;

        for (int i = 0; i < coupleRings.Count; i++)
        {
            if (i < DirectionItems.Length)
            {
                UIMainGeneralItem item = DirectionItems[i];
                CoupleRingMgr.DirectionData data = coupleRings[i];
                DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, data.Icon);
                item.mDes.text = data.Name;
            }
        }

        //技能区域
        List<CoupleRingMgr.SkillData> skillDatas = CoupleRingMgr.Instance.SkillDatas;

        // Skill 0 is the active skill; the passive grid gets one clone of ActiveSkillItem per
        // remaining skill, configured by InitSkillItem.
        SetSkillItem(ActiveSkillItem, skillDatas[0].SkillId);
        UIHelper.InitItem(PassiveSkillGrid.transform, ActiveSkillItem, skillDatas.Count - 1, InitSkillItem);
        PassiveSkillGrid.Reposition();

        //能量区域
        int materialItemCount = MaterialGrid.transform.childCount;
        // Tops the material grid up to three children, keeping any that already exist.
        for (int i = 0; i < 3; i++)
        {
            if (i < materialItemCount)
                continue;

            UIBase.Instantiate(MaterialItem.gameObject, MaterialGrid.transform, string.Empty);
        }
        
    }

    /// <summary>
    /// Called from Start and after a level task change; the first call selects slot 0, which
    /// already runs RefreshDirectionInfo.
    /// </summary>
    private void RefreshUI()
    {
        if (mSelectSlotIndex == -1)
        {
            OnSelectDirection(0);
        }
        else
        {
            RefreshDirectionInfo();
        }

        RefreshDirectionItem();
        RefreshDirectionItemTips();

        RefreshSkillItem();
    }

    private void OnSelectDirection(int index)
    {
        // Converts the item's world position into the frame parent's local space so the selection
        // frame sits on the clicked direction.
        DirectionSelectObj.transform.localPosition = DirectionSelectObj.transform.parent.InverseTransformPoint(DirectionItems[index].transform.position);
        DirectionSelectObj.SetActive(true);

        mSelectSlotIndex = index;
        CurDirectionData = CoupleRingMgr.Instance.AllTrainData[index];
        DynamicAtlasMgr.Instance.SetUISprite(DirectionInfoIcon, CurDirectionData.Icon);
        // Rebuilds the material grid to this direction's material count; RefreshMaterial fills
        // each cell.
        UIHelper.InitItem(MaterialGrid.transform, MaterialItem, CurDirectionData.Materials.Count, RefreshMaterial);

        // Forces SetExp to snap the bar to the new direction's value instead of animating from the
        // old one.
        mCurExpFillMount = -1;
        RefreshDirectionInfo();

        // Clearing the material index first makes OnSelectMaterial(0) count as a change, so it
        // moves the frame instead of opening item tips.
        mSelectMaterialIndex = -1;
        OnSelectMaterial(0);
    }

    /// <summary>
    /// Shows a lock sprite and a red required-level label for directions the player can't open yet,
    /// otherwise the slot level. After Start has finished, any label change plays the upgrade
    /// effect on that item, which is how level-ups and unlocks get highlighted.
    /// </summary>
    private void RefreshDirectionItem()
    {
        int playerLvl = Player.me.GetLevel();
        List<CoupleRingMgr.DirectionData> coupleRings = CoupleRingMgr.Instance.AllTrainData;

        for (int i = 0; i < coupleRings.Count; i++)
        {
            if (i < DirectionItems.Length)
            {
                UIMainGeneralItem item = DirectionItems[i];
                CoupleRingMgr.DirectionData data = coupleRings[i];
                string oldText = item.mExtLabel.text;
                item.mExtSpr.gameObject.SetActive(playerLvl < data.OpenLvl);
                item.mExtLabel.text = playerLvl < data.OpenLvl ? string.Format("[cc1a1a]需要角色等級{0}級[-]", data.OpenLvl) : string.Format("[232323]{0}級[-]", CoupleRingMgr.Instance.GetSlotLvl(data).ToString());

                if(mIsInit && !item.mExtLabel.text.Equals(oldText))
                {
                    PlayDirectionEffect(item);
                }
            }
        }
    }

    /// <summary>
    /// Marks each direction that CoupleRingMgr says can be upgraded, then updates the tab's red
    /// dot.
    /// </summary>
    private void RefreshDirectionItemTips()
    {
        List<CoupleRingMgr.DirectionData> coupleRings = CoupleRingMgr.Instance.AllTrainData;
        for (int i = 0; i < coupleRings.Count; i++)
        {
            if (i < DirectionItems.Length)
            {
                DirectionItems[i].mExtObj.SetActive(CoupleRingMgr.Instance.CanUpgrade(coupleRings[i]));
            }
        }

        RefreshFuncRedTips();
    }

    /// <summary>
    /// The lock sprite is shown while a skill's total-level requirement is unmet; an unlock toggles
    /// it and, after init, calls the activation effect. Passive skill i lives at grid child i-1,
    /// and indices past the child count are skipped.
    /// </summary>
    private void RefreshSkillItem()
    {
        Npc npc = Player.me.GetNpc();
        if (npc != null)
        {
            List<CoupleRingMgr.SkillData> skillDatas = CoupleRingMgr.Instance.SkillDatas;
            bool preState = ActiveSkillItem.mExtSpr.gameObject.activeSelf;
            ActiveSkillItem.mExtSpr.gameObject.SetActive(!IsSkillActive(skillDatas[0]));
            if (mIsInit && preState != ActiveSkillItem.mExtSpr.gameObject.activeSelf)
            {
                PlaySkillActiveEffect(ActiveSkillItem);
            }

            int childCount = PassiveSkillGrid.transform.childCount;
            for (int i = 1; i < skillDatas.Count; i++)
            {
                if (i > childCount)
                    continue;

                UIMainGeneralItem item = PassiveSkillGrid.transform.GetChild(i - 1).GetComponent<UIMainGeneralItem>();
                preState = item.mExtSpr.gameObject.activeSelf;
                item.mExtSpr.gameObject.SetActive(!IsSkillActive(skillDatas[i]));

                if (mIsInit && preState != item.mExtSpr.gameObject.activeSelf)
                {
                    PlaySkillActiveEffect(item);
                } 
            }
        }
    }

    private void PlayDirectionEffect(UIMainGeneralItem directionItem)
    {
        if (mSkillUpgradeEffect)
        {
            // Only one upgrade effect instance exists, so it is reparented to whichever direction
            // changed last.
            mSkillUpgradeEffect.transform.parent = directionItem.transform;
            mSkillUpgradeEffect.transform.localPosition = Vector3.zero;
            mSkillUpgradeEffect.SetActive(true);

            ParticleSystem particle = mSkillUpgradeEffect.GetComponent<ParticleSystem>();
            if (particle)
            {
                particle.Play(true);
            }
        }
    }

    private void PlaySkillActiveEffect(UIMainGeneralItem skillItem)
    {

    }

    /// <summary>
    /// For slot level L, the current record is UpgradeData[L-1] and the next is UpgradeData[L].
    /// Level 0 gives no current record; L equal to the record count gives no next record, which is
    /// treated as maximum level and hides the upgrade controls.
    /// </summary>
    private void RefreshDirectionInfo()
    {
        int slotLvl = CoupleRingMgr.Instance.GetSlotLvl(CurDirectionData);
        int lvlIndex = slotLvl - 1;
        CurLvlData = lvlIndex < 0 || lvlIndex >= CurDirectionData.UpgradeData.Count ? null :CurDirectionData.UpgradeData[lvlIndex];
        int nextLvlIndex = lvlIndex + 1;
        NextLvlData = nextLvlIndex < 0 || nextLvlIndex >= CurDirectionData.UpgradeData.Count ? null : CurDirectionData.UpgradeData[nextLvlIndex];

        DirectionBattlePoint.SetData("戰力", CurLvlData == null ? string.Empty : CurLvlData.BattlePoint.ToString(), NextLvlData == null ? string.Empty : NextLvlData.BattlePoint.ToString());

        int lvlMagicLen = (CurLvlData == null ? 0 : CurLvlData.MagicAtts.Length);
        int nextLvlMagicLen = (NextLvlData == null ? 0 : NextLvlData.MagicAtts.Length);
        // One property row per attribute of whichever level has more, so attributes new at the
        // next level also get a row.
        UIHelper.InitItem(DirectionPropertyGrid.transform, DirectionPropertyItem, Mathf.Max(lvlMagicLen, nextLvlMagicLen), InitProperty);
        DirectionPropertyGrid.Reposition();

        DirectionLvlInfo.mDes.text = string.Format("{0}級", CurLvlData == null ? 0 : CurLvlData.Level);
        if (NextLvlData == null)
        {
            DirectionLvlInfo.mExtLabel.text = "--";
            UpgradeObj.SetActive(false);
            TipsLabel.text = "已培養到最大等級";
        }
        else
        {
            DirectionLvlInfo.mExtLabel.text = string.Format("{0}級", NextLvlData.Level);
            int openLvl = CurDirectionData.OpenLvl;
            // Below the direction's open level, the upgrade buttons are hidden and a red
            // requirement tip shows instead.
            if (openLvl > Player.me.GetLevel())
            {
                TipsLabel.text = string.Format("[cc1a1a]角色等級達到{0}級開啟培養[-]", openLvl);
                UpgradeObj.SetActive(false);
            }
            else
            {
                TipsLabel.text = string.Empty;
                UpgradeObj.SetActive(true);
            }
        }
        SetExp();
    }

    private float mNextExpFillMount = 0;
    /// <summary>
    /// At maximum level both numbers are the current record's Exp, giving a full bar of 1;
    /// otherwise the fraction is the slot's experience over the next level's requirement, e.g.
    /// 30/120 gives 0.25.
    /// </summary>
    private void SetExp()
    {
        int curExp = NextLvlData == null ? CurLvlData.Exp : CoupleRingMgr.Instance.GetSlotExp(CurDirectionData);
        int nextExp = NextLvlData == null ? CurLvlData.Exp : NextLvlData.Exp;
        DirectionLvlInfo.mExtObj.GetComponent<UILabel>().text = string.Format("{0}/{1}", curExp, nextExp);
        mNextExpFillMount = (float)curExp / nextExp;
        if (mCurExpFillMount < 0)
        {
            mCurExpFillMount = mNextExpFillMount;
            DirectionLvlInfo.mIcon.fillAmount = mNextExpFillMount;
        }
    }

    /// <summary>
    /// Splits each attribute description at '+' into name and value and fills the current and next
    /// columns; a description that doesn't split into exactly two parts leaves that side blank. The
    /// next level's name overwrites the current one when both exist.
    /// </summary>
    private void InitProperty(UIWingSystemProperty proertyItem, int index)
    {
        string curProName = string.Empty;
        string curProValue = string.Empty;
        string nextProValue = string.Empty;
        if (CurLvlData != null && CurLvlData.MagicAtts.Length > index)
        {
            string proDes = UIHelper.GetMagicDesc(CurLvlData.MagicAtts[index], false);
            proDes = UIHelper.ClearColorSymbol(proDes);
            string[] parts = proDes.Split('+');
            if (parts.Length == 2)
            {
                curProName = parts[0];
                curProValue = parts[1];
            }
        }

        if (NextLvlData != null && NextLvlData.MagicAtts.Length > index)
        {
            string proDes = UIHelper.GetMagicDesc(NextLvlData.MagicAtts[index], false);
            proDes = UIHelper.ClearColorSymbol(proDes);
            string[] parts = proDes.Split('+');
            if (parts.Length == 2)
            {
                curProName = parts[0];
                nextProValue = parts[1];
            }
        }
        proertyItem.SetData(curProName, curProValue, nextProValue);
    }

    /// <summary>
    /// Passive cells use SkillDatas[index + 1] and are named "skill_{index+1}", so click indices
    /// line up with SkillDatas.
    /// </summary>
    private void InitSkillItem(UIMainGeneralItem item, int index)
    {
        item.transform.localScale = Vector3.one;
        item.name = string.Format("skill_{0}", index + 1);
        SetSkillItem(item, CoupleRingMgr.Instance.SkillDatas[index + 1].SkillId);
    }

    private void SetSkillItem(UIMainGeneralItem item, int skillId)
    {
        // Icons always come from the level-1 version of the skill.
        FightSkill skill = FightSkillManager.instance.GetSkill(skillId, 1);
        DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, skill.GetSkillIcon());
    }

    /// <summary>
    /// The first click on a material moves the selection frame to it; clicking the selected one
    /// again shows its item tips.
    /// </summary>
    private void OnSelectMaterial(int index)
    {
        if (mSelectMaterialIndex != index)
        {
            mSelectMaterialIndex = index;
            MaterialSelectObj.transform.parent = MaterialGrid.transform.GetChild(index);
            MaterialSelectObj.transform.localPosition = Vector3.zero;
            MaterialSelectObj.SetActive(true);
        }
        else
        {
            if (index >= 0 && index < CurDirectionData.Materials.Count)
            {
                UIManager.Instance.ShowTips(Item.CreateItem(CurDirectionData.Materials[index]));
            }
        }

    }

    /// <summary>
    /// Creates the clickable prop item under the cell on first use, named "material_{index}" so
    /// OnClickEvent can parse it, and reuses it afterward. It re-inits only when the material
    /// differs, and shows bag count against a fixed need of 1, in red when short.
    /// </summary>
    private void RefreshMaterial(UIMainGeneralItem item, int index)
    {
        ItemIndex itemIndex = CurDirectionData.Materials[index];
        UIPropItem propItem = null;
        if (!item.mExtObj)
        {
            propItem = UIPropItemMgr.Instance.GetPropItem(this, item.transform, Vector3.zero, string.Format("material_{0}", index), "NGUI", false);
            item.mExtObj = propItem.gameObject;
            propItem.FastSetClickEvent(this, "OnClickEvent");
        }
        else
        {
            propItem = item.mExtObj.GetComponent<UIPropItem>();
        }

        if (propItem.mItem == null || propItem.mItem.index != itemIndex)
        {
            propItem.Init(CurDirectionData.Materials[index], 0, 0);
        }

        int needCount = 1;
        int curCount = ItemManager.instance.GetItemNumInBag(itemIndex);
        item.mDes.text = curCount >= needCount ? string.Format("[232323]{0}/{1}[-]", curCount, needCount) : string.Format("[cc1a1a]{0}[-][232323]/{1}[-]", curCount, needCount);
    }

    /// <summary>
    /// The unlock line is green or red depending on IsSkillActive, followed by the level-1 skill
    /// description with leading newlines removed.
    /// </summary>
    private void OnShowSkillInfo(int index)
    {
        List<CoupleRingMgr.SkillData> skillDatas = CoupleRingMgr.Instance.SkillDatas;
        if (index >= 0 && index < skillDatas.Count)
        {
            SkillInfoObj.SetActive(true);
            int skillId = skillDatas[index].SkillId;
            FightSkill fightSkill = FightSkillManager.instance.GetSkill(skillId, 1);
            SkillInfoName.text = fightSkill.GetFightSkillName();
            string skillDesc = UIHelper.GetSklDescWithChild(skillId, 1).TrimStart('\n');
            string stateTips = string.Format("{0}培養總等級達到{1}級解鎖[-]", IsSkillActive(skillDatas[index]) ? "[00ff00]" : "[cc1a1a]", skillDatas[index].ReqTotalLvl);
            SkillInfoDes.text = string.Format("{0}\n{1}", stateTips, skillDesc);
        }
    }

    private void LoadModel()
    {
        UIAddModelWithEffect.ModelWithEffectData tmpData = new UIAddModelWithEffect.ModelWithEffectData();
        tmpData.Pos = UIAddModelWithEffect.eModelDisplayPos.CoupleRing;
        tmpData.ModelAbName = "actorskeleton/equip_hunjie";
        tmpData.ModelResName = "equip_hunjie";
        tmpData.ModelTex = ModelTex;

        ModelLoader.LoadModelAndEffect(tmpData);
    }

    /// <summary>
    /// The fast path sends only the slot; the normal path also sends the selected material index.
    /// </summary>
    private void Upgrade(bool fast)
    {
        if (fast)
        {
            CoupleRingMgr.Instance.C2SCoupleRingFastUpgrade(mSelectSlotIndex);
        }
        else
        {
            CoupleRingMgr.Instance.C2SCoupleRingUpgrade(mSelectSlotIndex, mSelectMaterialIndex);
        }
    }

    public void OnCloseSkillInfoObj()
    {
        SkillInfoObj.SetActive(false);
    }

    /// <summary>
    /// Sums slot levels over directions the player's level has opened and compares the total to the
    /// skill's requirement. Example: open slots at levels 3 and 2 with a third still locked give 5,
    /// so a skill needing 5 is active.
    /// </summary>
    private bool IsSkillActive(CoupleRingMgr.SkillData skillData)
    {
        int totalLvl = 0;
        int playerLvl = Player.me.GetLevel();
        List<CoupleRingMgr.DirectionData> coupleRings = CoupleRingMgr.Instance.AllTrainData;
        for (int i = 0; i < coupleRings.Count; i++)
        {
            CoupleRingMgr.DirectionData data = coupleRings[i];
            if (playerLvl >= data.OpenLvl)
            {
                totalLvl += CoupleRingMgr.Instance.GetSlotLvl(data);
            }
        }
        return totalLvl >= skillData.ReqTotalLvl;
    }
}
