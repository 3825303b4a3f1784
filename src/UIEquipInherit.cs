/*
 * Runs an equipment inherit panel. The target (mToItem) is the currently selected equipment. The
 * source (mFromItem) is picked from main-bag equipment that has the same detail type, a level no
 * higher than the target and a higher enhance. Pressing inherit sends the request and records the
 * target, so the next RefreshEquip plays a star animation instead of refreshing at once. The
 * animation is a chain: the end of each dissolve tween clears one star, starts that star's trail
 * and the next dissolve. The last trail shows the converge effect, and AnimationOver runs 0.5 s
 * later to reset the panel and reload its info.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Engine;
using ManyMgrs;

public class UIEquipInherit : UIEquipDevelopEquipBase
{
    public UIEquipInheritItem mFromItem;
    public UIEquipInheritItem mToItem;
    public UILabel mInheritStarDes;
    public UIButton mInheritBtn;
    public GameObject mHuiJuParent;
    public TweenPosition[] mTuoWeiTweens;
    public TweenAlpha[] mXiaoSanTweens;

    const string EffectAbName = "chuancheng";
    const string XiaoSan = "ui_chuancheng_xiaosan";
    const string TuoWei = "ui_chuancheng_tuowei";
    const string HuiJu = "ui_chuancheng_huiju";

    /// <summary>
    /// One slot per displayed star (DisplayStarCount is at most 5). Slot 0 holds the loaded effect,
    /// which is the template the other slots clone.
    /// </summary>
    GameObject[] mXiaoSanObjs = new GameObject[5];
    GameObject[] mTuoWeiObjs = new GameObject[5];
    /// <summary>
    /// Set from BeginAnim until OnDisable. While it is true, ReleaseLock skips the base unlock.
    /// </summary>
    bool mIsAnimtion;
    /// <summary>
    /// Makes the three effect loads happen once per instance, even though RefreshEquip calls
    /// LoadEffect every time.
    /// </summary>
    bool mHasLoadEffect;

    /// <summary>
    /// The load callback is static and receives the panel through arg. If the panel or the loaded
    /// object is not usable, the loaded object is destroyed instead.
    /// </summary>
    static void EffectResourceLoadCallback(UnityEngine.Object obj, string abName, string resName, object arg)
    {
        UIEquipInherit objScript = arg as UIEquipInherit;
        GameObject eff = obj as GameObject;
        if (objScript && eff)
        {
            switch (resName)
            {
                case XiaoSan:
                    // The dissolve template starts hidden; SetXiaoSanObjsState shows each slot in
                    // turn. The trail stays active because its visibility follows its tween
                    // object. The converge effect is not stored and appears when mHuiJuParent is
                    // activated.
                    objScript.mXiaoSanObjs[0] = eff;
                    eff.transform.parent = objScript.mXiaoSanTweens[0].transform;
                    eff.SetActive(false);
                    break;
                case TuoWei:
                    objScript.mTuoWeiObjs[0] = eff;
                    eff.transform.parent = objScript.mTuoWeiTweens[0].transform;
                    break;
                case HuiJu:
                    eff.transform.parent = objScript.mHuiJuParent.transform;
                    break;
                default:
                    break;
            }
            eff.transform.localPosition = Vector3.zero;
            eff.transform.localScale = Vector3.one;
            for (int i = 0; i < eff.transform.childCount; i++)
            {
                ParticleSystem ps = eff.transform.GetChild(i).GetComponent<ParticleSystem>();
                if (ps)
                {
                    // Only direct children are checked. Each particle renderer's sorting order is
                    // raised by the panel's start order.
                    ps.GetComponent<Renderer>().sortingOrder += objScript.mEquipDevelop.GetInfo().mUIDetailInfo.mStartOrder;
                }
            }
            UIBase.resetUIParticleSize(eff.transform, 1);
        }
        else if (obj) UnityEngine.Object.Destroy(obj);
    }

    void LoadEffect()
    {
        if (!mHasLoadEffect)
        {
            mHasLoadEffect = true;
            // The loads finish asynchronously. Until they do, the Set*ObjsState methods find no
            // template in slot 0 and skip cloning, but the tweens still run.
            ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().LoadEffect(mEquipDevelop, Global.getUIEffectPath(EffectAbName), XiaoSan, EffectResourceLoadCallback, this);
            ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().LoadEffect(mEquipDevelop, Global.getUIEffectPath(EffectAbName), TuoWei, EffectResourceLoadCallback, this);
            ResourceManager<UnityEngine.Object, SimpleGeneralResMgr>.GetInstance().LoadEffect(mEquipDevelop, Global.getUIEffectPath(EffectAbName), HuiJu, EffectResourceLoadCallback, this);
        }
    }

    public override void ReleaseLock()
    {
        if (!mIsAnimtion) base.ReleaseLock();
    }

    void OnDisable()
    {
        // Cleared first so that the ReleaseLock call at the end reaches the base. AnimationOver
        // also uses this method as its full reset, which touches five slots, so mFromItem.mStars
        // needs at least five entries.
        mIsAnimtion = false;
        for (int i = 0; i < mXiaoSanObjs.Length; i++)
        {
            SetTuoWeiObjsState(i, false);
            SetXiaoSanObjsState(i, false);
            mFromItem.mStars[i].alpha = 1;
        }
        mHuiJuParent.SetActive(false);
        ReleaseLock();
    }

    void BeginAnim()
    {
        // 播放音效資源
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4097);

        mIsAnimtion = true;
        // All dissolve tweens start together, but only slot 0 gets its effect here. The remaining
        // slots are shown one by one from OnXiaoSanTweenOver.
        for (int i = 0; i < mFromItem.DisplayStarCount; i++)
        {
            mXiaoSanTweens[i].ResetToBeginning();
            mXiaoSanTweens[i].enabled = true;
        }
        SetXiaoSanObjsState(0, true);
    }

    void AnimationOver()
    {
        OnDisable();
        // Reloads the info after the reset, so the panel shows the post-inherit state.
        RefreshInheritInfo();
    }

    void SetXiaoSanObjsState(int index, bool state)
    {
        if (state)
        {
            // Clones the template under this slot's tween, keeping the template's name. Without a
            // template, nothing is shown.
            if (mXiaoSanObjs[index] == null && mXiaoSanObjs[0])
            {
                mXiaoSanObjs[index] = UIBase.Instantiate(mXiaoSanObjs[0], mXiaoSanTweens[index].transform, mXiaoSanObjs[0].name);
            }
            if (mXiaoSanObjs[index])
            {
                mXiaoSanObjs[index].SetActive(true);
            }
        }
        else
        {
            if (mXiaoSanObjs[index])
            {
                mXiaoSanObjs[index].SetActive(false);
            }
            // The tween is only disabled here. Enabling is left to BeginAnim.
            mXiaoSanTweens[index].enabled = false;
        }
    }

    void SetTuoWeiObjsState(int index, bool state)
    {
        if (state)
        {
            if (mTuoWeiObjs[index] == null && mTuoWeiObjs[0])
            {
                mTuoWeiObjs[index] = UIBase.Instantiate(mTuoWeiObjs[0], mTuoWeiTweens[index].transform, mTuoWeiObjs[0].name);
            }
            // The trail tween restarts from its beginning each time it is shown.
            mTuoWeiTweens[index].ResetToBeginning();
            mTuoWeiTweens[index].enabled = true;
            mTuoWeiTweens[index].gameObject.SetActive(true);
        }
        else
        {
            mTuoWeiTweens[index].enabled = false;
            mTuoWeiTweens[index].gameObject.SetActive(false);
        }
    }

    public void OnXiaoSanTweenOver(GameObject obj)
    {
        // Tween objects are named "<prefix>_<index>", and the index is parsed from the second
        // segment. Any other name makes int.Parse throw. For example, "x_2" with DisplayStarCount
        // 4 clears star 2, starts trail 2 and then dissolve 3.
        string[] splited = obj.name.Split('_');
        int idx = int.Parse(splited[1]);
        if (idx < mTuoWeiObjs.Length)
        {
            mFromItem.ClearStar(idx);
            // The post-increment starts the trail for the current star, then moves idx to the next
            // star for the check below.
            SetTuoWeiObjsState(idx++, true);
        }
        if (idx < mFromItem.DisplayStarCount)
        {
            SetXiaoSanObjsState(idx, true);
        }
    }

    public void OnTuoWeiTweenOver(GameObject obj)
    {
        obj.SetActive(false);
        string[] splited = obj.name.Split('_');
        // Adding one turns the index into a count of finished trails. With 3 stars, the trail
        // named "_2" gives 3 >= 3, so this was the last one and the converge step starts.
        int idx = int.Parse(splited[1]) + 1;
        if (idx >= mFromItem.DisplayStarCount)
        {
            mHuiJuParent.SetActive(true);
            Invoke("AnimationOver", 0.5f);
        }
    }

    public override void RefreshEquip()
    {
        LoadEffect();
        // Effect loading is requested before the base refresh, but only the first call actually
        // loads.
        base.RefreshEquip();

        // mCurEquipDevelopItem is set after an inherit request, so a refresh that follows one
        // plays the animation.
        if (mCurEquipDevelopItem)
        {
            BeginAnim();
        }
        else
        {
            RefreshInheritInfo();
        }
    }

    public void RefreshInheritInfo()
    {
        SetSelectItemVisible();
        if (mEquipDevelop.CurSelectItem)
        {
            Item equip = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
            Item fromItem = null;
            var data = mEquipDevelop.GetInfo().mUIData as UIEquipDevelopData;
            if (data != null)
            {
                // mMaterialId works as a one-time preselected source. It is read once and then
                // reset to 0, so later refreshes do not apply it again.
                if (data.mMaterialId > 0)
                {
                    fromItem = ItemManager.instance.GetItemByID(data.mMaterialId);
                }
                data.mMaterialId = 0;
            }
            SetSelectEquip(equip, fromItem);
        }
        else
        {
            mFromItem.SetItem(null);
            mToItem.SetItem(null);
            SetInheritBtnState(false);
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // All clicks are ignored while mCanClick is false; the inherit request sets it to false.
        if (!mCanClick) return;

        // The first '_' segment of the clicked object's name is the action. For "inheritItem", the
        // second segment is the item id.
        string[] strs = obj.name.Split('_');

        switch (strs[0])
        {
            case "inheritBtn":
                if (mEquipDevelop.CurSelectItem && mFromItem.CurItem != null)
                {
                    // Pays with bind money, passing the source id first and then the target id.
                    PlayerItem.ApplyInherit(PlayerItem.MONEYTYPE.emBIND_MONEY, mFromItem.CurItem.id, mEquipDevelop.CurSelectItem.ItemId);
                    mCanClick = false;
                    mCurEquipDevelopItem = mEquipDevelop.CurSelectItem;
                }
                break;
            case "equipItem":
                if (mToItem.CurItem != null)
                {
                    UIManager.Instance.ShowTips(mToItem.CurItem);
                }
                break;
            case "materialItem":
                RefreshInheritEquipFromBag();
                break;
            case "inheritItem":
                // If ShowTips handles the click, selection is skipped. An id that does not parse
                // leaves the selection unchanged.
                if (ShowTips(obj.GetComponent<UIEquipDevelopItemBase>())) return;
                uint itemId = 0;
                if (uint.TryParse(strs[1], out itemId))
                {
                    Item item = ItemManager.instance.GetItemByID(itemId);
                    SetSelectItem(item);
                }
                break;
            default: break;
        }
    }

    void SetSelectEquip(Item equip, Item fromItem = null)
    {
        mToItem.SetItem(equip);
        // A null source clears the source display and disables the button.
        SetSelectItem(fromItem);
    }

    void SetSelectItem(Item fromitem)
    {
        // The candidate list is closed whenever the source changes.
        mEquipDevelop.mSelectEquipObj.CloseSelectObj();
        mFromItem.SetItem(fromitem);

        if (fromitem != null && mEquipDevelop.CurSelectItem)
        {
            // The target is set again even when it already holds the selected item, which
            // refreshes its display. Otherwise the selected item is fetched.
            if (mToItem.CurItem != null && mToItem.CurItem.id == mEquipDevelop.CurSelectItem.ItemId)
            {
                mToItem.SetItem(mToItem.CurItem);
            }
            else mToItem.SetItem(ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId));
        }

        if (mFromItem.CurItem != null && mToItem.CurItem != null)
        {
            SetInheritBtnState(true);
            int enhance = mFromItem.CurItem.enhance;

            // The result is the source enhance minus a range value. For enhance 12 with nMin 2 and
            // nMax 4, max is 8 and min is 10. The text then shows 3 stars of sprite <star2> up to
            // 5 stars of <star2>.
            ItemSetting.BPT_RANGE range = ItemSetting.GetEquipInheritInfo(mFromItem.CurItem.index.nDetailType, enhance);

            if (range.nMax == range.nMin)
            {
                mInheritStarDes.text = string.Format("可繼承 {0}{1}", GetDisplayStarCount(enhance - range.nMax), GetStarSprite(enhance - range.nMax));
            }
            else
            {
                int min = enhance - range.nMin;
                int max = enhance - range.nMax;
                mInheritStarDes.text = string.Format("可繼承 {0}{1}至 {2}{3}", GetDisplayStarCount(max),GetStarSprite(max),GetDisplayStarCount(min), GetStarSprite(min));
            }
        }
        else
        {
            SetInheritBtnState(false);
            mInheritStarDes.text = "";
        }
    }

    /// <summary>
    /// Enhance is split into tiers of five, and an exact multiple of five is shown as a full lower
    /// tier. So 0 and 5 both give &lt;star1&gt;, and 6 gives &lt;star2&gt;.
    /// </summary>
    string GetStarSprite(int enhance)
    {
        int starsPerTier = 5;
        int tier = enhance / starsPerTier;
        int star = enhance % starsPerTier;

        if (enhance != 0)
        {
            tier = star == 0 ? tier - 1 : tier;
        }

        return string.Format("<star{0}>", tier + 1);
    }

    /// <summary>
    /// Gives the star count within the tier: 0 gives 0, 5 gives 5 and 7 gives 2.
    /// </summary>
    int GetDisplayStarCount(int enhance)
    {
        int starsPerTier = 5;
        int starCount = enhance % starsPerTier;
        if (enhance != 0)
        {
            starCount = starCount == 0 ? starsPerTier : starCount;
        }
        return starCount;
    }

    void RefreshInheritEquipFromBag()
    {
        if (mEquipDevelop.CurSelectItem)
        {
            List<Item> itemList = new List<Item>();
            Item curEquip = ItemManager.instance.GetItemByID(mEquipDevelop.CurSelectItem.ItemId);
            ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);

            ItemSetting.BPT_EQUIP_REQATTR[] reqs = (curEquip.info as ItemSetting.BASICPROP_EQUIPMENT).aryReq;
            // A value of -1 means the target has no faction requirement, so candidates are not
            // filtered by faction.
            int faction = -1;
            for (int i = 0; i < reqs.Length; i++)
            {
                if (reqs[i].eType == KE_ITEM_REQUIREMENT.emEQUIP_REQ_FACTION)
                {
                    faction = reqs[i].nValue;
                    break;
                }
            }
            for (int i = 0; i < room.width; i++)
            {
                for (int j = 0; j < room.height; j++)
                {
                    // A cell value of 0 is treated as empty.
                    uint id = room.GetCell(i, j);
                    if (id > 0)
                    {
                        Item item = ItemManager.instance.GetItemByID(room.GetCell(i, j));
                        if (item != null && item.IsEquip && curEquip.index.nDetailType == item.index.nDetailType
                            && curEquip.index.nLevel >= item.index.nLevel && curEquip.enhance < item.enhance)
                        {
                            bool add = true;

                            if (faction >= 0)
                            {
                                ItemSetting.BPT_EQUIP_REQATTR[] itemReqs = (item.info as ItemSetting.BASICPROP_EQUIPMENT).aryReq;
                                for (int k = 0; k < itemReqs.Length; k++)
                                {
                                    if (itemReqs[k].eType == KE_ITEM_REQUIREMENT.emEQUIP_REQ_FACTION)
                                    {
                                        if (faction == itemReqs[k].nValue)
                                        {
                                            break;
                                        }
                                        else add = false;
                                    }
                                }
                            }

                            if (add)
                            {
                                itemList.Add(item);
                            }
                        }
                    }
                }
            }

            if (itemList.Count > 0)
            {
                // Clicks on the list are reported to this object's OnClickEvent.
                mEquipDevelop.mSelectEquipObj.ShowSelectObj(itemList, this, "OnClickEvent");
            }
            else
            {
                mEquipDevelop.mSelectEquipObj.CloseSelectObj();
                UIManager.Instance.PushScreenTip("沒有可用來傳承的裝備");
            }
        }
    }

    void SetInheritBtnState(bool active)
    {
        // A zero duration makes the enabled or disabled look apply immediately. The 0.2 s
        // transition is then restored for later state changes.
        mInheritBtn.duration = 0;
        mInheritBtn.isEnabled = active;
        mInheritBtn.duration = 0.2f;
    }
}
