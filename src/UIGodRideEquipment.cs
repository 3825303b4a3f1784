/*
 * Runs the GodRide equipment panel: four equip slots (cushion, ribbon, ring, bell), each with a
 * level, an exp bar and an attribute comparison. A material list switches between an equip view,
 * where items only open tips, and a recycle view, where selected items are fed to the chosen slot
 * as exp. mCurSelIndex picks the slot every refresh reads, and grid child i is read as the view of
 * mMaterialItemList[i]. In recycle view, CalculateOffset turns the selection into a preview that
 * NextEquipData and SetExpBar add to the stored level and exp. Messenger item, room, task and
 * enhance events drive the refreshes, and mCanClick holds back a second recycle request until its
 * result arrives.
 */
using Engine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGodRideEquipment : MonoBehaviour
{
    /// <summary>
    /// Order must match RideEquipItems and the number in "equipItem_i" names; index i in each means
    /// the same slot.
    /// </summary>
    private KE_EQUIP_POSITION[] mRideEquipPoses = { KE_EQUIP_POSITION.EQUIP_RIDE_CUSHION, KE_EQUIP_POSITION.EQUIP_RIDE_RIBBON, KE_EQUIP_POSITION.EQUIP_RIDE_RING, KE_EQUIP_POSITION.EQUIP_RIDE_BELL };
    private List<Item> mMaterialItemList = new List<Item>();
    private bool mCanClick = true;
    /// <summary>
    /// How many levels past the current one NextEquipData looks. It is 1 outside a recycle preview;
    /// CalculateOffset adds one for each level the selected materials would fill.
    /// </summary>
    private int mNextLvlOffset = 1;
    /// <summary>
    /// Number of "quality" events OnClickEvent discards before acting. It counts down on every such
    /// event, also after passing zero.
    /// </summary>
    private int mIgnoreQualityEventCount = 4;
    public UIBase BaseUI;
    public GameObject SelObj;
    public UIMainGeneralItem[] RideEquipItems;
    public UILabel UpgradeTipsLabel;
    public Transform SelPropItemAnchor;
    public UIWingSystemProperty BattlePoint;
    public UIMainGeneralItem ProgressBar;
    public UIWingSystemProperty[] PropertyItems;

    public UILabel EquipPosName;
    public UIScrollView MaterailView;
    public UIGrid MaterailGrid;
    public UIGodRideMaterialItem MaterailItem;

    public GameObject EquipObj;
    public GameObject RecycleObj;
    public PropQuality[] RecyleDefaultSelQualities;

    private UIPropItem mCurSelPropItem;
    private int mCurSelIndex;
    /// <summary>
    /// Bitmask with bit (byte)quality set for each quality chosen for recycling; the whole orange
    /// range shares the Orange bit.
    /// </summary>
    private int mCurSelRecyleQuality = 0;       //选择的回收品质
    /// <summary>
    /// Exp added to the stored exp in SetExpBar for the recycle preview. It is negative once a
    /// level would be filled, so the bar then counts from zero at the new level.
    /// </summary>
    private int mCurExpOffset;
    /// <summary>
    /// The view state is just whether EquipObj is active: true in the equip view, false in the
    /// recycle view.
    /// </summary>
    private bool MaterialIsEquipState { get { return EquipObj.activeSelf; } }

    /// <summary>
    /// Looked up anew on every read from the selected slot's stored level, so it never reflects the
    /// preview.
    /// </summary>
    private GodRideManager.RideEquipData CurEquipData
    {
        get
        {
            KE_EQUIP_POSITION pos = mRideEquipPoses[mCurSelIndex];
            int curLvl = Singleton<GodRideManager>.Instance.GetRideEquipLvl(pos);
            GodRideManager.RideEquipData curData = Singleton<GodRideManager>.Instance.GetRideEquipData(pos, curLvl);
            return curData;
        }
    }

    /// <summary>
    /// Starts at current level + mNextLvlOffset and steps down until a level has data, never going
    /// below current + 1. Example: level 3, offset 4, last level 5 tries 7, then 6, then returns 5.
    /// It returns null when even current + 1 has no data, that is at max level.
    /// </summary>
    private GodRideManager.RideEquipData NextEquipData
    {
        get
        {
            KE_EQUIP_POSITION pos = mRideEquipPoses[mCurSelIndex];
            int curLvl = Singleton<GodRideManager>.Instance.GetRideEquipLvl(pos);
            int nextLvl = curLvl + mNextLvlOffset;
            GodRideManager.RideEquipData nextData = null;
            while (nextData == null && nextLvl > curLvl)
            {
                nextData = Singleton<GodRideManager>.Instance.GetRideEquipData(pos, nextLvl--);
            }
            return nextData;
        }
    }

    /// <summary>
    /// Created on first use in RefreshRecyleTips by cloning the first slot's mExtObj.
    /// </summary>
    private GameObject mRecyleTipsObj;

    #region 实现
    private void Awake()
    {
        // Init runs before the listeners are added; each listener is removed with the same key and
        // handler in OnDestroy.
        Init();
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger<ITEM_ROOM, ITEM_ROOM>.AddListener("UpdateItemRoom", OnUpdateRoom);
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint>.AddListener("RemoveItem", OnRemoveItem);
        Messenger<PlayerItem.ENHANCE_MODE, int>.AddListener("Key_EquipDevelop", OnEnhanceResult);
    }

    private void OnDestroy()
    {
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger<ITEM_ROOM, ITEM_ROOM>.RemoveListener("UpdateItemRoom", OnUpdateRoom);
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint>.RemoveListener("RemoveItem", OnRemoveItem);
        Messenger<PlayerItem.ENHANCE_MODE, int>.RemoveListener("Key_EquipDevelop", OnEnhanceResult);
    }


    private void OnTaskValueChange(int groupId, int taskId)
    {
        // Only level or exp task changes of the selected slot within GodRideManager.GroupId
        // refresh the panel; other slots' task changes are ignored here.
        if (groupId == GodRideManager.GroupId)
        {
            KE_EQUIP_POSITION pos = mRideEquipPoses[mCurSelIndex];
            int lvlTaskId = Singleton<GodRideManager>.Instance.GetRideEquipLvlTaskId(pos);
            int expTaskId = Singleton<GodRideManager>.Instance.GetRideEquipExpTaskId(pos);
            if (lvlTaskId == taskId || expTaskId == taskId)
            {
                RefreshEquip();
                RefreshMaterailItem();
                RefreshSlotAtt();
                SetExpBar(true);
            }
        }
    }

    void OnEnhanceResult(PlayerItem.ENHANCE_MODE mode, int result)
    {
        // Only ride enhance results are handled, and result 1 refreshes the panel. mCanClick is
        // re-enabled for any ride result, so a failed request also unblocks recycling and
        // OnRemoveItem.
        if (mode ==  PlayerItem.ENHANCE_MODE.emENHANCE_MODE_RIDE)
        {
            if (result == 1)
            {
                RefreshEquip();
                RefreshMaterailItem();
                RefreshSlotAtt();
                SetExpBar(false);
            }      
            mCanClick = true;
        }
    }

    private void OnUpdateRoom(ITEM_ROOM from, ITEM_ROOM to)
    {
        // Only moves into or out of the EQUIP room matter.
        if (from == ITEM_ROOM.EQUIP || to == ITEM_ROOM.EQUIP)
        {
            RefreshEquip();
            RefreshMaterailItem();

            bool needRefreshPropItem = true;
            // In recycle view with a level preview, RefreshSlotAtt redraws the preview and
            // re-inits the prop item itself, so the separate re-init below is skipped. With only
            // an exp offset, just the bar is redrawn.
            if (!MaterialIsEquipState)       //回收状态
            {
                if (mNextLvlOffset != 1)
                {
                    RefreshSlotAtt();
                    SetExpBar(true);
                    needRefreshPropItem = false;
                }
                else if (mCurExpOffset != 0)
                {
                    SetExpBar(true);
                }
            }

            if (needRefreshPropItem)
            {
                Item item = GetSelEquipItem();
                if (item != null)
                {                    
                    mCurSelPropItem.Init(item, (int)PropFrom.FROM_NULL, 1, null);
                }
                else
                {
                    mCurSelPropItem.ResetUI();
                }
            }

            
            // Makes UIGodRide re-read CanUpgrade for its red-dot tip.
            Messenger.Broadcast("Key_GodRideNoticeTips");
        }
    }

    private void OnRemoveItem(uint id)
    {
        // Ignored while a recycle request is pending; OnEnhanceResult then rebuilds the whole
        // list.
        if (!mCanClick) return;

        for (int i = 0; i < mMaterialItemList.Count; i++)
        {
            if (mMaterialItemList[i].id == id)
            {
                // The grid is rebuilt with one fewer child so it stays parallel to the list.
                mMaterialItemList.RemoveAt(i);

                UIHelper.InitItem<UIGodRideMaterialItem>(MaterailGrid.transform, MaterailItem, mMaterialItemList.Count, MaterialItemCallBack);
                MaterailGrid.Reposition();

                // The view is dragged to the item that took the removed one's place, or to the new
                // last item. Example: 5 items, index 4 removed, so Count is 4, i == Count and the
                // target is 3. Removing index 1 gives target 1, and an empty list gives no drag.
                int targetIndex = -1;   //拖拽的索引位置
                if (mMaterialItemList.Count >= 1)
                {
                    if (i == mMaterialItemList.Count)
                    {
                        targetIndex = i - 1;
                    }
                    else
                    {
                        targetIndex = i;
                    }
                }

                //拖拽到当前位置
                Transform drapTarget = null;
                if (targetIndex >= 0)
                {
                    drapTarget = MaterailGrid.transform.GetChild(targetIndex);
                }
                if (drapTarget != null)
                    MaterailView.GetComponent<UIPanel>().DragTargetToPanel(drapTarget, 13f);

                // The selected slot's red dot is rechecked because its material stock changed.
                RideEquipItems[mCurSelIndex].mExtObj.SetActive(Singleton<GodRideManager>.Instance.RideEquipHasTips(mRideEquipPoses[mCurSelIndex]));
                if (!MaterialIsEquipState)       //回收状态
                {
                    RefreshSlotAtt();
                    SetExpBar(true);
                }
                break;
            }
        }


    }

    /// <summary>
    /// Materials are reloaded only when the new item fits the selected slot. The red dot is updated
    /// for whichever slot matches the item's equip position.
    /// </summary>
    private void OnAddItem(uint id, byte way)
    {
        Item item = ItemManager.instance.GetItemByID(id);
        int equipPos = ItemManager.GetEquipPos(item.index.nDetailType);
        if (equipPos == (int)mRideEquipPoses[mCurSelIndex])
        {
            RefreshMaterailItem();
        }

        for (int i = 0; i < mRideEquipPoses.Length; i++)
        {
            if ((int)mRideEquipPoses[i] == equipPos)
            {
                RideEquipItems[i].mExtObj.SetActive(Singleton<GodRideManager>.Instance.RideEquipHasTips(mRideEquipPoses[i]));
                break;
            }
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // Routed by object name: the text before '_' picks the action. The number after it is a
        // slot index for equipItem and a PropQuality value for quality.
        string[] strs = obj.name.Split('_');
        switch (strs[0])
        {
            //装备选中
            case "equipItem":
                {
                    int index = int.Parse(strs[1]);
                    // Clicking another slot selects it; clicking the selected slot again opens
                    // tips for the equipped item, if there is one.
                    if (mCurSelIndex != index)
                    {

                        SelItem(index);
                    }
                    else
                    {
                        Item equip = GetSelEquipItem();
                        if (equip != null)
                        {
                            UIManager.Instance.ShowTips(equip.id, BaseUI, false);
                        }
                    }
                    break;
                }

            //材料
            case "materialItem":
                {
                    UIGodRideMaterialItem materialItem = obj.GetComponent<UIGodRideMaterialItem>();
                    if (MaterialIsEquipState)       //装备材料状态
                    {
                        UIManager.Instance.ShowTips(materialItem.CurItem.id);
                    }
                    else
                    {
                        UIManager.Instance.ShowTips(materialItem.CurItem);
                    }

                    break;
                }
            //去回收按钮
            case "gotoRecycleBtn":
                {
                    if (MaterialIsEquipState)       //装备材料状态
                    {
                        SwitchRecycleAndEquip();
                    }
                    break;
                }
            //去装备按钮
            case "gotoEquipBtn":
                {
                    if (!MaterialIsEquipState)      //回收状态
                    {
                        SwitchRecycleAndEquip();
                    }
                    break;
                }
            //执行回收
            case "doRecycleBtn":
                {
                    // Uses only current level + 1, independent of the preview. It is blocked at
                    // max level or when that level's NeedRideLevel exceeds the GodRide level.
                    // Selected ids are collected by walking grid children parallel to
                    // mMaterialItemList, and nothing is sent when none is selected. mCanClick
                    // stays false until OnEnhanceResult.
                    if (!mCanClick) break;
                    KE_EQUIP_POSITION pos = mRideEquipPoses[mCurSelIndex];
                    int curLvl = Singleton<GodRideManager>.Instance.GetRideEquipLvl(pos);
                    int nextLvl = curLvl + 1;
                    GodRideManager.RideEquipData nextData = Singleton<GodRideManager>.Instance.GetRideEquipData(pos, nextLvl);
                    if (nextData == null)
                    {
                        UIManager.Instance.PushScreenTip("已達到最高等級");
                    }
                    else
                    {
                        int rideLvl = Singleton<GodRideManager>.Instance.GetGodRideLvl();
                        if (nextData.NeedRideLevel > rideLvl)
                        {
                            WingSystemSettingData rideData = Singleton<GodRideManager>.Instance.GetGodRideData(nextData.NeedRideLevel);
                            UIManager.Instance.PushScreenTip(string.Format("需要先將坐騎進階到{0}階{1}星", rideData.Stage, rideData.Star));
                        }
                        else
                        {
                            List<uint> ids = new List<uint>();
                            for (int i = 0; i < mMaterialItemList.Count; i++)
                            {
                                UIGodRideMaterialItem item = MaterailGrid.transform.GetChild(i).GetComponent<UIGodRideMaterialItem>();
                                if (item.IsSel) ids.Add(item.CurItem.id);
                            }
                            if (ids.Count > 0)
                            {
                                PlayerItem.ApplyEnhanceRideEquip((byte)mRideEquipPoses[mCurSelIndex], ids);
                                mCanClick = false;
                            }
                        }
                    }
                    break;
                }
            //品质选择
            case "quality":
                {
                    // The toggle's new value goes into the bitmask and is applied to every listed
                    // item of that quality, with the orange range matched as one. The preview is
                    // redrawn only if some item changed.
                    if (mIgnoreQualityEventCount-- > 0) break;
                    UIToggle toggle = obj.GetComponent<UIToggle>();
                    PropQuality quality = (PropQuality)int.Parse(strs[1]);
                    SelQuality(quality, toggle.value);
                    bool hasModify = false;
                    for (int i = 0; i < mMaterialItemList.Count; i++)
                    {
                        if (IsSameQuality(quality, mMaterialItemList[i].info.mPropQuality))
                        {
                            UIGodRideMaterialItem item = MaterailGrid.transform.GetChild(i).GetComponent<UIGodRideMaterialItem>();
                            item.SelItem(toggle.value);
                            hasModify = true;
                        }
                    }
                    if (hasModify)
                    {
                        RefreshSlotAtt();
                        SetExpBar(true);
                    }
                    break;
                }
            //经验奖励
            case "upgradeAwardBtn":
                {
                    UIManager.Instance.PushScreenTip("功能暫未完成");
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Flips one material's selection, then recomputes the preview through RefreshSlotAtt, which
    /// calls CalculateOffset, and redraws the bar.
    /// </summary>
    public void MaterailItemSel(UIGodRideMaterialItem item)
    {        
        item.SelItem(!item.IsSel);
        RefreshSlotAtt();
        SetExpBar(true);
    }
    #endregion

    #region 装备栏部分
    /// <summary>
    /// Default recycle qualities go into the bitmask before SelItem(0) builds the material list,
    /// since the recycle view of each material item reads that mask.
    /// </summary>
    private void Init()
    {
        BattlePoint.propertyName.bitmapFont = UIManager.Instance.mFightFont;
        BattlePoint.currentValue.bitmapFont = UIManager.Instance.mFightFont;
        BattlePoint.nextValue.bitmapFont = UIManager.Instance.mFightFont;

        for (int i = 0; i < RecyleDefaultSelQualities.Length; i++)
        {
            SelQuality(RecyleDefaultSelQualities[i], true);
        }

        RefreshEquip();
        SelItem(0);
    }

    void RefreshEquip()
    {
        ItemRoom equipRoom = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        for (int i = 0; i < mRideEquipPoses.Length; i++)
        {
            // A cell value of 0 means nothing is equipped at that position.
            uint cell = equipRoom.GetCell((int)mRideEquipPoses[i]);
            if (cell > 0)
            {
                RefreshEquipItem(RideEquipItems[i], ItemManager.instance.GetItemByID(cell));
            }
            else
            {
                RefreshEquipItem(RideEquipItems[i], null);
            }

            RideEquipItems[i].mExtObj.SetActive(Singleton<GodRideManager>.Instance.RideEquipHasTips(mRideEquipPoses[i]));
        }
    }

    void RefreshEquipItem(UIMainGeneralItem equipItem, Item equip)
    {
        // The label shows the quality colour, the name and the slot level; "[-]" closes the colour
        // tag.
        if (equip != null)
        {
            UIPropItem.setIconBg(equipItem.mExtSpr, equip.info, true);
            UIPropItem.setIcon(equipItem.mIcon, equip.info);
            equipItem.mDes.text = string.Format("{0}{1} {2}級[-]", ItemManager.GetColorStr(equip.info.mPropQuality), equip.info.szName, Singleton<GodRideManager>.Instance.GetRideEquipLvl(equip.index.nDetailType));
        }
        else
        {
            UIPropItem.setIconBg(equipItem.mExtSpr, PropQuality.Null, true);
            if (equipItem.mIcon != null && equipItem.mIcon.atlas != null)
            {
                // A sprite from a dynamic atlas is released from it before the atlas reference is
                // cleared.
                if (equipItem.mIcon.atlas.mIsDynamicAtlas)
                {
                    DynamicAtlasMgr.Instance.DelUISprite(equipItem.mIcon, equipItem.mIcon.spriteName);
                }
                equipItem.mIcon.atlas = null;
            }
                
            equipItem.mDes.text = "";
        }
    }

    /// <summary>
    /// 选中装备
    /// </summary>
    /// <param name="index"></param>
    void SelItem(int index)
    {
        // The selection marker moves over the chosen slot, then the material list, attributes and
        // exp bar are rebuilt for that slot.
        mCurSelIndex = index;

        if (!SelObj.activeSelf) SelObj.SetActive(true);
        SelObj.transform.position = RideEquipItems[index].transform.position;

        RefreshMaterail();
        RefreshSlotAtt();
        SetExpBar(true);
    }

    Item GetSelEquipItem()
    {
        ItemRoom equipRoom = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        uint uid = equipRoom.GetCell((int)mRideEquipPoses[mCurSelIndex]);
        Item equip = null;
        if (uid > 0)
        {
            equip = ItemManager.instance.GetItemByID(uid);
        }

        return equip;
    }

    /// <summary>
    /// 刷新属性
    /// </summary>
    void RefreshSlotAtt()
    {
        // The offsets are computed first, so CurEquipData and NextEquipData below show the recycle
        // preview.
        CalculateOffset();

        if (!mCurSelPropItem)
        {
            mCurSelPropItem = UIPropItemMgr.Instance.GetPropItem(BaseUI, SelPropItemAnchor, Vector3.zero, "propItem");
        }

        Item curEquip = GetSelEquipItem();
        int descIndex = 0;
        if (curEquip != null)
        {
            mCurSelPropItem.Init(curEquip, (int)PropFrom.FROM_NULL, 1, null);
            
        }
        else
        {
            mCurSelPropItem.ResetUI();
        }

        GodRideManager.RideEquipData curEquipData = CurEquipData;
        GodRideManager.RideEquipData nextEquipData = NextEquipData;

        //当前等级加成
        MagicAttrib[] curAttribs = CurEquipData != null ? CurEquipData.Attribs : null;
        //下一等级加成
        MagicAttrib[] nextAttribs = nextEquipData != null ? nextEquipData.Attribs : null;
        //加成最大数量
        int max = curAttribs != null ? curAttribs.Length : nextAttribs.Length;
        // The row count follows the current level's attributes, or the next level's when there is
        // no current data. Each attribute text has its colour symbols removed and is split at '+'.
        // A text with exactly one '+' fills the name and value, so "Attack+120" gives "Attack" and
        // "120". The next level's name wins when both exist. Unused rows are blanked and their
        // arrows hidden.
        for (int i = 0; i < max; i++)
        {
            UIWingSystemProperty item = PropertyItems[descIndex++];
            if (!item.gameObject.activeSelf) item.gameObject.SetActive(true);

            string propName = string.Empty;
            string curNum = string.Empty;
            string nextNum = string.Empty;

            string curMagicDes = (curAttribs == null || curAttribs.Length <= i) ? "" : UIHelper.GetMagicDesc(curAttribs[i]);
            curMagicDes = UIHelper.ClearColorSymbol(curMagicDes);
            string[] curInfos = curMagicDes.Split('+');
            string nextMagicDes = (nextAttribs == null || nextAttribs.Length <= i) ? "" : UIHelper.GetMagicDesc(nextAttribs[i]);
            nextMagicDes = UIHelper.ClearColorSymbol(nextMagicDes);
            string[] nextInfos = nextMagicDes.Split('+');
            if (curInfos.Length == 2)
            {
                propName = curInfos[0];
                curNum = curInfos[1];
            }

            if (nextInfos.Length == 2)
            {
                propName = nextInfos[0];
                nextNum = nextInfos[1];
            }
            item.SetData(propName, curNum, nextNum);
            item.arrow.gameObject.SetActive(true);
        }

        while (descIndex < PropertyItems.Length)
        {
            UIWingSystemProperty item = PropertyItems[descIndex++];
            item.SetData("", " ", " ");
            item.arrow.gameObject.SetActive(false);
        }

        BattlePoint.propertyName.bitmapFont = UIManager.Instance.mFightFont;
        BattlePoint.currentValue.bitmapFont = UIManager.Instance.mFightFont;
        BattlePoint.nextValue.bitmapFont = UIManager.Instance.mFightFont;
        // The next value stays empty at max level.
        BattlePoint.SetData("戰力", curEquipData != null ? curEquipData.BattlePoint.ToString() : "0", nextEquipData != null ? nextEquipData.BattlePoint.ToString() : "");

        // Shows the max-level text, or the GodRide stage and star the next level needs; otherwise
        // the label is empty.
        if (nextEquipData == null)
        {
            UpgradeTipsLabel.text = "已達到最高等級";
        }
        else
        {
            int rideLvl = Singleton<GodRideManager>.Instance.GetGodRideLvl();
            if (nextEquipData.NeedRideLevel > rideLvl)
            {
                WingSystemSettingData rideData = Singleton<GodRideManager>.Instance.GetGodRideData(nextEquipData.NeedRideLevel);
                if (rideData != null)
                {
                    UpgradeTipsLabel.text = string.Format("需要先將坐騎進階到{0}階{1}星[-]", rideData.Stage, rideData.Star);
                }
                else
                {
                    UpgradeTipsLabel.text = string.Empty;
                }                
            }
            else
            {
                UpgradeTipsLabel.text = string.Empty;
            }
        }

        
    }

    /// <summary>
    /// Shows stored exp plus mCurExpOffset against the next level's Exp. Example: exp 30, offset
    /// 50, next Exp 100 gives 80/100 and fill 0.8. At max level the target is exp itself, so the
    /// bar is full. When that is 0, the text is cleared and the level label is moved to x 0.
    /// </summary>
    void SetExpBar(bool setBarImme = true)
    {
        GodRideManager.RideEquipData curEquipData = CurEquipData;
        GodRideManager.RideEquipData nextEquipData = NextEquipData;
        ProgressBar.mDes.text = string.Format("{0}級", curEquipData != null ? curEquipData.Level : 0);
        ProgressBar.mExtLabel.gameObject.SetActive(nextEquipData != null);
        ProgressBar.mExtSpr.gameObject.SetActive(nextEquipData != null);
        if (nextEquipData != null)
        {
            ProgressBar.mExtLabel.text = string.Format("{0}級", nextEquipData.Level);
        }

        int exp = Singleton<GodRideManager>.Instance.GetRideEquipExp(mRideEquipPoses[mCurSelIndex]) + mCurExpOffset;
        int totalExp = nextEquipData != null ? nextEquipData.Exp : exp;
        ProgressBar.mIcon.fillAmount = totalExp == 0 ? 1 : (float)exp / totalExp;
        ProgressBar.mExtObj.GetComponent<UILabel>().text = totalExp == 0 ? string.Empty : string.Format("{0}/{1}", exp, totalExp);
        ProgressBar.mDes.transform.localPosition = totalExp == 0 ? new Vector3(0, 32, 0) : new Vector3(-70, 32, 0);
    }
    #endregion

    #region 材料栏部分
    void RefreshMaterail()
    {
        // The slot's detail type picks the title and the kind of equipment listed as material.
        int detailType = Singleton<GodRideManager>.Instance.GetDetailType(mRideEquipPoses[mCurSelIndex]);
        EquipPosName.text = ItemManager.GetPartDes(detailType);
        RefreshMaterailItem();
    }

    void RefreshMaterailItem()
    {
        int detailType = Singleton<GodRideManager>.Instance.GetDetailType(mRideEquipPoses[mCurSelIndex]);
        // The list is replaced with the manager's same-type equipment and sorted by battlePoint,
        // highest first, through the negated comparison.
        mMaterialItemList = Singleton<GodRideManager>.Instance.GetSameTypeEquip(detailType);
        mMaterialItemList.Sort((x, y) =>
        {
            return -x.battlePoint.CompareTo(y.battlePoint);
        });

        // One grid child per list item is filled through MaterialItemCallBack, then the recycle
        // tip is updated.
        UIHelper.InitItem<UIGodRideMaterialItem>(MaterailGrid.transform, MaterailItem, mMaterialItemList.Count, MaterialItemCallBack);
        MaterailGrid.Reposition();
        MaterailView.ResetPosition();

        RefreshRecyleTips();
    }

    void MaterialItemCallBack(UIGodRideMaterialItem materialItem, int index)
    {
        Item item = mMaterialItemList[index];
        // The name lets OnClickEvent route clicks on it. In recycle view the item is selectable
        // and starts selected when its quality bit is set.
        materialItem.name = string.Format("materialItem_{0}", item.id);
        materialItem.SetItem(item);
        if (MaterialIsEquipState)       //装备材料状态
        {
            materialItem.ChangeState(false, false);
        }
        else
        {
            materialItem.ChangeState(true, IsQualitySel(item.info.mPropQuality));
        }
    }
    #endregion

    #region 回收
    void SwitchRecycleAndEquip()
    {
        if (MaterialIsEquipState)
        {
            EquipObj.SetActive(false);
            RecycleObj.SetActive(true);
        }
        else
        {
            EquipObj.SetActive(true);
            RecycleObj.SetActive(false);
        }

        // Every material child is switched to the new view. RefreshSlotAtt then clears or
        // recomputes the preview through CalculateOffset.
        for (int i = 0; i < mMaterialItemList.Count; i++)
        {
            UIGodRideMaterialItem materialItem = MaterailGrid.transform.GetChild(i).GetComponent<UIGodRideMaterialItem>();
            if (MaterialIsEquipState)
            {
                materialItem.ChangeState(false, false);
            }
            else
            {
                materialItem.ChangeState(true, IsQualitySel(materialItem.CurItem.info.mPropQuality));
            }
        }

        RefreshSlotAtt();
        SetExpBar(true);
    }

    void CalculateOffset()
    {
        // The equip view has no preview, so both offsets go back to their neutral values.
        if (MaterialIsEquipState)
        {
            if (mNextLvlOffset != 1 || mCurExpOffset != 0)
            {
                mNextLvlOffset = 1;
                mCurExpOffset = 0;
            }

            return;
        }

        mNextLvlOffset = 1;
        mCurExpOffset = 0;

        // The recycle value of all selected children is summed first.
        int totalSelRecyleValue = 0;        //选中的回收总价值
        for (int i = 0; i < mMaterialItemList.Count; i++)
        {
            UIGodRideMaterialItem materialItem = MaterailGrid.transform.GetChild(i).GetComponent<UIGodRideMaterialItem>();
            if (materialItem.IsSel)
            {
                totalSelRecyleValue += Singleton<GodRideManager>.Instance.GetRecycleValue(materialItem.CurItem);
            }
        }

        int curExp = Singleton<GodRideManager>.Instance.GetRideEquipExp(mRideEquipPoses[mCurSelIndex]);
        GodRideManager.RideEquipData nextEquipData = null;
        int rideLvl = Singleton<GodRideManager>.Instance.GetGodRideLvl();
        int surPlusExp = curExp;
        // Each pass targets level current + mNextLvlOffset and stops when that level is missing or
        // needs a higher GodRide level; leftover value is then not shown on the bar. Example: exp
        // 30, next levels needing 100 and 200, value 150. The first pass needs 70, giving offset
        // 2, value 80 and exp offset -30. The second needs 200, so the exp offset becomes 80 - 30
        // = 50 and the bar shows 80/200.
        while (totalSelRecyleValue > 0)
        {
            nextEquipData = Singleton<GodRideManager>.Instance.GetRideEquipData(mRideEquipPoses[mCurSelIndex], Singleton<GodRideManager>.Instance.GetRideEquipLvl(mRideEquipPoses[mCurSelIndex]) + mNextLvlOffset);
            if (nextEquipData == null || nextEquipData.NeedRideLevel > rideLvl) break;

            // Stored exp counts only toward the first level; after a level-up surPlusExp is 0.
            int needExp = nextEquipData.Exp - surPlusExp;
            if (totalSelRecyleValue >= needExp)
            {
                mCurExpOffset = -curExp;
                mNextLvlOffset += 1;
                totalSelRecyleValue -= needExp;
                surPlusExp = 0;
                continue;
            }
            else
            {
                // After a level-up the bar must show only the leftover, so the stored exp is
                // cancelled out; for the first level the leftover is added to it.
                if (mNextLvlOffset > 1)
                {
                    mCurExpOffset = totalSelRecyleValue - curExp;
                    break;
                }
                else
                {
                    mCurExpOffset = totalSelRecyleValue;
                    break;
                }
            }
        }
    }

    void SelQuality(PropQuality quality, bool sel)
    {
        // Sets or clears bit (byte)quality in the recycle mask.
        if (sel)
        {
            mCurSelRecyleQuality |= 1 << (byte)quality;
        }
        else
        {
            mCurSelRecyleQuality &= ~(1 << (byte)quality);
        }
    }

    bool IsSameQuality(PropQuality selQuality, PropQuality itemQuality)
    {
        // The Orange toggle stands for every quality in the orange range, Orange inclusive to
        // Red1 exclusive.
        if (selQuality == PropQuality.Orange)
        {
            return itemQuality >= PropQuality.Orange && itemQuality < PropQuality.Red1;
        }
        else
        {
            return selQuality == itemQuality;
        }
    }

    bool IsQualitySel(PropQuality quality)
    {
        // Any orange-range quality is checked against the Orange bit, matching IsSameQuality.
        if (quality >= PropQuality.Orange && quality < PropQuality.Red1) quality = PropQuality.Orange;
        return (mCurSelRecyleQuality & 1 << (byte)quality) > 0;
    }

    private void RefreshRecyleTips()
    {
        // The clone sits under EquipObj at local (75, 20). It shows when the manager reports the
        // selected slot can upgrade.
        if (!mRecyleTipsObj)
        {
            mRecyleTipsObj = UIBase.Instantiate(RideEquipItems[0].mExtObj, EquipObj.transform, "tips");
            mRecyleTipsObj.transform.localPosition = new Vector3(75f, 20f, 0);
        }
        mRecyleTipsObj.SetActive(Singleton<GodRideManager>.Instance.RideEquipCanUpgrade(mRideEquipPoses[mCurSelIndex]));
    }

    #endregion
}
