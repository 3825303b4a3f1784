using System;
using UnityEngine;

/// <summary>
/// One item slot of the windows: quality frame, icon, count, name and the small marks (equipped,
/// level too low, better than worn, valuable, can be opened, cooldown). Init fills it from an item,
/// an item index, a reward or a bare icon; the show state (a mask of ITEM_SHOW_STATE) chooses what
/// is shown. A click shows the item's tips unless FastSetClickEvent gave the click to a window.
/// Slots are pooled by UIPropItemMgr, which calls Release when one goes back to the pool.
/// </summary>
public class UIPropItem : MonoBehaviour
{
    /// <summary>
    /// What the slot shows, as a bit mask (int.MaxValue shows everything).
    /// </summary>
    [Flags]
    public enum ITEM_SHOW_STATE : uint
    {
        NONE = 0,
        COUNT = 1,
        NAME = 2,
        /// <summary>An equipment in a bag cell (the level and better-than-worn marks are for it).</summary>
        IS_EQUIP = 4,
        /// <summary>Another item in a bag cell: its stack count shows.</summary>
        IS_SINGLE = 8,
        LEVEL_NOT_ENOUGH = 16,
        STRONG = 32,
        IS_VALUEABLE = 64,
        CAN_OPEN = 128,
        COUNT_QUALITY_COLOR = 256,
        /// <summary>A click shows nothing more (the slot is in a tips window already).</summary>
        ONCLICKJUSTSHOW = 512,
    }

    /// <summary>
    /// How the count is written: plain, or in the item's quality colour.
    /// </summary>
    public enum CountViewStyle : uint
    {
        Common = ITEM_SHOW_STATE.COUNT,
        QualityColor = ITEM_SHOW_STATE.COUNT | ITEM_SHOW_STATE.COUNT_QUALITY_COLOR,
    }

    /// <summary>
    /// A reward in a list: count and name.
    /// </summary>
    public enum ePropListType : uint
    {
        NORMAL = ITEM_SHOW_STATE.COUNT | ITEM_SHOW_STATE.NAME,
    }

    /// <summary>
    /// What a slot standing for goods or for money shows: the goods' count, or the money's.
    /// </summary>
    public enum ClickFlag
    {
        ClickGoods = (int)ITEM_SHOW_STATE.COUNT,
        ClickMoney = (int)ITEM_SHOW_STATE.COUNT,
    }

    /// <summary>
    /// What a tap on the slot does.
    /// </summary>
    public enum UIPropClickDo
    {
        /// <summary>Shows the item's tips.</summary>
        UIPropClickDo_Show,
    }

    public UISprite mQltBg;
    public UISprite mIcon;
    public UISprite mNumSpr;
    public UILabel mPropName;
    public UILabel mNumLabel;
    public GameObject mCanCombineObj;
    public GameObject mSuoObj;
    public GameObject mRedBg;
    public UISprite mUpArrow;
    public GameObject mEquipedSpr;
    public UISprite mCDSpr;
    public UISprite mValuableSpr;
    public UILabel mUseNum;
    public GameObject mEquipmentSkillObj;
    public UIButton mButton;
    /// <summary>Writes the name and count in the light colours of the qualities.</summary>
    public bool mUseLightColor;
    /// <summary>Tips of an item that is not owned offer to buy it.</summary>
    public bool m_tipsIsCanBuy = true;
    public GameObject bgEffectObj;
    /// <summary>Whether a click shows the tips (the bag turns it off for a slot being moved).</summary>
    public bool CanClick = true;

    Item _item;
    public Item mItem { get { return _item; } }
    // A window took the click (FastSetClickEvent), so OnClick shows no tips.
    bool mClickToWindow;

    ITEM_SHOW_STATE mShowState;

