/*
 * Drives the panel for attaching a set rune to the equipment selected in mEquipDevelop, at either
 * the General or the Advance tier. RefreshEquip is the entry point: it requests the attach effect
 * once, then RefreshRuneInfo reads the item, picks the RuneInfo and viewed tier, and sets button
 * states. It then calls RefreshSelectRuneLevelInfo, which redraws the button highlights, the suit
 * bonus rows and the material cost list. OnClickEvent dispatches on the prefix of the clicked
 * object's name to switch tier, request the attach, or show a material tip. mCurRuneLevel,
 * mCurRuneInfo and mCostMaterials are shared state that these steps set and read in that order.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEquipRune : UIEquipDevelopEquipBase
{
    /// <summary>
    /// Used both to build the effect's bundle path through Global.getUIEffectPath and as the
    /// resource name inside that bundle.
    /// </summary>
    const string EffectAbName = "equipruneattacheffect";

    public UILabel EquipNameLabel;
    public GameObject AdvanceTagObj;
    public UILabel EquipGroupNameLabel;
    public Transform SelecedEquipItemParent;
    public UILabel BattlePointLabel;

    public UIMainGeneralItem GeneralBtn;
    public UIMainGeneralItem AdvanceBtn;

    public UIGrid SuitInfoGrid;
    public UIEquipRuneSuitInfoItem SuitInfoItem;

    public UIGrid MaterialGrid;
    public UIMainGeneralItem MaterialItem;
    public GameObject MaterialObj;
    public UILabel NoMaterialDesLabel;

    public GameObject HasRune;
    public UISprite RuneTypeName;

    /// <summary>
    /// Icon for the selected equipment; created on the first refresh and only re-initialized
    /// afterwards.
    /// </summary>
    UIPropItem mSelectEquipItem;
    RuneInfo mCurRuneInfo;
    /// <summary>
    /// The tier being viewed, which can differ from the equipment's own rune level; None means no
    /// tier can be viewed at all.
    /// </summary>
    eRuneLevel mCurRuneLevel;
    /// <summary>
    /// Number of entries GetBetterEquip returns for the viewed tier, compared against each
    /// threshold in SuitNums.
    /// </summary>
    int mSuitCount;
    /// <summary>
    /// Costs for the viewed tier; null until a tier above the item's own rune level has been
    /// viewed.
    /// </summary>
    CommonMaterialData[] mCostMaterials;

    /// <summary>
    /// Set before the load request so that later refreshes never ask for the effect again.
    /// </summary>
    bool mHasLoadEffect;
    GameObject mAttachRuneEffect;
    /// <summary>
    /// Hides the effect so it does not show again when the panel is next enabled.
    /// </summary>
    void OnDisable()
    {
        if (mAttachRuneEffect)
        {
            mAttachRuneEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Static load callback; the panel instance comes back through arg. The effect is placed at the
    /// selected-item slot with unit scale and zero offset, and kept hidden until an attach plays
    /// it.
    /// </summary>
    static void EffectResourceLoadCallback(Object obj, string abName, string resName, object arg)
    {
        UIEquipRune equipRune = arg as UIEquipRune;
        equipRune.mAttachRuneEffect = obj as GameObject;
        equipRune.mAttachRuneEffect.transform.parent = equipRune.SelecedEquipItemParent;
        equipRune.mAttachRuneEffect.transform.localScale = Vector3.one;
        equipRune.mAttachRuneEffect.transform.localPosition = Vector3.zero;
        equipRune.mAttachRuneEffect.SetActive(false);
    }

    void LoadEffect()
    {
        if (!mHasLoadEffect)
        {
            mHasLoadEffect = true;
            ResourceManager<Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance().LoadEffect(mEquipDevelop, Global.getUIEffectPath(EffectAbName), EffectAbName, EffectResourceLoadCallback, this);
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // Clicked objects are named action_parameter, e.g. runeBtn_1 or materialItem_0, so element
        // 0 picks the case and element 1 carries its argument.
        string[] strs = obj.name.Split('_');
        string action = strs[0];
        switch (action)
        {
            case "runeBtn":
                {
                    // The suffix is the numeric eRuneLevel; clicking the tier already viewed, or
                    // clicking while mCanClick is false, does nothing.
                    eRuneLevel runeLevel = (eRuneLevel)int.Parse(strs[1]);
                    if (mCurRuneLevel != runeLevel && mCanClick)
                    {
                        mCurRuneLevel = runeLevel;
                        Item equip = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
                        // Previews that tier's rune info for this equipment type and level without
                        // changing the item itself.
                        mCurRuneInfo = Singleton<SuitManager>.Instance.GetRuneInfo(equip.index.nDetailType, equip.index.nLevel, runeLevel);
                        RefreshSelectRuneLevelInfo(equip);
                    }
                }
                break;
            case "addRuneBtn":
                {
                    if (mCostMaterials != null && mCanClick)
                    {
                        bool meetLimit = true;

                        // Every material is checked without stopping at the first shortfall, so
                        // each missing material opens its own search tip.
                        for (int i = 0; i < mCostMaterials.Length; i++)
                        {
                            CommonMaterialData data = mCostMaterials[i];
                            int bagNum = ItemManager.instance.GetItemNumInBag(data.itemIndex);
                            if (bagNum < data.materialNum)
                            {
                                UIManager.Instance.ShowSearchItemTip(data.itemIndex);
                                meetLimit = false;
                            }
                        }

                        if (meetLimit)
                        {
                            // Further clicks are blocked after the request, and the remembered
                            // item lets RefreshEquip replay the attach effect.
                            PlayerItem.ApplyAddRune(mEquipDevelop.CurSelectItem.ItemId);
                            mCanClick = false;
                            mCurEquipDevelopItem = mEquipDevelop.CurSelectItem;
                        }
                    }
                }
                break;
            case "materialItem":
                {
                    int index = int.Parse(strs[1]);
                    // Guards the index parsed from the object name against the current cost list.
                    if (mCostMaterials != null && mCostMaterials.Length > index)
                    {
                        Item item = Item.CreateItem(mCostMaterials[index].itemIndex);
                        UIManager.Instance.ShowTips(item);
                    }
                }
                break;
            default:
                break;
        }
    }

    public override void RefreshEquip()
    {
        // The effect loads asynchronously, so on the first call mAttachRuneEffect can still be
        // null and no effect plays.
        LoadEffect();
        base.RefreshEquip();
        if (mCurEquipDevelopItem)
        {
            if (mAttachRuneEffect)
            {
                // Turning it off and on again restarts the effect even when it is already visible.
                mAttachRuneEffect.SetActive(false);
                mAttachRuneEffect.SetActive(true);
            }
        }
        else
        {
            if (mAttachRuneEffect)
                mAttachRuneEffect.SetActive(false);
        }
        RefreshRuneInfo();
    }

    public void RefreshRuneInfo()
    {
        if (mEquipDevelop.CurSelectItem)
        {
            EquipNameLabel.text = mEquipDevelop.CurSelectItem.mProp.mPropName.text;

            Item equip = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);

            // Equipment that cannot take a rune shows a fixed notice and hides the rune badge.
            if (!equip.CanAddRune)
            {
                EquipGroupNameLabel.text = "不可附加套裝符文";
                HasRune.gameObject.SetActive(false);
            }
            else
            {
                // The group label is the equipment level followed by the suit group name for its
                // detail type.
                string name = string.Format("{0}階{1}", equip.index.nLevel, Singleton<SuitManager>.Instance.GetGroupName(equip.index.nDetailType));

                switch (equip.RuneLevel)
                {
                    case eRuneLevel.Advance:
                        EquipGroupNameLabel.text = string.Format("{0}\n(完美)", name);
                        RuneTypeName.spriteName = "zi_wm";
                        HasRune.gameObject.SetActive(true);
                        break;
                    case eRuneLevel.General:
                        EquipGroupNameLabel.text = string.Format("{0}", name);
                        RuneTypeName.spriteName = "zi_pt";
                        HasRune.gameObject.SetActive(true);
                        break;
                    case eRuneLevel.None:
                        EquipGroupNameLabel.text = string.Format("{0}\n(未附加)", name);
                        HasRune.gameObject.SetActive(false);
                        break;
                    default:
                        EquipGroupNameLabel.text = string.Empty;
                        HasRune.gameObject.SetActive(false);
                        break;
                }
            }

            AdvanceTagObj.SetActive(equip.RuneLevel == eRuneLevel.Advance);

            // Created under SelecedEquipItemParent the first time and reused on later refreshes.
            if (!mSelectEquipItem)
            {
                mSelectEquipItem = UIPropItemMgr.Instance.GetPropItem(mEquipDevelop, SelecedEquipItemParent, Vector3.zero);
            }

            mSelectEquipItem.Init(equip);
            mSelectEquipItem.FastSetClickDefault();

            
            // An attached rune shows its own info; otherwise a runeable item previews the General
            // tier, and anything else gets null, which disables both tier buttons below.
            if (equip.HasAddedRune)
            {
                mCurRuneInfo = Singleton<SuitManager>.Instance.GetRuneInfo(equip);
            }
            else if (equip.CanAddRune)
            {
                mCurRuneInfo = Singleton<SuitManager>.Instance.GetRuneInfo(equip.index.nDetailType, equip.index.nLevel, eRuneLevel.General);
            }
            else
            {
                mCurRuneInfo = null;
            }

            UIButton generalBtn = GeneralBtn.GetComponent<UIButton>();
            UIButton advanceBtn = AdvanceBtn.GetComponent<UIButton>();
            if (mCurRuneInfo != null)
            {
                // mExtObj works as a blocking overlay: each button is enabled exactly when its
                // overlay is hidden. Advance stays blocked while the item's rune level is below
                // General.
                GeneralBtn.mExtObj.SetActive(false);
                AdvanceBtn.mExtObj.SetActive(equip.RuneLevel < eRuneLevel.General);

                SetBtnState(generalBtn, !GeneralBtn.mExtObj.activeSelf);
                SetBtnState(advanceBtn, !AdvanceBtn.mExtObj.activeSelf);

                // An item with no rune opens on the General tier; otherwise the view opens on the
                // item's own tier.
                mCurRuneLevel = equip.RuneLevel == eRuneLevel.None ? eRuneLevel.General : equip.RuneLevel;

                BattlePointLabel.bitmapFont = UIManager.Instance.mFightFont;
                BattlePointLabel.text = string.Format("戰力 {0}", mCurRuneInfo.RuneBattlePoint);
            }
            else
            {
                GeneralBtn.mExtObj.SetActive(true);
                AdvanceBtn.mExtObj.SetActive(true);

                SetBtnState(generalBtn, !GeneralBtn.mExtObj.activeSelf);
                SetBtnState(advanceBtn, !AdvanceBtn.mExtObj.activeSelf);

                mCurRuneLevel = eRuneLevel.None;

                BattlePointLabel.text = string.Empty;
            }

            if (mCurRuneLevel != eRuneLevel.None)
            {
                // The marker shows only on the button whose tier is one above the item's current
                // rune level, and only when UIEquipDevelopData.CanAddRune allows it.
                GeneralBtn.mExtSpr.gameObject.SetActive((int)equip.RuneLevel + 1 == (int)eRuneLevel.General ? UIEquipDevelopData.CanAddRune(equip) : false);
                AdvanceBtn.mExtSpr.gameObject.SetActive((int)equip.RuneLevel + 1 == (int)eRuneLevel.Advance ? UIEquipDevelopData.CanAddRune(equip) : false);
            }
            else
            {
                GeneralBtn.mExtSpr.gameObject.SetActive(false);
                AdvanceBtn.mExtSpr.gameObject.SetActive(false);
            }

            // Must run after mCurRuneLevel and mCurRuneInfo are set, because the suit and material
            // sections read both.
            RefreshSelectRuneLevelInfo(equip);
        }
    }

    void SetBtnState(UIButton btn, bool isEnable)
    {
        // Zero duration makes the enabled or disabled look apply instantly on refresh; 0.2 s is
        // restored for later transitions.
        btn.duration = 0;
        btn.isEnabled = isEnable;
        btn.duration = 0.2f;
    }

    /// <summary>
    /// Redraws everything that depends on the viewed tier: the button highlight, then the suit
    /// rows, then the material costs.
    /// </summary>
    void RefreshSelectRuneLevelInfo(Item equip)
    {
        SelectRuneLevelBtn();
        RefreshSuitInfo(equip);
        RefreshMaterialInfo(equip);
    }

    void RefreshSuitInfo(Item equip)
    {
        // A null equip falls back to the currently selected item.
        if (equip == null)
        {
            equip = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
        }

        List<int> curSuitItems = Singleton<SuitManager>.Instance.GetBetterEquip(equip.index.nDetailType, equip.index.nLevel, mCurRuneLevel);
        mSuitCount = curSuitItems.Count;

        // Builds one row per threshold in SuitNums, each filled by OnSetSuitInfoItemCallBack.
        UIHelper.InitItem<UIEquipRuneSuitInfoItem>(SuitInfoGrid.transform, SuitInfoItem, Singleton<SuitManager>.Instance.SuitNums.Length, OnSetSuitInfoItemCallBack);

        SuitInfoGrid.Reposition();
    }

    void OnSetSuitInfoItemCallBack(UIEquipRuneSuitInfoItem item, int index)
    {
        // BaseSuitInfoList is indexed in step with SuitNums. A row is active once mSuitCount
        // reaches its threshold: with thresholds 2, 4, 6 and a count of 4, the first two rows are
        // active.
        SuitInfo suitInfo = mCurRuneInfo != null ? mCurRuneInfo.BaseSuitInfoList[index] : null;
        int suitNum = Singleton<SuitManager>.Instance.SuitNums[index];

        item.SetInfo(suitNum, suitInfo, mSuitCount >= suitNum);
    }

    void SelectRuneLevelBtn()
    {
        UIButton generalBtn = GeneralBtn.GetComponent<UIButton>();
        UIButton advanceBtn = AdvanceBtn.GetComponent<UIButton>();

        // Only the viewed tier's button gets ts_btn01; with None neither is highlighted, and any
        // tier other than None or General highlights Advance.
        if (mCurRuneLevel == eRuneLevel.None)
        {
            generalBtn.normalSprite = "ts_btn02_zi";
            advanceBtn.normalSprite = "ts_btn02_zi";
        }
        else if (mCurRuneLevel == eRuneLevel.General)
        {
            generalBtn.normalSprite = "ts_btn01";
            advanceBtn.normalSprite = "ts_btn02_zi";
        }
        else
        {
            generalBtn.normalSprite = "ts_btn02_zi";
            advanceBtn.normalSprite = "ts_btn01";
        }
    }

    void RefreshMaterialInfo(Item equip)
    {
        if (equip.CanAddRune)
        {
            // The item's rune already meets or exceeds the viewed tier, so nothing remains to pay;
            // mCostMaterials keeps its previous value here.
            if ((int)equip.RuneLevel >= (int)mCurRuneLevel)
            {
                MaterialObj.SetActive(false);
                NoMaterialDesLabel.text = "套裝符文已附加";
            }
            else
            {
                MaterialObj.SetActive(true);
                // Cost of reaching the viewed tier for this detail type and level.
                mCostMaterials = Singleton<SuitManager>.Instance.GetRuneAttachCostMaterails(equip.index.nDetailType, equip.index.nLevel, mCurRuneLevel);
                SetMaterialItem();

                NoMaterialDesLabel.text = "";
            }
        }
        else
        {
            NoMaterialDesLabel.text = "不可附加套裝符文";
            MaterialObj.SetActive(false);
        }
    }

    void SetMaterialItem()
    {
        // A null cost list gives an empty grid instead of an exception.
        int materialCount = mCostMaterials == null ? 0 : mCostMaterials.Length;
        UIHelper.InitItem<UIMainGeneralItem>(MaterialGrid.transform, MaterialItem, materialCount, OnMaterialItemCallBack);

        MaterialGrid.Reposition();
    }

    void OnMaterialItemCallBack(UIMainGeneralItem item, int index)
    {
        // The name encodes the index, so OnClickEvent's materialItem case can find the matching
        // cost entry.
        item.name = string.Format("materialItem_{0}", index);

        CommonMaterialData data = mCostMaterials[index];
        Item it = Item.CreateItem(data.itemIndex);

        UIPropItem.setIcon(item.mIcon, it.info);
        UIPropItem.setIconBg(item.mExtSpr, it.info);

        int bagNum = ItemManager.instance.GetItemNumInBag(data.itemIndex);
        // A shortfall shows the bag count in red through NGUI color tags: 3 in the bag against 5
        // needed gives [ff0000]3[-]/5, while 5 or more shows plainly, e.g. 5/5.
        item.mDes.text = bagNum >= data.materialNum ? string.Format("{0}/{1}", bagNum, data.materialNum) : string.Format("[ff0000]{0}[-]/{1}", bagNum, data.materialNum);
    }
}
