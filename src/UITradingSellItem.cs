/*
 * Marks one sell list slot. Clicking it broadcasts its CommodityId as a selection, and each
 * enabled slot shows selectedObj only while the latest sell-slot selection matches its own id.
 */
using UnityEngine;

public class UITradingSellItem : MonoBehaviour
{
    public int CommodityId = -1;
    public GameObject selectedObj;

    void OnEnable()
    {
        GameMessage<MSG_SelectItem>.msgHandlers += OnSelectItem;
    }

    void OnDisable()
    {
        GameMessage<MSG_SelectItem>.msgHandlers -= OnSelectItem;
    }

    void OnSelectItem(MSG_SelectItem msg)
    {
        // Selections sent by anything other than a live sell slot, such as the buy page, leave the
        // highlight unchanged.
        if (msg.sender as UITradingSellItem)
        {
            selectedObj.SetActive(CommodityId == msg.selectIdx);
        }
    }

    void OnClick()
    {
        GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem
        {
            selectIdx = CommodityId,
            sender = this,
        });
    }
}