    /// <summary>
    /// Shows the item with the show state given. Returns false (and shows an empty slot) for no item.
    /// from tells where the slot stands (bag, mail, trading...); what the slot shows does not depend
    /// on it.
    /// </summary>
    public bool Init(Item item, int from = 0, uint showState = 0, UIAtlas atlas = null)
    {
        ResetUI();
        _item = item;
        if (item == null || item.info == null)
        {
            return false;
        }
        setIcon(mIcon, item.info, atlas);
        setIconBg(mQltBg, item.info, true);
        ShowState(item, showState);
        return true;
    }

    /// <summary>
    /// Shows the item with its count; a tap does what clickDo says, and the slot with the priority
    /// UIPriority_TopMost is put first among the slots beside it.
    /// </summary>
    public bool Init(Item item, UIPropClickDo clickDo, uint priority = 0)
    {
        bool ok = Init(item, 0, (uint)ITEM_SHOW_STATE.COUNT, null);
        if (clickDo == UIPropClickDo.UIPropClickDo_Show)
        {
            FastSetClickDefault(mButton != null ? mButton.dragTarget : null);
        }
        if (priority >= (uint)UIPropItemPriority.UIPriority_TopMost)
        {
            transform.SetAsFirstSibling();
        }
        return ok;
    }

    /// <summary>
    /// Shows an item of the player's, found by its id.
    /// </summary>
    public bool Init(uint itemId, int from = 0, uint showState = 0, UIAtlas atlas = null, bool showCount = false)
    {
        bool ok = Init(ItemManager.instance.GetItemByID(itemId), from, showState, atlas);
        if (ok && showCount)
        {
            showCountBg(true, _item.count);
        }
        return ok;
    }

    /// <summary>
    /// Shows a new item of this index and count.
    /// </summary>
    public void Init(ItemIndex index, uint showState = 0, ushort count = 0, UIAtlas atlas = null, int from = 0)
    {
        Item item = Item.CreateItem(index);
        if (item != null && count > 0)
        {
            item.count = count;
        }
        Init(item, from, showState, atlas);
    }

    /// <summary>
    /// Shows a reward or a cost: an item of the index and number given, or money with its icon.
    /// With showBagCount the count reads "in bag/needed".
    /// </summary>
    public void Init(CommonMaterialData data, uint showState = 0, int from = 0, bool showBagCount = false)
    {
        if (data.materialType == eRewardType.REWARD_Type_Item)
        {
            Init(data.itemIndex, showState, (ushort)data.materialNum, null, from);
            if (showBagCount && mNumLabel != null)
            {
                int inBag = ItemManager.instance.GetItemNumInBag(data.itemIndex);
                mNumLabel.text = UIHelper.GetLabColor(inBag, data.materialNum);
                showCountBg(true);
            }
            return;
        }
        ResetUI();
        setIcon(mIcon, UIHelper.GetEC_IconName(UIHelper.RewardType2CurrencyType(data.materialType)), UIManager.ms_uicommon_atlas);
        setIconBg(mQltBg, PropQuality.Normal, true, this);
        if (data.materialNum > 0)
        {
            showCountBg(true, data.materialNum);
        }
    }

    /// <summary>
    /// Shows a bare icon (an empty equipment place, say), with no item behind it.
    /// </summary>
    public void Init(string iconName, UIAtlas atlas, int showState = 0)
    {
        ResetUI();
        setIcon(mIcon, iconName, atlas);
        setIconBg(mQltBg, PropQuality.Normal, true, this);
    }

