/*
 * Renders one choice in the quick-use picker. Init shows the item, its bag count and its level
 * requirement. A click broadcasts a select message carrying the number in this object's name, and
 * every row highlights only the sender. Item-add and count-sync messages keep the shown count
 * current for the object's lifetime.
 */
using UnityEngine;
using System;

using static ItemSetting;

public class UIQuickMedicineItem : MonoBehaviour
{
    public UISprite mBg;
    public UIPropItem mPropItem;
    public UILabel mPropDes;
    public UILabel mPropTips;
    public GameObject mSelObj;

    private ItemIndex m_index;

    public Item CurItem { get; private set; }

    public void Init(ItemIndex index,bool sel)
    {
        m_index = index;
        CurItem = Item.CreateItem(index);
        CurItem.IsTrak = true;
        // The bag count is cast to UInt16, so counts above 65535 wrap.
        UInt16 curCount = (UInt16)ItemManager.instance.GetItemNumInBag(index);
        CurItem.count = curCount;
        mPropItem.Init(CurItem, 0, 3);
        BASICPROP_OTHER _basic = CurItem.info as BASICPROP_OTHER;
        string str = "";
        string des = "";
        var boxCollider = GetComponent<BoxCollider>();
        if (_basic != null)
        {
            // Usable rows get a light tint, no lock and a clickable collider. Rows whose required
            // level is above the player's are grey, locked and unclickable.
            if (_basic.nReqLevel <= Player.me.GetLevel())
            {
                str = ItemManager.GetColorStr(PropQuality.Green);
                mBg.color = new Color(1, 1, 0.88235295f);
                mPropItem.mSuoObj.SetActive(false);
                des = "[9b5c25]";
                boxCollider.enabled = true;
            }
            else
            {
                str = ItemManager.GetColorStr(PropQuality.Red1);
                mBg.color = new Color(0.8f, 0.8f, 0.8f);
                mPropItem.mSuoObj.SetActive(true);
                des = "[9b5c25]";
                boxCollider.enabled = false;
            }
            // For required level 30, the tip is the colour tag, then 30, then a fixed suffix, then
            // [-] closing the colour.
            mPropTips.text = string.Format("{0}{1}{2}[-]", str, _basic.nReqLevel, "級可用");
            mPropDes.text = string.Format("{0}{1}[-]", des, _basic.szIntro);
        }
        else
        {
            // Without BASICPROP_OTHER info, no texts show and the row cannot be clicked.
            mPropTips.text = "";
            mPropDes.text = "";
            boxCollider.enabled = false;
        }
        mSelObj.SetActive(sel);
    }

    public void ShowTips()
    {
        if (CurItem != null)
        {
            UIManager.Instance.ShowTips(CurItem);
        }
    }

    void OnEnable()
    {
        GameMessage<MSG_SelectItem>.msgHandlers += OnSelectItem;
    }

    void OnSelectItem(MSG_SelectItem param)
    {
        UIQuickMedicineItem sendObj = param.sender as UIQuickMedicineItem;
        // Only selections sent by a row change the markers, and each row shows its marker only if
        // it was the sender.
        if (sendObj != null)
        {
            mSelObj.SetActive(sendObj == this);
        }
    }

    void OnDisable()
    {
        GameMessage<MSG_SelectItem>.msgHandlers -= OnSelectItem;
    }

    public void ClickItem()
    {
        if (CurItem != null)
        {
            if (ItemManager.instance.GetItemNumInBag(this.CurItem.index) > 0)
            {
                // UIQuickMedicineSel sets name to the QuicklyItem id, so selectIdx carries that
                // id. A name that is not a number throws.
                GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem { sender = this, selectIdx = int.Parse(name) });
            }
            else
            {
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("NoneItemInBag"));
            }
        }
    }

    void Awake()
    {
        Messenger<uint, byte>.AddListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.AddListener("Key_SyncItemCount", ItemCount);
    }

    void OnDestroy()
    {
        Messenger<uint, byte>.RemoveListener("AddItem", OnAddItem);
        Messenger<uint, ushort>.RemoveListener("Key_SyncItemCount", ItemCount);
    }

    void OnAddItem(uint itemId, byte way)
    {
        RefreshGoodsCount();
    }

    void ItemCount(uint id, ushort count)
    {
        RefreshGoodsCount();
    }

    /// <summary>
    /// The arguments of both messages are ignored, and the count is re-read for m_index.
    /// </summary>
    void RefreshGoodsCount()
    {
        UInt16 count = (UInt16)ItemManager.instance.GetItemNumInBag(m_index);

        if (this.mPropItem.mNumLabel != null)
        {
            this.mPropItem.mNumLabel.text = count.ToString();
        }
    }

}
