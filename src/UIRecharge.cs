/*
 * RechargeItem shows one purchasable product and starts an in-app purchase for its product id.
 * UIRecharge fills a grid with one item per product from IAPManager and picks each icon by list
 * index. The extra-money badge is shown only for products with a nonzero return whose task value
 * in TASKGROUP is 0. While the window is open it listens for task value changes and rebuilds for
 * changes in that group; CloseWindow removes the listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RechargeItem : MonoBehaviour
{
    public UILabel rmbLab;

    public UILabel yxbLab;

    public UILabel extraMoneyLab;

    public UISprite desBg;

    public GameObject mPayBtn;

    private string mProductId;

    public void InitItem(IAPProduct product, string icon, int extrMoney)
    {
        // Uses ChargePoint when present; otherwise the price is shown with an "NTD" prefix.
        if (!string.IsNullOrEmpty(product.ChargePoint))
        {
            rmbLab.text = product.ChargePoint;
        }
        else
        {
            rmbLab.text = "NTD" + product.Price;
        }
        yxbLab.text = "<g>" + product.GoldMoney;
        extraMoneyLab.text = "<bg>" + extrMoney;
        desBg.spriteName = icon;
        desBg.MakePixelPerfect();
        mProductId = product.ProductID;
        // The pay button is named after the product id with a "DoPay_" prefix.
        mPayBtn.name = "DoPay_" + product.ProductID;
        base.gameObject.SetActive(value: true);
    }

    public void DoPay()
    {
        IAPManager.Instance.DoIapBuy(mProductId, 1);
    }
}
public class UIRecharge : UIBase
{
    /// <summary>
    /// Task group read by showExtraMoney and matched in OnTaskValueChange.
    /// </summary>
    public static int TASKGROUP = 4423;

    public GameObject btnRedTip;

    public UIGrid mGrid;

    public RechargeItem mTempItem;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        InitUI();
    }

    private void InitUI()
    {
        ShowTopInfo();
        List<IAPProduct> list = IAPManager.Instance.CommonProductList();
        // A null list only requests the products and shows a tip, so no items are built; an empty
        // list builds nothing and just repositions the grid.
        if (list == null)
        {
            IAPManager.Instance.GetProductList();
            UIManager.Instance.PushScreenTip("商品列表為空，請重新打開");
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            GameObject obj = mGrid.AddChildFromTemplate(mTempItem.gameObject, i.ToString(), bItemClickEvent: false);
            RechargeItem component = obj.GetComponent<RechargeItem>();
            string icon = "cz_icon01";
            // Index 0 gives cz_icon01 and index 7 gives cz_icon08; every index from 8 upward also
            // uses cz_icon08.
            if (i < 8)
            {
                icon = $"cz_icon0{i + 1}";
            }
            else
            {
                icon = "cz_icon08";
            }
            // The internal product id is used for return lookups, with ProductID as the fallback
            // when it is empty.
            string text = list[i].InernalProductID;
            if (string.IsNullOrEmpty(text))
            {
                text = list[i].ProductID;
            }
            component.extraMoneyLab.transform.parent.gameObject.SetActive(showExtraMoney(text));
            IAPManager.RechargeReturn rmbReturnInfo = IAPManager.Instance.GetRmbReturnInfo(text);
            // Missing return data stops the loop, so earlier items stay built but the grid is not
            // repositioned.
            if (rmbReturnInfo == null)
            {
                UIManager.Instance.PushScreenTip("商品返還數據錯誤");
                return;
            }
            component.InitItem(list[i], icon, rmbReturnInfo.nReturn);
        }
        mGrid.Reposition();
    }

    private bool showExtraMoney(string pid)
    {
        IAPManager.RechargeReturn rmbReturnInfo = IAPManager.Instance.GetRmbReturnInfo(pid);
        if (rmbReturnInfo != null)
        {
            // A zero return hides the badge without any task lookup; otherwise the badge shows
            // only while the task value is 0.
            if (rmbReturnInfo.nReturn == 0)
            {
                return false;
            }
            int taskValue = Player.me.GetTaskValue(TASKGROUP, rmbReturnInfo.nId);
            return taskValue == 0;
        }
        // The log names the product id that has no return entry.
        Debug.LogError("pls check rechargeReturn.txt not contain " + pid);
        return false;
    }

    private void ShowTopInfo()
    {
        btnRedTip.SetActive(VipManager.Instance.ShowBtnRedTip());
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        // Button names are split at underscores, and the first segment selects the action.
        string[] array = obj.name.Split('_');
        switch (array[0])
        {
        case "GotoVipBtn":
            UIManager.Instance.OpenUI("UIVip", null, base.name);
            break;
        }
    }

    private void OnTaskValueChange(int taskGroup, int taskId)
    {
        // Changes in other task groups are ignored.
        if (TASKGROUP == taskGroup)
        {
            InitUI();
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }
}