    void ShowState(Item item, uint showState)
    {
        ITEM_SHOW_STATE state = (ITEM_SHOW_STATE)showState;
        mShowState = state;
        bool light = mUseLightColor;
        if ((state & ITEM_SHOW_STATE.NAME) != 0 && mPropName != null)
        {
            mPropName.gameObject.SetActive(true);
            mPropName.text = ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality, light);
        }
        if ((state & (ITEM_SHOW_STATE.COUNT | ITEM_SHOW_STATE.IS_SINGLE)) != 0 && item.count > 1)
        {
            showCountBg(true, item.count);
            if ((state & ITEM_SHOW_STATE.COUNT_QUALITY_COLOR) != 0 && mNumLabel != null)
            {
                mNumLabel.text = ItemManager.GetColorStr(item.count.ToString(), item.info.mPropQuality, light);
            }
        }
        if (mRedBg != null) mRedBg.SetActive((state & ITEM_SHOW_STATE.LEVEL_NOT_ENOUGH) != 0);
        if (mUpArrow != null) mUpArrow.gameObject.SetActive((state & ITEM_SHOW_STATE.STRONG) != 0);
        if (mValuableSpr != null) mValuableSpr.gameObject.SetActive((state & ITEM_SHOW_STATE.IS_VALUEABLE) != 0);
        if (mCanCombineObj != null) mCanCombineObj.SetActive((state & ITEM_SHOW_STATE.CAN_OPEN) != 0);
        OnFixedUpdate();
    }

    /// <summary>
    /// Shows the count label (its background too); with a count above 0 it writes that count.
    /// </summary>
    public void showCountBg(bool show = true, int count = 0)
    {
        if (mNumSpr != null) mNumSpr.gameObject.SetActive(show);
        if (mNumLabel != null)
        {
            mNumLabel.gameObject.SetActive(show);
            if (count > 0) mNumLabel.text = count.ToString();
        }
    }

    /// <summary>
    /// Shows the item with its count.
    /// </summary>
    public void showItem(Item item, uint showState)
    {
        Init(item, 0, showState | (uint)ITEM_SHOW_STATE.COUNT, null);
    }

    /// <summary>
    /// Follows the item's cooldown on the cooldown sprite; pooled slots asked for updates get it
    /// every frame from UIPropItemMgr.
    /// </summary>
    public void OnFixedUpdate()
    {
        if (mCDSpr == null || _item == null)
        {
            return;
        }
        bool cooling = _item.CurCDTime > 0 && _item.TotalCDTime > 0;
        mCDSpr.gameObject.SetActive(cooling);
        if (cooling)
        {
            mCDSpr.fillAmount = _item.CurCDTime / _item.TotalCDTime;
        }
    }

    /// <summary>
    /// A click hands the slot to the window's method (target.method(this slot's object)).
    /// The drag target takes the drags, so the scroll view around the slot still scrolls.
    /// </summary>
    public void FastSetClickEvent(MonoBehaviour target, string method, GameObject dragTarget = null)
    {
        mClickToWindow = true;
        UIEventListener.Get(gameObject).onClick = delegate (GameObject go)
        {
            if (CanClick && target != null) target.SendMessage(method, go, SendMessageOptions.DontRequireReceiver);
        };
        if (mButton != null) mButton.dragTarget = dragTarget;
    }

    /// <summary>
    /// A click shows the item's tips (OnClick).
    /// </summary>
    public void FastSetClickDefault(GameObject dragTarget = null)
    {
        mClickToWindow = false;
        UIEventListener.Get(gameObject).onClick = delegate (GameObject go) { OnClick(); };
        if (mButton != null) mButton.dragTarget = dragTarget;
    }

    /// <summary>
    /// Shows the tips of the item: by id for an item of the player's, else the item itself (one
    /// of no one's, or another role's, as its profile shows it), offering to buy it when m_tipsIsCanBuy.
    /// </summary>
    public void OnClick()
    {
        if (mClickToWindow || !CanClick || _item == null || (mShowState & ITEM_SHOW_STATE.ONCLICKJUSTSHOW) != 0)
        {
            return;
        }
        if (_item.id != 0 && ItemManager.instance.GetItemByID(_item.id) != null)
        {
            UIManager.Instance.ShowTips(_item.id);
        }
        else if (m_tipsIsCanBuy)
        {
            UIManager.Instance.ShowTips(_item);
        }
        else
        {
            UIManager.Instance.ShowTipsNonBuy(_item);
        }
    }

    /// <summary>
    /// Empties the slot: no item, no icon, no name or count, frame of no quality, every mark hidden.
    /// </summary>
    public void ResetUI()
    {
        _item = null;
        mShowState = ITEM_SHOW_STATE.NONE;
        if (mIcon != null) mIcon.spriteName = "";
        if (mQltBg != null) mQltBg.spriteName = UIHelper.GetItemQltBg(PropQuality.Normal);
        // The labels stay shown (windows write into them after Init); only their text goes.
        if (mPropName != null) mPropName.text = "";
        if (mNumLabel != null) mNumLabel.text = "";
        if (mNumSpr != null) mNumSpr.gameObject.SetActive(false);
        if (mCanCombineObj != null) mCanCombineObj.SetActive(false);
        if (mSuoObj != null) mSuoObj.SetActive(false);
        if (mRedBg != null) mRedBg.SetActive(false);
        if (mUpArrow != null) mUpArrow.gameObject.SetActive(false);
        if (mEquipedSpr != null) mEquipedSpr.SetActive(false);
        if (mCDSpr != null) mCDSpr.gameObject.SetActive(false);
        if (mValuableSpr != null) mValuableSpr.gameObject.SetActive(false);
        if (mUseNum != null) mUseNum.gameObject.SetActive(false);
        if (mEquipmentSkillObj != null) mEquipmentSkillObj.SetActive(false);
        ResetSick();
    }

    /// <summary>
    /// Takes the quality effect off the frame (back to the effect pool).
    /// </summary>
    public void ResetSick()
    {
        if (bgEffectObj != null)
        {
            bgEffectObj.SetActive(false);
        }
        if (UIPropBgEffectMgr.Instance != null)
        {
            UIPropBgEffectMgr.Instance.ReleaseAll(this);
        }
    }

    /// <summary>
    /// Called when the slot goes back to the pool: empties it and lets clicks go.
    /// </summary>
    public void Release()
    {
        ResetUI();
        CanClick = true;
        m_tipsIsCanBuy = true;
        UIEventListener.Get(gameObject).onClick = null;
        mClickToWindow = false;
        if (mButton != null) mButton.dragTarget = null;
    }

    public static void setIcon(UISprite sprite, string iconName, UIAtlas atlas = null)
    {
        if (sprite == null)
        {
            return;
        }
        sprite.gameObject.SetActive(!string.IsNullOrEmpty(iconName));
        if (!string.IsNullOrEmpty(iconName))
        {
            DynamicAtlasMgr.Instance.SetUISprite(sprite, iconName, atlas);
        }
    }

    public static void setIcon(UISprite sprite, ItemSetting.BASICPROP_BASEDATA info, UIAtlas atlas = null)
    {
        setIcon(sprite, info == null ? null : info.szIconImage, atlas);
    }

    /// <summary>
    /// The quality frame; show false hides it. The slot given gets its frame effect lit or put out.
    /// </summary>
    public static void setIconBg(UISprite sprite, PropQuality quality, bool show = true, UIPropItem item = null)
    {
        if (sprite == null)
        {
            return;
        }
        sprite.gameObject.SetActive(show);
        sprite.spriteName = UIHelper.GetItemQltBg(quality);
        // The slot's frame effect is lit for the precious qualities (orange and above).
        if (item != null && item.bgEffectObj != null)
        {
            item.bgEffectObj.SetActive(show && quality >= PropQuality.Orange && quality < PropQuality.black);
        }
    }

    public static void setIconBg(UISprite sprite, RoundBoxQuality quality, bool show = true)
    {
        setIconBg(sprite, (PropQuality)(int)quality, show, null);
    }

    public static void setIconBg(UISprite sprite, ItemSetting.BASICPROP_BASEDATA info, bool show = true)
    {
        setIconBg(sprite, info == null ? PropQuality.Normal : info.mPropQuality, show, null);
    }
}
