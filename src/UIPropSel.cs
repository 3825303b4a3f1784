/*
 * Shows a selection box of main-bag items that match a list of item indexes, lets the player
 * toggle one of them, and reports the result through a callback. ShowSelPropBox clears the
 * previous contents, removes duplicate indexes and collects the matching items. It then builds one
 * UIPropItem per item from UIPropItemMgr, each with a cloned marker object, and preselects the
 * first. OnClickEvent keeps at most one marker active and copies its ID into selectedItemId.
 * SelObj reports true with that list, and Close reports false. When nothing matches, the callback
 * receives false, and the quick-buy flow opens for the first index or a screen tip appears
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIPropSel : MonoBehaviour
{
    public static UIPropSel Instance
    {
        get;
        private set;
    }

    public UIGrid mGrid;

    public UIButton mBtn;
    public GameObject mSelObj;
    List<GameObject> optionBox = new List<GameObject>();
    List<uint> selectedItemId = new List<uint>();

    private System.Action<bool, List<uint>> mPropSelCallBack;

    void Awake()
    {
        Instance = this;
        mSelObj.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void OnEnable()
    {
        Messenger.AddListener("Key_CloseAllUI", Close);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("Key_CloseAllUI", Close);
    }

    /// <summary>
    /// Destroys the markers and then every remaining grid child immediately, so the grid is empty
    /// before it is rebuilt, and clears the stored selection and callback.
    /// </summary>
    void ResetData()
    {
        for (int i = 0; i < optionBox.Count; i++)
        {
            DestroyImmediate(optionBox[i]);
        }
        optionBox.Clear();

        while (mGrid.transform.childCount > 0)
        {
            DestroyImmediate(mGrid.transform.GetChild(0).gameObject);
        }

        selectedItemId.Clear();
        mPropSelCallBack = null;
    }

    public void Close()
    {
        if (mPropSelCallBack != null)
        {
            mPropSelCallBack(false, null);
        }
        gameObject.SetActive(false);
    }

    public void SelObj()
    {
        if (mPropSelCallBack != null)
        {
            mPropSelCallBack(true, selectedItemId);
        }
        gameObject.SetActive(false);
    }

    public void ShowSelPropBox(List<ItemIndex> indexes, Action<bool, List<uint>> callBack)
    {
        ResetData();

        mPropSelCallBack = callBack;

        List<Item> items = new List<Item>();

        // Removes later duplicates of each index, scanning j backwards so RemoveAt never shifts an
        // unchecked element: [A, B, A, C, B] becomes [A, B, C]. The caller's list is modified in
        // place.
        for (int i = 0; i < indexes.Count; i++)
        {
            for (int j = indexes.Count - 1; j > i; j--)
            {
                if (indexes[j] == indexes[i])
                {
                    indexes.RemoveAt(j);
                }
            }
        }

        for (int i = 0; i < indexes.Count; i++)
        {
            ItemManager.instance.ForeachItemByIndex(item =>
            {
                items.Add(item);
            }, indexes[i], ITEM_ROOM.MAINBAG);
        }

        if (items.Count > 0)
        {
            AutoTask.StopTask();
            gameObject.SetActive(true);
            UIPropItem StandPropItem = null;
            for (int i = 0; i < items.Count; i++)
            {
                // Items are borrowed under mUIMain as the requester, so UIPropItemMgr files them
                // under that UI's key.
                UIPropItem item = UIPropItemMgr.Instance.GetPropItem(UIManager.Instance.mUIMain, mGrid.transform, Vector3.zero, items[i].id.ToString());
                item.FastSetClickEvent(this, "OnClickEvent");
                item.Init(items[i]);
                item.mItem.IsProSelBox = true;
                // The GameObject name is the item id, and OnClickEvent matches markers by this
                // name.
                item.name = items[i].id.ToString();

                // Each marker is named the same as its item. OnClickEvent later reaches the item
                // through the marker's parent.
                Transform optionObj = MonoBehaviourExtension.Clone(mSelObj.transform, item.gameObject) as Transform;
                optionObj.name = items[i].id.ToString();
                optionBox.Add(optionObj.gameObject);

                if (StandPropItem == null)
                {
                    StandPropItem = item;
                }
            }
            mGrid.Reposition();

            // Clicking the first item programmatically toggles its marker, which preselects it
            // whenever that marker starts hidden.
            OnClickEvent(StandPropItem.gameObject);

        }
        else
        {
            // The caller is told no selection was made before the quick-buy flow or the tip is
            // shown.
            if (callBack != null)
            {
                callBack(false, null);
            }
            if (indexes.Count > 0)
            {
                LinkToMall(indexes[0]);
            }
            else
            {
                UIManager.Instance.PushScreenTip("缺少物品");
            }
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        UIPropItem item = obj.GetComponent<UIPropItem>();
        // Rebuilds the selection from scratch on every click, so it holds at most one id.
        selectedItemId.Clear();
        for (int i = 0; i < optionBox.Count; i++)
        {
            if (obj.name.Equals(optionBox[i].name))
            {
                // Clicking the item that is already selected hides its marker and leaves the
                // selection empty.
                optionBox[i].SetActive(!optionBox[i].activeSelf);

                if (optionBox[i].activeSelf)
                {
                    // The marker's name is the item id string set in ShowSelPropBox, so it parses
                    // back to that id.
                    selectedItemId.Add(uint.Parse(optionBox[i].name));
                    item.mItem.IsTrak = true;
                }
            }
            else
            {
                optionBox[i].transform.parent.GetComponent<UIPropItem>().mItem.IsTrak = false;
                optionBox[i].SetActive(false);
            }
        }
    }

    public void LinkToMall(ItemIndex itemIndex)
    {
        // Quick buy is skipped while either the trading UI or the shop UI is open.
        if (UIManager.Instance.IsOpen("UITrading") || UIManager.Instance.IsOpen("UIIBShop"))
        {
            return;
        }
        UITips.RequestQuickbuy(itemIndex.nGenre, itemIndex.nDetailType, itemIndex.nParticular, itemIndex.nLevel);
    }
}
