/*
 * Drives the equipment refinement screen, where one attribute of a material equipment is moved
 * onto the selected equipment. Choosing a material runs SetSelectItem, which fills the material
 * panel, rates and picks one of its attributes, and then lets SelectMaterialAttItem choose the
 * target row on the equipment and SetMoneyDisplay price the move. The refine button sends the
 * request and records the sent attribute and the equipment. The next RefreshEquip then locates the
 * equipment row that changed and starts a three-stage effect chain, which TweenOver advances.
 * While the chain runs, mIsAnimtion holds back ReleaseLock and Refresh, and the panels are redrawn
 * only when it ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class UIEquipRefinement : UIEquipDevelopEquipBase
{
    /// <summary>
    /// Asset bundle name shared by the three effects; the other three constants are resource names
    /// that EffectResourceLoadCallback also matches.
    /// </summary>
    private const string effectABName = "xilian";
    private const string huiju = "ui_xilian_huiju";
    private const string tuowei = "ui_xilian_tuowei";
    private const string xiaosan = "ui_xilian_xiaosan";

    public UIEquipRefinementItem mMaterialItem;
    public UIEquipRefinementItem mEquipItem;
    public UILabel mNeedMoneyLabel;
    public UIButton mRefineBtn;
    public GameObject mRule;

    public GameObject mHuiJu;
    public GameObject mTuoWei;
    public GameObject mXiaoSan;
    /// <summary>
    /// Loaded effect instances, each parented under its anchor object; they stay null until the
    /// load callback has run.
    /// </summary>
    private GameObject mEffectHuiJu;
    private GameObject mEffectTuoWei;
    private GameObject mEffectXiaoSan;
    /// <summary>
    /// True from BeginAnim until the last effect tween ends or the panel is disabled.
    /// </summary>
    private bool mIsAnimtion = false;
    /// <summary>
    /// Money still missing for the current selection; 0 when the player can pay.
    /// </summary>
    private int mRefineCost;
    /// <summary>
    /// Type and level of the material attribute sent with the last refine request; RefreshEquip
    /// uses them to find the equipment row that changed.
    /// </summary>
    private MAGIC_ATTRIB mSelMagicAttrib;
    private int mSelMagicAttrValue;
    /// <summary>
    /// Equipment row the effects travel to; -1 sends them to the item icon instead.
    /// </summary>
    private int mSelEquipAttrIndex;

    /// <summary>
    /// Sums the number of random attributes over every cell of the equipped-item grid, skipping
    /// empty cells and items without attribute data.
    /// </summary>
    public static float GetEquipRandomAttrTotal()
    {
        float total = 0;

        ItemRoom roomEquip = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        for (int x = 0; x < roomEquip.width; ++x)
        {
            for (int y = 0; y < roomEquip.height; ++y)
            {
                uint itemId = roomEquip.GetCell(x, y);
                Item item = ItemManager.instance.GetItemByID(itemId);
                if (item == null || item.randMaAtt == null)
                {
                    continue;
                }
                total += item.randMaAtt.Length;
            }
        }
        return total;
    }

    /// <summary>
    /// Because the method is static, it finds the live panel through the UI manager instead of
    /// holding a reference.
    /// </summary>
    private static void EffectResourceLoadCallback(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        UIEquipDevelop ui = UIManager.Instance.GetUIByName("UIEquipDevelop") as UIEquipDevelop;
        UIEquipRefinement equipRefinement = null;
        if (ui)
        {
            equipRefinement = ui.mEquipRefinement;
        }
        if (equipRefinement)
        {
            // Stores the instance in the field that matches its resource name and parents it under
            // the matching anchor.
            switch (resName)
            {
                case huiju:
                    equipRefinement.mEffectHuiJu = obj as GameObject;
                    equipRefinement.mEffectHuiJu.transform.parent = equipRefinement.mHuiJu.transform;
                    break;
                case tuowei:
                    equipRefinement.mEffectTuoWei = obj as GameObject;
                    equipRefinement.mEffectTuoWei.transform.parent = equipRefinement.mTuoWei.transform;
                    break;
                case xiaosan:
                    equipRefinement.mEffectXiaoSan = obj as GameObject;
                    equipRefinement.mEffectXiaoSan.transform.parent = equipRefinement.mXiaoSan.transform;
                    break;
            }
            SetEffect(ui, obj as GameObject);
        }
        else
        {
            // When the panel is gone, the loaded object is destroyed rather than left without an
            // owner.
            GameObject.Destroy(obj);
        }
    }
    private static void SetEffect(UIBase uiBase, GameObject effect)
    {
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        // Raises each direct child's particle sorting order by the UI's start order, so the
        // particles draw in that UI's order range.
        for (int i = 0; i < effect.transform.childCount; ++i)
        {
            ParticleSystem ps = effect.transform.GetChild(i).GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.GetComponent<Renderer>().sortingOrder += uiBase.GetInfo().mUIDetailInfo.mStartOrder;
            }
        }
        UIBase.resetUIParticleSize(effect.transform, 1f);
    }
    private void LoadEffect()
    {
        // Each effect is requested only while its field is empty, so once the callback has filled
        // a field, later calls do not load it again.
        if (!mEffectHuiJu)
        {
            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance()
                .LoadEffect(mEquipDevelop, Global.getUIEffectPath(effectABName), huiju, EffectResourceLoadCallback, null);
        }
        if (!mEffectTuoWei)
        {
            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance()
                .LoadEffect(mEquipDevelop, Global.getUIEffectPath(effectABName), tuowei, EffectResourceLoadCallback, null);
        }
        if (!mEffectXiaoSan)
        {
            ResourceManager<UnityEngine.Object, ManyMgrs.SimpleGeneralResMgr>.GetInstance()
                .LoadEffect(mEquipDevelop, Global.getUIEffectPath(effectABName), xiaosan, EffectResourceLoadCallback, null);
        }
    }

    /// <summary>
    /// Advances the effect chain for the object whose tween finished. When mXiaoSan ends, mTuoWei
    /// moves from the material selection to the target. When mTuoWei ends, mHuiJu fades in at the
    /// target. Any other object ends the chain.
    /// </summary>
    public void TweenOver(GameObject obj)
    {
        if (obj == mXiaoSan)
        {
            mMaterialItem.HideSelectItem();
            obj.SetActive(false);
            mTuoWei.gameObject.SetActive(true);
            TweenPosition tp = mTuoWei.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            // Both ends are converted into the trail's parent space, so rows from both panels
            // share one coordinate system.
            tp.from = mMaterialItem.GetSelectPosition(mTuoWei.transform.parent);
            if (mSelEquipAttrIndex >= 0)
            {
                tp.to = mEquipItem.GetSelectPosition(mTuoWei.transform.parent, mSelEquipAttrIndex);
            }
            else
            {
                tp.to = mEquipItem.GetEquipPosition(mTuoWei.transform.parent);
            }
            tp.enabled = true;
        }
        else if (obj == mTuoWei)
        {
            obj.SetActive(false);
            mHuiJu.SetActive(true);
            TweenAlpha ta = mHuiJu.GetComponent<TweenAlpha>();
            ta.ResetToBeginning();
            ta.from = 0;
            ta.to = 1;
            ta.enabled = true;
            if (mSelEquipAttrIndex >= 0)
            {
                mHuiJu.transform.localPosition = mEquipItem.GetSelectPosition(mHuiJu.transform.parent, mSelEquipAttrIndex);
            }
            else
            {
                mHuiJu.transform.localPosition = mEquipItem.GetEquipPosition(mHuiJu.transform.parent);
            }
        }
        else
        {
            // The flag is cleared before ReleaseLock so that the base release actually runs.
            mIsAnimtion = false;
            obj.SetActive(false);
            RefreshRefinementInfo();
            ReleaseLock();

            // If the material left after the refine counts as garbage equipment, its id is
            // broadcast on Key_EquipGC.
            if (mMaterialItem.CurItem != null && mMaterialItem.CurItem.IsGarbageEquip)
            {
                Messenger<uint>.Broadcast("Key_EquipGC", mMaterialItem.CurItem.id);
            }
        }
    }
    public override void ReleaseLock()
    {
        // While effects play, the lock stays held; TweenOver or OnDisable releases it once the
        // flag is cleared.
        if (!mIsAnimtion)
        {
            base.ReleaseLock();
        }
    }
    void OnDisable()
    {
        // Leaving the screen mid-animation hides all effect anchors and drops the flag, so the
        // lock is released.
        mIsAnimtion = false;
        mHuiJu.SetActive(false);
        mTuoWei.SetActive(false);
        mXiaoSan.SetActive(false);
        ReleaseLock();
    }
    private void BeginAnim()
    {
        mIsAnimtion = true;
        // The first effect appears on the material's selected row, and that row then fades out.
        mXiaoSan.transform.localPosition = mMaterialItem.GetSelectPosition(mXiaoSan.transform.parent);
        mXiaoSan.SetActive(true);

        TweenAlpha ta = mXiaoSan.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.from = 0;
        ta.to = 1;
        ta.enabled = true;
        mMaterialItem.HideSelectItem();
    }
    public void Refresh()
    {
        if (!mIsAnimtion)
        {
            RefreshRefinementInfo();
        }
    }
    /// <summary>
    /// When a refine is pending (the refine button set mCurEquipDevelopItem), works out which
    /// equipment row received the attribute and starts the animation; otherwise it only refreshes
    /// the panels. Missing effects are requested first.
    /// </summary>
    public override void RefreshEquip()
    {
        LoadEffect();
        base.RefreshEquip();
        if (mCurEquipDevelopItem)
        {
            Item sourceItem = ItemManager.instance.GetItemByID(mCurEquipDevelopItem.ItemId);
            Item targetItem = mEquipItem.CurItem;

            mSelEquipAttrIndex = -1;
            // More attributes than the panel last showed means one was added at the end; for
            // example, 3 shown and 4 now gives row 3.
            if (sourceItem.randMaAtt.Length > targetItem.randMaAtt.Length)
            {
                mSelEquipAttrIndex = targetItem.randMaAtt.Length;
            }
            else
            {
                // Otherwise takes the first row whose type or level differs, or whose active flag
                // differs while it holds the sent attribute's type and level.
                for (int i = 0; i < sourceItem.randMaAtt.Length; ++i)
                {
                    if (sourceItem.randMaAtt[i].sMagicAttrib.attribType != targetItem.randMaAtt[i].sMagicAttrib.attribType ||
                        sourceItem.randMaAtt[i].nLvl != targetItem.randMaAtt[i].nLvl ||
                        (sourceItem.randMaAtt[i].sMagicAttrib.attribType == mSelMagicAttrib && sourceItem.randMaAtt[i].nLvl == mSelMagicAttrValue && sourceItem.randMaAtt[i].bActive != targetItem.randMaAtt[i].bActive)
                        )
                    {
                        mSelEquipAttrIndex = i;
                        break;
                    }
                }
            }
            // Fallback: takes the first row that now holds the sent attribute's type and level; if
            // there is none, -1 sends the effects to the item icon.
            if (mSelEquipAttrIndex == -1)
            {
                for (int i = 0; i < 6; ++i)
                {
                    if (sourceItem.randMaAtt.Length > i && sourceItem.randMaAtt[i].sMagicAttrib.attribType == mSelMagicAttrib && sourceItem.randMaAtt[i].nLvl == mSelMagicAttrValue)
                    {
                        mSelEquipAttrIndex = i;
                        break;
                    }
                }
            }

            BeginAnim();
        }
        else
        {
            RefreshRefinementInfo();
        }
    }
    public void RefreshRefinementInfo()
    {
        SetSelectItemVisible();
        Item matItem = null;
        if (mEquipDevelop.CurSelectItem)
        {
            Item ri = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
            mEquipItem.SetItem(ri);

            // During a pending refine, the current material is fetched again by id; otherwise the
            // first suitable bag item is proposed.
            if (mCurEquipDevelopItem && mMaterialItem.CurItem != null)
            {
                matItem = ItemManager.instance.GetItemByID(mMaterialItem.ItemId);
            }
            else
            {
                // With one=true, the list holds only the first match in bag order, unsorted.
                List<Item> items = GetFilterList(true);
                if (items.Count > 0)
                {
                    matItem = items[0];
                }
            }
        }
        else
        {
            // With no selected equipment, matItem stays null, so SetSelectItem below also resets
            // the material panel.
            mEquipItem.SetItem(null);
        }
        SetSelectItem(matItem);
    }

    public void OnClickEvent(GameObject obj)
    {
        if (!mCanClick)
        {
            return;
        }
        // Dispatches on the part of the clicked object's name before the first underscore; the
        // part after it is a row index or an item id.
        string[] objName = obj.name.Split('_');
        switch (objName[0])
        {
            case "materialItem":
                ShowMaterialEquip(true);
                break;
            case "materialAttItem":
                {
                    int i = 0;
                    // A name without a numeric suffix is ignored.
                    if (!int.TryParse(objName[1], out i))
                    {
                        break;
                    }
                    SelectMaterialAttItem(i);
                }
                break;
            case "equipAttItem":
                {
                    int i = 0;
                    if (!int.TryParse(objName[1], out i))
                    {
                        break;
                    }
                    SelectEquipAttItem(i);
                }
                break;
            case "inheritItem":
                // If ShowTips handles the click, no material is chosen.
                if (ShowTips(obj.GetComponent<UIEquipDevelopItemBase>()))
                {
                    break;
                }
                // Closes the picker, then takes the item whose id follows the underscore as the
                // material.
                mEquipDevelop.mSelectEquipObj.CloseSelectObj();
                {
                    uint itemId = 0;
                    if (!uint.TryParse(objName[1], out itemId))
                    {
                        break;
                    }
                    SetSelectItem(ItemManager.instance.GetItemByID(itemId));
                }
                break;
            case "ruleBtn":
                mRule.SetActive(true);
                break;
            case "ruleCloseBtn":
                mRule.SetActive(false);
                break;
            case "refineBtn":
                if (mEquipItem.CurItem == null || mMaterialItem.CurItem == null)
                {
                    break;
                }
                ItemSetting.BASICPROP_EQUIPMENT setting = mEquipItem.CurItem.info as ItemSetting.BASICPROP_EQUIPMENT;
                // A limit of 0 means the equipment takes no random attributes.
                if (setting.nRANumLimit == 0)
                {
                    UIManager.Instance.PushScreenTip("該裝備無法洗練屬性");
                    break;
                }
                // mRefineCost holds the shortfall from SetMoneyDisplay, so a nonzero value opens
                // the currency exchange for that amount instead of refining.
                if (mRefineCost != 0)
                {
                    UIManager.Instance.ShowDirectExchange(eCurrencyType.EC_TYPE_YINBI, mRefineCost,null);
                }
                else
                {
                    // Both a material row and a target row must be selected.
                    if (mMaterialItem.CurSelectAtt < 0 || mEquipItem.CurSelectAtt < 0)
                    {
                        break;
                    }
                    // 服务器端 计算洗练结果

                    PlayerItem.ApplyRefine(mEquipItem.ItemId, mMaterialItem.ItemId, (mEquipItem.CurSelectAtt + 1), mMaterialItem.CurSelectAtt + 1);

                    // The request above sends 1-based row numbers. This step records the sent
                    // attribute's type and level so that RefreshEquip can find where it landed.
                    if (mMaterialItem.CurItem.randMaAtt.Length > mMaterialItem.CurSelectAtt)
                    {
                        RandomMaSet rms = mMaterialItem.CurItem.randMaAtt[mMaterialItem.CurSelectAtt];
                        mSelMagicAttrib = rms.sMagicAttrib.attribType;
                        mSelMagicAttrValue = rms.nLvl;
                    }
                    // Marks a refine as pending and blocks clicks, so the next RefreshEquip
                    // animates instead of redrawing.
                    mCurEquipDevelopItem = mEquipDevelop.CurSelectItem;
                    mCanClick = false;
                }
                break;
            case "curEquip":
                {
                    UIManager.Instance.ShowTips(ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId));
                }
                break;
        }
    }

    /// <summary>
    /// Picks the equipment row that the chosen material attribute will replace or fill, and sets
    /// whether the player may change that choice.
    /// </summary>
    private void SelectMaterialAttItem(int index)
    {
        mMaterialItem.SetSelectItem(index);
        if (index >= 0)
        {
            RandomMaSet matAttr = mMaterialItem.CurItem.randMaAtt[index];
            RandomMaSet[] equipAttrs = mEquipItem.CurItem.randMaAtt;

            RandomMaSet targetAttr = null;
            int iMax = -1;
            // Rows of the same type win, lowest level first, and the earliest row stays on equal
            // levels. For example, rows of that type at levels 5 and 3 pick the level 3 row.
            for (int i = 0; i < equipAttrs.Length; ++i)
            {
                RandomMaSet itemAttr = equipAttrs[i];
                if (itemAttr.sMagicAttrib.attribType == matAttr.sMagicAttrib.attribType)
                {
                    if (targetAttr != null)
                    {
                        if (targetAttr.nLvl > itemAttr.nLvl)
                        {
                            targetAttr = itemAttr;
                            iMax = i;
                        }
                    }
                    else
                    {
                        targetAttr = itemAttr;
                        iMax = i;
                    }
                }
            }
            if (iMax == -1)
            {
                ItemSetting.BASICPROP_EQUIPMENT es = mEquipItem.CurItem.info as ItemSetting.BASICPROP_EQUIPMENT;
                // With no same-type row, a free slot is used if the limit allows it; for example,
                // 2 attributes with limit 4 targets row 2. That choice is fixed, so the rows are
                // made unclickable.
                if (equipAttrs.Length < es.nRANumLimit)
                {
                    iMax = equipAttrs.Length;
                    mEquipItem.SetClickState(false);
                }
                else
                {
                    targetAttr = null;
                    // When all slots are full, the lowest-level row of any type is proposed, and
                    // rows stay clickable so the player can pick another.
                    for (int i = 0; i < equipAttrs.Length; ++i)
                    {
                        if (targetAttr == null ||
                            targetAttr.nLvl > equipAttrs[i].nLvl)
                        {
                            targetAttr = equipAttrs[i];
                            iMax = i;
                        }
                    }
                    mEquipItem.SetClickState(true);
                }
            }
            else
            {
                // A same-type match is a fixed target.
                mEquipItem.SetClickState(false);
            }
            if (iMax == -1)
            {
                // Reached only when the equipment has no attributes and a limit of 0.
                Debug.LogErrorFormat("can't find appropriate att item on equip");
            }
            else
            {
                mEquipItem.SetSelectItem(iMax);
            }
        }
        else
        {
            // Clearing the material selection clears the target too.
            mEquipItem.SetSelectItem(index);
            mEquipItem.SetClickState(false);
        }
        SetMoneyDisplay();
    }
    private void SelectEquipAttItem(int index)
    {
        mEquipItem.SetSelectItem(index);
        SetMoneyDisplay();
    }
    public void SetMoneyDisplay()
    {
        int cost = -1;

        // The player's funds come from the bound-money task value.
        int haveMoney = Player.me.mTaskValue.GetTaskValueEx((uint)GameDefine.TASKVALUE_BINDMONEY);
        if (mMaterialItem.CurItem != null && mEquipItem.CurItem != null && mMaterialItem.CurSelectAtt >= 0 && mEquipItem.CurSelectAtt >= 0)
        {
            RandomMaSet attrib = mMaterialItem.CurItem.randMaAtt[mMaterialItem.CurSelectAtt];
            // The price depends on the material attribute's level and its distance from the
            // equipment's level; for example, a level 6 attribute on level 10 equipment passes 6
            // and 4.
            cost = ItemSetting.GetEquipRefineCost(attrib.nLvl, Math.Abs(attrib.nLvl - mEquipItem.CurItem.index.nLevel));
        }
        // cost stays -1 unless both items and both rows are set, and in that case the button is
        // hidden.
        if (cost < 0)
        {
            mNeedMoneyLabel.text = "";
            mRefineBtn.gameObject.SetActive(false);
        }
        else
        {
            mRefineBtn.gameObject.SetActive(true);
            if (cost > haveMoney)
            {
                mNeedMoneyLabel.text = string.Format("[ff0000]<bs>x{0}[-]", cost);
                // Stores the shortfall and shows the cost in red; for example, a cost of 500 with
                // 300 owned stores 200.
                mRefineCost = cost - haveMoney;
            }
            else
            {
                mNeedMoneyLabel.text = string.Format("<bs>x{0}", cost);
                mRefineCost = 0;
            }
        }
    }
    /// <summary>
    /// The order matters: the material panel must hold the item before its rows are rated, and the
    /// rating picks the selection that the cost depends on.
    /// </summary>
    private void SetSelectItem(Item item)
    {
        mMaterialItem.SetItem(item);
        SetMatrialAttItemState();
        SetMoneyDisplay();
    }
    private void SetMatrialAttItemState()
    {
        int selectIndex = -1;
        // 材料集合
        RandomMaSet tempMax = null;
        if (mMaterialItem.CurItem != null && mEquipItem.CurItem != null)
        {
            RandomMaSet[] matAttrs = mMaterialItem.CurItem.randMaAtt;
            RandomMaSet[] itemAttrs = mEquipItem.CurItem.randMaAtt;
            // A material attribute is marked unusable (bResult) only when the first equipment row
            // of its type has a higher level; with no such row, or an equal or lower level, it
            // stays usable.
            for (int i = 0; i < matAttrs.Length; ++i)
            {
                bool bResult = false;
                for (int j = 0; j < itemAttrs.Length; ++j)
                {
                    // 找到装备上一条相同的属性
                    if (matAttrs[i].sMagicAttrib.attribType == itemAttrs[j].sMagicAttrib.attribType)
                    {
                        // 装备属性是否优于材料
                        if (matAttrs[i].nLvl >= itemAttrs[j].nLvl)
                        {
                            break;
                        }
                        bResult = true;
                        break;
                    }
                }
                mMaterialItem.SetSingleClickState(i, !bResult);
                // Among usable rows the highest level is chosen, earliest on ties. For example,
                // material A4, B6 against equipment A5 dims A and selects B at row 1.
                if (!bResult)
                {
                    if (tempMax == null || tempMax.nLvl < matAttrs[i].nLvl)
                    {
                        tempMax = matAttrs[i];
                        selectIndex = i;
                    }
                }
            }
        }
        // selectIndex is -1 when nothing is usable, which clears both selections.
        SelectMaterialAttItem(selectIndex);
    }
    private void ShowMaterialEquip(bool show)
    {
        if(show && mEquipDevelop.CurSelectItem)
        { 
            List<Item> items = GetFilterList();
            if (items.Count > 0)
            { 
                // Passes this component and the method name so that picks are routed back to
                // OnClickEvent.
                mEquipDevelop.mSelectEquipObj.ShowSelectObj(items,this, "OnClickEvent");
            }
            else
            { 
                UIManager.Instance.PushScreenTip("沒有裝備可用來洗鍊");
            }
        }
        else
        {
            mEquipDevelop.mSelectEquipObj.CloseSelectObj();
        }
    }

    /// <summary>
    /// Collects bag equipment that can serve as material: an item must have random attributes and
    /// share genre and detail type with the selected equipment.
    /// </summary>
    private List<Item> GetFilterList(bool one = false)
    {
        List<Item> items = new List<Item>();
        if (mEquipDevelop.CurSelectItem)
        {
            ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
            Item equipItem = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
            ItemSetting.BPT_EQUIP_REQATTR[] requirements = (equipItem.info as ItemSetting.BASICPROP_EQUIPMENT).aryReq;
            // Used only to decide whether the level check below runs.
            int faction = -1;
            for (int k = 0; k < requirements.Length; ++k)
            {
                if (requirements[k].eType == KE_ITEM_REQUIREMENT.emEQUIP_REQ_FACTION)
                {
                    faction = requirements[k].nValue;
                    break;
                }
            }
            int level = Player.me.GetLevel();

            for (int i = 0; i < room.width; ++i)
            {
                for (int j = 0; j < room.height; ++j)
                {
                    uint itemId = room.GetCell(i, j);
                    if (itemId > 0)
                    {
                        Item item = ItemManager.instance.GetItemByID(room.GetCell(i, j));
                        if (item != null && item.IsEquip && item.randMaAtt.Length > 0 && equipItem.index.nDetailType == item.index.nDetailType &&
                            equipItem.index.nGenre == item.index.nGenre)
                        {
                            bool match = true;
                            // Candidates are checked only when the selected equipment has a
                            // faction requirement, and then only their level requirement against
                            // the player's level.
                            if (faction >= 0)
                            {
                                requirements = (item.info as ItemSetting.BASICPROP_EQUIPMENT).aryReq;
                                for (int k = 0; k < requirements.Length; ++k)
                                {
                                    if (requirements[k].eType == KE_ITEM_REQUIREMENT.emEQUIP_REQ_LEVEL)
                                    {
                                        if (requirements[k].nValue > level)
                                        {
                                            match = false;
                                        }
                                    }
                                    if (!match)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (match)
                            {
                                items.Add(item);
                                // With one set, the first match is returned at once and the sort
                                // is skipped.
                                if (one)
                                {
                                    return items;
                                }
                            }
                        }
                    }
                }
            }
        }
        // Sorts by nParticular descending, then nLevel descending; for example, particulars 5 and
        // 2 put the 5 first.
        items.Sort((Item x, Item y) =>
        {
            if (x.index.nParticular != y.index.nParticular)
            {
                return -x.index.nParticular.CompareTo(y.index.nParticular);
            }
            return -x.index.nLevel.CompareTo(y.index.nLevel);
        });
        return items;
    }
}
