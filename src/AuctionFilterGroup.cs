/*
 * Builds one zone's kind buttons by cloning a template for each entry in AuctionSetting's kinds
 * dictionary, then hides the template and repositions the sub-list table. The first key seen
 * becomes the default kind. SelectFirstWhenOpen uses that kind to highlight the first button and
 * request the goods list. While enabled, the group listens for the group red-tip message and
 * refreshes its own tip.
 */
using UnityEngine;
using System.Collections.Generic;

public class AuctionFilterGroup : MonoBehaviour
{   
	public AuctionFilterButton templateItem;
	public GameObject subList;
    public UISprite redTip;

    private List<AuctionFilterButton> buttonList_ = new List<AuctionFilterButton>();
    private int firstKindType_ = -1;
    private int zoneType_;

    public void Init(int zoneIndex)
    {
        zoneType_ = zoneIndex;

        // Clears the button references only. Clones made by an earlier Init stay in the hierarchy.
        buttonList_.Clear();

        if (templateItem == null)
        {
            Debug.LogError("template item is null");
            return ;
        }

        var kindsDic = AuctionSetting.Instance.GetKinds();

        foreach (var kvp in kindsDic)
        {
            // firstKindType_ is only set while it is still -1 and is never reset, so a second Init
            // keeps the kind from the first call.
            if (firstKindType_ == -1)
            {
                firstKindType_ = kvp.Key;
            }

            GameObject item = GameObject.Instantiate(templateItem.gameObject, templateItem.transform.parent);
            AuctionFilterButton button = item.GetComponent<AuctionFilterButton>();

            button.Init(zoneIndex, kvp.Key, kvp.Value);
            buttonList_.Add(button);
        }

        //关闭MODEL
        templateItem.gameObject.SetActive(false);

        subList.GetComponent<UITable>().Reposition();
    }

    public void SelectFirstWhenOpen(int zoneType)
    {
        if (buttonList_.Count <= 0)
        {
            return;
        }
        buttonList_[0].OnClicked();
        // The zone comes from the caller's argument and the kind from firstKindType_, matching the
        // button highlighted just above.
        AuctionManager.Instance.RequireGoodList(zoneType, firstKindType_, 50);
    }

    private void SetRedTip()
    {
        bool needTip = AuctionManager.Instance.GetGroupTip(zoneType_);

        redTip.gameObject.SetActive(needTip);
    }

    private void OnEnable()
    {
        SetRedTip();
        Messenger.AddListener("Key_AuctionGroupRedTip", SetRedTip);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("Key_AuctionGroupRedTip", SetRedTip);
    }
}
