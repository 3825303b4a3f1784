/*
 * Runs a rename window. On opening it shows one cost item with the bag count held against a
 * requirement of 1. On confirm it checks the typed name and passes it to the server script
 * "ChangeNameInput".
 */
using Networking;
using System;
using UnityEngine;

/// <summary>
/// 改名窗口 临时
/// </summary>
public class UIRename : UIBase
{
    public UIInput InputName;

    public UIGrid itemGrid;
 
    public UILabel itemCount;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        //物品格子
        UIPropItem propItem = UIPropItemMgr.Instance.GetPropItem(this, itemGrid.transform, Vector3.zero, "prop", "NGUI", false);
        propItem.gameObject.SetActive(true);
        propItem.FastSetClickDefault(); 
        var tempIndex = new ItemIndex()//银钱
        {
            nGenre = 18,
            nDetailType = 207,
            nParticular = 1,
            nLevel = 1
        };
        Item tempItem = Item.CreateItem(tempIndex);
        tempItem.count = 1;
        // A template item with count 1 stands for the cost shown in the slot.
        propItem.Init(tempItem, 0, (int)UIPropItem.ClickFlag.ClickMoney);
        int num = ItemManager.instance.GetItemNumInBag(tempIndex);//银钱
        // The count is shown in green when any is held, otherwise red with 0, in NGUI colour tags.
        if (num > 0)
        {
            itemCount.text = String.Format("[00ff00]{0}[-][000000]/{1}[-]", num, 1);
        }
        else
        {
            itemCount.text = String.Format("[ff0000]{0}[-][000000]/{1}[-]", 0, 1);
        }
    }
    public override void OnClickEvent(GameObject obj)
    {
        // Any click other than okBtn falls through to Close.
        if (obj.name == "okBtn")
        {            
            string name = InputName.value;
            // An empty or filtered name shows a tip and returns before Close, so the window stays
            // open for another try.
            if (string.IsNullOrEmpty(name))
            {
                UIManager.Instance.PushScreenTip("请输入名字");
                return;
            }
            if (StringFilter.StringInFilter(name))
            {
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("C_STR_ProfileTips3"));
                return;
            }
            RemoteProcedureCall.CallServerScript("ChangeNameInput",InputName.value);
        }
        Close();
    }
}
